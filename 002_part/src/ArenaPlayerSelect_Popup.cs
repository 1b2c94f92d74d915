/*
 * Lets the player place one of their own players in a single base frame as an arena entry, then
 * checks that choice before passing it on. SetBasePlayer builds the icon through the team panel
 * and wires its tap callbacks. RemoveBasePlayer and CancelBasePlayer tear the icon down and unmask
 * it in the panel. basePlayer, the drag-drop container and is_decided are the shared state: the
 * decide button is enabled only while basePlayer is set, and is_decided blocks repeat decides
 * while a warning is open. Start must run before a decide, since it loads the arena table that
 * BasePlayerIsRegistable uses.
 */
using System;
using UnityEngine;

public class ArenaPlayerSelect_Popup : MonoBehaviour
{
	public GameObject button;

	public UISprite buttonText;

	public GameObject buttonDisabled;

	public GameObject iconFrameBase;

	public GameObject iconFrameBaseBg;

	public IKB_TeamPanel ikbTeamPanel;

	public GameObject centerAnchor;

	private IKB_DragDropContainer ddcBase;

	private IKB_DragDropHighlight ddhBase;

	private IKB_IconPlayer basePlayer;

	private LdbArena ldb_arena;

	/// <summary>
	/// Set on the first accepted decide tap. It is cleared when a warning popup closes or once the
	/// decision is passed on, so one tap gives at most one popup or one decision.
	/// </summary>
	private bool is_decided;

	public IKB_IconPlayer base_player
	{
		get
		{
			return basePlayer;
		}
	}

	private void Start()
	{
		ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		Init();
	}

	public void Init()
	{
		// Starts with the decide button disabled and the empty frame highlighted as a drag target.
		// is_decided is reset so a re-init never leaves decides blocked.
		Disable();
		ddcBase = iconFrameBase.GetComponent<IKB_DragDropContainer>();
		ddhBase = iconFrameBase.GetComponent<IKB_DragDropHighlight>();
		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
		is_decided = false;
	}

	public void OnFinishMakeTeamPanel()
	{
		// A negative id means there is no preset player. The preset player replaces any current
		// icon, and the setting is then reset to -1 so it is applied only once.
		if (0 <= IKB_MainSetting.Instance.default_set_ply_mng_id)
		{
			SetBasePlayer(IKB_MainSetting.Instance.default_set_ply_mng_id, true);
			ikbTeamPanel.SetIconMask(true, IKB_MainSetting.Instance.default_set_ply_mng_id);
			IKB_MainSetting.Instance.default_set_ply_mng_id = -1L;
		}
	}

	private void OnClickDisabledDecideButton()
	{
	}

