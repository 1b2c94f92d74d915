/*
 * Sets the alpha of a group of labels at once. Awake can fill the array with all child labels,
 * inactive ones included.
 */
using UnityEngine;

/**
 *	テキスト一括操作クラス
 */
public class LabelBrightController : MonoBehaviour {
	public	UILabel[]	labels;
	public	bool		auto_collect_target;

	void	Awake()
	{
		if(auto_collect_target) labels = gameObject.GetComponentsInChildren<UILabel>(true);
	}

	/**
	 *	テキストの明るさを設定する 0.0~1.0
	 */
	public	void	SetBright(float _bright)
	{
		// Only alpha changes, and values outside 0 to 1 are clamped.
		float nBright = Mathf.Clamp01(_bright);
		foreach(UILabel _label in labels)
		{
			Color _col = _label.color;
			_col.a = nBright;
			_label.color = _col;
		}
	}
}
