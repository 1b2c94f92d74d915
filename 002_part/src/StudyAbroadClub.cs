/*
 * Builds the club choice screen for the current study-abroad slot. On wake it reads the current
 * slot's country from the LdbStudyAbroad table and adds one StudyAbroadContentSlotClub row for
 * each club the table reports as displayable, marking each row with its selectable state. The rows
 * send their touches back here by message. A chosen club is written to the table and the screen
 * changes to the content screen, while shortage or limit cases open a warning popup. When this
 * screen's tutorial has never been played, a three-step tutorial runs and the hardware back button
 * stays off until its last step.
 */
using UnityEngine;
using System.Collections;

public class StudyAbroadClub : SeqBase {
	public GameObject slotClubPrefab;
	public GameObject scrollBass;

	private int slotNo;
	private LdbStudyAbroad lsa;
	private LdbStudyAbroad.SlotData localSlot;
	private ui_popup_waiting pp_waiting;

	// -------------------------------------------------- チュートリアル用変数
	private const int tutorial_msg_01 = 612;
	private const int tutorial_msg_02 = 613;
	/// <summary>
	/// Local y applied to the secretary object after each tutorial message appears, so both
	/// messages sit at the same height.
	/// </summary>
	private float secretary_pos_y = -300;

//-----------------------------------------------------------------------------
// 標準的に実装されている関数群
//-----------------------------------------------------------------------------
	/// <summary>
	/// 初期処理
	/// </summary>
	void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();

		// スロット状態の取得
		lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();

		// ローカルのスロットデータ初期化
		InitSlotData();

		// ui_popup_waiting の参照、捜す
		GameObject popup_waiting_go = GameObject.Find("ui_popup_waiting(Clone)");
		// The waiting popup is found by its instance name because a screen opens it just before
		// ChangeSequence (as the content screen does). If none exists, pp_waiting stays null and
		// WaitPopup does nothing.
		if(null != popup_waiting_go) {
			pp_waiting = popup_waiting_go.GetComponent<ui_popup_waiting>();
		}
	}
	/// <summary>
	/// ui_popup_waiting のCloseを待つためのコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator WaitPopup() {
		// popupのCloseを待つ
		yield return new WaitForSeconds(0.7f);
		// Closing happens 0.7 seconds after Start, once this screen's rows have been built in
		// Awake.
		if(null != pp_waiting) {
			pp_waiting.Close();
		}
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start() {
		if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadClub)) {
			// The three steps are registered in order; TutFinish must stay last because it turns
			// the back button on again after it is turned off here.
			SetBackSequenceFlag(false);
			TutorialManager.AddMethodOnClick(Tut1stComment);
			TutorialManager.AddMethodOnClick(Tut2ndComment);
			TutorialManager.AddMethodOnClick(TutFinish);
			TutorialManager.WaitForTutorial();
		}

		// ui_popup_waiting
		StartCoroutine(WaitPopup());
	}

	private void Tut1stComment() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheLargeSecretarySayingThat( lm.GetMessage(tutorial_msg_01) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
		TutorialManager.SetIsGrayout(true);
	}
	private void Tut2ndComment() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheLargeSecretarySayingThat( lm.GetMessage(tutorial_msg_02) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
	}
	private void TutFinish() {
		SetBackSequenceFlag(true);
		TutorialManager.FinalizeTutorial();
	}
	
	//-----------------------------------------------------------------------------
	// basic function
	//-----------------------------------------------------------------------------
	/// <summary>
	/// 特殊バックシーケンスフラグ処理(これ以降は戻るボタン押せないよ）
	/// </summary>
	public void SetBackSequenceFlag(bool _enable) {
		// canReturnByHWButton comes from SeqBase; false blocks the hardware back button on this
		// screen until it is set true again.
		canReturnByHWButton = _enable;
	}

	/// <summary>
	/// 戻るボタンを押した際のシーケンス
	/// </summary>
	private void TouchBackButton()
	{
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		// On success the waiting popup stays open for the next screen to close after its own
		// delay; only when ChangeSequence reports failure is it closed here, since nothing else
		// would close it.
		if(!ChangeSequence("ui_study_abroad_country", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}
	
	/// <summary>
	/// 獲得倶楽部決定処理
	/// </summary>
	private void TouchResistClubButton(int[] param)
	{
		// param arrives from a club row as {country index, club index}, so for {2, 5} the sixth
		// club of the third country is stored before moving on.
		lsa.SetCurrentClub(param[0], param[1]);
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if(!ChangeSequence("ui_study_abroad_content", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}

	/// <summary>
	/// 獲得倶楽部決定処理（必要経費不足）
	/// </summary>
	private void TouchNoResistClubButton(string itemString)
	{
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
		ui_popup_message pm = go.GetComponent<ui_popup_message>();
		pm.SetTitle("必要経費不足", false);
		// [FF0000] and [FFFFFF] are NGUI color tags that turn only the shortage word red;
		// itemString, built by the row, is appended on the last line.
		string str = "この留学先に留学させるための\n必要経費が[FF0000]不足[FFFFFF]しています\n" + itemString;
		pm.SetMessage(str);
		go.GetComponent<ResizePopup>().SizeToFit();
	}
	
	/// <summary>
	/// 獲得倶楽部決定処理（留学可能回数切れ）
	/// </summary>
	private void TouchNoResistLimitButton()
	{
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
		ui_popup_message pm = go.GetComponent<ui_popup_message>();
		pm.SetTitle("警告！", false);
		pm.SetMessage("残り留学可能回数が[FF0000]0[FFFFFF]回のため\n留学することが出来ません");
		go.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// ローカルのスロットデータ初期化
	/// </summary>
	private void InitSlotData()
	{
		// 倶楽部リストは保存していないので、現在の国を頼りに取得する
		int idx = lsa.ChangeCountryIDToIndex(lsa.currentlSlot.countryId);

		// idx is the array position of the current slot's country, converted from its ID; both idx
		// and the loop's i are positions in countryData, not IDs.
		int cnt = 0;
		for(int i = 0; i < lsa.countryData[idx].club.Length; i++) {
			// 表示可能な倶楽部データだけを取得
			if(!lsa.IsEnableClub(idx, i)) continue;

			GameObject sc = NGUITools.AddChild(scrollBass, slotClubPrefab);
			if(sc != null) {
				// cnt counts only the clubs shown, so rows stack 309 units apart with no gaps: the
				// third shown club sits at y -618 even if clubs before it were skipped.
				sc.transform.localPosition = new Vector3( 16, cnt*-309, sc.transform.localPosition.z);
				sc.GetComponent<StudyAbroadContentSlotClub>().SetSlotData(gameObject, true, idx, i, true);
				// チェック 赤くするかしないか
				sc.GetComponent<StudyAbroadContentSlotClub>().SetIsSelect(lsa.IsClubSelectEnable(idx, i));
			}
			++cnt;
		}
		// スクロールのコライダーを変更
		BoxCollider col = scrollBass.GetComponent<BoxCollider>();
		if(col != null) {
			// The collider takes the size of everything under this screen and is centered at half
			// that size to the right and down. With bounds of 600 by 900 the center becomes (300,
			// -450), so the box runs from the origin rightward and downward.
			col.size = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform).size;
			Vector3 pos = col.center;
			pos.x = col.size.x / 2;
			pos.y = -col.size.y / 2;
			pos.z = 0;
			col.center = pos;
		}
	}

	// 倶楽部選択シーケンスへ
	private void TouchClubResistButton()
	{
		// Reopens this same club screen through the waiting-popup pattern used by the other
		// transitions.
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if(!ChangeSequence("ui_study_abroad_club", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}
}
