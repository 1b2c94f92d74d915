/*
 * Runs a screen where one base player icon is placed in iconFrameBase and partner icons fill the
 * select boxes under selectTable; rule checks then gate a skill or team color acquisition request
 * to LdbMyPlayer. The public SetBasePlayer and SetPartnerPlayer run chains of check methods, and
 * each check opens its own numbered dialog through ShowDialogBox before reporting failure; each
 * successful change reruns UpdateCost and UpdateStatus to refresh the fee, the target rate and the
 * button state. The syuutoku button runs OnClickSyuutokuButton's checks, which end in a
 * confirmation dialog. That dialog's OK handler repeats per-partner checks, then
 * StartSkillSyuutoku sends the request, and LdbMyPlayer calls OnSyuutokuFinish when it completes.
 * The steps share basePlayer, the IKB_IconPlayer children of selectTable, syuutoku_id and the
 * before/after snapshots, while the UpdateSuccessRate coroutine moves the percentage label toward
 * percentage_target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillSyuutoku_Popup : MonoBehaviour
{
	// Button References
	public GameObject button;
	/// <summary>
	/// Tinted white when the button is enabled and gray when it is disabled; every enable/disable
	/// path sets this color together with the two isEnabled flags.
	/// </summary>
	public UISprite buttonText;
	/// <summary>
	/// Its UIButton.isEnabled is always set to the opposite of button's, so at any time exactly one
	/// of the two buttons accepts clicks.
	/// </summary>
	public GameObject buttonDisabled;
	/// <summary>
	/// Must carry an IKB_DragDropContainer and an IKB_DragDropHighlight, because Init fetches both
	/// and uses them without a null check.
	/// </summary>
	public GameObject iconFrameBase;
	/// <summary>
	/// The UISprite color read from here in Init is written back onto it by every UpdateStatus
	/// call.
	/// </summary>
	public GameObject iconFrameBaseBg;

	// Label References
	public UILabel costLabel;
	/// <summary>
	/// Set only by UpdateCost. UpdateStatus and OnClickDisabledSyuutokuButton compare displayed
	/// money against this cached value, so UpdateCost must run before them whenever the base or
	/// partner count changes.
	/// </summary>
	private int costSkillSyuutoku;

	// Dialog Box
	public SkillSyuutoku_Dialog skillSyuutokuDialog;

	// Team Panel
	public IKB_SelectPanel ikbSelectPanel;
	/// <summary>
	/// The partner set is never stored separately: every check, cost and rate method rereads it as
	/// the IKB_IconPlayer components under this object.
	/// </summary>
	public GameObject selectTable;
	public IKB_TeamPanel ikbTeamPanel;

	// Effect
	private GameObject syuutokuEffect;
	/// <summary>
	/// Parent under which the acquisition effect prefab is instantiated.
	/// </summary>
	public GameObject centerAnchor;

	/// <summary>
	/// Container for the base icon; IsEmpty and GetIconPlayer on it decide whether a base is
	/// currently placed.
	/// </summary>
	private IKB_DragDropContainer ddcBase;
	private IKB_DragDropHighlight ddhBase;
	private IKB_IconPlayer basePlayer;
	/// <summary>
	/// Snapshot of the base taken just before the request; the error path in OnSyuutokuFinish uses
	/// its mng id to put the base back into the team panel.
	/// </summary>
	private LdbMyPlayer.MyPlayer basePlayerBeforeIkusei;
	/// <summary>
	/// Filled on success by looking the base up again in LdbMyPlayer, so it carries the data after
	/// the request.
	/// </summary>
	private LdbMyPlayer.MyPlayer basePlayerAfterIkusei;
	/// <summary>
	/// Holds player_id values, not mng ids, captured before the request, because OnSyuutokuFinish
	/// clears the select boxes before the effect receives them.
	/// </summary>
	private List<int> partnerIdBeforeIkusei;

	/// <summary>
	/// Original background color of the base frame, restored by UpdateStatus.
	/// </summary>
	private Color iconFrameColor;

	// 確率表記
	public UILabel label_percentage;
	/// <summary>
	/// Value currently shown on label_percentage; the coroutine moves it one unit at a time toward
	/// percentage_target.
	/// </summary>
	private int percentage_now;
	/// <summary>
	/// Truncated success rate from GetPercentage, set in UpdateStatus and reset to 0 after each
	/// request.
	/// </summary>
	private int percentage_target;


	/// <summary>
	/// -1 until a partner is set. SetPartnerPlayer overwrites it with the latest added partner's
	/// skill id or slot 0 team color id, and removing partners does not reset it.
	/// </summary>
	private int syuutoku_id = -1;
	// ステータスコスト算出の基数
	private readonly int COST_BASE = 1000;

	/// <summary>
	/// Read-only access to the base icon; null while no base is placed.
	/// </summary>
	public IKB_IconPlayer base_player {
		get { return basePlayer; }
	}

	void Start()
	{
		// All setup, including dialog subscriptions and the rate coroutine, happens in Init.
		Init();
	}

	void OnDestroy() {
		// Stopping by name works because Init starts the coroutine with the same string.
		StopCoroutine("UpdateSuccessRate");
	}

	public void Init()
	{
		// 確率をクリア
		percentage_now = 0;
		// Resetting both values keeps the coroutine idle until a rate is computed.
		percentage_target = 0;

		UISprite sp = iconFrameBaseBg.GetComponent<UISprite>();
		// Without a UISprite, iconFrameColor keeps its default value, and UpdateStatus later
		// writes that default back.
		if(sp != null)
		{
			iconFrameColor = sp.color;
		}
		// basePlayer is still null here, so UpdateCost shows a cost of 0 and the button starts
		// disabled.
		Disable();
		UpdateCost();

		ddcBase = iconFrameBase.GetComponent<IKB_DragDropContainer>();
		ddhBase = iconFrameBase.GetComponent<IKB_DragDropHighlight>();
		// The empty base frame is highlighted as a drag target until a base is set.
		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);

		if(skillSyuutokuDialog != null)
		{
			// Handlers are attached with +=, so each call to the public Init adds them again.
			skillSyuutokuDialog.gkPartnerDialogBox.onClickButton += OnClickButtonGKPartnerDialog;
			skillSyuutokuDialog.startMemberPartnerDialogBox.onClickButton += OnClickButtonStartMemberDialog;
			skillSyuutokuDialog.otherDeckPartnerDialogBox.onClickButton += OnClickButtonOtherDeckPartnerDialog;
			skillSyuutokuDialog.syuutokuConfirmationDialogBox.onClickButton += OnClickButtonSyuutokuConfirmationDialog;
			skillSyuutokuDialog.moneyInsufficientDialogBox.onClickButton += OnClickButtonMoneyInsufficientDialog;
			skillSyuutokuDialog.baseAndPartnerSameDialog.onClickButton += OnClickButtonBaseAndPartnerSameDialog;
			// The rare-partner confirmation reuses the plain confirmation handler, so OK runs the
			// same final checks and the same request.
			skillSyuutokuDialog.syuutokuConfirmWithRarePartnerDialog.onClickButton += OnClickButtonSyuutokuConfirmationDialog;
			skillSyuutokuDialog.syuutokuBaseIsNotApplicableDialog.onClickButton += OnClickButtonSyuutokuBaseIsNotApplicableDialog;
			skillSyuutokuDialog.syuutokuWarning1Dialog.onClickButton += OnClickButtonSyuutokuWarning1Dialog;
			skillSyuutokuDialog.syuutokuWarning2Dialog.onClickButton += OnClickButtonSyuutokuWarning2Dialog;
			skillSyuutokuDialog.syuutokuWarning3Dialog.onClickButton += OnClickButtonSyuutokuWarning3Dialog;
			skillSyuutokuDialog.syuutokuWarning4Dialog.onClickButton += OnClickButtonSyuutokuWarning4Dialog;
			skillSyuutokuDialog.syuutokuWarning5Dialog.onClickButton += OnClickButtonSyuutokuWarning5Dialog;
			skillSyuutokuDialog.syuutokuWarning6Dialog.onClickButton += OnClickButtonSyuutokuWarning6Dialog;

			skillSyuutokuDialog.teamcolorSyuutokuConfirmationDialog.onClickButton += OnClickButtonTeamcolorSyuutokuConfirmationDialog;
			// The team color confirmation and its rare-partner variant share one handler.
			skillSyuutokuDialog.teamcolorSyuutokuConfirmWithRarePartnerDialog.onClickButton += OnClickButtonTeamcolorSyuutokuConfirmationDialog;
			skillSyuutokuDialog.teamcolorSyuutokuBaseIsNotApplicableDialog.onClickButton += OnClickButtonTeamcolorSyuutokuBaseIsNotApplicableDialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning1Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning1Dialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning2Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning2Dialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning3Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning3Dialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning4Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning4Dialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning5Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning5Dialog;
			skillSyuutokuDialog.teamcolorSyuutokuWarning6Dialog.onClickButton += OnClickButtonTeamcolorSyuutokuWarning6Dialog;

			// This confirmation also goes through OnClickButtonSyuutokuConfirmationDialog,
			// including its goalkeeper and remaining-count checks.
			skillSyuutokuDialog.MisangaSyuutokuConfirmationDialog.onClickButton += OnClickButtonSyuutokuConfirmationDialog;
		}

		if(ikbSelectPanel != null)
		{
			// Partners cannot be dragged in until a base exists; SetBasePlayer turns drag-drop on.
			ikbSelectPanel.HideDragDropHighlighting();
			ikbSelectPanel.EnableDragDrop(false);
		}

		// The list is created here, and the coroutine start that follows must come after the
		// fields it reads are reset.
		partnerIdBeforeIkusei = new List<int>();

		// 確率表記をのコルーチンを回す
		StartCoroutine("UpdateSuccessRate");
	}

	/// <summary>
	/// Endless loop that moves the shown value one unit per step, waiting 0.01 s after each step.
	/// For example, going from 0 to 45 takes 45 steps and at least 0.45 s, or longer when frames
	/// are slower than 0.01 s. It also waits without moving while label_percentage is null.
	/// </summary>
	private IEnumerator UpdateSuccessRate() {
		while (true) {
			// 画面に設定されている値と計算値が異なれば、ゆっくり近づていく
			if (percentage_now != percentage_target && null != label_percentage) {
				// 小さくなる場合は減少、大きくなる場合は増加
				if (percentage_now > percentage_target) {
					--percentage_now;
				} else {
					 ++ percentage_now;
				}

				// "d" formats the integer as plain decimal digits.
				label_percentage.text = percentage_now.ToString("d");
				yield return new WaitForSeconds(0.01f);
			} else {
				// When the values match, it just waits a frame, so the coroutine runs until
				// OnDestroy stops it.
				yield return null;
			}
		}
	}

	/// <summary>
	/// Runs every frame, so the select panel's highlight and title always follow whether a base is
	/// placed.
	/// </summary>
	void Update()
	{
		if(ikbSelectPanel != null)
		{
			// GetBasePlayerManageId returns -1 when the base frame is empty.
			if( 0 <= GetBasePlayerManageId() ) {
				ikbSelectPanel.DispDragDropHighlighting( true );
				ikbSelectPanel.DispTitle( true );
			}
			else {
				ikbSelectPanel.DispDragDropHighlighting( false );
				ikbSelectPanel.DispTitle( false );
			}
		}
	}

	/// <summary>
	/// Places a preselected base from IKB_MainSetting after the team panel is built, replacing any
	/// existing base because force is true.
	/// </summary>
	public void OnFinishMakeTeamPanel()
	{
		if( 0 <= IKB_MainSetting.Instance.default_set_ply_mng_id ) {
			SetBasePlayer( IKB_MainSetting.Instance.default_set_ply_mng_id, true );
			ikbTeamPanel.SetIconMask( true, IKB_MainSetting.Instance.default_set_ply_mng_id );
			// Cleared even when SetBasePlayer fails, so the preselection is applied at most once.
			IKB_MainSetting.Instance.default_set_ply_mng_id = -1; // 必ずクリアしておく
		}
	}

	/// <summary>
	/// Does something only when a base and at least one partner exist and the money is below the
	/// cached cost; then it shows dialog 5 and does nothing else.
	/// </summary>
	void OnClickDisabledSyuutokuButton()
	{
		if(basePlayer != null)
		{
			IKB_IconPlayer[] iconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();

			if(iconPlayerArray.Length > 0)
			{
				print ("OnClickDisabledSyuutokuButton");

				int dispMoneyNum = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
				if(dispMoneyNum < costSkillSyuutoku)
				{
					ShowDialogBox(5);
				}
			}
		}
	}

	/// <summary>
	/// Each check opens its own dialog and returns true on failure, so only the first failing
	/// check's dialog appears. When all checks pass, CheckConfirmSyuutoku opens the final
	/// confirmation.
	/// </summary>
	void OnClickSyuutokuButton()
	{
		// ゲーム進行が強制されるものはダイアログを表示させない
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		// new bool() is false; it is overwritten right away.
		bool dialogIsOpen = new bool();
		dialogIsOpen = CheckSlotNumber();
		if (dialogIsOpen) {
			return;
		}

		dialogIsOpen = CheckIncludedMisanga();
		if (dialogIsOpen) {
			return;
		}

		// Returns true after showing a rare-partner confirmation (dialog 1 or 24), so that
		// confirmation replaces the plain one from CheckConfirmSyuutoku.
		dialogIsOpen = CheckRarePartner();
		if (dialogIsOpen) {
			return;
		}

		dialogIsOpen = CheckBaseAndPartnerIsSame();
		if (dialogIsOpen) {
			return;
		}

		CheckConfirmSyuutoku();
	}

	// パートナーから習得成功率を求める
	private float GetPercentage()
	{
		// Sends the mng ids of all partners to GetSkillSyuutokuSuccessRate.
		// GetComponentsInChildren returns an empty array rather than null, so with no partners the
		// table receives an empty array.
		float percent = 0;
		List<long> partnerIds = new List<long>();
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();

		if (partnerIconPlayerArray != null) {
			foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
			{
				LdbMyPlayer.MyPlayer partnerPlayer = partnerIconPlayer.GetMyPlayer();
				partnerIds.Add( partnerPlayer.player_mng_id );
			}

			LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			percent = table_myPlayer.GetSkillSyuutokuSuccessRate( partnerIds.ToArray());
		}
		return percent;
	}

	// ----------------------------------------------------------------------
	// スキル習得
	private void StartSkillSyuutoku()
	{
		// Collects the base, its cost and all partner ids, then sends them to LdbMyPlayer with
		// syuutoku_id. Nothing is sent when basePlayer is null.
		List<long> partnerArray = new List<long>();
		long base_ply_mng_id;
		if(basePlayer != null)
		{
			int cost;

			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			// Snapshot kept for the error path of OnSyuutokuFinish.
			basePlayerBeforeIkusei = bpIconPlayer.GetMyPlayer();

			LdbMyPlayer.MyPlayer baseLdbMyPlayer = bpIconPlayer.GetMyPlayer();
			base_ply_mng_id = baseLdbMyPlayer.player_mng_id;
			// The cost is recomputed from the current partner count rather than taken from
			// costSkillSyuutoku.
			cost = CalculateCost( baseLdbMyPlayer );

			IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();


			if(partnerIconPlayerArray != null)
			{

				// エフェクト表示
				if( syuutokuEffect == null ) {
					// The waiting popup and the effect are created only if the effect does not
					// already exist; OnSyuutokuFinish repeats the same block, so whichever runs
					// first creates them.
					ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
					syuutokuEffect = NGUITools.AddChild( centerAnchor, Resources.Load ( "Prefabs/UI_Parts/PlayerMenu/SkillAcquirementEffect") as GameObject );
					syuutokuEffect.SetActive( true );
					Vector3 pos = syuutokuEffect.transform.localPosition;
					// Local z is set to -15 and the scale forced to 1 on all axes after
					// instantiation.
					pos.z = -15f;
					syuutokuEffect.transform.localPosition = pos;
					Vector3 scale = syuutokuEffect.transform.localScale;
					scale.x = scale.y = scale.z = 1f;
					syuutokuEffect.transform.localScale = scale;
				}

				// Disables the button so the request cannot be sent again while it is in flight.
				Disable();

				partnerIdBeforeIkusei.Clear();
				int i = 0;
				foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
				{
					LdbMyPlayer.MyPlayer partnerPlayer = partnerIconPlayer.GetMyPlayer();
					partnerArray.Add(partnerPlayer.player_mng_id);
					// player_id values are recorded for the effect, while the request itself uses
					// the mng ids.
					partnerIdBeforeIkusei.Add( partnerPlayer.player_id );

					i++;
				}
				LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
				// Plain assignment replaces any earlier callback, so only this popup is notified.
				table_myPlayer.onSkillSyuutokuFinish = OnSyuutokuFinish;
				table_myPlayer.StartSkillSyuutoku(
					base_ply_mng_id, partnerArray.ToArray(), cost, this.syuutoku_id);
			}
		}
	}
	// ---------------------------------------------------------------------

	void OnSyuutokuFinish()
	{
		// Completion callback from LdbMyPlayer. It branches on Skill_syuutoku_res_error: the error
		// path rebuilds the screen from the pre-request snapshot, and the success path plays the
		// effect with the updated base.
		print ("OnSyuutokuFinish");
		skillSyuutokuDialog.Dismiss();

		// ---------------------------------------------------------------------
		// サーバーから返ってきたエラーチェック
		LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Any nonzero error code takes the failure path and returns before the effect runs.
		if( 0 != ldbMyPlayer.Skill_syuutoku_res_error ) {
			// 失敗Popupを表示
			var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message",new Vector3(0,0,-20), IKB_MainSetting.Instance);
			popup.GetComponent<ui_popup_message>().message.text = "通信が正しく完了しませんでした";
			popup.GetComponent<ui_popup_message>().SetTitle( "通信失敗", false, 0f );
			// Fits the popup to the message just set.
			popup.GetComponent<ResizePopup>().SizeToFit();

			// 選手削除
			if(basePlayer != null)
			{
				// DestroyImmediate removes the icon within this call instead of at the end of the
				// frame, before the partner boxes are cleared.
				DestroyImmediate( basePlayer.gameObject );
			}
			basePlayer = null;
			DeleteSelectedPlayers();
			Disable();

			if(ikbTeamPanel != null)
			{
				List<long> planDelete = new List<long>();
				List<long> planInsert = new List<long>();
				// Reinserts the base into the team panel by the mng id from the snapshot, with
				// nothing deleted.
				planInsert.Add(basePlayerBeforeIkusei.player_mng_id);

				ikbTeamPanel.ReLoadTeamMembers(planDelete, planInsert, true);

				// 確率表記をクリア
				percentage_now = 0;
				percentage_target = 0;
				if( null != label_percentage ) {
					label_percentage.text = percentage_now.ToString("d");
				}

				// Unmasks the base in the team panel so it can be picked again.
				ikbTeamPanel.SetIconMask(false, basePlayerBeforeIkusei.player_mng_id);
			}
			UpdateCost();

			if( syuutokuEffect != null ) {
				Destroy( syuutokuEffect );
				syuutokuEffect = null;
			}

			// The waiting popup is located by its instantiated clone name and closed only if both
			// it and its component are found.
			GameObject waitingObject = GameObject.Find("ui_popup_waiting(Clone)");
			if( null != waitingObject ) {
				ui_popup_waiting component = waitingObject.GetComponent<ui_popup_waiting>();
				if( null != component ) {
					component.Close();
				}
			}

			return;
		}

		// ---------------------------------------------------------------------

		LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// On success the base icon must still exist, because basePlayer is used without a null
		// check.
		IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer missingPlayer = bpIconPlayer.GetMyPlayer();
		long basePlayerMngId = missingPlayer.player_mng_id;
		// Rereads the base by mng id so that basePlayerAfterIkusei holds the table's updated data.
		missingPlayer = table_myPlayer.GetPlayerByMngId(basePlayerMngId);
		basePlayerAfterIkusei = missingPlayer;

		int[] playerIdArray = partnerIdBeforeIkusei.ToArray();

		if( syuutokuEffect == null ) {
			ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
			syuutokuEffect = NGUITools.AddChild( centerAnchor, Resources.Load ( "Prefabs/UI_Parts/PlayerMenu/SkillAcquirementEffect") as GameObject );
			syuutokuEffect.SetActive( true );
			Vector3 pos = syuutokuEffect.transform.localPosition;
			pos.z = -15f;
			syuutokuEffect.transform.localPosition = pos;
			Vector3 scale = syuutokuEffect.transform.localScale;
			scale.x = scale.y = scale.z = 1f;
			syuutokuEffect.transform.localScale = scale;
		}
		// Starts the effect with the partner player_ids captured before the boxes are emptied just
		// below.
		syuutokuEffect.GetComponent<SkillAcquirementEffect>().Action( playerIdArray );
		syuutokuEffect.GetComponent<SkillAcquirementEffect>().onFinish = this.OnIkuseiEffectFinish;

		// Dismissed again after the effect starts.
		skillSyuutokuDialog.Dismiss();
		DeleteSelectedPlayers();
		Disable();

		if(ikbTeamPanel != null)
		{
			List<long> planDelete = new List<long>();
			List<long> planInsert = new List<long>();
			planInsert.Add(basePlayerAfterIkusei.player_mng_id);

			ikbTeamPanel.ReLoadTeamMembers(planDelete, planInsert, true);

			// 確率表記をクリア
			percentage_now = 0;
			percentage_target = 0;
			if( null != label_percentage ) {
				label_percentage.text = percentage_now.ToString("d");
			}
		}
		UpdateCost();

		// Hardware Backキーを無効に
		IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
	}

	/// <summary>
	/// 育成完了エフェクトを終了する
	/// </summary>
	void OnIkuseiEffectFinish() {
		// Hardware Backキーを有効に
		IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
	}

	/// <summary>
	/// Empties every select box under selectTable without touching the team panel masks.
	/// </summary>
	private void DeleteSelectedPlayers()
	{
		IKB_SelectBox[] iksbs = selectTable.GetComponentsInChildren<IKB_SelectBox>();
		foreach(IKB_SelectBox iksb in iksbs)
		{
			iksb.DeleteBoxContents();
		}
	}

	/// <summary>
	/// Turns the box collider on or off in every select box.
	/// </summary>
	private void EnableSelectBoxDragAndDrop(bool enable)
	{
		IKB_SelectBox[] iksbs = selectTable.GetComponentsInChildren<IKB_SelectBox>();
		foreach(IKB_SelectBox iksb in iksbs)
		{
			iksb.EnableBoxCollider(enable);
		}
	}
	/// <summary>
	/// A head coach base gets dialog 24 with the highest partner team color level. Any other base
	/// gets dialog 4 with the skill to be learned.
	/// </summary>
	private void CheckConfirmSyuutoku()
	{
		if(IsHeadCoachBasePlayer())
		{
			ShowDialogBox(24);
			if(skillSyuutokuDialog!=null){
				skillSyuutokuDialog.SetTeamcolor(this.syuutoku_id, GetPartnerTeamColorHigherLevel());
			}
		}
		else
		{
			ShowDialogBox(4);
			if(skillSyuutokuDialog!=null){
				skillSyuutokuDialog.SetSkill(this.syuutoku_id);
			}
		}
	}

	/// <summary>
	/// Finds the highest rarity among partners; at 3 or more it fills rareLabel and opens a
	/// confirmation. For example, rarities 2 and 4 give 4 and open it, while 1 and 2 return false.
	/// </summary>
	private bool CheckRarePartner()
	{
		bool dialogIsOpen = false;
		int higherRareRarity = 0;
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
		{
			LdbMyPlayer.MyPlayer partnerPlayer = partnerIconPlayer.GetMyPlayer();

			if(UI_PDP_Utils.GetPlayerRarity(partnerPlayer.player_id) > higherRareRarity)
			{
				higherRareRarity = UI_PDP_Utils.GetPlayerRarity(partnerPlayer.player_id);
			}
		}
		if(higherRareRarity >= 3)
		{
			dialogIsOpen = true;
			// Writes the rarity inside an NGUI color tag.
			skillSyuutokuDialog.rareLabel.text = "[FF0000]" + higherRareRarity.ToString() + "[-]";
			if(IsHeadCoachBasePlayer())
			{
				// Same dialog and data as CheckConfirmSyuutoku's head coach branch, with rareLabel
				// set beforehand.
				ShowDialogBox(24);
				if(skillSyuutokuDialog!=null){
					skillSyuutokuDialog.SetTeamcolor(this.syuutoku_id, GetPartnerTeamColorHigherLevel());
				}
			}
			else
			{
				ShowDialogBox(1);
				if(skillSyuutokuDialog!=null){
					skillSyuutokuDialog.SetSkill(this.syuutoku_id);
				}
			}
		}
		return dialogIsOpen;
	}

	/// <summary>
	/// Counts every owned player whose master position is 0, across the whole roster and not just
	/// the partners.
	/// </summary>
	private int GetNumGoalKeepers()
	{
		LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

		LdbMyPlayer.MyPlayer[] myPlayerArray = table_myPlayer.Players;

		int GOALKEEPER_POSITION = 0;

		int count = 0;
		foreach(LdbMyPlayer.MyPlayer myPlayer in myPlayerArray)
		{
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(myPlayer.player_id);
			int pos = playerMasterAsset.position;
			if(pos == GOALKEEPER_POSITION)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Blocks only when the candidate is at position 0 and the roster holds exactly one such
	/// player. With two goalkeepers the candidate passes.
	/// </summary>
	private bool CheckGoalKeeperPartner(long _ply_mng_id)
	{
		bool dialogIsOpen = false;

		LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		PlayerMasterAsset playerMasterAsset = table_myPlayer.GetPlayerMasterByMngId(_ply_mng_id);

		int numGoalKeeper = GetNumGoalKeepers();

		int GOALKEEPER_POSITION = 0;
		int pos = playerMasterAsset.position;
		if(pos == GOALKEEPER_POSITION && numGoalKeeper == 1)
		{
			dialogIsOpen = true;
			ShowDialogBox(0);
		}

		return dialogIsOpen;
	}

	private bool CheckStudyAbroadPartner(long _ply_mng_id)
	{
		LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(_ply_mng_id);
		// Any nonzero is_studying blocks here, while IsSettableBase checks only for the value 1.
		if( 0 == myPlayer.is_studying ) {
			return false;
		}
		// 留学中コーチ選択を通知
		ShowDialogBox(22);
		return true;
	}

	private bool CheckLockedPartner(long _ply_mng_id)
	{
		LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(_ply_mng_id);
		// A locked player cannot be a partner; dialog 6 is shown.
		if( !myPlayer.is_locked ) {
			return false;
		}
		// ロックした選手を通知
		ShowDialogBox(6);
		return true;
	}

	private bool CheckStartingMemberPartner(long _ply_mng_id)
	{
		LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck table_deck = LDBManager.Instance.GetTable<LdbDeck>();
		// Checks the user's current deck, first its members and then its bench; a hit on either
		// shows dialog 2.
		bool dialogIsOpen = table_deck.CheckDeckMember (table_user.Deck_id, _ply_mng_id);
		if(!dialogIsOpen)
		{
			dialogIsOpen = table_deck.CheckDeckBench(table_user.Deck_id, _ply_mng_id);
		}
		if(dialogIsOpen)
			ShowDialogBox(2);

		return dialogIsOpen;
	}

	private bool CheckOtherDeckPlayer(long _ply_mng_id)
	{
		LdbDeck ldbDpText = LDBManager.Instance.GetTable<LdbDeck>();
		// Uses the one-argument overloads that take no deck id; a member or bench hit shows dialog
		// 3.
		bool dialogIsOpen = ldbDpText.CheckDeckMember(_ply_mng_id);
		if(!dialogIsOpen)
		{
			dialogIsOpen = ldbDpText.CheckDeckBench(_ply_mng_id);
		}
		if(dialogIsOpen)
			ShowDialogBox(3);

		return dialogIsOpen;
	}

	/// <summary>
	/// Returns true with dialog 8 as soon as any partner has the same mng id as the base.
	/// </summary>
	private bool CheckBaseAndPartnerIsSame()
	{
		if(basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			LdbMyPlayer.MyPlayer baseLdbMyPlayer = bpIconPlayer.GetMyPlayer();
			long bpMngId = baseLdbMyPlayer.player_mng_id;

			IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
			if(partnerIconPlayerArray != null)
			{
				foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
				{
					LdbMyPlayer.MyPlayer ppLdbMyPlayer = partnerIconPlayer.GetMyPlayer();
					if(bpMngId == ppLdbMyPlayer.player_mng_id)
					{
						ShowDialogBox(8);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the candidate (when its id is positive) plus the partners already set, and fails when
	/// fewer than 11 players would remain. For example, with 20 players, 8 partners and a
	/// candidate, 20 - 9 = 11 passes; with 10 partners, 20 - 11 = 9 shows dialog 20.
	/// </summary>
	private bool CheckFewRemainPlayer(long _ply_mng_id)
	{
		// 対象が選考済みか
		int count = ( 0 < _ply_mng_id ) ? 1 : 0;
		// 選手テーブルの選択数を取得
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		if( null != partnerIconPlayerArray ) {
			count += partnerIconPlayerArray.Length;
		}

		// 現在の残数と比較
		LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int remain = table_myPlayer.Players.Length;
		if (11 > (remain - count)) {
			// これ以上消費すると残数が最低残し数を下回る場合
			ShowDialogBox(20);
			return true;
		}
		return false;
	}

	// ------------------------------------------------------------------ OnClickDialog
	void OnClickButtonGKPartnerDialog(int buttonId)
	{
		// Like the other single-purpose handlers below, it ignores buttonId and only closes the
		// dialog.
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonOtherDeckPartnerDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonStartMemberDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuConfirmationDialog(int buttonId)
	{
		// Button 0 proceeds; any other button only dismisses.
		if(buttonId == 0)
		{
			// The per-partner checks run again at confirmation, partner by partner. The first
			// failure shows its dialog and returns without starting the request.
			IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
			if(partnerIconPlayerArray != null)
			{
				foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
				{
					LdbMyPlayer.MyPlayer ppLdbMyPlayer = partnerIconPlayer.GetMyPlayer();
					if(CheckGoalKeeperPartner(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
					if(CheckStartingMemberPartner(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
					if(CheckOtherDeckPlayer(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
					if(CheckLockedPartner(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
				}
			}
			// 「最低残しておく数」threshold を下回る場合は選択不可
			if (CheckFewRemainPlayer(-1L)) {
				return;
			}

			StartSkillSyuutoku();
		}
		else
		{
			skillSyuutokuDialog.Dismiss();
		}
	}

	void OnClickButtonMoneyInsufficientDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonBaseAndPartnerSameDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuBaseIsNotApplicableDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning1Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning2Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning3Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning4Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning5Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonSyuutokuWarning6Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileSkillWarning1Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileSkillWarning2Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileSkillWarning3Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileSkillWarning4Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuConfirmationDialog(int buttonId)
	{
		// Same flow as the skill confirmation handler, except that the goalkeeper and
		// remaining-count checks are not run.
		if(buttonId == 0)
		{
			IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
			if(partnerIconPlayerArray != null)
			{
				foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
				{
					LdbMyPlayer.MyPlayer ppLdbMyPlayer = partnerIconPlayer.GetMyPlayer();
					if(CheckStartingMemberPartner(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
					if(CheckOtherDeckPlayer(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
					if(CheckLockedPartner(ppLdbMyPlayer.player_mng_id))
					{
						return;
					}
				}
			}

			StartSkillSyuutoku();
		}
		else
		{
			skillSyuutokuDialog.Dismiss();
		}
	}

	void OnClickButtonTeamcolorSyuutokuBaseIsNotApplicableDialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning1Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning2Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning3Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning4Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning5Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuWarning6Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileColorWarning1Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileColorWarning2Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileColorWarning3Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnCkickButtonVersatileColorWarning4Dialog(int buttonId)
	{
		skillSyuutokuDialog.Dismiss();
	}

	void OnClickButtonTeamcolorSyuutokuConfirmationWithInsightColorDialog(int buttonId)
	{
	}

	/// <summary>
	/// Cost is base level × COST_BASE × partner count; for example, level 12 with 3 partners gives
	/// 12 × 1000 × 3 = 36000. The parameter hides the basePlayer field inside this method.
	/// </summary>
	private int CalculateBasicCost(LdbMyPlayer.MyPlayer basePlayer)
	{
		int cost = 0;
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		int numPartner = partnerIconPlayerArray.Length;

		cost = basePlayer.level * COST_BASE * numPartner;
		return cost;
	}

	// ステータスから育成コストを算出
	private int CalculateCost(LdbMyPlayer.MyPlayer basePlayer)
	{
		// The final cost currently equals the basic cost.
		int cost = CalculateBasicCost(basePlayer);
		int retVal = cost;

		return retVal;
	}

	/// <summary>
	/// Without a base the cost is 0; otherwise it is computed and clamped at 0. The result is
	/// cached for the money comparisons.
	/// </summary>
	private void UpdateCost()
	{
		int cost = 0;
		if(basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			LdbMyPlayer.MyPlayer baseLdbMyPlayer = bpIconPlayer.GetMyPlayer();

			cost = CalculateCost(baseLdbMyPlayer);
			if (cost < 0) {
				cost = 0;
			}
		}
		costSkillSyuutoku = cost;
		// The cost is shown inside an NGUI color tag.
		costLabel.text = "[00FFD7]" + cost.ToString() + "[-]";

		int dispMoneyNum = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
		// When the cost is positive and above displayed money, the label is rewritten with a
		// different color tag; a zero cost never gets that tag.
		if(costSkillSyuutoku > 0 && dispMoneyNum < costSkillSyuutoku)
		{
			costLabel.text = "[FF0000]" + cost.ToString() + "[-]";
		}
	}

	/// <summary>
	/// Refreshes the base icon and the target rate, restores the frame color, and then sets the
	/// button state. It relies on costSkillSyuutoku already being current.
	/// </summary>
	private void UpdateStatus()
	{
		if (basePlayer)
		{
			basePlayer.UpdateIconData();
		}

		// The float rate is truncated, so 57.9 becomes a target of 57.
		percentage_target = (int)GetPercentage();
		UISprite sp = iconFrameBaseBg.GetComponent<UISprite>();
		sp.color = iconFrameColor;

		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		// The button is enabled only with a base, at least one partner and enough money for the
		// cached cost; otherwise it is disabled.
		if(partnerIconPlayerArray.Length > 0 && basePlayer != null)
		{
			int dispMoneyNum = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
			if(dispMoneyNum >= costSkillSyuutoku)
			{
				print ("ENABLED IKUSEI BUTTON");
				button.GetComponent<UIButton>().isEnabled = true;
				buttonText.color = Color.white;
				buttonDisabled.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				DisableIkuseiButton();
			}
		}
		else
		{
			print ("DISABLED IKUSEI BUTTON");
			button.GetComponent<UIButton>().isEnabled = false;
			buttonText.color = Color.gray;
			buttonDisabled.GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// True when the base's master position is below the COACH value of
	/// HelperFunctions.PlayerPosition.
	/// </summary>
	private bool BasePlayerIsNeitherACoachNorASponser()
	{
		LdbMyPlayer.MyPlayer bpMaster = basePlayer.GetMyPlayer();
		long ply_mng_id = bpMaster.player_mng_id;
		int pl_id = UI_get_comm_datas.GetMasterId( ply_mng_id );
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(pl_id);
		int pos = playerMasterAsset.position;
		return pos < (int)HelperFunctions.PlayerPosition.COACH;
	}

	private void EnableIkuseiButton()
	{
		print ("ENABLED IKUSEI BUTTON");
		button.GetComponent<UIButton>().isEnabled = true;
		buttonText.color = Color.white;
		buttonDisabled.GetComponent<UIButton>().isEnabled = false;
	}


	private void DisableIkuseiButton()
	{
		print ("DISABLED IKUSEI BUTTON");
		button.GetComponent<UIButton>().isEnabled = false;
		buttonText.color = Color.gray;
		buttonDisabled.GetComponent<UIButton>().isEnabled = true;
	}

	private void AnimateEXPGage()
	{
	}

	private void AnimateEXPPlusGage()
	{

	}

	/// <summary>
	/// Same state change as DisableIkuseiButton, without the log line.
	/// </summary>
	private void Disable()
	{
		button.GetComponent<UIButton>().isEnabled = false;
		buttonText.color = Color.gray;
		buttonDisabled.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// With no dialog assigned nothing is shown, but the calling checks still return their failure
	/// result.
	/// </summary>
	private void ShowDialogBox(int dialogId)
	{
		if(skillSyuutokuDialog != null)
		{
			skillSyuutokuDialog.Show(dialogId);
		}
	}

	// ----------------------------------------------------------------------
	public int SetBasePlayer( long _player_manage_id, bool _force_cleate) {
		// Returns -2 when an empty frame rejects the player, -1 when the icon cannot be created,
		// and 0 on success; on success it refreshes cost and status and opens partner drag-drop.
		print ("SetBasePlayer");
		// ベース元
		// 現在の設定済みからクリアしてキャンセルをしていない限りは入れ替え不可能
		if (ddcBase.IsEmpty() && (!IsSettableBase(_player_manage_id))) {
			return -2;
		}
		// ベース設定
		if( !CleateBasePlayerIcon( _player_manage_id, _force_cleate ) ) {
			return -1;
		}

		print ("BasePlayer Is : " + basePlayer.name);

		UpdateCost();
		UpdateStatus();

		// Moves the drag highlight from the base frame to the partner boxes that are not yet
		// filled.
		ddhBase.HideHighlight();
		if(ikbSelectPanel != null)
		{
			ikbSelectPanel.ShowDragDropHighlighting_OnlyNotSetPlayer(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
			ikbSelectPanel.EnableDragDrop(true);
		}
		return 0;
	}

	/// <summary>
	/// Clearing the base also removes every partner, so the screen returns to its initial state;
	/// UpdateStatus runs last, after the partners are gone.
	/// </summary>
	public void RemoveBasePlayer() {
		DestroyBasePlayerIcon();
		basePlayer = null;
		Disable();
		UpdateCost();

		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);

		RemoveAllPartnerPlayer();
		UpdateStatus();
	}

	// --------------------------------------------------
	private bool CleateBasePlayerIcon( long _player_manage_id, bool _force_cleate) {
		// すでに生成済みなら、強制生成しない限り生成しない
		if( !ddcBase.IsEmpty() ) {
			if( _force_cleate ) {
				DestroyBasePlayerIcon();
			}
			else {
				return false;
			}
		}

		// Without ikbTeamPanel this returns false, even after a forced call has already destroyed
		// the old icon.
		if( null != ikbTeamPanel ) {
			// 出力して選択状態にする
			LdbMyPlayer ply = LDBManager.Instance.GetTable<LdbMyPlayer>();
			LdbMyPlayer.MyPlayer player = ply.GetPlayerByMngId( _player_manage_id );
			GameObject playerIconObj = ikbTeamPanel.CleatePlayerIcon(
				_player_manage_id, player.player_id, iconFrameBase, TeamPanelBase.E_DISP_STATUS.SHOW, false, player.is_locked);

			IKB_DragDropItem ddi = playerIconObj.GetComponent<IKB_DragDropItem>();
			if( null != ddi ) {
				// Tapping the base icon removes it, and tapping its player portion opens details.
				ddi.onTapItem = OnTapBaseIcon;
				ddi.onTapPlayerIcon = OnTapPlayer;
			}

			// basePlayer becomes the new icon's IKB_IconPlayer.
			basePlayer = playerIconObj.GetComponent<IKB_IconPlayer>();
			return true;
		}
		return false;
	}

	private void DestroyBasePlayerIcon() {
		// Destroy is deferred to the end of the frame, and basePlayer is cleared only if an icon
		// was found.
		IKB_IconPlayer icon_player = ddcBase.GetIconPlayer();
		if( null != icon_player ) {
			Destroy( icon_player.gameObject );
			basePlayer = null;
		}
	}

	public long GetBasePlayerManageId() {
		// Returns -1 when the base frame holds no icon.
		long player_manage_id = -1;

		IKB_IconPlayer icon_player = ddcBase.GetIconPlayer();
		if( null != icon_player ) {
			player_manage_id = icon_player.GetMyPlayer().player_mng_id;
		}

		return player_manage_id;
	}

	/// <summary>
	/// Checks, in order, study status, full skill slots, excluded model types, and a head coach
	/// with 3 or more colors. The first match shows its dialog and returns false.
	/// </summary>
	public bool IsSettableBase( long _player_manage_id ) {
		LdbMyPlayer ply = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer player = ply.GetPlayerByMngId( _player_manage_id );

		// 留学中コーチはスキル習得対象外
		if( 1 == player.is_studying ) {
			ShowDialogBox(23);
			return false;
		}

		// スキルスロットが4つ全部埋まっている場合は習得対象外
		if( 0 <= player.skill_id_1
			&& 0 <= player.skill_id_2
			&& 0 <= player.skill_id_3
			&& 0 <= player.skill_id_4 ) {
			ShowDialogBox(21);
			return false;
		}

		// スキル補強コーチ、コーチ、ガンバくん、総監督のコーチ(新チームカラー仕様：ヘッドコーチ以外のコーチ)はスキル習得対象外
		if( ModelManager.IsSkillAddCoach(player.player_id) || ModelManager.IsCoach(player.player_id) || ModelManager.IsSponsor(player.player_id) || ModelManager.IsCoachForHeadCoach(player.player_id) || ModelManager.IsMisanga(player.player_id) ) {
			ShowDialogBox(7);
			return false;
		}

		// チームカラーが3つ以上設定されている場合は対象外
		if( ModelManager.IsHeadCoach(player.player_id) ) {
			int fullFlg = 0;
			// 設定済みのカラースロット数を数える
			foreach(LdbMyPlayer.TeamColor setColor in player.team_color) {
				// Only colors with a positive id count; for example, ids 4, 0 and 9 count as 2 and
				// pass.
				if( 0 < setColor.id ) {
					fullFlg++;
				}
			}
			if( fullFlg >= 3 ) {
				ShowDialogBox(27);
				return false;
			}
		}
		return true;
	}

	// ----------------------------------------------------------------------
	public int SetPartnerPlayer( long _player_manage_id ) {
		// Returns -3 when a rule dialog was shown, -2 when the partner rules reject the candidate,
		// -1 when no empty box exists, and 0 on success.
		print ("SetPartnerPlayer");
		// 留学中コーチチェック
		bool dialogOpen = false;

		// 留学中かどうかをチェック
		dialogOpen = CheckStudyAbroadPartner(_player_manage_id);
		if(dialogOpen) {
			return -3;
		}

		// GKはスキル習得対象外
		dialogOpen = CheckGoalKeeperPartner(_player_manage_id);
		if(dialogOpen) {
			return -3;
		}

		dialogOpen = CheckStartingMemberPartner(_player_manage_id);
		if(dialogOpen) {
			return -3;
		}

		dialogOpen = CheckOtherDeckPlayer(_player_manage_id);
		if(dialogOpen) {
			return -3;
		}

		dialogOpen = CheckLockedPartner(_player_manage_id);
		if(dialogOpen) {
			return -3;
		}

		int master_id = UI_get_comm_datas.GetMasterId(_player_manage_id);
		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(master_id);
		// Positions 6 and 7 go through the head coach team color rules; every other position goes
		// through the skill rules.
		if( pma.position == 6 || pma.position == 7 ) {
			if ( !IsSettableHeadCoachPartner( _player_manage_id ) ) {
				return -2;
			}
		}
		else if ( !IsSettablePartner(_player_manage_id) ) {
			return -2;
		}

		// 一定数以下の残数であれば再生成しない(残しておく最低残し数)
		if (CheckFewRemainPlayer(_player_manage_id)) {
			return -3;
		}

		// パートナー設定
		IKB_SelectBox addBox = CleatePartnerPlayerIcon( _player_manage_id );

		// A null box means there was no free slot or a panel reference is missing.
		if( null == addBox ) {
			return -1;
		}

		// ベースが設定されていたら確率表示更新
		if( basePlayer != null) {
			UpdateCost();
			UpdateStatus();
		}
		addBox.HideDragDropHighlight();
		addBox.HideFukidashi();

		// 取得するスキルIDを保持
		{
			LdbMyPlayer table_myPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			LdbMyPlayer.MyPlayer player = table_myPlayer.GetPlayerByMngId( _player_manage_id );
			// The id comes from the partner just added, so with several partners the last one
			// added decides what is learned.
			if (IsHeadCoachBasePlayer()) {
				this.syuutoku_id = LdbMyPlayer.GetTeamColorArray(player.team_color, 0).id;
			} else {
				this.syuutoku_id = player.skill_id_1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Places the icon in the first empty select box and returns that box, or null when no box or
	/// panel is available.
	/// </summary>
	private IKB_SelectBox CleatePartnerPlayerIcon ( long _player_manage_id ) {
		IKB_SelectBox set_box = null;
		if( null != ikbSelectPanel && null != ikbTeamPanel ) {
			set_box = ikbSelectPanel.GetEmptySelectBox();

			if( null != set_box ) {
				LdbMyPlayer ply = LDBManager.Instance.GetTable<LdbMyPlayer>();
				LdbMyPlayer.MyPlayer player = ply.GetPlayerByMngId( _player_manage_id );

				GameObject playerIconObj = ikbTeamPanel.CleatePlayerIcon(
					_player_manage_id, player.player_id, set_box.gameObject, TeamPanelBase.E_DISP_STATUS.SHOW, false, player.is_locked);

				IKB_DragDropItem ddi = playerIconObj.GetComponent<IKB_DragDropItem>();
				if( null != ddi ) {
					ddi.onTapItem = OnTapPartnerIcon;
					ddi.onTapPlayerIcon = OnTapPlayer;
				}
			}
		}
		return set_box;
	}

	/// <summary>
	/// Returns null when either panel reference is missing.
	/// </summary>
	public IKB_SelectBox GetEmptySelectBox() {
		IKB_SelectBox set_box = null;
		if( null != ikbSelectPanel && null != ikbTeamPanel ) {
			set_box = ikbSelectPanel.GetEmptySelectBox();
		}
		return set_box;
	}

	public void DestroyPartnerPlayerIcon( long _player_manage_id ) {
		if( null != ikbSelectPanel ) {
			ikbSelectPanel.RemovePlayerFromMainTable( _player_manage_id );
		}
	}

	public bool IsSetPartnerPlayer( long _player_manage_id ) {
		return ( null != ikbSelectPanel && ikbSelectPanel.IsSetPartnerPlayer( _player_manage_id ) );
	}

	/// <summary>
	/// Shrinks the select panel after removing the icon, then refreshes cost and rate if a base
	/// exists.
	/// </summary>
	public void RemovePartnerPlayer ( long _player_manage_id ) {
		DestroyPartnerPlayerIcon( _player_manage_id );
		if( null != ikbSelectPanel ) {
			ikbSelectPanel.ReduceSelectPanel();
		}

		// ベースが設定されていたら確率表示更新
		if( basePlayer != null) {
			UpdateCost();
			UpdateStatus();
		}
	}

	public void RemoveAllPartnerPlayer() {
		// The array is taken once before the removals, so the loop keeps visiting every original
		// partner; entries with mng id -1 are skipped.
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		if(partnerIconPlayerArray != null)
		{
			foreach(IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray)
			{
				LdbMyPlayer.MyPlayer ppLdbMyPlayer = partnerIconPlayer.GetMyPlayer();
				if(null != ikbTeamPanel && ppLdbMyPlayer.player_mng_id != -1) {
					RemovePartnerPlayer(ppLdbMyPlayer.player_mng_id);
					ikbTeamPanel.SetIconMask(false, ppLdbMyPlayer.player_mng_id);
				}
			}
		}
	}

	// ヘッドコーチのカラースキル習得
	public bool IsSettableHeadCoachPartner ( long _player_manage_id ) {
		// Team color partners need a head coach base; otherwise dialog 14 is shown.
		if( !IsHeadCoachBasePlayer() ) {
			ShowDialogBox(14);
			return false;
		}

		LdbMyPlayer ply = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer pp_ply_mst = ply.GetPlayerByMngId(_player_manage_id);// パートナーのチームカラー取得
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();//作成ずみのコース取得
		// Compares the candidate with the first partner already set. For example, a first partner
		// with color 5 and a single-type candidate with slot 0 color 7 and slot 1 color 9 differs
		// from both, so dialog 28 is shown.
		if(partnerIconPlayerArray != null && 0 < partnerIconPlayerArray.Length)
		{
			LdbMyPlayer.MyPlayer cp_ply_mst =  partnerIconPlayerArray[0].GetMyPlayer();//作成対象のプレーヤ

			if(LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id > 0//ベースチームカラー習得対象=カラーあり
				&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id != LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id//作成済みコース:ベースとカラー(レベルは無視)異なる
				&& LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).type == TeamColorMasterAsset.E_COLOR_TYPE.SINGLE//ベースチームカラー習得対象:ベースカラー単一
				&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id != LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 1).id) {//作成済みコース:ベースサブカラー(レベルは無視)と異なる
				// 作成済みコース:ベースと単一カラー 対象:ベースと異なるカラー
				ShowDialogBox(28);
				return false;
			}
			else if( LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id > 0//ベースチームカラー習得対象=カラーあり
					&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id != LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id//作成済みコース:ベースとカラー(レベルは無視)異なる
					&& LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).type == TeamColorMasterAsset.E_COLOR_TYPE.SINGLE//ベースチームカラー習得対象:ベースカラー単一
					&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id == LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 1).id//作成済みコース:ベースサブカラー(レベルは無視)と同一
					&& LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 1).type == TeamColorMasterAsset.E_COLOR_TYPE.DIVISION) {//ベースサブチームカラー習得対象:サブカラー2色
				// 作成済みコース:ベースサブカラー 対象:ベースと単一カラー
				ShowDialogBox(29);
				return false;
			}
			else if(LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id > 0//ベースチームカラー習得対象=カラーあり
					&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id != LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id//作成済みコース:ベースとカラー(レベルは無視)異なる
					&& LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).type == TeamColorMasterAsset.E_COLOR_TYPE.SINGLE//ベースチームカラー習得対象:ベースカラー単一
					&& LdbMyPlayer.GetTeamColorArray(cp_ply_mst.team_color, 0).id == LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 1).id//作成済みコース:ベースサブカラー(レベルは無視)と同一
					&& LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 1).type == TeamColorMasterAsset.E_COLOR_TYPE.GRADATION) {//ベースサブチームカラー習得対象:グラデーション
				// 作成済みコース:ベースサブカラー 対象:ベースと単一カラー
				ShowDialogBox(30);
				return false;
			}
		}
		// パートナーのスキル属性取得
		// カラー情報取得
		TeamColorData.Data undoTeamColor = null;
		bool versatile_color = false;
		// The color lookup is done only for a positive id; a versatile value above 0 marks the
		// color.
		if (LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id > 0) {
			undoTeamColor = LoadTeamColor.Instance.GetTeamColorInfo( LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id );

			// 万能カラーか
			if (undoTeamColor.versatile > 0) {
				versatile_color = true;
			}
		}

		// A candidate without a slot 0 color is rejected; the base is a head coach by this point,
		// so dialog 32 is shown.
		if (LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id <= 0) {
			if (IsHeadCoachBasePlayer()) {
				ShowDialogBox(32);
			} else {
				ShowDialogBox(14);
			}
			return false;
		}

		// Versatile values 2, 3 and 9 map to dialogs 35, 36 and 37; any other positive value maps
		// to 34.
		if (versatile_color) {
			// 万能カラーは習得対象外
			switch (undoTeamColor.versatile) {
				case 2 : ShowDialogBox(35); break;
				case 3 : ShowDialogBox(36); break;
				case 9 : ShowDialogBox(37); break;
				default : ShowDialogBox(34); break;
			}
			return false;
		}
		// A DIVISION color in slot 0 cannot be learned.
		if (LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).type == TeamColorMasterAsset.E_COLOR_TYPE.DIVISION) {
			ShowDialogBox(31);
			return false;
		}

		if (basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			if( null != bpIconPlayer ) {

				LdbMyPlayer.MyPlayer baseLdbMyPlayer = bpIconPlayer.GetMyPlayer();
				// Rejected with dialog 33 when the base already has the candidate's slot 0 color
				// in its slot 0 or slot 1.
				if (LdbMyPlayer.GetTeamColorArray(baseLdbMyPlayer.team_color, 0).id == LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id
				|| LdbMyPlayer.GetTeamColorArray(baseLdbMyPlayer.team_color, 1).id == LdbMyPlayer.GetTeamColorArray(pp_ply_mst.team_color, 0).id) {
					ShowDialogBox(33);
					return false;
				}
			}
		}
		return true;
	}

	// パートナー選手の習得条件を満たした選手かどうか
	public bool IsSettablePartner ( long _player_manage_id ) {
		// A head coach base only takes team color partners, so dialog 26 is shown here.
		if (IsHeadCoachBasePlayer()) {
			ShowDialogBox(26);
			return false;
		}

		// パートナーのスキル取得
		LdbMyPlayer ply = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer pp_ply_mst = ply.GetPlayerByMngId( _player_manage_id );// パートナーのスキル取得
		long pp_pmng_id = pp_ply_mst.player_mng_id;
		// リンクスキルはプレイヤーも編集
		int pp_pid = UI_get_comm_datas.GetMasterId(pp_pmng_id);
		PlayerMasterAsset pp_pma = PlayerMasterManager.Instance.Get( pp_pid );

		// ベースとなるスキル情報を取得
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		// These rules compare the candidate with the first partner already set; with no partners
		// they are skipped.
		if(partnerIconPlayerArray != null && 0 < partnerIconPlayerArray.Length)
		{
			LdbMyPlayer.MyPlayer cp_ply_mst =  partnerIconPlayerArray[0].GetMyPlayer();
			long cp_pmng_id = cp_ply_mst.player_mng_id;
			// ミサンガはプレイヤー編集対象外
			int cp_pid = UI_get_comm_datas.GetMasterId(cp_pmng_id);
			PlayerMasterAsset cp_pma = PlayerMasterManager.Instance.Get( cp_pid );

			// Once the first partner is a Misanga, no further partner is accepted.
			if ( cp_pma.position == (int)HelperFunctions.PlayerPosition.MISANGA_01 ) {
				ShowDialogBox(39);
				return false;
			}
			// A Misanga candidate cannot join when the first partner is not a Misanga.
			if ( cp_pma.position != (int)HelperFunctions.PlayerPosition.MISANGA_01
				&& pp_pma.position == (int)HelperFunctions.PlayerPosition.MISANGA_01) {
				ShowDialogBox(40);
				return false;
			}

			// ベースとパートナーのスロット1のスキルIDが
			if ( 0 < pp_ply_mst.skill_id_1
				&& cp_ply_mst.skill_id_1 != pp_ply_mst.skill_id_1
				&& pp_ply_mst.skill_type_1 == (int)HelperFunctions.PlayerSkillType.TYPE_ACTIVE
				&& cp_ply_mst.skill_id_1 != pp_ply_mst.skill_id_2 ) {
				// 同種類なら違うスキルIDはだめ
				ShowDialogBox(10);
				return false;
			}
			else if ( 0 < pp_ply_mst.skill_id_1 && cp_ply_mst.skill_id_1 != pp_ply_mst.skill_id_1
						&& pp_ply_mst.skill_type_1 == (int)HelperFunctions.PlayerSkillType.TYPE_ACTIVE
						&& cp_ply_mst.skill_id_1 == pp_ply_mst.skill_id_2 ) {
				// スロット1のスキルIDが同一で、スロット2のスキルIDがキック系スキルの場合は習得不可
				if (pp_ply_mst.skill_type_2 == (int)HelperFunctions.PlayerSkillType.TYPE_KICK) {
					ShowDialogBox(11);
					return false;
				}

				// スロット1のスキルIDが同一で、スロット2のスキルIDがディフェンス系スキルの場合は習得不可
				if (pp_ply_mst.skill_type_2 == (int)HelperFunctions.PlayerSkillType.TYPE_DEFENCE) {
					ShowDialogBox(12);
					return false;
				}
			}
		}
		//---------------------------
		// 万能スキルIDチェックここから
		//---------------------------
		LdbSkillMaster table_skillMaster = LDBManager.Instance.GetTable<LdbSkillMaster>();
		SkillMaster.Data skill = null;
		bool versatile_skill = false;
		// The skill is looked up only for a positive id.
		if (pp_ply_mst.skill_id_1 > 0) {
			skill = table_skillMaster.GetSkill( pp_ply_mst.skill_id_1 );

			// 万能スキルか
			if (skill.versatile_skill > 0) {
				versatile_skill = true;
			}
		}

		// No slot 1 skill means nothing to learn; the base is not a head coach here, so dialog 14
		// is shown.
		if (pp_ply_mst.skill_id_1 <= 0) {
			if (IsHeadCoachBasePlayer()) {
				ShowDialogBox(32);
			} else {
				ShowDialogBox(14);
			}
			return false;
		}

		// Values 1, 2, 3 and 9 show dialogs 16 to 19. Any other positive value returns false with
		// no dialog.
		if (versatile_skill) {
			switch (skill.versatile_skill) {
				case 1 : ShowDialogBox(16); break;
				case 2 : ShowDialogBox(17); break;
				case 3 : ShowDialogBox(18); break;
				case 9 : ShowDialogBox(19); break;
			}
			return false;
		}
		//---------------------------
		// 万能スキルIDチェックここまで
		//---------------------------

		// パートナー選手のスロット1がキック系スキルならダメ
		if(pp_ply_mst.skill_type_1 == (int)HelperFunctions.PlayerSkillType.TYPE_KICK)
		{
			ShowDialogBox(13);
			return false;
		}

		if(basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			if( null != bpIconPlayer ) {
				LdbMyPlayer.MyPlayer baseLdbMyPlayer = bpIconPlayer.GetMyPlayer();
				long bp_player_mng_id = baseLdbMyPlayer.player_mng_id;
				int pid = UI_get_comm_datas.GetMasterId(bp_player_mng_id);
				PlayerMasterAsset pma = PlayerMasterManager.Instance.Get( pid );

				// A base with slot 4 filled cannot take a Misanga partner.
				if( 0 <= baseLdbMyPlayer.skill_id_4 &&
					pp_pma.position == (int)HelperFunctions.PlayerPosition.MISANGA_01) {
					ShowDialogBox(41);
					return false;
				}

				// The candidate's slot 1 skill must not already be in any of the base's four
				// slots.
				if(baseLdbMyPlayer.skill_id_1 == pp_ply_mst.skill_id_1
					|| baseLdbMyPlayer.skill_id_2 == pp_ply_mst.skill_id_1
					|| baseLdbMyPlayer.skill_id_3 == pp_ply_mst.skill_id_1
					|| baseLdbMyPlayer.skill_id_4 == pp_ply_mst.skill_id_1) {
					// ベースとパートナーに同一スキルが入っていたらダメ
					ShowDialogBox(15);
					return false;
				}
			}
		}
		return true;
	}

	// ----------------------------------------------------------------------
	private void OnTapBaseIcon(GameObject _go_tap_icon) {
		IKB_IconPlayer iconPlayer = null;
		long player_mng_id = -1;
		if( null != _go_tap_icon ) {
			iconPlayer = _go_tap_icon.GetComponent<IKB_IconPlayer>();
			if( null != iconPlayer ) {
				player_mng_id = iconPlayer.GetMyPlayer().player_mng_id;

				if( null != ikbTeamPanel && -1 != player_mng_id ) {
					RemoveBasePlayer();
					ikbTeamPanel.SetIconMask( false, player_mng_id );
				}
			}
		}
	}

	// ----------------------------------------------------------------------
	private void OnTapPartnerIcon(GameObject _go_tap_icon) {
		IKB_IconPlayer iconPlayer = null;
		long player_mng_id = -1;
		if( null != _go_tap_icon ) {
			iconPlayer = _go_tap_icon.GetComponent<IKB_IconPlayer>();
			if( null != iconPlayer ) {
				player_mng_id = iconPlayer.GetMyPlayer().player_mng_id;

				if( null != ikbTeamPanel && -1 != player_mng_id ) {
					RemovePartnerPlayer( player_mng_id );
					ikbTeamPanel.SetIconMask( false, player_mng_id );
				}
			}
		}
	}

	// ----------------------------------------------------------------------

	/// <summary>
	/// 選手がタップされたときの処理
	/// </summary>
	/// <param name="player">タップされた選手</param>
	void OnTapPlayer(GameObject player) {
		// イベント処理中の場合は受け付けない
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}

		print("OnTapPlayer");
		IKB_IconPlayer iconPlayer = player.GetComponent<IKB_IconPlayer>();
		long player_mng_id = iconPlayer.GetMyPlayer().player_mng_id;

		// ミサンガならば、選択した選手のスキル詳細を表示してさよなら
		int master_id = UI_get_comm_datas.GetMasterId(iconPlayer.GetMyPlayer().player_mng_id);
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(master_id);
		// Misanga icons open the skill detail popup instead of the player detail popup. An evolved
		// one needs a positive SKILL_01 value and is opened by mng id; any other is opened by
		// master id with the last argument true.
		if (ModelManager.IsMisanga(playerMasterAsset)) {
			if (ModelManager.IsExMisanga(master_id)) {
				// 進化済み個体の場合

				// 表示するスキルがあるか
				int skill = System.Convert.ToInt32( UI_get_comm_datas.get_my_player_data( player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false ) );

				if (0 >= skill) {
					// 表示するスキルが無い場合はスキップ
					return;
				}

				// 所持プレイヤー選択画面の詳細画面
				GameObject popup_skill4_detail_object = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0,0,0), IKB_MainSetting.Instance);
				seq_skill4_detail_popup skill4_detail = popup_skill4_detail_object.GetComponent<seq_skill4_detail_popup>();
				skill4_detail.Init(player_mng_id, -10, false);
			} else {
				// 進化前個体の場合

				// ミサンガの全体のスキル習得一覧を開く
				GameObject popup_skill4_detail_object = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0,0,0), IKB_MainSetting.Instance);
				seq_skill4_detail_popup skill4_detail = popup_skill4_detail_object.GetComponent<seq_skill4_detail_popup>();
				skill4_detail.Init(master_id, -10, true);
			}
			return ;
		}


		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail",new Vector3(0,0,0), IKB_MainSetting.Instance);
		if( null != obj ) {
			// 詳細Poppuのロックマークを非表示
			print (player.transform.parent.name);
			// Icons whose parent name contains "SelectBox" have the lock mark hidden on the detail
			// popup.
			if (player.transform.parent.name.Contains("SelectBox")) {
				obj.SendMessage( "ShowFavoriteLock", false );
			}

			seq_player_detail_popup popup = obj.GetComponent<seq_player_detail_popup>();
			if( null != popup ) {
				// 所持プレイヤー選択画面の詳細画面
				UI_PDP_ButtonsController.MODE disp_mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
				// Opens the detail popup in one-button mode, for the player's own category.
				popup.Init(player_mng_id,disp_mode,seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10 );
				popup.target_player_icon = iconPlayer.playerIconTypeC;
			}
		}
	}

	// ----------------------------------------------------------------------

	// ------------------------------------------------------------------
	// ベースプレイヤーがヘッドコーチか
	private bool IsHeadCoachBasePlayer()
	{
		// False when no base is set; otherwise compares the base's master position with
		// HEAD_COACH.
		if( basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			LdbMyPlayer.MyPlayer bpMaster = bpIconPlayer.GetMyPlayer();
			long ply_mng_id = bpMaster.player_mng_id;
			int pl_id = UI_get_comm_datas.GetMasterId( ply_mng_id );
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(pl_id);
			int pos = playerMasterAsset.position;
			if(pos ==  (int)HelperFunctions.PlayerPosition.HEAD_COACH)
			{
				return  true;
			}
		}
		return false;
	}

	/// <summary>
	/// チームカラー習得の対象のスキルについて、パートナーのチームカラーのレベルの最大を取得する
	/// </summary>
	/// <returns>パートナーのチームカラーのレベルの最大</returns>
	private int GetPartnerTeamColorHigherLevel(){
		// Highest slot 0 team color level among partners; for example, levels 2, 5 and 3 give 5,
		// and no partners gives 0.
		int retVal = 0;
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		foreach(IKB_IconPlayer pp_player in partnerIconPlayerArray)
		{
			LdbMyPlayer.MyPlayer ppLdbMyPlayer = pp_player.GetMyPlayer();
			int pp_player_level = LdbMyPlayer.GetTeamColorArray(ppLdbMyPlayer.team_color, 0).level;
			if( pp_player_level > retVal){
				retVal = pp_player_level;
			}
		}

		return retVal;
	}

	/// <summary>
	/// A head coach base fails with dialog 27 at 3 or more colors. Other bases fail with dialog 21
	/// when skill slots 1 to 3 are filled, a check run only when CheckIncludedMisanga finds no
	/// Misanga partner.
	/// </summary>
	private bool CheckSlotNumber()
	{
		// ベースが設定されているかどうか
		if(basePlayer != null)
		{
			IKB_IconPlayer bpIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
			LdbMyPlayer.MyPlayer bpMaster = bpIconPlayer.GetMyPlayer();
			long ply_mng_id = bpMaster.player_mng_id;
			int pl_id = UI_get_comm_datas.GetMasterId( ply_mng_id );
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(pl_id);
			int pos = playerMasterAsset.position;
			if( pos == (int)HelperFunctions.PlayerPosition.HEAD_COACH )
			{
				// カラー属性設定されている数を確認
				int fullFlg = 0;
				// 設定済みのカラースロット数を数える
				foreach(LdbMyPlayer.TeamColor setColor in bpMaster.team_color) {
					if( 0 < setColor.id ) {
						fullFlg++;
					}
				}
				if( fullFlg >= 3 ) {
					// 全装備スロット　カラーが装備されている場合、次に無いメッセージを表示する
					ShowDialogBox(27);
					return true;
				}
			}
			else if(!CheckIncludedMisanga())
			{
				// スキルスロットが空いているかどうかを確認
				if( 0 <= bpMaster.skill_id_1
					&& 0 <= bpMaster.skill_id_2
					&& 0 <= bpMaster.skill_id_3)
				{
					ShowDialogBox(21);
					return true;
				}
			}
		}

		return false;
	}

	// ミサンガが含まれているか
	private bool CheckIncludedMisanga() {
		// 選択したパートナーが含まれているか
		IKB_IconPlayer[] partnerIconPlayerArray = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		foreach( IKB_IconPlayer partnerIconPlayer in partnerIconPlayerArray ) {
			LdbMyPlayer.MyPlayer ppLdbMyPlayer = partnerIconPlayer.GetMyPlayer();
			long ply_mng_id = ppLdbMyPlayer.player_mng_id;
			int pl_id = UI_get_comm_datas.GetMasterId( ply_mng_id );
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(pl_id);
			int pos = playerMasterAsset.position;
			if ( pos == (int)HelperFunctions.PlayerPosition.MISANGA_01) {

				ShowDialogBox(38);

				if (skillSyuutokuDialog != null) {
					skillSyuutokuDialog.SetSkill(this.syuutoku_id);
				}

				return true;
			}

		}

		return false;
	}


	private bool IsInsightColor( int id ) {
		return false;
	}
}
