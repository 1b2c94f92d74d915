/*
 * Shows a list of stored tactical skills and lets the user set, release or swap the skill in one
 * numbered slot, which is either a regular slot or an ex slot. The selection popup's mode decides
 * what a banner click does. Each click starts a named coroutine that waits, opens a confirm popup
 * and sets is_selecting, which blocks other clicks meanwhile. A "yes" handler opens a connecting
 * popup and asks the LdbTacticalSkill table to write the slot, and the table's finish callback
 * closes that popup. The sort popup keeps four sort keys, each cycling through 0, 1 and 2. It
 * saves them to the same table and passes them to the receiver's SortPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mode field decides how banners react. SELECT_SKILL leads to the set dialog or to the
/// release/change options. CHANGE_SKILL leads to a swap into the slot already chosen. WAIT_CONFIRM
/// matches no case in OnClickBanner, so clicks do nothing while it is set.
/// </summary>
public class seq_select_tactical_skill_popup : seq_tactical_skill_popup_base
{
	// *****************************************************
	// 定数
	// *****************************************************

	public enum E_MODE
	{
		SELECT_SKILL,
		CHANGE_SKILL,
		/// <summary>
		/// InitMain gives this mode an empty title. It is set only while a dialog coroutine or the
		/// options popup is pending.
		/// </summary>
		WAIT_CONFIRM,
	}

	// *****************************************************
	// 変数
	// *****************************************************

	E_MODE mode;

	// *****************************************************
	// 関数
	// *****************************************************

	public void Init(E_MODE _mode, int _selected_slot_number, GameObject _go_receiver, string _fuc_name, bool _is_ex_slots, float pos_z = -10.0f)
	{
		{
			// 引数の値に基づいた本座標を確定させる
			Vector3 v = base.transform.localPosition;
			// Only z is replaced, and x and y keep their current values. Confirm popups open at
			// this z minus 10, so the default of -10 puts them at -20.
			v.z = pos_z;
			base.transform.localPosition = v;
		}

		// Slot numbers are 1-based, so slot 3 reads index 2 of slots or ex_slots. The origin copy
		// keeps the value passed in, while OnClickBanner may overwrite the working value and
		// is_ex_slots.
		this.selected_slot_number_origin = this.selected_slot_number = _selected_slot_number;
		// OnFinishToBack uses bge and receiver_fuc_name to SendMessage the receiver on the way
		// back. OnClickSale sends a fixed name to bge instead.
		bge = _go_receiver;
		receiver_fuc_name = _fuc_name;
		is_ex_slots = _is_ex_slots;
		// Runs after every field is set. InitMain is also called again from
		// OnDecideReleaseOrChange and OnFinishReleaseSkill to redraw the list in a new mode or the
		// same one.
		InitMain(_mode);
	}
	private void InitMain(E_MODE _mode)
	{
		mode = _mode;
		switch (mode)
		{
		case E_MODE.SELECT_SKILL:
			SetTitle(string.Empty + "スキルを選択してください");
			break;
		case E_MODE.CHANGE_SKILL:
			SetTitle(string.Empty + "交換するスキルを選択してください");
			break;
		default:
			SetTitle(string.Empty);
			break;
		}

		// Started by string name so that the StopCoroutine calls using the same string can cancel
		// it. In Unity the string overload of StopCoroutine stops only coroutines that were
		// started by string.
		StartCoroutine("init_main");
	}

	// 表示バナー固有の初期化処理
	protected override void BannerInit(UI_TS_SkillSelectPanelController skill_panel, int index, bool is_using)
	{
	    // 使用中のスキルには「枠」を表示する
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// Only CHANGE_SKILL marks banners. The skill now in the target slot gets the SRC frame,
		// and any other in-use skill gets a mask window. Other modes leave banners untouched.
		if (mode == E_MODE.CHANGE_SKILL)
		{
			int slot_skill_id;
			if (this.is_ex_slots)
			{
				// Needs selected_slot_number to be at least 1, because the number is turned into a
				// 0-based index here.
				LdbTacticalSkill.Slot slot = lts.ex_slots[this.selected_slot_number - 1];
				slot_skill_id = slot.skill_id;
			}
			else
			{
				slot_skill_id = lts.slots[this.selected_slot_number - 1].skill_id;
			}

			if (skill_list[index].skill_id == slot_skill_id)
			{
				skill_panel.ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.SRC);
				// src_skill_id is set here as a side effect of drawing. OnGotoChangeConfirmPopup
				// reads it as the skill leaving the slot, so banners must be drawn in CHANGE_SKILL
				// before a swap dialog is shown.
				src_skill_id = slot_skill_id;
			}
			else if (is_using)
			{
				skill_panel.ShowMaskWindow(true, true);
			}
		}
	}

	void OnClickSale()
	{
		// Stops every pending dialog coroutine and closes any connecting popup first, so that no
		// dialog opens after this popup has closed.
		StopCoroutine("init_main");
		StopCoroutine("OnGotoReleaseOrChangePopup");
		StopCoroutine("OnGotoReleaseConfirmPopup");
		StopCoroutine("OnGotoSetConfirmPopup");
		StopCoroutine("OnGotoChangeConfirmPopup");
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}

		if (null != bge)
		{
			// Unlike OnFinishToBack, this sends the fixed name OnClickSale and does not need
			// receiver_fuc_name.
			bge.SendMessage("OnClickSale");
		}
		Close();
	}

	// 「保管スキル」選択画面を閉じる
	protected override void OnFinishToBack()
	{
		StopCoroutine("init_main");
		StopCoroutine("OnGotoReleaseOrChangePopup");
		StopCoroutine("OnGotoReleaseConfirmPopup");
		StopCoroutine("OnGotoSetConfirmPopup");
		StopCoroutine("OnGotoChangeConfirmPopup");
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}

		// The receiver is told only when both the object and the method name are set. Close runs
		// either way.
		if (null != bge && false == string.IsNullOrEmpty(receiver_fuc_name))
		{
			bge.SendMessage(receiver_fuc_name);
		}
		Close();
	}

	// 「解除」ボタンが押されたときの処理
	void OnClickRelease()
	{
		// Clicks that arrive once IsClosing is true are dropped.
		if (IsClosing)
		{
			return;
		}

		// A value of -1 means no banner is selected. The release dialog starts without its
		// half-second wait because false is passed.
		if (selected_skill_index != -1)
		{
			target_skill_panel_index = selected_skill_index;
			target_skill_id = skill_list[target_skill_panel_index].skill_id;
			StartCoroutine("OnGotoReleaseConfirmPopup", false);
		}
	}

	// 表示バナーが押されたときの処理
	protected override void OnClickBanner(int _index)
    {
		// A click index at or past the panel count is dropped.
		if (_index >= skill_panels.Count)
		{
			return;
		}

		// 選択開始中の場合、処理終了
		if (is_selecting)
		{
			return;
		}

		// 使用中判定
		target_skill_panel_index = _index;
		// The code treats a negative GetSlotIndex result as not placed in that list. It looks the
		// skill up in both lists because a skill may sit in either one.
		target_skill_id = skill_list[target_skill_panel_index].skill_id;
		int slotIndex = GetSlotIndex(target_skill_id, false);
		int exSlotIndex = GetSlotIndex(target_skill_id, true);
		// WAIT_CONFIRM matches neither case, so clicks are ignored until a dialog coroutine or the
		// options result changes the mode.
		switch (mode)
		{
		case E_MODE.SELECT_SKILL:
			// 使用中のスロットか
			if (0 <= slotIndex || 0 <= exSlotIndex)
			{	// 使用中の場合、選択したスキルにスロット番号を設定
				// When the skill is in both lists, the regular slot wins. The slot number and the
				// list it belongs to are both taken here.
				if (0 <= slotIndex)
				{
					selected_slot_number = slotIndex + 1;
					is_ex_slots = false;
				}
				else
				{
					selected_slot_number = exSlotIndex + 1;
					is_ex_slots = true;
				}
				skill_panels[target_skill_panel_index].ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);

				// The mode changes before the coroutine starts, so a second click during the
				// half-second wait falls through the switch. OnDecideReleaseOrChange later picks
				// the next mode.
				mode = E_MODE.WAIT_CONFIRM;
				StartCoroutine("OnGotoReleaseOrChangePopup");
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			else
			{	// 未使用時、確認ポップアップを表示
				// For an unused skill, selected_slot_number and is_ex_slots keep their Init
				// values, so the set dialog targets the slot that was passed in.
				skill_panels[target_skill_panel_index].ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);

				mode = E_MODE.WAIT_CONFIRM;
				StartCoroutine("OnGotoSetConfirmPopup");
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			break;

		// Both lists are compared whatever is_ex_slots says. Example: with slot 2 selected, a
		// skill at regular index 1 or ex index 1 gives 2-1 equal to one of them, so nothing
		// happens, and any other skill opens the swap dialog.
		case E_MODE.CHANGE_SKILL:
			// そもそも同じスロットか
			if (this.selected_slot_number - 1 != slotIndex && this.selected_slot_number - 1 != exSlotIndex)
			{	// 交換先スロットと異なる場合、確認ポップアップを表示
				skill_panels[target_skill_panel_index].ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);

				mode = E_MODE.WAIT_CONFIRM;
				StartCoroutine("OnGotoChangeConfirmPopup");
                SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			break;
		}
	}

	// オプション選択画面へ遷移
	IEnumerator OnGotoReleaseOrChangePopup()
	{
		// is_selecting blocks banner clicks from the first frame until the options popup reports
		// that it is open.
		is_selecting = true;
		yield return new WaitForSeconds(0.5f);

		GameObject go_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_tactical_skill_what_to_do", new Vector3(0.0f, 0.0f, 0.0f), this);
		if (null != go_popup)
		{
			seq_tactical_skill_what_to_do_popup confirm_popup = go_popup.GetComponent<seq_tactical_skill_what_to_do_popup>();
			if (null != confirm_popup)
			{
				// The options popup calls OnDecideReleaseOrChange on this object by name and sits
				// at z -20.
				confirm_popup.Init(base.gameObject, "OnDecideReleaseOrChange", -20.0f);
			}

			// is_selecting is cleared once the popup is open, not when it closes. The mode stays
			// WAIT_CONFIRM until a result arrives.
			while (false == confirm_popup.IsOpened)
			{
				yield return null;
			}
		}

		is_selecting = false;
	}

	// オプション選択結果を受信し、確認ポップアップにつなげる
	void OnDecideReleaseOrChange(seq_tactical_skill_what_to_do_popup.E_RESULT result)
	{
		// CHANGE redraws the list in CHANGE_SKILL, keeping the slot that OnClickBanner picked.
		// RELEASE opens the release dialog after the wait. CLOSE clears the frame and goes back to
		// SELECT_SKILL.
		switch (result)
		{
		case seq_tactical_skill_what_to_do_popup.E_RESULT.CHANGE:
			InitMain(E_MODE.CHANGE_SKILL);
			break;

		case seq_tactical_skill_what_to_do_popup.E_RESULT.RELEASE:
			StartCoroutine("OnGotoReleaseConfirmPopup", true);
			break;

		case seq_tactical_skill_what_to_do_popup.E_RESULT.CLOSE:
			skill_panels[target_skill_panel_index].ShowSelectFrame(false, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
			mode = E_MODE.SELECT_SKILL;
			break;
		}
	}

	// 「解除」確認ダイアログ表示
	IEnumerator OnGotoReleaseConfirmPopup(bool wait)
	{
		// The dialog shows the skill in target_skill_id. The slot that is released comes from
		// selected_slot_number and is_ex_slots.
		is_selecting = true;
		if (wait)
		{
			yield return new WaitForSeconds(0.5f);
		}

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		LdbTacticalSkill.UnLockedSkill src_skill_info = GetUnLockedSkillInfo(target_skill_id);
		int level = src_skill_info.level;
		TacticalSkillData.Data skill_info     = lts.GetSkillInfo(src_skill_info.skill_id);
		string skill_name = skill_info.Name;
		string skill_detail = skill_info.Description;

		// Opens at this popup's z minus 10, as the other confirm and connecting popups do.
		GameObject popupClear = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_tactical_skill_confirm", new Vector3(0.0f, 0.0f, base.transform.localPosition.z - 10.0f), this);
		if (null != popupClear)
		{
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message.text = "\n戦術スキル";
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message3.text = string.Format("[FFFF00]＜{0}＞\nLv.{1}", skill_name, level);
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message5.text = string.Format("[FFFF00]{0}", skill_detail);
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message5.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message5.lineWidth = SKILL_DESC_AREA_WIDTH;
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().message7.text = "[-]を解除します。\n\nよろしいですか？\n\n";
			popupClear.GetComponent<ui_popup_tactical_skill_confirm>().SetTitle("戦術スキルを解除");

			// Only "yes" is wired here. The dialog calls OnClickYesReleaseConfirm on this object
			// by name.
			popupClear.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			popupClear.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnClickYesReleaseConfirm";
			popupClear.GetComponent<ResizePopup>().SizeToFit();

			var seqPopup = popupClear.GetComponent<SeqPopup>();
			while (null != seqPopup && false == seqPopup.IsOpened)
			{
				yield return null;
			}
		}

		// Runs once the dialog is open, before the user answers. The frame is cleared and the mode
		// goes back to SELECT_SKILL.
		skill_panels[target_skill_panel_index].ShowSelectFrame(false, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
		mode = E_MODE.SELECT_SKILL;

		is_selecting = false;
	}
	
	// 「解除」確認ダイアログから「はい」が押された場合の処理
	void OnClickYesReleaseConfirm()
	{
		// Any older connecting popup is closed before a new one opens, so connectingPopup tracks
		// at most one.
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
			this);

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// The finish callback is assigned before the request so that the table's report reaches
		// OnFinishReleaseSkill. The request passes -1 as the skill id and the slot number minus
		// one.
		if (this.is_ex_slots)
		{
			lts.onSetSkillToExSlotFinish = this.OnFinishReleaseSkill;
			lts.SetSkillToExSlot(-1, selected_slot_number - 1);
		}
		else
		{
			lts.onSetSkillToSlotFinish = this.OnFinishReleaseSkill;
			lts.SetSkillToSlot(-1, selected_slot_number - 1);
		}
	}
	/// <summary>
	/// On success the list is redrawn in the current mode, and on error it is left as it is. The
	/// connecting popup is closed in both cases.
	/// </summary>
	private void OnFinishReleaseSkill(bool _is_error)
	{
		if (false == _is_error)
		{
			InitMain(this.mode);
		}

		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	// セット確認ダイアログの表示
	IEnumerator OnGotoSetConfirmPopup()
	{
		// Same flow as the release dialog, but it always waits half a second and wires "yes" to
		// OnClickYesSetConfirm.
		is_selecting = true;
		yield return new WaitForSeconds(0.5f);

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		LdbTacticalSkill.UnLockedSkill src_skill_info = GetUnLockedSkillInfo(target_skill_id);
		int level = src_skill_info.level;
		TacticalSkillData.Data skill_info     = lts.GetSkillInfo(src_skill_info.skill_id);
		string skill_name = skill_info.Name;
		string skill_detail = skill_info.Description;

		GameObject popupSet = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_tactical_skill_confirm", new Vector3(0.0f, 0.0f, base.transform.localPosition.z - 10.0f), this);
		if (null != popupSet)
		{
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message.text = "\n戦術スキル";
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message3.text = string.Format("[FFFF00]＜{0}＞\nLv.{1}", skill_name, level);
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message5.text = string.Format("[FFFF00]{0}", skill_detail);
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message5.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message5.lineWidth = SKILL_DESC_AREA_WIDTH;
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().message7.text = "[-]をセットします。\n\nよろしいですか？\n\n";
			popupSet.GetComponent<ui_popup_tactical_skill_confirm>().SetTitle("戦術スキルをセット");
			popupSet.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			popupSet.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnClickYesSetConfirm";
			popupSet.GetComponent<ResizePopup>().SizeToFit();

			var seqPopup = popupSet.GetComponent<SeqPopup>();
			while (null != seqPopup && false == seqPopup.IsOpened)
			{
				yield return null;
			}
		}

		skill_panels[target_skill_panel_index].ShowSelectFrame(false, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
		mode = E_MODE.SELECT_SKILL;

		is_selecting = false;
	}

	// セット確認ダイアログから「はい」が押された場合の処理
	void OnClickYesSetConfirm()
	{
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
			this);

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		if (this.is_ex_slots)
		{
			lts.onSetSkillToExSlotFinish = this.OnFinishSetSkill;
			// Example: for regular slot 1 this calls SetSkillToSlot(target_skill_id, 0).
			lts.SetSkillToExSlot(target_skill_id, selected_slot_number - 1);
		}
		else
		{
			lts.onSetSkillToSlotFinish = this.OnFinishSetSkill;
			lts.SetSkillToSlot(target_skill_id, selected_slot_number - 1);
		}
	}
	private void OnFinishSetSkill(bool _is_error)
	{
		// Closes the connecting popup and then this popup, whether or not _is_error is set.
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}

	    OnClickClose(); // お急ぎモードなので、ダイアログを閉じて、すぐ戦術スキル表示ダイアログに戻るようにします
	}

	// 交換確認ダイアログの表示
	IEnumerator OnGotoChangeConfirmPopup()
	{
		// Sets the frame and WAIT_CONFIRM itself before the wait. The skill leaving the slot
		// (src_skill_id) is shown above the incoming one (target_skill_id).
		is_selecting = true;
		skill_panels[target_skill_panel_index].ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
		mode = E_MODE.WAIT_CONFIRM;
		yield return new WaitForSeconds(0.5f);

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		LdbTacticalSkill.UnLockedSkill src_skill_info = GetUnLockedSkillInfo(src_skill_id);
		int level_src = src_skill_info.level;
		TacticalSkillData.Data skill_info     = lts.GetSkillInfo(src_skill_info.skill_id);
		string skill_name_src = skill_info.Name;
		string skill_detail_src = skill_info.Description;

		LdbTacticalSkill.UnLockedSkill dst_skill_info = GetUnLockedSkillInfo(target_skill_id);
		int level = dst_skill_info.level;
		skill_info     = lts.GetSkillInfo(dst_skill_info.skill_id);
		string skill_name = skill_info.Name;
		string skill_detail = skill_info.Description;

		GameObject popupChange = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_tactical_skill_confirm", new Vector3(0.0f, 0.0f, base.transform.localPosition.z - 10.0f), this);
		if (null != popupChange)
		{
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message.text = "\n戦術スキル\n";
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message2.text = string.Format("[FFFF00]＜{0}＞\nLv.{1}", skill_name_src, level_src);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message3.text = string.Format("[FFFF00]{0}", skill_detail_src);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message3.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message3.lineWidth = SKILL_DESC_AREA_WIDTH;
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message4.text = "\nを\n";
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message5.text = string.Format("[FFFF00]＜{0}＞\nLv.{1}", skill_name, level);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message6.text = string.Format("[FFFF00]{0}", skill_detail);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message6.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message6.lineWidth = SKILL_DESC_AREA_WIDTH;
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().message7.text = "\nへ交換します。\n\nよろしいですか？\n\n";
			popupChange.GetComponent<ui_popup_tactical_skill_confirm>().SetTitle("戦術スキルを交換");
			popupChange.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			popupChange.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnClickYesChangeConfirm";
			popupChange.GetComponent<ResizePopup>().SizeToFit();

			var seqPopup = popupChange.GetComponent<SeqPopup>();
			while (null != seqPopup && false == seqPopup.IsOpened)
			{
				yield return null;
			}
		}

		skill_panels[target_skill_panel_index].ShowSelectFrame(false, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
		// Goes back to CHANGE_SKILL rather than SELECT_SKILL, so the popup stays in swap mode
		// after the dialog opens.
		mode = E_MODE.CHANGE_SKILL;

		is_selecting = false;
	}

		// 交換確認ダイアログから「はい」が押された場合の処理
	void OnClickYesChangeConfirm()
	{
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
			this);

		// A swap writes target_skill_id into the chosen slot the same way a set does, and it
		// finishes through OnFinishSetSkill.
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		if (this.is_ex_slots)
		{
			lts.onSetSkillToExSlotFinish = this.OnFinishSetSkill;
			lts.SetSkillToExSlot(target_skill_id, selected_slot_number - 1);
		}
		else
		{
			lts.onSetSkillToSlotFinish = this.OnFinishSetSkill;
			lts.SetSkillToSlot(target_skill_id, selected_slot_number - 1);
		}
	}
	/// <summary>
	/// Closes the connecting popup, then takes the back path, which also messages the receiver.
	/// </summary>
	private void OnFinishChangeSkill(bool _is_error)
	{
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}

		OnFinishToBack();
	}
}

/// <summary>
/// Each sort key holds 0 for off, or 1 or 2. Switching a key on from off first clears all the other
/// keys, so after any click at most one key is non-zero.
/// </summary>
public class seq_sort_tectical_skill_popup : seq_tactical_skill_popup_base
{
	private GameObject go_receiver;

    public GameObject getButton;
    public GameObject levelButton;
    public GameObject kindButton;
    public GameObject weatherButton;

	[SerializeField] private int get;
	[SerializeField] private int level;
	[SerializeField] private int kind;
	[SerializeField] private int weather;

	/// <summary>
	/// There is one row per key, in the order get, level, kind, weather, and the column is the
	/// key's state from 0 to 2. Rows 0 and 1 show ▼ at state 1, while rows 2 and 3 show ▲ at state
	/// 1.
	/// </summary>
	string[,] buttonLavelName = new string[,] { {"入手順", "入手順▼", "入手順▲"},
	{"レベル順", "レベル順▼", "レベル順▲"},
	{"種別順", "種別順▲", "種別順▼"},
	{"天候順", "天候順▲", "天候順▼"}};

	/// <summary>
	/// Each sort value must be 0 to 2 because it indexes the label table. A key of 0 leaves its
	/// button's on and off objects unchanged.
	/// </summary>
	public void Init(GameObject _go_receiver, int _getsort, int _levelsort, int _kindsort, int _weathersort)
	{
		go_receiver = _go_receiver;

		get = _getsort;
		level = _levelsort;
		kind = _kindsort;
		weather = _weathersort;

		SetTitle(" 並び順 ");

		// ボタンテキストの設定
		if(get != 0)
		{
			getButton.transform.Find("Button_Off").gameObject.SetActive(false);
			getButton.transform.Find("Button_On").gameObject.SetActive(true);
			getButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[0,get];
		}
		if (level != 0)
		{
			levelButton.transform.Find("Button_Off").gameObject.SetActive(false);
			levelButton.transform.Find("Button_On").gameObject.SetActive(true);
			levelButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[1, level];
		}
		if (kind != 0)
		{
			kindButton.transform.Find("Button_Off").gameObject.SetActive(false);
			kindButton.transform.Find("Button_On").gameObject.SetActive(true);
			kindButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[2, kind];
		}
		if (weather != 0)
		{
			weatherButton.transform.Find("Button_Off").gameObject.SetActive(false);
			weatherButton.transform.Find("Button_On").gameObject.SetActive(true);
			weatherButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[3, weather];
		}
	}

	// ******************************************************************************** 
	// 各並べ替えボタンが押されたときの処理
	// オン・オフ、文字の変更を行う
	// ******************************************************************************** 
	void OnClickGetSortButton()
	{
		// Example: from 0 it clears all keys, shows on, becomes 1 and takes the column 1 label.
		// From 1 it becomes 2. From 2 it reaches 3, resets to 0, shows off and sets the hidden on
		// label to the column 0 text.
		if (get == 0)
		{
			// Clearing runs before the increment, so the other keys drop to 0 and their buttons
			// show off. This key's button is then switched back on.
			ClearSettings();
			getButton.transform.Find("Button_Off").gameObject.SetActive(false);
			getButton.transform.Find("Button_On").gameObject.SetActive(true);
		}

		get++;

		if(get > 2)
		{
			get = 0;
			getButton.transform.Find("Button_Off").gameObject.SetActive(true);
			getButton.transform.Find("Button_On").gameObject.SetActive(false);
		}

		getButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[0, get];
	}

	void OnClickLevelSortButton()
	{
		// Same 0→1→2→0 cycle as OnClickGetSortButton, using row 1 of the label table.
		if (level == 0)
		{
			ClearSettings();
			levelButton.transform.Find("Button_Off").gameObject.SetActive(false);
			levelButton.transform.Find("Button_On").gameObject.SetActive(true);
		}

		level++;

		if (level > 2)
		{
			level = 0;
			levelButton.transform.Find("Button_Off").gameObject.SetActive(true);
			levelButton.transform.Find("Button_On").gameObject.SetActive(false);
		}

		levelButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[1, level];
	}

	void OnClickKindSortButton()
	{
		// Same cycle, using row 2.
		if (kind == 0)
		{
			ClearSettings();
			kindButton.transform.Find("Button_Off").gameObject.SetActive(false);
			kindButton.transform.Find("Button_On").gameObject.SetActive(true);
		}

		kind++;

		if (kind > 2)
		{
			kind = 0;
			kindButton.transform.Find("Button_Off").gameObject.SetActive(true);
			kindButton.transform.Find("Button_On").gameObject.SetActive(false);
		}
		
		kindButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[2, kind];
	}

	void OnClickWeatherSortButton()
	{
		// Same cycle, using row 3.
		if (weather == 0)
		{
			ClearSettings();
			weatherButton.transform.Find("Button_Off").gameObject.SetActive(false);
			weatherButton.transform.Find("Button_On").gameObject.SetActive(true);
		}

		weather++;

		if (weather > 2)
		{
			weather = 0;
			weatherButton.transform.Find("Button_Off").gameObject.SetActive(true);
			weatherButton.transform.Find("Button_On").gameObject.SetActive(false);
		}

		weatherButton.transform.Find("Button_On/Label").GetComponent<UILabel>().text = buttonLavelName[3, weather];
	}

	// 並べ替え画面を閉じる
	void OnFinishToBack()
	{
		// Only closes; this popup sends no message to any receiver on the way back.
		Close();
	}
	
	// ×が押された場合の処理
	void OnClickClose()
	{
		OnFinishToBack();
	}

	// ******************************************************************************** 
	// 決定ボタンが押されたときに送信する
	// ******************************************************************************** 
	void OnClickDecide()
	{
		// Saves first so the table holds the same four values that SortPanel receives. go_receiver
		// must have a seq_tactical_skill_popup_base component.
		SaveSettings();

		go_receiver.GetComponent<seq_tactical_skill_popup_base>().SortPanel(get, level, kind, weather);
		OnFinishToBack();
	}

	// 並べ替えなしにする
	void OnClickDefault()
	{
		// Only resets state and buttons. Nothing is saved or sent until OnClickDecide.
		ClearSettings();
	}

	void ClearSettings()
	{
		// Labels are not rewritten here, because the off objects are shown in their place.
		get = 0;
		level = 0;
		kind = 0;
		weather = 0;

		getButton.transform.Find("Button_Off").gameObject.SetActive(true);
		getButton.transform.Find("Button_On").gameObject.SetActive(false);
		levelButton.transform.Find("Button_Off").gameObject.SetActive(true);
		levelButton.transform.Find("Button_On").gameObject.SetActive(false);
		kindButton.transform.Find("Button_Off").gameObject.SetActive(true);
		kindButton.transform.Find("Button_On").gameObject.SetActive(false);
		weatherButton.transform.Find("Button_Off").gameObject.SetActive(true);
		weatherButton.transform.Find("Button_On").gameObject.SetActive(false);
	}

	void SaveSettings()
	{
		// Each key is stored on its own, then all four are saved together by
		// SaveTacticalSkillSelectionSettings.
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		lts.SetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.GET, get);
		lts.SetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.LEVEL, level);
		lts.SetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.KIND, kind);
		lts.SetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.WEATHER, weather);
		lts.SaveTacticalSkillSelectionSettings();
	}
}
