/*
 * Turns a drag of one player icon onto another into edits of the current deck cached in deck. Each
 * slot is an E_PLACE read from the icon's parent name. ChangePlayers swaps ids, hands a role to a
 * player or brings the rental player in, and MoveFieldPlayer stores a field position. Both methods
 * load the deck on first use if Init was not called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 編成画面の選手アイコンのドラッグ＆ドロップを今のデッキに反映する.
/// 置き場所はアイコンの親オブジェクトの名前で決まる
/// ("01".."11" フィールド, "KeyMan" "CK" "FK" "PK" 役割, "Friend" 助っ人, "B_01".."B_05" ベンチ, "T_01".. 練習)
/// </summary>
public class PlayerIconDDManager : MonoBehaviour
{
	/// <summary>
	/// Numeric layout: field 0..10, key man 11, CK 12, FK 13, PK 14, friend 15, bench 16..20, MAX
	/// 21, training 22..26, MAX02 27.
	/// </summary>
	public enum E_PLACE
	{
		NONE = -1,
		FIELD_START = 0,		// フィールド 0..10
		FIELD_END = 11,			// キーマン (フィールドの次)
		CK,
		FK,
		PK,
		ROLL_END,				// 助っ人(フレンド)
		FRIEND_END,				// ここからベンチ
		BENCH = FRIEND_END,
		MAX = BENCH + 5,
		TRAIN01,				// 練習枠
		MAX02 = TRAIN01 + 5,
	}

	public enum E_CHANGE_PLAYER_RESULT
	{
		OK,
		SAME_NAME,				// 同じ名前の選手が並ぶので入れ替えない
		NONE,					// 入れ替えられる組み合わせではない
	}

	private LdbDeck.Deck deck = null;

	public void Init()
	{
		deck = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();
	}

	public static E_PLACE GetPlace(string _name)
	{
		int num;
		// Field names map to a zero-based index, so "07" gives 6.
		if (int.TryParse(_name, out num) && 1 <= num && num <= UI_formation_datas.USER_PLAYER_MAX) {
			return (E_PLACE)(num - 1);
		}
		switch (_name) {
		case "KeyMan":	return E_PLACE.FIELD_END;
		case "CK":		return E_PLACE.CK;
		case "FK":		return E_PLACE.FK;
		case "PK":		return E_PLACE.PK;
		case "Friend":	return E_PLACE.ROLL_END;
		}
		// Bench slots count from BENCH: "B_03" gives 16 + 3 - 1 = 18, and a number that reaches
		// MAX, such as "B_06", ends as NONE.
		if (_name.StartsWith("B_") && int.TryParse(_name.Substring(2), out num) && (int)E_PLACE.BENCH + num - 1 < (int)E_PLACE.MAX) {
			return (E_PLACE)((int)E_PLACE.BENCH + num - 1);
		}
		// Training slots count from TRAIN01 the same way: "T_02" gives 23, and the range runs up
		// to "T_05".
		if (_name.StartsWith("T_") && int.TryParse(_name.Substring(2), out num) && (int)E_PLACE.TRAIN01 + num - 1 < (int)E_PLACE.MAX02) {
			return (E_PLACE)((int)E_PLACE.TRAIN01 + num - 1);
		}
		return E_PLACE.NONE;
	}

	/// <summary>
	/// 助っ人が助っ人枠にいる(チームに入れていない)か
	/// </summary>
	public bool IsFriendAtFriend()
	{
		return null == deck || deck.deck_in_rental_player_mng_id <= 0;
	}

	/// <summary>
	/// 2つのアイコンの選手を入れ替える. 役割の枠へのドロップはその役割をつける
	/// </summary>
	public E_CHANGE_PLAYER_RESULT ChangePlayers(GameObject[] _gos, bool _is_check_only)
	{
		if (null == deck) {
			Init();
		}
		E_PLACE place0 = GetPlace(_gos[0].transform.parent.name);
		E_PLACE place1 = GetPlace(_gos[1].transform.parent.name);
		long id0 = _gos[0].GetComponent<PLayerIconCollider>().player_mng_id;
		long id1 = _gos[1].GetComponent<PLayerIconCollider>().player_mng_id;
		if (E_PLACE.NONE == place0 || E_PLACE.NONE == place1) {
			return E_CHANGE_PLAYER_RESULT.NONE;
		}
		// A role slot only takes a holder. The dragged player is written into the role and the
		// other slot keeps its player, so dropping id 42 on "CK" sets ck_player_mng_id to 42. Two
		// role slots swap holders, and no name check applies.
		if (IsRoll(place0) || IsRoll(place1)) {
			// 役割はフィールドの選手につける
			if (!_is_check_only) {
				if (IsRoll(place0) && IsRoll(place1)) {
					SetId(place0, id1);
					SetId(place1, id0);
				} else if (IsRoll(place0)) {
					SetId(place0, id1);
				} else {
					SetId(place1, id0);
				}
			}
			return E_CHANGE_PLAYER_RESULT.OK;
		}
		// Runs before the check-only return, so a preview also reports SAME_NAME.
		if (IsSameNameAfterSwap(id0, place0, id1, place1)) {
			return E_CHANGE_PLAYER_RESULT.SAME_NAME;
		}
		if (_is_check_only) {
			return E_CHANGE_PLAYER_RESULT.OK;
		}
		if (E_PLACE.ROLL_END == place0 || E_PLACE.ROLL_END == place1) {
			// 助っ人を入れる/戻す
			long out_id = (E_PLACE.ROLL_END == place0) ? id1 : id0;
			long in_id = (E_PLACE.ROLL_END == place0) ? id0 : id1;
			E_PLACE field = (E_PLACE.ROLL_END == place0) ? place1 : place0;
			if (0 < deck.deck_in_rental_player_mng_id) {
				LDBManager.Instance.GetTable<LdbDeck>().RevertRentalPlayerCurDeck();
			}
			// Nothing is written when the pair equals the recorded one. Otherwise the rental takes
			// the slot and the out player's roles, and the pair is recorded.
			if (out_id != deck.deck_out_my_player_mng_id || in_id != deck.deck_in_rental_player_mng_id) {
				SetId(field, in_id);
				LdbDeck.ReplaceRoll(deck, out_id, in_id);
				deck.deck_out_my_player_mng_id = out_id;
				deck.deck_in_rental_player_mng_id = in_id;
			}
		} else {
			SetId(place0, id1);
			SetId(place1, id0);
			// 役割は位置についてくる
			if (IsField(place0) != IsField(place1)) {
				LdbDeck.ReplaceRoll(deck, IsField(place0) ? id0 : id1, IsField(place0) ? id1 : id0);
			}
		}
		return E_CHANGE_PLAYER_RESULT.OK;
	}

	/// <summary>
	/// フィールド上の位置を変える ("game_object" はフィールドの枠 "01".."11", "position" は -1..1 の位置)
	/// </summary>
	public void MoveFieldPlayer(Hashtable _ht)
	{
		if (null == deck) {
			Init();
		}
		GameObject go = _ht["game_object"] as GameObject;
		E_PLACE place = GetPlace(go.name);
		if (!IsField(place) || !_ht.ContainsKey("position")) {
			return;
		}
		Vector3 pos = (Vector3)_ht["position"];
		int index = (int)place;
		// A short position array is grown to USER_PLAYER_MAX entries before writing, and only x
		// and y are kept.
		if (deck.field_pos.Length <= index) {
			Array.Resize(ref deck.field_pos, UI_formation_datas.USER_PLAYER_MAX);
		}
		deck.field_pos[index] = new Vector2(pos.x, pos.y);
	}

	private static bool IsField(E_PLACE _place)
	{
		return E_PLACE.FIELD_START <= _place && _place < E_PLACE.FIELD_END;
	}

	private static bool IsRoll(E_PLACE _place)
	{
		return E_PLACE.FIELD_END <= _place && _place < E_PLACE.ROLL_END;
	}

	/// <summary>
	/// Friend and training slots write nothing here, and a bench index past the array is ignored.
	/// </summary>
	private void SetId(E_PLACE _place, long _id)
	{
		if (IsField(_place)) {
			deck.player_mng_id[(int)_place] = _id;
		} else if (E_PLACE.FIELD_END == _place) {
			deck.keyman_player_mng_id = _id;
		} else if (E_PLACE.CK == _place) {
			deck.ck_player_mng_id = _id;
		} else if (E_PLACE.FK == _place) {
			deck.fk_player_mng_id = _id;
		} else if (E_PLACE.PK == _place) {
			deck.pk_player_mng_id = _id;
		} else if (E_PLACE.BENCH <= _place && _place < E_PLACE.MAX) {
			int index = _place - E_PLACE.BENCH;
			if (index < deck.bench_info.player_mng_ids.Length) {
				deck.bench_info.player_mng_ids[index] = _id;
			}
		}
	}

	/// <summary>
	/// 入れ替えたあと、フィールドとベンチ(と助っ人)に同じ名前の選手が並ぶか
	/// </summary>
	private bool IsSameNameAfterSwap(long _id0, E_PLACE _place0, long _id1, E_PLACE _place1)
	{
		// Field and bench ids minus the two moving players, i.e. the players each arriving one
		// would join.
		List<long> team = new List<long>(deck.player_mng_id);
		team.AddRange(deck.bench_info.player_mng_ids);
		team.Remove(_id0);
		team.Remove(_id1);
		// ベンチ/フィールド/助っ人 の外(練習枠など)へ出るほうは数えない
		long[] entering = { _id0, _id1 };
		// entering[i] lands on to[i]: id0 goes to place1 and id1 to place0.
		E_PLACE[] to = { _place1, _place0 };
		for (int i = 0; i < 2; i++) {
			if (!(IsField(to[i]) || (E_PLACE.BENCH <= to[i] && to[i] < E_PLACE.MAX))) {
				continue;
			}
			string name = GetName(entering[i]);
			foreach (long id in team) {
				// Ids of 0 or less and empty names never match. For example, moving bench id 7
				// named X onto the field while id 9 named X is on the field returns true.
				if (0 < id && !string.IsNullOrEmpty(name) && name == GetName(id)) {
					return true;
				}
			}
		}
		return false;
	}

	private static string GetName(long _id)
	{
		object name = UI_get_comm_datas.IsMyPlayer(_id)
			? UI_get_comm_datas.get_my_player_data(_id, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME)
			: UI_get_comm_datas.get_rental_player_data(_id, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME);
		return name as string;
	}
}
