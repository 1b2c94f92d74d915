using UnityEngine;

/// <summary>
/// イベントクリア画面で獲得したプレーヤーのメッセージの基底クラス
/// </summary>
public abstract class EventMessage : MonoBehaviour {
	//
	// メンバ関連
	//
	private UILabel label;
	
	
	/// <summary>
	/// プレーヤーの名前を返します
	/// </summary>
	protected abstract string GetPlayerName();
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {
		label = GetComponent<UILabel>();
	}
	
	/// <summary>
	/// 描画直前
	/// </summary>
	void Start() {
		// GetPlayerName is called twice, so it should give the same name on both calls.
		label.text = "<" + GetPlayerName() + ">をプレゼント!\n" + "<" + GetPlayerName() + ">は\nプレゼントBOXへ送られました";
	}
}
