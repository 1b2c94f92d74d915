/*
 * Keeps at most one icon in each of two slot frames, built by the team panel; tapping a slot icon
 * removes it and clears its mask in the panel. The validation helpers compare the deck members by
 * master player ID and by study status. Deciding, or removing a bench player, edits the current
 * deck's arrays in place. It then sends the deck update, empties both slots and re-sorts the
 * panel, and ModefiedDeck reports the change afterwards. The back button opens the stored screen
 * and sends it the stored command.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 選手登録(デッキ入れ替え)のポップアップ. スロットAとスロットBに選手(またはベンチ追加アイコン)を置き、
/// 決定でデッキのなかの片方をもう片方と入れ替える. ベンチ追加アイコンとの組ならその選手をベンチに足す
/// </summary>
public class Touroku_Popup : SeqBase
{
	public IKB_TeamPanel	ikbTeamPanel;
	public GameObject		slotA_Frame;		// スロットAのアイコンの親
	public GameObject		slotB_Frame;		// スロットBのアイコンの親
	public GameObject		benchSelectTable;	// ベンチの枠 (IKB_SelectBox_1..5)
	public GameObject		decideButton;
	public GameObject		benchOutButton;

	/// <summary>
	/// Bench capacity checked by IsSwapableAddBench; the bench arrays mark empty places with -1.
	/// </summary>
	private const int		BENCH_MAX		= 5;

	private GameObject		slotA_icon;
	private GameObject		slotB_icon;
	private bool			modefied_deck	= false;
	private string			return_command;
	private string			return_sequence;

	public GameObject slotA_PlayerIcon { get { return slotA_icon; } }
	public GameObject slotB_PlayerIcon { get { return slotB_icon; } }
	public GameObject SlotAPlayer { get { return slotA_icon; } }

	/// <summary>
	/// この画面でデッキを変えたか
	/// </summary>
	public bool ModefiedDeck { get { return modefied_deck; } }

	void Awake()
	{
		// Connects the back button to TouchBackButton as soon as the object wakes.
		on_back_button = TouchBackButton;
	}

	public void OnFinishMakeTeamPanel()
	{
		RemoveTeamPlayer();
		RemoveStamenPlayer();
	}

	/// <summary>
	/// 戻るときに開く画面と、開いた画面に送るメッセージ
	/// </summary>
	public void SetReturnIKBShowCommand(string _command, string _sequence)
	{
		return_command = _command;
		return_sequence = _sequence;
	}

	private void TouchBackButton()
	{
		// Does nothing while a screen change is under way or when no return screen has been set.
		if (string.IsNullOrEmpty(return_sequence) || SequenceManager.Instance.IsChanging()) {
			return;
		}
		// Changes the screen, pops the sequence stack, then sends the command to whichever object
		// is current after the pop.
		ForceChangeSequence(return_sequence);
		SequenceManager.Instance.ForcePopSequence();
		SequenceManager.Instance.CurGameObject.SendMessage(return_command);
	}

	public long GetSlotAPlayerId()			{ return GetPlayerManageId(slotA_icon); }
	public long GetTeamPlayerManageId()		{ return GetPlayerManageId(slotA_icon); }
	public long GetStamenPlayerManageId()	{ return GetPlayerManageId(slotB_icon); }

	private static long GetPlayerManageId(GameObject _icon)
	{
		IKB_IconPlayer ip = (null != _icon) ? _icon.GetComponentInChildren<IKB_IconPlayer>() : null;
		// An add-bench icon and an empty slot both give -1, which callers read as no player.
		if (null == ip || IKB_IconPlayer.IconKind.ADDBENCH == ip.iconKind) {
			return -1;
		}
		return ip.GetPlayerManageId();
	}

	public void SetTeamPlayer(long _player_manage_id, bool _force)		{ SetSlot(ref slotA_icon, slotA_Frame, _player_manage_id, _force); }
	public void SetStamenPlayer(long _player_manage_id, bool _force)	{ SetSlot(ref slotB_icon, slotB_Frame, _player_manage_id, _force); }
	public void SetAddBenchTeamPlayer(bool _force)						{ SetSlot(ref slotA_icon, slotA_Frame, -1, _force); }
	public void SetAddBenchStamenPlayer(bool _force)					{ SetSlot(ref slotB_icon, slotB_Frame, -1, _force); }

	/// <summary>
	/// スロットに選手(IDが負ならベンチ追加アイコン)を置く. _force でなければ空のときだけ
	/// </summary>
	private void SetSlot(ref GameObject _icon, GameObject _frame, long _player_manage_id, bool _force)
	{
		if (null != _icon) {
			// An occupied slot keeps its icon unless forced; when forced, the old icon is
			// destroyed first.
			if (!_force) {
				return;
			}
			Destroy(_icon);
		}
		// A negative ID builds the add-bench icon instead of a player icon.
		if (0 <= _player_manage_id) {
			LdbMyPlayer.MyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(_player_manage_id);
			_icon = ikbTeamPanel.CleatePlayerIcon(_player_manage_id, player.player_id, _frame, TeamPanelBase.E_DISP_STATUS.SHOW, false, player.is_locked);
		} else {
			_icon = ikbTeamPanel.CleateAddBenchIcon(_frame);
		}
		if (null != _icon) {
			// Tapping the new icon later removes it from its slot.
			_icon.GetComponent<IKB_DragDropItem>().onTapItem = OnTapSlotIcon;
		}
	}

	public void RemoveTeamPlayer()
	{
		RemoveSlot(ref slotA_icon);
		SetButtons(false, false);
	}

	public void RemoveStamenPlayer()
	{
		RemoveSlot(ref slotB_icon);
		SetButtons(false, false);
	}

	private void RemoveSlot(ref GameObject _icon)
	{
		if (null != _icon) {
			long id = GetPlayerManageId(_icon);
			Destroy(_icon);
			_icon = null;
			// Only real players are masked in the panel, so only they are unmasked.
			if (0 <= id) {
				ikbTeamPanel.SetIconMask(false, id);
			}
		}
	}

	private void OnTapSlotIcon(GameObject _icon)
	{
		// Any icon that is not slot A's is treated as slot B's.
		if (_icon == slotA_icon) {
			RemoveTeamPlayer();
		} else {
			RemoveStamenPlayer();
		}
	}

	/// <summary>
	/// デッキにいるアイコンを押した: スロットBから外す
	/// </summary>
	public void OnTapStamen(GameObject _icon)
	{
		RemoveStamenPlayer();
	}

	public void ButtonDecideEnable()			{ SetButtons(true, false); }
	public void ButtonOutBenchPlayerEnable()	{ SetButtons(false, true); }

	private void SetButtons(bool _decide, bool _bench_out)
	{
		if (null != decideButton) decideButton.SetActive(_decide);
		if (null != benchOutButton) benchOutButton.SetActive(_bench_out);
	}

	/// <summary>
	/// ベンチの _index 番目の枠にベンチ追加アイコンを出す
	/// </summary>
	public void SetAddBenchIcon(int _index)
	{
		// Frames are numbered from 1, so index 0 finds IKB_SelectBox_1. A frame that already holds
		// a player icon is left alone.
		Transform box = benchSelectTable.transform.Find("IKB_SelectBox_" + (_index + 1));
		if (null != box && null == box.GetComponentInChildren<IKB_IconPlayer>()) {
			ikbTeamPanel.CleateAddBenchIcon(box.gameObject);
		}
	}

	/// <summary>
	/// スロットの枠にだけ、空いていればドロップできる
	/// </summary>
	public bool IsDroppable(GameObject _drop_object, GameObject _src_container, GameObject _dst_container)
	{
		if (_dst_container == slotA_Frame) return null == slotA_icon;
		if (_dst_container == slotB_Frame) return null == slotB_icon;
		return false;
	}

	/// <summary>
	/// デッキの _deck_player を _new_player と入れ替えられるか (同じ選手が二人にならず、留学中でない)
	/// </summary>
	public bool IsSwapable(long _deck_player, long _new_player)
	{
		// The deck player is removed from the member list first, so replacing a player with
		// another card of the same master player is allowed. A different member with the same
		// master ID blocks the swap.
		if (_deck_player == _new_player || !IsFree(_new_player)) {
			return false;
		}
		List<long> members = DeckMembers();
		members.Remove(_deck_player);
		return !HasSamePlayer(members, _new_player);
	}

	/// <summary>
	/// _player をベンチに足せるか (ベンチは BENCH_MAX 枠、空き枠は -1)
	/// </summary>
	public bool IsSwapableAddBench(long _player)
	{
		LdbDeck.Deck deck = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();
		// Counts the filled bench places (IDs above 0). Example: three filled and two -1 give 3 <
		// 5, so a free player not already in the deck can be added.
		return System.Array.FindAll(deck.bench_info.player_mng_ids, id => 0 < id).Length < BENCH_MAX && IsFree(_player) && !HasSamePlayer(DeckMembers(), _player);
	}

	/// <summary>
	/// 決定: 二つのスロットの選手を入れ替える
	/// </summary>
	public void OnClickDecideButton()
	{
		long a = GetTeamPlayerManageId();
		long b = GetStamenPlayerManageId();
		LdbDeck.Deck deck = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();
		// Two real players are swapped everywhere in the deck. If only one is real, the other slot
		// held the add-bench icon.
		if (0 <= a && 0 <= b) {
			Replace(deck, a, b);
		} else if (0 <= a || 0 <= b) {
			// ベンチ追加アイコンとの組: 最初の空き枠に入れる
			long[] bench = deck.bench_info.player_mng_ids;
			bench[System.Array.IndexOf(bench, -1L)] = (0 <= a ? a : b);
		}
		Commit();
	}

	/// <summary>
	/// スロットAのベンチ選手をベンチから外す
	/// </summary>
	public void OnClickBenchPlayerOutButton()
	{
		long[] bench = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck().bench_info.player_mng_ids;
		// Acts only when slot A's player is actually on the bench.
		int index = System.Array.IndexOf(bench, GetTeamPlayerManageId());
		if (0 <= index) {
			bench[index] = -1;
			Commit();
		}
	}

	private void Commit()
	{
		// The change is marked before the update is sent. Both slots are then emptied, which
		// clears their masks, before the panel re-sorts.
		modefied_deck = true;
		LDBManager.Instance.GetTable<LdbDeck>().UpdateNetworkDeck();
		RemoveTeamPlayer();
		RemoveStamenPlayer();
		ikbTeamPanel.RefleshSortTeamMembers();
	}

	/// <summary>
	/// デッキ(スタメン・ベンチ・役割)の中の片方をもう片方に置き換える
	/// </summary>
	private static void Replace(LdbDeck.Deck _deck, long _a, long _b)
	{
		long[][] lists = { _deck.player_mng_id, _deck.bench_info.player_mng_ids };
		foreach (long[] ids in lists) {
			for (int i = 0; i < ids.Length; i++) {
				// The else stops a place just set to _b from being turned back to _a in the same
				// pass; both the starter and bench lists are handled.
				if (ids[i] == _a) ids[i] = _b;
				else if (ids[i] == _b) ids[i] = _a;
			}
		}
		// The roles get the same exchange through LdbDeck.
		LdbDeck.ReplaceRoll(_deck, _a, _b);
	}

	private static List<long> DeckMembers()
	{
		return LDBManager.Instance.GetTable<LdbDeck>().GetDeckMemberIds(LDBManager.Instance.GetTable<LdbUser>().Deck_id);
	}

	private static bool IsFree(long _player)
	{
		LdbMyPlayer.MyPlayer p = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(_player);
		// The lookup must return the requested ID, otherwise the player counts as not owned. A
		// player studying abroad is not free.
		return _player == p.player_mng_id && 0 == p.is_studying;
	}

	/// <summary>
	/// _members に _player と同じ選手(マスターID)がいるか
	/// </summary>
	private static bool HasSamePlayer(List<long> _members, long _player)
	{
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer p = lmp.GetPlayerByMngId(_player);
		foreach (long id in _members) {
			// Empty places and the player itself are skipped, so only other cards with the same
			// master player ID count.
			if (0 >= id || id == _player) {
				continue;
			}
			if (lmp.GetPlayerByMngId(id).player_id == p.player_id) {
				return true;
			}
		}
		return false;
	}
}
