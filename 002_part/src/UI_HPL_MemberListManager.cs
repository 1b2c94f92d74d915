/*
 * Builds the per-tab player lists of a member selection screen on top of PlayerListTabManager, and
 * tracks an ordered list of selected player ids that appear as numbered badges. Awake hands the
 * tab manager two callbacks: isShowPlayer decides tab membership and setPlayerIcon dresses each
 * icon. Init and Reset rebuild each tab's data with MakePlayerIds, then run the
 * SettingPlayerListPanel coroutine, which creates the icons. is_initializing stays true from Init
 * or Reset until that coroutine ends. AddSelectedPlayer and RemoveSelectedPlayer patch badges on
 * existing icons in place, while setPlayerIcon recomputes the badge, mask and deck warning
 * whenever an icon is set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_HPL_MemberListManager : MonoBehaviour
{

	private PlayerListTabManager tab_manager;
	public GameObject click_message_receiver;
	/// <summary>
	/// Click callback given to each icon that setPlayerIcon creates for the first time; it is set
	/// by Init, so icons built before Init get null.
	/// </summary>
	private PLayerIconColliderSimpleWithClick.OnClickIcon on_click_icon;

	/// <summary>
	/// Tab passed to the tab manager in Awake; preIconInit also checks it and adds the skill name
	/// switch info only when it is STAFFROOM.
	/// </summary>
	[SerializeField]
	private PlayerListTabManager.TAB default_tab = PlayerListTabManager.TAB.PLAYER;
	public string click_message_receiver_func_name = string.Empty;

	public bool is_initializing = true;
	/// <summary>
	/// Order matters: an id's index plus one is the badge number shown on its icon.
	/// </summary>
	private List<long> selected_players = new List<long>();

	public PlayerListTabManager TabManager
	{
		get
		{
			return tab_manager;
		}
	}

	/// <summary>
	/// Requires a PlayerListTabManager on the same GameObject; if none is found, GetComponent gives
	/// null and the Init call throws.
	/// </summary>
	void Awake()
	{
		this.tab_manager = this.gameObject.GetComponent<PlayerListTabManager>();
		this.tab_manager.Init(default_tab, null);
		this.tab_manager.InitPlayerLists(isShowPlayer, setPlayerIcon, 120f, 115f, 5);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Init(PLayerIconColliderSimpleWithClick.OnClickIcon _on_click_icon)
	{
		this.is_initializing = true;

		this.on_click_icon = _on_click_icon;

		this.MakePlayerIds();
		// Passing true resets the scroll position, whereas Reset passes false so the view stays
		// where the user left it.
		this.StartCoroutine("SettingPlayerListPanel", true);
	}

	IEnumerator SettingPlayerListPanel(bool _is_reset_scroll)
	{
		this.is_initializing = true;

		// Both prefabs are loaded from Resources on every rebuild and handed to the tab manager,
		// which instantiates the list rows and icons.
		GameObject base_prefab = Resources.Load("Prefabs/UI_Parts/HoldPlayerList/UI_HPL_Member(base2)") as GameObject;
		GameObject icon_prefab = Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconSettings") as GameObject;
		yield return StartCoroutine(this.tab_manager.SettingPlayerLists(_is_reset_scroll, null,
			base_prefab, icon_prefab, false));

		this.is_initializing = false;
	}

	/// <summary>
	/// Index-based form used as the tab manager's callback; it reads position and player_at from
	/// the controller's data at icon_data_index, and a tab with no controller shows nothing.
	/// </summary>
	private bool isShowPlayer(PlayerListTabManager.TAB target_tab, int icon_data_index)
	{
		PlayerListController plc = this.tab_manager.PlayerListCtrls[(int)target_tab];
		if (null == plc)
		{
			return false;
		}
		return _isShowPlayer(target_tab, (PlayerSorter.E_PLAYER_POSITION)plc.Data_GetDatas()[icon_data_index].position, plc.Data_GetDatas()[icon_data_index].player_at);
	}
	private bool isShowPlayer(PlayerListTabManager.TAB target_tab, PlayerSorter.PlayerInfo info)
	{
		return _isShowPlayer(target_tab, (PlayerSorter.E_PLAYER_POSITION)info.position, info.player_at);
	}

	/// <summary>
	/// Tab rules: ALL takes everyone, PLAYER takes FW, MF, DF and GK, HCO takes only HCO, OTHER
	/// takes any other position that is not in the staff room, and STAFFROOM takes anyone in the
	/// staff room whatever the position. A tab value not listed here returns false.
	/// </summary>
	private bool _isShowPlayer(PlayerListTabManager.TAB target_tab, PlayerSorter.E_PLAYER_POSITION _position, LdbMyPlayer.PLAYER_AT player_at)
	{
		bool result = false;
		switch (target_tab)
		{
		case PlayerListTabManager.TAB.ALL:
			result = true;
			break;
		case PlayerListTabManager.TAB.PLAYER:
			if (_position == PlayerSorter.E_PLAYER_POSITION.FW ||
				_position == PlayerSorter.E_PLAYER_POSITION.MF ||
				_position == PlayerSorter.E_PLAYER_POSITION.DF ||
				_position == PlayerSorter.E_PLAYER_POSITION.GK)
			{
				result = true;
			}
			break;
		case PlayerListTabManager.TAB.HCO:
			if (_position == PlayerSorter.E_PLAYER_POSITION.HCO)
			{
				result = true;
			}
			break;
		case PlayerListTabManager.TAB.OTHER:
			if (_position != PlayerSorter.E_PLAYER_POSITION.FW &&
				_position != PlayerSorter.E_PLAYER_POSITION.MF &&
				_position != PlayerSorter.E_PLAYER_POSITION.DF &&
				_position != PlayerSorter.E_PLAYER_POSITION.GK &&
				_position != PlayerSorter.E_PLAYER_POSITION.HCO &&
				player_at != LdbMyPlayer.PLAYER_AT.STAFF_ROOM)
			{
				result = true;
			}
			break;
		case PlayerListTabManager.TAB.STAFFROOM:
			LdbMyPlayer ldb_myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			// スタッフ室っぽい場所にいるやつ
			result = player_at == LdbMyPlayer.PLAYER_AT.STAFF_ROOM;
			break;
		}
		return result;
	}

	/// <summary>
	/// Deletes the icon objects in every tab before rebuilding the data, so the coroutine recreates
	/// icons from scratch and keeps the scroll position.
	/// </summary>
	protected void Reset()
	{
		this.is_initializing = true;

		for (int i = 0; i < (int)PlayerListTabManager.TAB.__NUM__; i++)
		{
			PlayerListController plc = this.tab_manager.PlayerListCtrls[i];
			if (null == plc)
			{
				continue;
			}

			plc.View_DeleteIconObjects();
		}

		this.MakePlayerIds();
		this.StartCoroutine("SettingPlayerListPanel", false);
	}

	/// <summary>
	/// For each tab, players that match the tab go into two lists: those passing
	/// PlayerSorter.CheckFilter come first and the rest are appended after them. offset is the
	/// count that passed. Example: 10 players match a tab and 3 fail the filter, giving a list of
	/// 10 whose first 7 pass, with offset 7.
	/// </summary>
	public void MakePlayerIds()
	{
		for (int tab_index = 0; tab_index < (int)PlayerListTabManager.TAB.__NUM__; tab_index++)
		{

			List<PlayerListData.PLAYER_DATA> list = new List<PlayerListData.PLAYER_DATA>();
			List<PlayerListData.PLAYER_DATA> excluded_list = new List<PlayerListData.PLAYER_DATA>();

			// フィルタリング設定を得る
			int[] type_settings = PlayerSorter.TypeSelectionSettings;
			int[] position_settings = PlayerSorter.PositionSelectionSettings;
			int[] rare_settings = PlayerSorter.RareSelectionSettings;
			int[] ikusei_settings = PlayerSorter.IkuseiMaterialSelectionSettings;
			int[][] condition_settings = PlayerSorter.ConditionSelectionSettings;

			List<PlayerSorter.PlayerInfo> player_info_list = PlayerSorter.Info;
			for (int i = 0; i < player_info_list.Count; i++)
			{
				if (this.isShowPlayer((PlayerListTabManager.TAB)tab_index, player_info_list[i]))
				{
					PlayerListData.PLAYER_DATA player_data = default(PlayerListData.PLAYER_DATA);
					player_data.id = player_info_list[i].player_mng_id;
					player_data.position = player_info_list[i].position;
					player_data.player_at = player_info_list[i].player_at;

					// 項目があって条件に合わないものは後ろに回す
					if (!PlayerSorter.CheckFilter(player_data.id, type_settings, position_settings,
						rare_settings, condition_settings, ikusei_settings, -1))
					{
						excluded_list.Add(player_data);
					}
					else
					{
						list.Add(player_data);
					}
				}
			}

			int offset = list.Count;
			list.AddRange(excluded_list);
			this.tab_manager.SettingPlayerData((PlayerListTabManager.TAB)tab_index, list, null, offset);
		}
	}

	/// <summary>
	/// In every tab, finds the first icon whose player_id matches and forwards SetFavoriteLock to
	/// its PlayerIconBase. The break stops the search after that match, even if the icon has no
	/// PlayerIconBase.
	/// </summary>
	public void SetFavoriteLock(long _player_mng_id)
	{
		for (int i = 0; i < (int)PlayerListTabManager.TAB.__NUM__; i++)
		{
			PlayerListController plc = this.tab_manager.PlayerListCtrls[i];
			if (null == plc)
			{
				continue;
			}

			GameObject[] go_icons = plc.View_GetGosPlayerIcon();
			if (go_icons != null)
			{
				for (int j = 0; j < go_icons.Length; j++)
				{
					PlayerIconSettings icon_settings =
						(null != go_icons[j]) ?
						go_icons[j].GetComponent<PlayerIconSettings>() :
						null;
					if (null != icon_settings &&
						icon_settings.player_id == _player_mng_id)
					{
						if (null != icon_settings.go_player_icon)
						{
							PlayerIconBase icon_base =
								icon_settings.go_player_icon.GetComponent<PlayerIconBase>();
							if (null != icon_base)
							{
								icon_base.SetFavoriteLock(_player_mng_id);
							}
						}
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Tells the receiver to start waiting for the sort before the lists are rebuilt.
	/// </summary>
	public void OnChangeSelection()
	{
		if (click_message_receiver != null)
		{
			this.click_message_receiver.SendMessage("StartWaitSort");
		}
		Reset();
	}

	/// <summary>
	/// Clearing the selection first means the rebuilt icons show no badges or masks.
	/// </summary>
	public void ResetMemberList()
	{
		this.selected_players.Clear();
		Reset();
	}

	/// <summary>
	/// Configures one icon slot. The first time, Setting creates the icon with the click receiver,
	/// drag panel, callback and preIconInit. A reused icon is re-initialised in place instead.
	/// After that, the deck warning is shown when the player is in a deck or on its bench, with the
	/// highlighted colour when the player is also in the current deck, and the selection badge and
	/// mask are applied.
	/// </summary>
	private void setPlayerIcon(PlayerListTabManager.TAB _target_tab, int icon_data_index, int icon_disp_index)
	{
		PlayerListController plc = this.tab_manager.PlayerListCtrls[(int)_target_tab];
		if (null == plc)
		{
			return;
		}

		// Both the slot object and the player id come from icon_data_index; icon_disp_index is not
		// used here.
		GameObject go_settings = plc.View_GetGosPlayerIcon()[icon_data_index];
		PlayerIconSettings settings = go_settings.GetComponent<PlayerIconSettings>();

		long player_id = plc.Data_GetDatas()[icon_data_index].id;

		settings.icon_type = PlayerIconManager.E_ICON_TYPE.H_NP_w_I;
		settings.layer = PlayerIconManager.E_LAYER.COMBINED;
		settings.player_id = player_id;
		settings.is_use_ofence_defence = true;
		settings.is_use_favorite_lock_icon = true;
		settings.is_use_base_sprite = false;
		settings.pos_z = -0.1f;
		if (null == settings.go_player_icon)
		{
			settings.Setting(
				this.click_message_receiver,
			this.click_message_receiver_func_name,
				plc.View_GetDragPanel(),
			this.on_click_icon,
			preIconInit);
		}
		else
		{
			settings.ReInit(settings.player_id, this.click_message_receiver, true, this.click_message_receiver_func_name, false, false);
			this.preIconInit(settings.go_player_icon.GetComponent<PlayerIconBase>());
			settings.go_player_icon.GetComponent<PlayerIconBase>().Init(
				settings.player_id,
				settings.is_use_ofence_defence,
				settings.is_use_favorite_lock_icon,
				settings.pos_z,
				false,
				true,
				false,
				false,
				-1,
				-1,
				true);
		}
		settings.go_player_icon.GetComponent<PlayerIconBase>().UseStudyingMaskSprite(true);
		settings.go_player_icon.GetComponent<PlayerIconBase>().ShowWarning(false, string.Empty);
		LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
		// フォーメーションに登録されていないがデッキに登録している、デッキに登録しているならデッキを表示
		if (ldb_deck.CheckDeckMember(player_id))
		{
			if (ldb_deck.CheckCurDeckMember(player_id))
			{
				settings.go_player_icon.GetComponent<PlayerIconBase>().ChangeWarningColor(true);
			}
			else
			{
				settings.go_player_icon.GetComponent<PlayerIconBase>().ChangeWarningColor(false);
			}
			settings.go_player_icon.GetComponent<PlayerIconBase>().ShowWarning(true, "デッキ");
		}
		else if (ldb_deck.CheckDeckBench(player_id))
		{
			if (ldb_deck.CheckCurDeckMember(player_id))
			{
				settings.go_player_icon.GetComponent<PlayerIconBase>().ChangeWarningColor(true);
			}
			else
			{
				settings.go_player_icon.GetComponent<PlayerIconBase>().ChangeWarningColor(false);
			}
			settings.go_player_icon.GetComponent<PlayerIconBase>().ShowWarning(true, "デッキ");
		}

		// Example: with selection [A, B, C], B gives index 1 and badge 2, and an unselected player
		// gives -1, so the badge and mask are cleared.
		int selected_index = this.IsSelectedPlayer(player_id);
		if (0 <= selected_index)
		{
			settings.go_player_icon.GetComponent<PlayerIconBase>().SetBadge(true, selected_index + 1);
			settings.go_player_icon.GetComponent<PlayerIconBase>().ShowMaskSprite(true);
		}
		else
		{
			settings.go_player_icon.GetComponent<PlayerIconBase>().SetBadge(false, 0);
			settings.go_player_icon.GetComponent<PlayerIconBase>().ShowMaskSprite(false);
		}
	}

	/// <summary>
	/// Runs on an icon before its Init; CallSubClassMethod passes the info by method name, so the
	/// icon's subclass must provide AddSwitchInfo.
	/// </summary>
	private void preIconInit(PlayerIconBase icon)
	{
		if (null != icon &&
			this.default_tab == PlayerListTabManager.TAB.STAFFROOM)
		{
			icon.CallSubClassMethod("AddSwitchInfo", new object[] { new PlayerIconBase.E_SWITCH_DISP_INFO_TYPE[] { PlayerIconBase.E_SWITCH_DISP_INFO_TYPE.SKILL_NAME }, true });
		}
	}

	/// <summary>
	/// Returns the position in the selection order, or -1 when the player is not selected, as
	/// List.IndexOf does.
	/// </summary>
	public int IsSelectedPlayer(long _player_mng_id)
	{
		return this.selected_players.IndexOf(_player_mng_id);
	}

	/// <summary>
	/// Duplicates are ignored. A newly added player always goes last, so its badge is the new
	/// Count. In each tab, only the first icon whose player_mng_id matches is updated.
	/// </summary>
	public void AddSelectedPlayer(long _player_mng_id)
	{
		if (!this.selected_players.Contains(_player_mng_id))
		{
			this.selected_players.Add(_player_mng_id);
			for (int tab_index = 0; tab_index < (int)PlayerListTabManager.TAB.__NUM__; tab_index++)
			{
				PlayerListController plc = this.tab_manager.PlayerListCtrls[tab_index];
				if (null == plc)
				{
					continue;
				}

				GameObject[] go_settings = plc.View_GetGosPlayerIcon();
				foreach (GameObject obj in go_settings)
				{
					PlayerIconSettings settings = (null != obj) ? obj.GetComponent<PlayerIconSettings>() : null;
					if (null != settings)
					{
						if (settings.player_mng_id == _player_mng_id)
						{
							settings.go_player_icon.GetComponent<PlayerIconBase>().SetBadge(true, this.selected_players.Count);
							settings.go_player_icon.GetComponent<PlayerIconBase>().ShowMaskSprite(true);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the removed player's badge and mask, then renumbers every remaining selected icon in
	/// each tab. Example: [A, B, C] minus B becomes [A, C], giving A badge 1 and C badge 2. Only
	/// the badges are renumbered; masks are left as they are.
	/// </summary>
	public void RemoveSelectedPlayer(long _player_mng_id)
	{
		if (this.selected_players.Contains(_player_mng_id))
		{
			this.selected_players.Remove(_player_mng_id);

			for (int tab_index = 0; tab_index < (int) PlayerListTabManager.TAB.__NUM__; tab_index++)
			{
				PlayerListController plc = this.tab_manager.PlayerListCtrls[tab_index];
				if (null == plc)
				{
					continue;
				}

				GameObject[] go_settings = plc.View_GetGosPlayerIcon();
				foreach (GameObject obj in go_settings)
				{
					PlayerIconSettings settings = (null != obj) ? obj.GetComponent<PlayerIconSettings>() : null;
					if (null != settings)
					{
						if (settings.player_mng_id == _player_mng_id)
						{
							settings.go_player_icon.GetComponent<PlayerIconBase>().SetBadge(false, 0);
							settings.go_player_icon.GetComponent<PlayerIconBase>().ShowMaskSprite(false);
							break;
						}
					}
				}
				for (int i = 0; i < this.selected_players.Count; i++)
				{
					foreach (GameObject obj in go_settings)
					{
						PlayerIconSettings settings = (null != obj) ? obj.GetComponent<PlayerIconSettings>() : null;
						if (null != settings)
						{
							if (settings.player_mng_id == this.selected_players[i])
							{
								settings.go_player_icon.GetComponent<PlayerIconBase>().SetBadge(true, i + 1);
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the internal list itself, so changes made by the caller change the selection
	/// directly.
	/// </summary>
	public List<long> GetSelectedPlayers()
	{
		return this.selected_players;
	}

	public int GetSelectedPlayersCount()
	{
		if (null == this.selected_players)
		{
			return 0;
		}
		return this.selected_players.Count;
	}
}
