/*
 * Shows the team ranking rewards as a vertical list of banners. Init turns each team_rewards entry
 * into a Prize for EventPrizeBannerForMultiPrize, stacks the banners downward and adds a collider
 * to the banner parent. Closing optionally notifies the receiver given to Init. A player-icon tap
 * opens a player detail popup.
 */
using UnityEngine;


/// <summary>
/// トータルランキング報酬画面ポップアップ
/// </summary>
public class ui_popup_competition_total_ranking_reward : SeqPopup {

	/// <summary>ランキング報酬バナーの親オブジェクト</summary>
	public UIGrid banner_root;
	/// <summary>ランキング報酬バナーのプレハブ</summary>
	public GameObject banner_prefab;
	/// <summary>設定したメッセージレシーバー</summary>
	private GameObject message_receiver;

	/// <summary>
	/// The hardware back button runs OnClickClose, so it also notifies the receiver.
	/// </summary>
	void Awake()
	{
		// 戻るボタンの処理
		canReturnByHWButton = true;
		// 閉じる
		back_sequence = string.Empty;
		on_back_button = this.OnClickClose;
	}

	/// <summary>
	/// ポップアップ初期化
	/// </summary>
	/// <param name="_message_receiver">報酬画面から遷移する場合設定</param>
	public void Init(GameObject _message_receiver)
	{
		// A null receiver, as the reward menu passes, means closing sends no message.
		message_receiver = _message_receiver;

		LdbCompetition dt = LDBManager.Instance.GetTable<LdbCompetition>();
		seq_event_prize_detail_popup.Prize[] prize = null;

		// サーバのデータをUIで扱いやすいデータにして表示する
		prize = new seq_event_prize_detail_popup.Prize[dt.team_rewards.Length];
		for(int i = 0; i < prize.Length; ++i)
		{
			// 順位
			prize[i].rank_min = dt.team_rewards[i].start_rank;
			prize[i].rank_max = dt.team_rewards[i].start_rank;
			prize[i].present_id = -1;
			prize[i].prizes = new seq_event_prize_detail_popup.PrizeOne[dt.team_rewards[i].rewards.Length];
			for(int j = 0; j < prize[i].prizes.Length; ++j)
			{
				// 型
				prize[i].prizes[j].type = dt.team_rewards[i].rewards[j].type;
				// タイプで対応するパラメータ
				prize[i].prizes[j].param = dt.team_rewards[i].rewards[j].param;
				// 名前
				prize[i].prizes[j].name = dt.team_rewards[i].rewards[j].name;
				// 数
				prize[i].prizes[j].num = dt.team_rewards[i].rewards[j].num;	
			}
			// 自分かどうかの情報は取れなかった
			prize[i].is_me = false;
		}

		if (null != banner_root && null != banner_prefab)
		{
			GameObject pannel = banner_root.gameObject;
			if (null != pannel)
			{
				// Banners stack down from y 0 by their height plus 20. Heights of 120 give
				// positions 0, -140 and -280.
				float Y = 0.0f;
				for (int i = 0; i < prize.Length; ++i)
				{
					// A banner whose creation returns null is skipped and takes no vertical space.
					var child = NGUITools.AddChild(pannel, this.banner_prefab);
					if (null != child)
					{
						EventPrizeBannerForMultiPrize prize_banner =
							child.GetComponent<EventPrizeBannerForMultiPrize>();
						if (null != prize_banner)
						{
							// 自分が含まれる順位のみ色変え。
							prize_banner.rank_range_color = Color.yellow;
							// バナー初期化
							prize_banner.Init(
									prize[i],
									null,
									this,
									true,
									null,
									false
							);
						}
						Vector3 pos = child.transform.localPosition;
						pos.y = Y;
						child.transform.localPosition = pos;

						var bounds = NGUIMath.CalculateRelativeWidgetBounds(
								pannel.transform, child.transform);
						Y -= bounds.size.y + 20.0f;

					}
				}
			}
		}

		// バナーが入る親オブジェクトにコライダーを追加しておく
		if(null != banner_root)
		{
			// The collider center is moved to z -1.
			BoxCollider bc = NGUITools.AddWidgetCollider(banner_root.gameObject);
			Vector3 center = bc.center;
			center.z = -1.0f;
			bc.center = center;
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void OnClickClose()
	{
		// メッセージレシーバーが設定されていればレシーバー呼び出す
		if(null != message_receiver)
		{	
			// DontRequireReceiver avoids an error when the receiver has no such method.
			message_receiver.SendMessage(
					"OnCloseCompetitionPrizeDetail",
					SendMessageOptions.DontRequireReceiver
			);
		}

		Close();
	}

	/// <summary>
	/// プレイヤーアイコンが押された
	/// </summary>
	private void OnClickPLayerIcon(int _player_mst_id)
	{
		// Ignores icon taps while this popup is closing.
		if (IsClosing)
		{
			return;
		}

		// The detail popup opens at the origin, unlike the z-offset popups opened from the reward
		// menu.
		GameObject object_player_detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, 0f), this);
		if (null != object_player_detail)
		{
			seq_player_detail_popup seq_player_detail = object_player_detail.GetComponent<seq_player_detail_popup>();
			if (null != seq_player_detail)
			{
				seq_player_detail.Init(_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER);
				// When the detail popup closes, it calls OnClosedPlayerDetailPP on this object.
				seq_player_detail.SetClosedMessageReceiver(gameObject, "OnClosedPlayerDetailPP");	// 閉じた後にイベントを呼んでもらう
			}
		}
	}

	private void OnClosedPlayerDetailPP()
	{
	}
}
