/*
 * Shows the player already registered for the arena, read from LdbArena.RegistedPlayerProfile,
 * with an icon and text explaining that reward skills come from that player. Init closes at once
 * when no player is registered; otherwise it builds the icon, fills both labels and resizes the
 * popup to the new text. Tapping the icon rebuilds a detail parameter block from the same stored
 * profile and opens the player detail popup over this one. The hardware back button is enabled and
 * handled like the popup's own button.
 */
using UnityEngine;

public class ui_popup_arena_registed_player : OneButtonPopup
{
	[SerializeField] UILabel message_upper;
	[SerializeField] UILabel message_lower;
	[SerializeField] GameObject icon_root;

	void Awake ()
	{
		// Enables the device back button, clears the sequence to return to and sends the press to
		// TouchButton, so back acts like the single button.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = new SeqPopup.OnBackButton (TouchButton);
	}

	//============================================================================
	public void Init ()
	{
		LdbArena arena = LDBManager.Instance.GetTable<LdbArena> ();

		LdbGame.GamePlayer player = arena.RegistedPlayerProfile;

		// A player_id of 0 or below means nothing is registered, so the popup closes before any
		// icon or text is built.
		if (player.player_id <= 0)
		{ Close (); return; }

		// アイコン作成
		{
			string path = "Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeC_NoPanel";
			GameObject obj = NGUITools.AddChild (icon_root, Resources.Load (path) as GameObject);
			// Unlike the arena confirm popup, this call sets the size-adjust flag to true.
			obj.GetComponent<PlayerIconBase> ().Init (
				player.player_id,
				false,	// 情熱ボーナス
				false,	// ピースアイドル表示設定
				0.0f,	// ピースアイドルアニメの速度
				true,	// サイズ調整
				true,	// 表示設定
				false,	// プレイヤー情報表示
				false,	// コメント表示
				-1,	// 特定のスキルマスタID
				-1,	// スキルの基礎値 (名前で処理が分かれるかする予定。ベースは別で持ちたい
				true	//	初期でリミテッドアイコンを非表示にするか
			);
			
			PLayerIconColliderSimpleWithClick cosimple = obj.AddComponent<PLayerIconColliderSimpleWithClick> ();
			// The profile's player_id is given to the click component as the id reported back on a
			// tap.
			cosimple.Init (player.player_id, gameObject, true, "TouchPlayrerIcon");
		}

		{
			message_upper.text = string.Format (
				"アリーナ戦に入場時登録された選手は以下です。"
			);
			message_lower.text = string.Format (
				"アリーナ戦の賞品として獲得できる\n" +
				"[FFFF00]" +
				"習得コーチ" +
				"[-]" +
				"／" +
				"[FFFF00]" +
				"ミサンガ" +
				"[-]" +
				"の所持スキルは\n" +
				"[FFFF00]" +
				"登録された選手が所持しているスキル01" +
				"[-]" +
				"となります。"
			);
			ResizePopup resize = gameObject.GetComponent<ResizePopup>();
			// Runs after both labels are filled, so the popup size fits the final text.
			resize.SizeToFit();
		}
	}

	//============================================================================
	void TouchPlayrerIcon (int ply_mng_id)
	{
		if (IsClosing == true) { return; }

		LdbArena arena = LDBManager.Instance.GetTable<LdbArena> ();

		LdbGame.GamePlayer player = arena.RegistedPlayerProfile;

		// The detail data is copied field by field from the stored profile, so the detail popup
		// shows the registered snapshot's level, skills and stats.
		seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM
		{
			master_id = player.player_id,
			level = player.level,
			skill_id_1 = player.skill_id_1,
			skill_id_2 = player.skill_id_2,
			skill_id_3 = player.skill_id_3,
			skill_id_4 = player.skill_id_4,
			skill_lv_1 = player.skill_level_1,
			skill_lv_2 = player.skill_level_2,
			skill_lv_3 = player.skill_level_3,
			skill_lv_4 = player.skill_level_4,
			param_current = player.current,
			param_bonus = player.bonus,
			skill_coach = player.skill_coach,
			team_color = player.team_color,
		};
		param.param_current.costup = player.current.costup;
		param.param_bonus.costup = player.bonus.costup;
		// Study bonus stats are carried over as well.
		param.param_study_bonus = player.studied_param;

		GameObject obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, this);
		obj.SendMessage("ShowFavoriteLock", false);
		seq_player_detail_popup sc = obj.GetComponent<seq_player_detail_popup>();
		// Opens in one-button mode, 10 units below this popup's z, with no result callback.
		sc.Init (param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, transform.localPosition.z - 10.0f, null, string.Empty, false, -1, -1, -1, -1, false);
	}
}
