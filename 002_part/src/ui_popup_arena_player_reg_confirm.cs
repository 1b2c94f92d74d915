/*
 * Shows the final confirmation popup for entering a player into the arena, with that player's icon
 * and a warning that the player leaves after entry. Init routes the base confirm popup's yes/no
 * result to the caller's callback: yes passes the player id and no passes 0. Tapping the icon
 * opens a player detail popup on top of this one. If that detail popup reports REGIST_CANCEL, the
 * callback receives -1 and this popup closes.
 */
using UnityEngine;

public class ui_popup_arena_player_reg_confirm : ui_popup_confirm
{
	[SerializeField] GameObject icon_root;
	/// <summary>
	/// Receives one of three values: the player id on yes, 0 on no, or -1 when registration is
	/// cancelled from the detail popup.
	/// </summary>
	System.Action<long> on_decided;

	//============================================================================
	public void Init (long _ply_mng_id, System.Action<long> _on_decided)
	{
		on_decided = _on_decided;
		// The lambda captures _ply_mng_id, so a yes always reports the player this popup was
		// initialised with.
		onSelected = isYes => 
		{
			if (on_decided != null)
			{ on_decided (isYes ? _ply_mng_id : 0); }
		};
		
		SetTitle("最終確認");
		
		// アイコン作成
		{
			string path = "Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeC_NoPanel";
			// The prefab instance is parented under icon_root.
			GameObject obj = NGUITools.AddChild (icon_root, Resources.Load (path) as GameObject);
			obj.GetComponent<PlayerIconBase> ().Init (
				_ply_mng_id,
				false,	// 情熱ボーナス
				false,	// ピースアイドル表示設定
				0.0f,	// ピースアイドルアニメの速度
				false,	// サイズ調整
				true,	// 表示設定
				false,	// プレイヤー情報表示
				false,	// コメント表示
				-1,	// 特定のスキルマスタID
				-1,	// スキルの基礎値(名前で処理が分かれるかする予定。ベースは別で持ちたい
				true	//	初期でリミテッドアイコンを非表示にするか
			);
			
			PLayerIconColliderSimpleWithClick cosimple = obj.AddComponent<PLayerIconColliderSimpleWithClick> ();
			// The string is the name of the TouchPlayrerIcon handler below, so the two must stay
			// in step when renamed.
			cosimple.Init (_ply_mng_id, gameObject, true, "TouchPlayrerIcon");
		}
		
		message.text = string.Format (
			"アリーナ戦の結果に関わらず\n" +
			"[FFFF00]" +
			"登録された選手は入場後いなくなってしまいます。" +
			"[-]\n" +
			"この選手を登録してアリーナ戦に参加しますか？");
	}

	//============================================================================
	void TouchPlayrerIcon (long ply_mng_id)
	{
		// Ignores taps while the popup is closing, so no detail popup opens over a closing one.
		if (IsClosing == true) { return; }
		
		GameObject obj = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_player_detail", new Vector3 (0, 0, 0), this);

		if (null != obj)
		{
			obj.SendMessage ("ShowFavoriteLock", false);
			seq_player_detail_popup player_detail_popup = obj.GetComponent<seq_player_detail_popup> ();
			if (null != player_detail_popup)
			{
				UI_PDP_ButtonsController.MODE modeButton = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
				// Places the detail popup 10 units below this popup's local z; for example, z 0
				// gives -10.
				player_detail_popup.Init (ply_mng_id, modeButton, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, transform.localPosition.z - 10.0f);
				player_detail_popup.player_detail_result = OnDecidePlayerDetail;
			}
		}
	}

	//============================================================================
	public void OnDecidePlayerDetail (UI_PDP_ButtonsController.RESULT _result, long _player_manage_id)
	{
		// All other results leave this popup open and the callback uncalled.
		if (_result == UI_PDP_ButtonsController.RESULT.REGIST_CANCEL)
		{
			if (on_decided != null)
			{ on_decided (-1); }

			Close ();
		}
	}
}
