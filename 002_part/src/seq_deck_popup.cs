/*
 * A deck-management popup that lets the player choose the deck to use, copy one deck into another
 * slot, or delete a deck, all driven by the mode field as a small state machine. Banner and button
 * click handlers branch on mode, update the header text and the member window's masks and
 * selection frames, and start coroutines that open confirmation popups after half a second; each
 * confirmation popup is given this object and a handler name to answer to. Copy and delete edit
 * the shared LdbDeck table in place, push the change over the network, and keep a connecting popup
 * open until the table reports completion. Indices of decks that were touched collect in
 * update_deck_ids, which is handed to the hensei or pre-game screen when the popup closes or a
 * deck is chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class seq_deck_popup : SeqPopup
{
	/// <summary>
	/// WAIT_SELECT_COPY_SRC starts the copy flow from the copy button, where the source is picked
	/// first and then the destination. WAIT_SELECT_COPY_SRC_EX starts it from a slot's create
	/// button, where the destination is already fixed and only the source is picked. WAIT_CONFIRM
	/// and WAIT_CONFIRM_EX mean a confirmation popup is pending, and they decide which selection
	/// step a NO answer returns to.
	/// </summary>
	public enum E_MODE
	{
		WAIT_SELECT_USE_DECK,
		WAIT_SELECT_COPY_SRC,
		WAIT_SELECT_COPY_SRC_EX,
		WAIT_SELECT_COPY_DST,
		WAIT_CONFIRM,
		WAIT_CONFIRM_EX,
		WAIT_SELECT_DELETE
	}
	private seq_deck_popup.E_MODE mode;
	public UI_DP_HeaderManager header_manager;
	public UI_DP_MemberWindowManager member_win_manager;
	private GameObject go_button_color;
	private GameObject go_button_gray;
	private GameObject go_player_hensei;
	private GameObject go_pre_game_confirm;
	private GameObject go_player_icon_rtex_root;
	/// <summary>
	/// Each of these four indices uses -1 to mean that nothing is selected.
	/// </summary>
	private int use_deck_index = -1;
	private int copy_src_deck_index = -1;
	private int copy_dst_deck_index = -1;
	private int delete_deck_index = -1;
	/// <summary>
	/// Holds the deck indices that were copied into, chosen or closed on. Every add is guarded by a
	/// Contains check, so each index appears at most once.
	/// </summary>
	private List<int> update_deck_ids = new List<int>();
	/// <summary>
	/// Holds the destination indices of copies that filled a slot which had no deck before.
	/// </summary>
	private List<int> new_deck_ids = new List<int>();
	private GameObject go_receiver;
	/// <summary>
	/// Holds the method name sent to go_receiver on back. When it is empty, no notification is
	/// sent.
	/// </summary>
	private string receiver_fuc_name = string.Empty;
	/// <summary>
	/// This is non-null while a network update is pending, and that stops a second connecting popup
	/// from opening.
	/// </summary>
	private GameObject connectingPopup;
	private void Awake()
	{
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;
		this.on_back_button = new SeqPopup.OnBackButton(this.OnFinishToBack);
		// Only one of these two screens is notified later, and the hensei screen is preferred when
		// both are found.
		this.go_player_hensei = GameObject.Find("UI Root (2D)/UICamera/ui_player_hensei(Clone)");
		this.go_pre_game_confirm = GameObject.Find("UI Root (2D)/UICamera/ui_pre_game_confirm(Clone)");
		// This root is hidden while the popup is open and turned back on in OnFinishToBack and
		// OnFinishToDecideUseDeck.
		this.go_player_icon_rtex_root = GameObject.Find("UI Root (PlayerIcons)(Clone)");
		if (null != this.go_player_icon_rtex_root)
		{
			this.go_player_icon_rtex_root.SetActive(false);
		}
		// The colored and gray copy buttons are toggled as a pair. The colored one shows outside
		// copy mode and the gray one shows inside it.
		Transform transform = base.transform.Find("Anchor_Center/Panel/Header/Button_CopyColor");
		if (null != transform)
		{
			this.go_button_color = transform.gameObject;
		}
		if (null != this.go_button_color)
		{
			this.go_button_color.SetActive(true);
		}
		transform = base.transform.Find("Anchor_Center/Panel/Header/Button_CopyGray");
		if (null != transform)
		{
			this.go_button_gray = transform.gameObject;
		}
		if (null != this.go_button_gray)
		{
			this.go_button_gray.SetActive(false);
		}
	}
	protected override void OnDestroy()
	{
		// Closes the connecting popup so that it does not outlive this popup.
		this.CloseConnectingPopup();
		base.OnDestroy();
	}
	protected override void Start()
	{
		this.Init(-10f);
		base.Start();
	}
	private void Update()
	{
		base.Update();
	}
	/// <summary>
	/// Moves the popup to the depth pos_z, resets the mode to use-deck selection, and initializes
	/// the header and the member window. Start calls it with -10.
	/// </summary>
	public void Init(float pos_z = -10f)
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = pos_z;
		base.transform.localPosition = localPosition;
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK;
		if (null != this.header_manager)
		{
			this.header_manager.Init(base.gameObject);
		}
		if (null != this.member_win_manager)
		{
			this.member_win_manager.Init();
		}
	}
	/// <summary>
	/// Stores the object and the method name that OnFinishToBack notifies after the deck screen has
	/// been told.
	/// </summary>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		this.go_receiver = _go_receiver;
		this.receiver_fuc_name = _fuc_name;
	}
	private void OnFinishToBack()
	{
		// These coroutines were started by string name, so they can be stopped by name. Stopping
		// them keeps a confirmation popup from opening after this popup has closed.
		base.StopCoroutine("OnGotoOverWriteConfirmPopup");
		base.StopCoroutine("OnGotoCopyConfirmPopup");
		if (null != this.go_player_hensei)
		{
			// Passes the touched deck indices so that the caller can refresh those decks.
			this.go_player_hensei.SendMessage("OnCloseDeck", this.update_deck_ids);
		}
		else if (null != this.go_pre_game_confirm)
		{
			this.go_pre_game_confirm.SendMessage("OnCloseDeck", this.update_deck_ids);
		}
		if (null != this.go_player_icon_rtex_root)
		{
			this.go_player_icon_rtex_root.SetActive(true);
		}
		if (null != this.go_receiver && !string.IsNullOrEmpty(this.receiver_fuc_name))
		{
			this.go_receiver.SendMessage(this.receiver_fuc_name);
		}
		// Close runs last, after every notification has been sent.
		this.Close();
	}
	private void OnFinishToDecideUseDeck()
	{
		// The rental player is reverted in the current deck before the selection switches to
		// another deck.
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != table)
		{
			table.RevertRentalPlayerCurDeck();
		}
		LdbUser table2 = LDBManager.Instance.GetTable<LdbUser>();
		// The user's deck id changes only for an index from 0 to 29. With use_deck_index -1 this
		// step is skipped, but OnChangeDeck is still sent and the popup still closes.
		if (null != table2 && 0 <= this.use_deck_index && this.use_deck_index < 30)
		{
			table2.Deck_id = this.use_deck_index;
			LdbTacticalSkill table3 = LDBManager.Instance.GetTable<LdbTacticalSkill>();
			// Tactical skill settings are copied from the newly selected deck.
			table3.CopySettingSkillFromDeck(table2.Deck_id);
		}
		if (null != this.go_player_hensei)
		{
			this.go_player_hensei.SendMessage("OnChangeDeck", this.update_deck_ids);
		}
		else if (null != this.go_pre_game_confirm)
		{
			this.go_pre_game_confirm.SendMessage("OnChangeDeck", this.update_deck_ids);
		}
		if (null != this.go_player_icon_rtex_root)
		{
			this.go_player_icon_rtex_root.SetActive(true);
		}
		this.Close();
	}
	/// <summary>
	/// Enters the source-first copy flow. This path is also used when the chosen source is clicked
	/// again during destination selection, which sends the player back to picking the source.
	/// </summary>
	private void OnStartCopyMode()
	{
		if (null != this.header_manager)
		{
			this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_COPY_SRC);
		}
		if (null != this.go_button_color)
		{
			this.go_button_color.SetActive(false);
		}
		if (null != this.go_button_gray)
		{
			this.go_button_gray.SetActive(true);
		}
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearMask(true);
			this.member_win_manager.ClearSelectFrame();
			this.member_win_manager.SetMaskUnUseDeck(true);
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC;
	}
	/// <summary>
	/// Enters the create-button flow with _dst_deck_index fixed as the destination. Only the upper
	/// bound is checked, and an index past the last deck is ignored without any sound.
	/// </summary>
	private void OnStartSelectCopySrc(int _dst_deck_index)
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck[] decks = table.decks;
		if (_dst_deck_index <= decks.Length - 1)
		{
			this.copy_dst_deck_index = _dst_deck_index;
			if (null != this.header_manager)
			{
				this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_COPY_SRC);
			}
			if (null != this.go_button_color)
			{
				this.go_button_color.SetActive(false);
			}
			if (null != this.go_button_gray)
			{
				this.go_button_gray.SetActive(true);
			}
			if (null != this.member_win_manager)
			{
				this.member_win_manager.ClearMask(true);
				this.member_win_manager.ClearSelectFrame();
				this.member_win_manager.SetMaskUnUseDeck(true);
				// Frames the fixed destination so the player can see which slot the source will be
				// copied into.
				this.member_win_manager.SetSelectFrame(this.copy_dst_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
			}
			this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC_EX;
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		}
	}
	/// <summary>
	/// Returns to use-deck selection and clears both copy indices. OnExecCopy calls it whether or
	/// not a copy actually happened.
	/// </summary>
	private void OnFinishCopyMode()
	{
		if (null != this.header_manager)
		{
			this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_USE_DECK);
		}
		if (null != this.go_button_color)
		{
			this.go_button_color.SetActive(true);
		}
		if (null != this.go_button_gray)
		{
			this.go_button_gray.SetActive(false);
		}
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearMask(true);
			this.member_win_manager.ClearSelectFrame();
		}
		this.copy_src_deck_index = (this.copy_dst_deck_index = -1);
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK;
	}
	private void OnExecCopy()
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck[] decks = table.decks;
		// The copy runs only for two distinct, non-negative, in-range indices. For example, source
		// 2 and destination 2 skip the copy, but OnFinishCopyMode still resets the mode
		// afterwards.
		if (this.copy_src_deck_index != this.copy_dst_deck_index && 0 <= this.copy_src_deck_index && 0 <= this.copy_dst_deck_index && decks.Length > this.copy_src_deck_index && decks.Length > this.copy_dst_deck_index)
		{
			// The destination counts as empty when it has no player array or a negative deck_id.
			// Filling such a slot raises deck_num and records the slot in new_deck_ids.
			if (decks[this.copy_dst_deck_index].player_mng_id == null || 0 > decks[this.copy_dst_deck_index].deck_id)
			{
				table.deck_num++;
				if (!this.new_deck_ids.Contains(this.copy_dst_deck_index))
				{
					this.new_deck_ids.Add(this.copy_dst_deck_index);
				}
			}
			decks[this.copy_dst_deck_index].keyman_player_mng_id = decks[this.copy_src_deck_index].keyman_player_mng_id;
			decks[this.copy_dst_deck_index].ck_player_mng_id = decks[this.copy_src_deck_index].ck_player_mng_id;
			decks[this.copy_dst_deck_index].fk_player_mng_id = decks[this.copy_src_deck_index].fk_player_mng_id;
			decks[this.copy_dst_deck_index].pk_player_mng_id = decks[this.copy_src_deck_index].pk_player_mng_id;
			decks[this.copy_dst_deck_index].formation = decks[this.copy_src_deck_index].formation;
			// A fresh array is made so the destination does not share the source's player array.
			decks[this.copy_dst_deck_index].player_mng_id = new long[decks[this.copy_src_deck_index].player_mng_id.Length];
			for (int i = 0; i < decks[this.copy_src_deck_index].player_mng_id.Length; i++)
			{
				decks[this.copy_dst_deck_index].player_mng_id[i] = decks[this.copy_src_deck_index].player_mng_id[i];
				// When the source records a rental swap, with both ids positive, the rental player
				// in the copy is replaced by the player's own player it displaced. For example,
				// with deck_out 100 and deck_in 500, a slot holding 500 gets 100 in the
				// destination.
				if (0L < decks[this.copy_src_deck_index].deck_out_my_player_mng_id && 0L < decks[this.copy_src_deck_index].deck_in_rental_player_mng_id)
				{
					if (decks[this.copy_dst_deck_index].player_mng_id[i] == decks[this.copy_src_deck_index].deck_in_rental_player_mng_id)
					{
						decks[this.copy_dst_deck_index].player_mng_id[i] = decks[this.copy_src_deck_index].deck_out_my_player_mng_id;
					}
				}
			}
			// The destination keeps no swap record, because every rental id in it was already
			// swapped back.
			decks[this.copy_dst_deck_index].deck_out_my_player_mng_id = (decks[this.copy_dst_deck_index].deck_in_rental_player_mng_id = -1L);
			decks[this.copy_dst_deck_index].bench_info.player_mng_ids = new long[decks[this.copy_src_deck_index].bench_info.player_mng_ids.Length];
			for (int j = 0; j < decks[this.copy_src_deck_index].bench_info.player_mng_ids.Length; j++)
			{
				decks[this.copy_dst_deck_index].bench_info.player_mng_ids[j] = decks[this.copy_src_deck_index].bench_info.player_mng_ids[j];
			}
			// Runs after the bench is copied, so it works on the destination's new bench.
			table.SetBenchKeyman(this.copy_dst_deck_index);
			decks[this.copy_dst_deck_index].field_pos = new Vector2[decks[this.copy_src_deck_index].field_pos.Length];
			for (int k = 0; k < decks[this.copy_src_deck_index].field_pos.Length; k++)
			{
				decks[this.copy_dst_deck_index].field_pos[k] = decks[this.copy_src_deck_index].field_pos[k];
			}
			// Setting deck_id to the slot index marks the destination as an existing deck for the
			// later 0 <= deck_id checks.
			decks[this.copy_dst_deck_index].deck_id = this.copy_dst_deck_index;
			decks[this.copy_dst_deck_index].plan.Copy(decks[this.copy_src_deck_index].plan);
			decks[this.copy_dst_deck_index].headcoach_mng_id = decks[this.copy_src_deck_index].headcoach_mng_id;
			// The tactical skill ids are copied into a new array rather than sharing the source's
			// array.
			int[] array = new int[decks[this.copy_src_deck_index].tactikal_skill_ids.Length];
			for (int l = 0; l < decks[this.copy_src_deck_index].tactikal_skill_ids.Length; l++)
			{
				array[l] = decks[this.copy_src_deck_index].tactikal_skill_ids[l];
			}
			decks[this.copy_dst_deck_index].tactikal_skill_ids = array;
			decks[this.copy_dst_deck_index].deck_name = decks[this.copy_src_deck_index].deck_name;
			if (null != this.member_win_manager)
			{
				this.member_win_manager.ResetOne(this.copy_dst_deck_index);
			}
			if (!this.update_deck_ids.Contains(this.copy_dst_deck_index))
			{
				this.update_deck_ids.Add(this.copy_dst_deck_index);
			}
			// The network update is sent first, and then the connecting popup is shown while
			// waitFinishUpdateNetwork polls for the result.
			table.UpdateNetworkDeck(this.copy_dst_deck_index);
			if (this.connectingPopup == null)
			{
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0f, 0f, -20f), this);
			}
			base.StartCoroutine(this.waitFinishUpdateNetwork());
		}
		this.OnFinishCopyMode();
	}
	private IEnumerator waitFinishUpdateNetwork()
	{
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		// Checks the flag once per frame and closes the connecting popup as soon as the table
		// reports the update is finished.
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		this.CloseConnectingPopup();
		yield break;
	}
	/// <summary>
	/// Called after a NO answer in the source-first flow. It clears only the destination frame, so
	/// the source and its masks stay in place for picking a destination again.
	/// </summary>
	private void OnReSelectDest()
	{
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearSelectFrame(this.copy_dst_deck_index);
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_COPY_DST;
	}
	/// <summary>
	/// Does the same as OnReSelectDest for the create-button flow, clearing only the source frame
	/// and going back to picking a source.
	/// </summary>
	private void OnReSelectSrc()
	{
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearSelectFrame(this.copy_src_deck_index);
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC_EX;
	}
	private IEnumerator OnGotoCopyConfirmPopup()
	{
		// The popup opens after a 0.5 second delay, and OnFinishToBack can cancel it during that
		// delay.
		yield return new WaitForSeconds(0.5f);
		GameObject go_player_detail_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_deck_copy_confirm", new Vector3(0f, 0f, 0f), this);
		if (null != go_player_detail_popup)
		{
			seq_player_replace_confirm_popup component = go_player_detail_popup.GetComponent<seq_player_replace_confirm_popup>();
			if (null != component)
			{
				LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
				component.Init(base.gameObject, "OnClickCopyConfirm", -20f);
				// An unnamed destination gets a default name made of a fixed prefix and its
				// one-based index, for example index 2 gets 3. The name is written into the table
				// itself, not only shown in the popup.
				if (string.IsNullOrEmpty(table.decks[this.copy_dst_deck_index].deck_name))
				{
					table.decks[this.copy_dst_deck_index].deck_name = "デッキ" + (this.copy_dst_deck_index + 1).ToString("d");
				}
				// The bracketed hex codes color both deck names yellow and the arrow white.
				component.SetContents2Text(string.Concat(new string[]
				{
					"[ffff00]",
					table.decks[this.copy_src_deck_index].deck_name,
					"　[ffffff]→　[ffff00]",
					table.decks[this.copy_dst_deck_index].deck_name
				}));
			}
		}
		yield break;
	}
	/// <summary>
	/// Matches OnGotoCopyConfirmPopup, but opens the overwrite prefab and answers to
	/// OnClickOverWriteConfirm. It is used when the destination already holds a deck.
	/// </summary>
	private IEnumerator OnGotoOverWriteConfirmPopup()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject go_player_detail_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_deck_overwrite_confirm", new Vector3(0f, 0f, 0f), this);
		if (null != go_player_detail_popup)
		{
			seq_player_replace_confirm_popup component = go_player_detail_popup.GetComponent<seq_player_replace_confirm_popup>();
			if (null != component)
			{
				LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
				component.Init(base.gameObject, "OnClickOverWriteConfirm", -20f);
				if (string.IsNullOrEmpty(table.decks[this.copy_dst_deck_index].deck_name))
				{
					table.decks[this.copy_dst_deck_index].deck_name = "デッキ" + (this.copy_dst_deck_index + 1).ToString("d");
				}
				component.SetContents2Text(string.Concat(new string[]
				{
					"[ffff00]",
					table.decks[this.copy_src_deck_index].deck_name,
					"　[ffffff]→　[ffff00]",
					table.decks[this.copy_dst_deck_index].deck_name
				}));
			}
		}
		yield break;
	}
	/// <summary>
	/// Opens the use-or-delete popup for use_deck_index. isUsingDeck is true when that deck is the
	/// one currently in use.
	/// </summary>
	private IEnumerator OnGotoUseOrDeletePopup(bool isUsingDeck = false)
	{
		yield return new WaitForSeconds(0.5f);
		GameObject go_player_detail_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_deck_what_to_do", new Vector3(0f, 0f, 0f), this);
		if (null != go_player_detail_popup)
		{
			seq_deck_what_to_do_popup component = go_player_detail_popup.GetComponent<seq_deck_what_to_do_popup>();
			if (null != component)
			{
				component.Init(base.gameObject, "OnClickUseOrDelete", -20f, isUsingDeck);
			}
		}
		go_player_detail_popup.GetComponent<seq_deck_what_to_do_popup>().SetDeckId(this.use_deck_index);
		yield break;
	}
	private void OnClickClose()
	{
		this.OnFinishToBack();
	}
	private void OnClickCopy()
	{
		// Any copy selection mode cancels back to use-deck selection. Confirmation and delete
		// modes ignore this button.
		switch (this.mode)
		{
		case seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK:
			this.OnStartCopyMode();
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC:
			this.OnFinishCopyMode();
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_DST:
			this.OnFinishCopyMode();
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC_EX:
			this.OnFinishCopyMode();
			break;
		}
	}
	private void OnClickDelete()
	{
		// Toggles between delete selection and use-deck selection, and every other mode ignores
		// the button.
		switch (this.mode)
		{
		case seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK:
			this.OnStartDeleteMode();
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_DELETE:
			this.OnFinishDeleteMode();
			break;
		}
	}
	private void OnClickNewCreate(int _banner_index)
	{
		// In the normal mode the clicked slot becomes the fixed copy destination. In the
		// create-button flow, clicking that same slot again cancels the copy.
		if (this.mode == seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK)
		{
			this.OnStartSelectCopySrc(_banner_index);
		}
		else if (this.mode == seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC_EX && _banner_index == this.copy_dst_deck_index)
		{
			this.OnFinishCopyMode();
			SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		}
	}
	private void OnClickBanner(long _banner_index)
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck[] decks = table.decks;
		// Convert.ToInt32 throws OverflowException when the value is outside the int range. In the
		// checks below, a deck exists when it has a player array and a non-negative deck_id.
		int num = Convert.ToInt32(_banner_index);
		switch (this.mode)
		{
		case seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK:
		{
			if (num <= decks.Length - 1 && decks[num].player_mng_id != null && 0 <= decks[num].deck_id)
			{
				// Both branches remember the deck and open the same popup, and they differ only in
				// telling it whether this deck is the current one.
				if (UI_get_comm_datas.GetMyDeckIndex() != num)
				{
					this.use_deck_index = num;
					base.StartCoroutine("OnGotoUseOrDeletePopup", false);
					this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM;
					SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
				}
				else
				{
					this.use_deck_index = num;
					base.StartCoroutine("OnGotoUseOrDeletePopup", true);
					this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM;
					SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
				}
			}
			break;
		}
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC:
			// The source must be an existing deck. Masking the current deck and the source keeps
			// them from being picked as the destination, and the create button is turned off for
			// this step.
			if (num <= decks.Length - 1 && decks[num].player_mng_id != null && 0 <= decks[num].deck_id && 0 <= decks[num].deck_id)
			{
				this.copy_src_deck_index = num;
				if (null != this.header_manager)
				{
					this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_COPY_DST);
				}
				if (null != this.member_win_manager)
				{
					this.member_win_manager.ClearMask(true);
					this.member_win_manager.SetMask(UI_get_comm_datas.GetMyDeckIndex());
					this.member_win_manager.SetMask(this.copy_src_deck_index);
					this.member_win_manager.SetSelectFrame(this.copy_src_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.SRC);
					this.member_win_manager.EnableCreateButton(false);
				}
				this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_COPY_DST;
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_SRC_EX:
			// Clicking the fixed destination again cancels the whole copy and plays the cancel
			// sound.
			if (num == this.copy_dst_deck_index)
			{
				this.OnFinishCopyMode();
				SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
			}
			else if (num <= decks.Length - 1 && decks[num].player_mng_id != null && 0 <= decks[num].deck_id && this.copy_dst_deck_index <= decks.Length - 1 && 0 <= decks[num].deck_id)
			{
				this.copy_src_deck_index = num;
				// An existing destination asks for overwrite confirmation, and an empty one asks
				// for copy confirmation.
				if (decks[this.copy_dst_deck_index].player_mng_id != null && 0 <= decks[this.copy_dst_deck_index].deck_id)
				{
					base.StartCoroutine("OnGotoOverWriteConfirmPopup");
				}
				else
				{
					base.StartCoroutine("OnGotoCopyConfirmPopup");
				}
				if (null != this.member_win_manager)
				{
					this.member_win_manager.SetSelectFrame(this.copy_src_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.SRC);
				}
				this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM_EX;
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_COPY_DST:
			// Clicking the chosen source again goes back to source selection. Any other deck can
			// be the destination except the current deck, and an empty slot is allowed.
			if (this.copy_src_deck_index != num)
			{
				if (UI_get_comm_datas.GetMyDeckIndex() != num && num <= decks.Length - 1)
				{
					this.copy_dst_deck_index = num;
					if (decks[num].player_mng_id != null && 0 <= decks[num].deck_id)
					{
						base.StartCoroutine("OnGotoOverWriteConfirmPopup");
					}
					else
					{
						base.StartCoroutine("OnGotoCopyConfirmPopup");
					}
					this.member_win_manager.SetSelectFrame(this.copy_dst_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
					this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM;
					SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
				}
			}
			else
			{
				this.OnStartCopyMode();
				SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
			}
			break;
		case seq_deck_popup.E_MODE.WAIT_SELECT_DELETE:
			// Only an existing deck that is not the current deck can be chosen for deletion.
			if (UI_get_comm_datas.GetMyDeckIndex() != num && num <= decks.Length - 1 && decks[num].player_mng_id != null && 0 <= decks[num].deck_id)
			{
				this.delete_deck_index = num;
				base.StartCoroutine("OnGotoDeleteConfirmPopup");
				this.member_win_manager.SetSelectFrame(this.delete_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
				this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM;
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
			break;
		}
	}
	private void OnClickCopyConfirm(seq_player_replace_confirm_popup.E_RESULT result)
	{
		// YES runs the copy. NO returns to the selection step of whichever flow is active, which
		// WAIT_CONFIRM_EX identifies.
		if (result == seq_player_replace_confirm_popup.E_RESULT.YES)
		{
			this.OnExecCopy();
		}
		else if (result == seq_player_replace_confirm_popup.E_RESULT.NO)
		{
			if (this.mode == seq_deck_popup.E_MODE.WAIT_CONFIRM_EX)
			{
				this.OnReSelectSrc();
			}
			else
			{
				this.OnReSelectDest();
			}
		}
	}
	private void OnClickOverWriteConfirm(seq_player_replace_confirm_popup.E_RESULT result)
	{
		// Handles the overwrite answers the same way as the copy answers, because OnExecCopy
		// covers both empty and existing destinations.
		if (result == seq_player_replace_confirm_popup.E_RESULT.YES)
		{
			this.OnExecCopy();
		}
		else if (result == seq_player_replace_confirm_popup.E_RESULT.NO)
		{
			if (this.mode == seq_deck_popup.E_MODE.WAIT_CONFIRM_EX)
			{
				this.OnReSelectSrc();
			}
			else
			{
				this.OnReSelectDest();
			}
		}
	}
	private void OnClickUseOrDelete(seq_deck_what_to_do_popup.E_RESULT result)
	{
		switch (result)
		{
		// USE records the deck and applies it, and the popup then closes.
		case seq_deck_what_to_do_popup.E_RESULT.USE:
		{
			if (!this.update_deck_ids.Contains(this.use_deck_index))
			{
				this.update_deck_ids.Add(this.use_deck_index);
			}
			this.OnFinishToDecideUseDeck();
			return;
		}
		// DELETE reuses the delete confirmation flow for the deck that was chosen here.
		case seq_deck_what_to_do_popup.E_RESULT.DELETE:
		{
			this.delete_deck_index = this.use_deck_index;
			base.StartCoroutine("OnGotoDeleteConfirmPopup");
			this.member_win_manager.SetSelectFrame(this.delete_deck_index, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
			this.mode = seq_deck_popup.E_MODE.WAIT_CONFIRM;
			return;
		}
		case seq_deck_what_to_do_popup.E_RESULT.CLOSE:
		{
			// CLOSE records the deck as updated, refreshes its banner, and goes back to use-deck
			// selection with both indices cleared.
			if (!this.update_deck_ids.Contains(this.use_deck_index))
			{
				this.update_deck_ids.Add(this.use_deck_index);
			}
			this.member_win_manager.ResetOne(this.use_deck_index);
			this.delete_deck_index = -1;
			this.use_deck_index = -1;
			this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK;
			return;
		}
		default:
			return;
		}
	}
	/// <summary>
	/// Enters delete selection, where OnClickBanner treats the next click as the deck to delete.
	/// </summary>
	private void OnStartDeleteMode()
	{
		if (null != this.header_manager)
		{
			this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_DELETE);
		}
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearSelectFrame();
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_DELETE;
	}
	private void OnFinishDeleteMode()
	{
		if (null != this.header_manager)
		{
			this.header_manager.SetText(UI_DP_HeaderManager.E_MODE.SELECT_USE_DECK);
		}
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearSelectFrame();
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_USE_DECK;
	}
	/// <summary>
	/// Reuses the copy confirmation prefab with its own message, the deck name, and the
	/// OnClickDeleteConfirm handler.
	/// </summary>
	private IEnumerator OnGotoDeleteConfirmPopup()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject go_player_detail_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_deck_copy_confirm", new Vector3(0f, 0f, 0f), this);
		if (null != go_player_detail_popup)
		{
			seq_player_replace_confirm_popup component = go_player_detail_popup.GetComponent<seq_player_replace_confirm_popup>();
			if (null != component)
			{
				LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
				component.Init(base.gameObject, "OnClickDeleteConfirm", -20f);
				component.SetContentsText("デッキの内容を削除します。\nよろしいですか？");
				component.SetContents2Text("[ffff00]" + table.decks[this.delete_deck_index].deck_name);
			}
		}
		yield break;
	}
	private void OnClickDeleteConfirm(seq_player_replace_confirm_popup.E_RESULT result)
	{
		// NO leaves delete mode completely, so the player returns to use-deck selection instead of
		// picking another deck to delete.
		if (result != seq_player_replace_confirm_popup.E_RESULT.YES)
		{
			if (result != seq_player_replace_confirm_popup.E_RESULT.NO)
			{
				return;
			}
			this.OnFinishDeleteMode();
			return;
		}
		else
		{
			this.DeleteDeck(this.delete_deck_index);
		}
	}
	/// <summary>
	/// Clears the frame on the deck picked for deletion and returns to delete selection.
	/// </summary>
	private void OnReSelectDelete()
	{
		if (null != this.member_win_manager)
		{
			this.member_win_manager.ClearSelectFrame(this.delete_deck_index);
		}
		this.mode = seq_deck_popup.E_MODE.WAIT_SELECT_DELETE;
	}
	private void DeleteDeck(int _deck_index)
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck[] decks = table.decks;
		// The deck is cleared locally and its banner redrawn before the network delete is sent.
		if (0 <= _deck_index && decks.Length > _deck_index)
		{
			table.ClearDeck(_deck_index);
			if (null != this.member_win_manager)
			{
				this.member_win_manager.ResetOne(_deck_index);
			}
			// A deleted deck is dropped from update_deck_ids, so it is not reported as updated
			// when the popup closes.
			if (this.update_deck_ids.Contains(_deck_index))
			{
				this.update_deck_ids.Remove(_deck_index);
			}
			table.DeleteDeck(_deck_index);
			// OnFinishDeleteDeck closes the connecting popup when the table reports that the
			// delete has finished.
			table.onDeleteDeckFinish = new LdbDeck.OnDeleteDeckFinish(this.OnFinishDeleteDeck);
			if (this.connectingPopup == null)
			{
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0f, 0f, -20f), this);
			}
		}
		// Delete mode ends whether or not the index was valid.
		this.OnFinishDeleteMode();
	}
	private void OnFinishDeleteDeck()
	{
		this.CloseConnectingPopup();
	}
	private void CloseConnectingPopup()
	{
		// The reference is cleared after Close, so the next network action can open a new
		// connecting popup.
		if (this.connectingPopup != null)
		{
			SeqPopup component = this.connectingPopup.GetComponent<SeqPopup>();
			component.Close();
			this.connectingPopup = null;
		}
	}
}
