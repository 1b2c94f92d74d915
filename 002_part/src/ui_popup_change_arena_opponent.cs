/*
 * Asks the player to confirm spending golden balls on a new arena opponent. Init stores the banner
 * object to refresh and an optional callback, writes the cost and the before and after balance,
 * and sizes the popup. Yes either opens a shortage popup that leads to the shop, or blocks
 * presses, shows a waiting popup and calls LdbArena.ChangeOpponent. FinishChange reports the
 * outcome; on success it also refreshes the counter and banner and runs the callback. It then
 * re-enables presses and hands on to the base Yes handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_change_arena_opponent : YesNoButtonPopup
{
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;

	List<Transform> contentsList;
	public GameObject go_explain;
	public GameObject go_condition;
  public GameObject go_confirm;
	public GameObject buttons;

	/// <summary>
	/// Must carry an ArenaOpponentBanner, which FinishChange re-inits after a successful change.
	/// </summary>
	GameObject receiver;
	//対戦相手の変更が終わった時のコールバック
	System.Action onFinishChange;

	// ウェイト画面制御
	ui_popup_waiting pp_waiting;

	/// <summary>
	/// Cleared while the change request runs so that further Yes presses are ignored.
	/// </summary>
	bool click_ok = true;

	public void Init(
	    GameObject go_receiver
    ,	System.Action on_finish_change = null
	) {
			this.receiver = go_receiver;
			this.onFinishChange = on_finish_change;

			var la = LDBManager.Instance.GetTable<LdbArena>();
			var user = LDBManager.Instance.GetTable<LdbUser>();

	    this.contentsList = new List<Transform>();
			this.SetTitle("対戦相手変更");
			this.go_explain.GetComponent<UILabel>().text = string.Format(
					"現在 対戦相手変更にゴールデンボールを\n[FFFF00]{0}[-]個 消費します"
				,	la.NextMatch.need_gb_num_op
			);
			this.contentsList.Add(this.go_explain.transform);

			// With 10 held and a cost of 3, this reads "10 → 7".
			this.go_condition.GetComponent<UILabel>().text = string.Format(
					"所持数 {0} → {1}"
				,	user.Golden_ball
				,	user.Golden_ball - la.NextMatch.need_gb_num_op
			);
			this.contentsList.Add(this.go_condition.transform);
	    this.contentsList.Add(this.go_confirm.transform);
			this.contentsList.Add(this.buttons.transform);
			this.GetComponent<ResizePopup>().contents = this.contentsList;
			this.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// With a left pivot the label's x is its left edge, and with a right pivot its right edge, so
	/// each arrow sits 30 units outside the text.
	/// </summary>
	private void SetTitle(string title)
	{
		//タイトル
		this.titleLabel.text = title;
		this.titleLabel.pivot = UIWidget.Pivot.Left;
		//左側マーク
		var arrowposX = titleLabel.transform.localPosition.x - 30;
		this.titleArrowL.localPosition = new Vector3(arrowposX, this.titleArrowL.localPosition.y,this.titleArrowL.localPosition.z);
		//右側マーク
		this.titleLabel.pivot = UIWidget.Pivot.Right;
		arrowposX = titleLabel.transform.localPosition.x + 30;
		this.titleArrowR.localPosition = new Vector3(arrowposX, this.titleArrowR.localPosition.y,this.titleArrowR.localPosition.z);

		//コンテンツに追加
		this.titleLabel.transform.parent.gameObject.SetActive(true);
		this.contentsList.Insert(0,this.titleLabel.transform.parent);
	}

	// YesButton
	public void TouchYesButton() {
		if (!click_ok) return;  //押下中は無効

		var la = LDBManager.Instance.GetTable<LdbArena>();
		var user = LDBManager.Instance.GetTable<LdbUser>();

		// ゴールデンボール不足
		if (la.NextMatch.need_gb_num_op > user.Golden_ball) {
			GameObject pp_LackOfGB = SequenceManager.Instance.OpenPopupFromPopup(
					"ui_popup_lack_of_GB",
					new Vector3(0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f),
					this
			    );
			pp_LackOfGB.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			pp_LackOfGB.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGBYesButton";
			// A cost of 4 with 1 held makes the shortage popup show 3.
			pp_LackOfGB.GetComponent<ui_popup_lack_of_GB>().SetGBCount(la.NextMatch.need_gb_num_op - user.Golden_ball);
		} else {
			// ウェイト画面開始
			GameObject wp_choices = ui_popup_waiting.Open (new Vector3 (0, 0, -20));
			if (null != wp_choices) {
				this.pp_waiting = wp_choices.GetComponent<ui_popup_waiting>();
			}
			this.click_ok = false;	//ボタン押下無効化
			this.ChangeOpponent();
		}
	}

	private void ChangeOpponent() {
		var la = LDBManager.Instance.GetTable<LdbArena>();
		la.ChangeOpponent(this.FinishChange);
	}

	// 対戦相手の変更処理終了
	private void FinishChange(int errorCode) {
		// ウェイト画面を終了
		if ( null != this.pp_waiting ) {
			this.pp_waiting.Close();
			this.pp_waiting = null;
		}

		if (errorCode == 0) {
			var la = LDBManager.Instance.GetTable<LdbArena>();
			var pp_ConfirmChange = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message",
					new Vector3(0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this);
			pp_ConfirmChange.GetComponent<ui_popup_message>().SetTitle("対戦相手変更", false);
			pp_ConfirmChange.GetComponent<ui_popup_message>().SetMessage("対戦相手を変更しました。");
			pp_ConfirmChange.GetComponent<ResizePopup>().SizeToFit();

			var user = LDBManager.Instance.GetTable<LdbUser>();
			var dispGSensel = GameObject.Find("DisplayGoldenBallNumber").GetComponent<DisplayNumber>();
			dispGSensel.SendMessage("SetNumber", user.Golden_ball);

			// The banner gets match_number - 1.
			this.receiver.GetComponent<ArenaOpponentBanner>().Init(la.NextMatch.match_number - 1);

			if (this.onFinishChange != null)
					this.onFinishChange();
		} else {
			// エラー処理が行われたことをユーザに提示する
			var pp_ConfirmChange = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message",
					new Vector3(0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this);
			pp_ConfirmChange.GetComponent<ui_popup_message>().SetTitle("エラー！", false);
			pp_ConfirmChange.GetComponent<ui_popup_message>().SetMessage("対戦相手を変更できませんでした。");
			pp_ConfirmChange.GetComponent<ResizePopup>().SizeToFit();
		}

		// Runs for both outcomes, so a failed request leaves Yes usable again.
		this.click_ok = true;	//ボタン押下無効化解除
		base.TouchYesButton();
	}

	/// <summary>
	/// Resets click_ok and defers to the base No handling; click_ok is not checked here.
	/// </summary>
	public void TouchNoButton() {
		this.click_ok = true;	//ボタン押下無効化解除
		base.TouchNoButton();
	}

	private void TouchLackOfGBYesButton()
	{
		this.ChangeSequence("ui_shop_GB", false);
	}
}
