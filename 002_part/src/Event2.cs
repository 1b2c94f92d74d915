using UnityEngine;

/// <summary>
/// ポップアップ『初心者ミッション』ポップアップ
/// </summary>
public class Event2 : SeqPopup {
	//
	// メンバ関連
	//
	private GameObject target;


	/// <summary>
	/// メッセージの送り先をセット
	/// </summary>
	private void SetTarget(GameObject go) {
		target = go;
	}
	
	/// <summary>
	/// 次へボタンを押したときもクローズのときと同じ処理をする
	/// </summary>
	private void TouchNextButton() {
		// Notify the target before Close so it gets the message while the popup still exists;
		// SetTarget must have run first or this throws.
		target.SendMessage("AfterNextMission");
		TutorialManager.HideGrayout();
		Close();
	}
}
