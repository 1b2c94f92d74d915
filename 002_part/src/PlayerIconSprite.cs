using UnityEngine;

/// <summary>
/// Component with no behaviour.
/// </summary>
public class PlayerIconSprite : MonoBehaviour {
	/// <summary>
	/// 起動初期設定.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
	
	}
}