	private void OnClickDecideButton()
	{
		// Ignores taps when the frame holds no player or while an earlier decide is still pending.
		if (!(basePlayer != null) || is_decided)
		{
			return;
		}
		is_decided = true;
		// Checks run in a fixed order and only the first failure is shown: no first skill, then
		// favorite (locked), then starting or bench member, then the arena table's own rule. Each
		// warning's onClose clears is_decided so the player can try again.
		if (!BasePlayerHasSkill01())
		{
			GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), IKB_MainSetting.Instance);
			gameObject.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			gameObject.GetComponent<ui_popup_message>().SetMessage("登録された選手はスキル01を持ってないため、\nアリーナ戦に入場できません。");
			gameObject.GetComponent<ResizePopup>().SizeToFit();
			gameObject.GetComponent<ui_popup_message>().onClose = delegate
			{
				is_decided = false;
			};
		}
		else if (BasePlayerIsFavorite())
		{
			GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), IKB_MainSetting.Instance);
			gameObject2.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			gameObject2.GetComponent<ui_popup_message>().SetMessage("お気に入りになっている選手は\n登録できません。");
			gameObject2.GetComponent<ResizePopup>().SizeToFit();
			gameObject2.GetComponent<ui_popup_message>().onClose = delegate
			{
				is_decided = false;
			};
		}
		else if (BasePlayerIsStamen())
		{
			GameObject gameObject3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), IKB_MainSetting.Instance);
			gameObject3.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			gameObject3.GetComponent<ui_popup_message>().SetMessage("スタメン選手は\n登録できません。");
			gameObject3.GetComponent<ResizePopup>().SizeToFit();
			gameObject3.GetComponent<ui_popup_message>().onClose = delegate
			{
				is_decided = false;
			};
		}
		else if (!BasePlayerIsRegistable())
		{
			GameObject gameObject4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), IKB_MainSetting.Instance);
			gameObject4.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			gameObject4.GetComponent<ui_popup_message>().SetMessage("コーチ・監督・スポンサー・ミサンガ以外の\n★5以上の選手を選択してください。");
			gameObject4.GetComponent<ResizePopup>().SizeToFit();
			gameObject4.GetComponent<ui_popup_message>().onClose = delegate
			{
				is_decided = false;
			};
		}
		else
		{
			// All checks passed. The management id goes to the main setting, and is_decided is
			// released at once because no popup is waiting.
			LdbMyPlayer.MyPlayer myPlayer = basePlayer.GetMyPlayer();
			long player_mng_id = myPlayer.player_mng_id;
			IKB_MainSetting.Instance.TouchArenaPlayerSelectDecideButton(player_mng_id);
			is_decided = false;
		}
	}

	private void UpdateStatus()
	{
		if (basePlayer != null)
		{
			button.GetComponent<UIButton>().isEnabled = true;
			buttonText.color = Color.white;
			buttonDisabled.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			button.GetComponent<UIButton>().isEnabled = false;
			buttonText.color = Color.gray;
			buttonDisabled.GetComponent<UIButton>().isEnabled = true;
		}
	}

	private bool BasePlayerHasSkill01()
	{
		// A skill_id_1 of zero or below counts as having no first skill.
		return basePlayer.GetMyPlayer().skill_id_1 > 0;
	}

	private bool BasePlayerIsFavorite()
	{
		return basePlayer.GetMyPlayer().is_locked;
	}

	private bool BasePlayerIsStamen()
	{
		LdbMyPlayer.MyPlayer myPlayer = basePlayer.GetMyPlayer();
		return IsStamenPlayer(myPlayer.player_mng_id);
	}

	public bool BasePlayerIsRegistable()
	{
		LdbMyPlayer.MyPlayer myPlayer = basePlayer.GetMyPlayer();
		long player_mng_id = myPlayer.player_mng_id;
		return ldb_arena.IsPlayerRegistable(player_mng_id);
	}

	private void Disable()
	{
		button.GetComponent<UIButton>().isEnabled = false;
		buttonText.color = Color.gray;
		buttonDisabled.GetComponent<UIButton>().isEnabled = true;
	}

	public bool SetBasePlayer(long _player_manage_id, bool _force_cleate)
	{
		// Fails without changing the highlight or button if the frame is occupied and creation is
		// not forced, or if there is no team panel.
		if (!CleateBasePlayerIcon(_player_manage_id, _force_cleate))
		{
			return false;
		}
		ddhBase.HideHighlight();
		if (basePlayer != null)
		{
			UpdateStatus();
		}
		return true;
	}

	public void RemoveBasePlayer()
	{
		DestroyBasePlayerIcon();
		basePlayer = null;
		Disable();
		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
	}

	public bool IsSetBasePlayerIcon()
	{
		// Occupancy is read from the container, not from basePlayer.
		return !ddcBase.IsEmpty();
	}

	private bool CleateBasePlayerIcon(long _player_manage_id, bool _force_cleate)
	{
		// An occupied frame is cleared only when creation is forced; otherwise the existing icon
		// stays and creation fails.
		if (!ddcBase.IsEmpty())
		{
			if (_force_cleate)
			{
				DestroyBasePlayerIcon();
			}
			else
			{
				return false;
			}
		}
		if (null != ikbTeamPanel)
		{
			LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
			LdbMyPlayer.MyPlayer playerByMngId = table.GetPlayerByMngId(_player_manage_id);
			GameObject gameObject = ikbTeamPanel.CleatePlayerIcon(_player_manage_id, playerByMngId.player_id, iconFrameBase, TeamPanelBase.E_DISP_STATUS.SHOW, false, playerByMngId.is_locked);
			IKB_DragDropItem component = gameObject.GetComponent<IKB_DragDropItem>();
			if (component != null)
			{
				// Tapping the item removes the pick, and tapping the player icon opens the detail
				// popup.
				component.onTapItem = OnTapBaseIcon;
				component.onTapPlayerIcon = OnTapPlayer;
			}
			basePlayer = gameObject.GetComponent<IKB_IconPlayer>();
			return true;
		}
		return false;
	}

	private void DestroyBasePlayerIcon()
	{
		IKB_IconPlayer iconPlayer = ddcBase.GetIconPlayer();
		if (null != iconPlayer)
		{
			// Unity destroys the object at the end of the frame. basePlayer is nulled at once so
			// the status and decide checks stop seeing it.
			UnityEngine.Object.Destroy(iconPlayer.gameObject);
			basePlayer = null;
		}
	}

	public long GetBasePlayerManageId()
	{
		// -1 stands for an empty frame.
		long result = -1L;
		IKB_IconPlayer iconPlayer = ddcBase.GetIconPlayer();
		if (null != iconPlayer)
		{
			result = iconPlayer.GetMyPlayer().player_mng_id;
		}
		return result;
	}

	private void OnTapBaseIcon(GameObject _go_tap_icon)
	{
		IKB_IconPlayer iKB_IconPlayer = null;
		long num = -1L;
		if (null != _go_tap_icon)
		{
			iKB_IconPlayer = _go_tap_icon.GetComponent<IKB_IconPlayer>();
			if (null != iKB_IconPlayer)
			{
				num = iKB_IconPlayer.GetMyPlayer().player_mng_id;
				// The panel icon is unmasked only when it carries no warning, so a warned icon
				// keeps its mask.
				if (null != ikbTeamPanel && num != -1)
				{
					RemoveBasePlayer();
					if (!ikbTeamPanel.IsPlayersIconWarning(num))
					{
						ikbTeamPanel.SetIconMask(false, num);
					}
				}
			}
		}
	}

	public void CancelBasePlayer()
	{
		long basePlayerManageId = GetBasePlayerManageId();
		// Does the same teardown as tapping the base icon, but takes the id from the frame.
		// Nothing happens when the frame is empty or there is no team panel.
		if (null != ikbTeamPanel && basePlayerManageId != -1)
		{
			RemoveBasePlayer();
			if (!ikbTeamPanel.IsPlayersIconWarning(basePlayerManageId))
			{
				ikbTeamPanel.SetIconMask(false, basePlayerManageId);
			}
		}
	}

	private void OnTapPlayer(GameObject player)
	{
		// Taps are ignored while a sequence change is in progress.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		IKB_IconPlayer component = player.GetComponent<IKB_IconPlayer>();
		long num = -1L;
		LdbMyPlayer.MyPlayer myPlayer = component.GetMyPlayer();
		num = myPlayer.player_mng_id;
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);
		if (null != gameObject)
		{
			// The detail popup hides its favorite lock control and opens in one-button mode. Its
			// result comes back through OnDecidePlayerDetail.
			gameObject.SendMessage("ShowFavoriteLock", false);
			seq_player_detail_popup component2 = gameObject.GetComponent<seq_player_detail_popup>();
			if (null != component2)
			{
				UI_PDP_ButtonsController.MODE mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
				component2.Init(num, mode, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10f, null, string.Empty, false);
				component2.player_detail_result = OnDecidePlayerDetail;
				component2.target_player_icon = component.playerIconTypeC;
			}
		}
	}

	public void OnDecidePlayerDetail(UI_PDP_ButtonsController.RESULT _result, long _player_manage_id)
	{
		// Only REGIST_CANCEL acts, removing the current pick; every other result is ignored.
		if (_result == UI_PDP_ButtonsController.RESULT.REGIST_CANCEL)
		{
			CancelBasePlayer();
		}
	}

	public bool IsStamenPlayer(long player_mng_id)
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		// A player counts as starting if they are among the deck members or on the bench.
		if (table.CheckDeckMember(player_mng_id))
		{
			return true;
		}
		if (table.CheckDeckBench(player_mng_id))
		{
			return true;
		}
		return false;
	}
}
