/*
 * Takes the UIPanel from the same object on Awake when none is assigned.
 */
using UnityEngine;

/// <summary>
/// クリップ付きのスクロールパネル. 派生クラスが位置とクリップ範囲を動かす
/// </summary>
public class ScrollPanel : MonoBehaviour
{
	public UIPanel uiPanel;

	void Awake()
	{
		if (null == uiPanel) {
			uiPanel = GetComponent<UIPanel>();
		}
	}
}
