/*
 * Shows the prize table of one daily entry of one team's in-team ranking rewards, and lets the
 * user step between that team's daily entries. Init resolves the team (-1 means the user's own
 * team) and finds its reward record. It then sets the paging buttons, fills the labels, converts
 * the entry's rank bands into Prize structs and stacks one banner per band. The back and next
 * handlers only store the target index and close. OnDestroy then opens a fresh popup of the same
 * kind at that index, so paging works by replacing the popup rather than redrawing it.
 */
using UnityEngine;

public class ui_popup_competition_daily_in_team_ranking_reward : SeqPopup
{
	public UILabel label_team_name;
	public UILabel label_description;
	public UIGrid banner_root;
	public GameObject banner_prefab;
	public GameObject go_back_btn;
	public GameObject go_next_btn;

	/// <summary>
	/// Team whose rewards are shown; a -1 passed to Init is replaced by the user's own team id, and
	/// OpenNewPopup passes on this resolved id rather than -1.
	/// </summary>
	private int team_id;
	/// <summary>
	/// Index into reward_data.daily_rewards; Init and SetButton use it without a range check, so
	/// callers pass 0 to Length-1.
	/// </summary>
	private int daily_index;

	private LdbCompetition.DAILY_IN_TEAM_REWARD reward_data;

	/// <summary>
	/// Set together with new_param by the paging handlers and read only in OnDestroy, after Close
	/// has run.
	/// </summary>
	private bool is_phase_change = false;	//フェイズ切り替え
	private int new_param = -1; //新しいデータ

	//============================================================================
	//Unity系
	//============================================================================
	void Awake()
	{
		// The hardware back button is routed through OnClickClose, so it respects the same
		// IsClosing guard as the on-screen close.
		canReturnByHWButton = true;
		back_sequence = string.Empty;

		on_back_button = OnClickClose;
	}

	public void Init(int _team_id, int _daily_index)
	{
		this.team_id = _team_id;
		this.daily_index = _daily_index;

		//ボタンを一度全て非アクティブに
		if (null != go_back_btn)
		{
			go_back_btn.SetActive(false);
		}
		if (null != go_next_btn)
		{
			go_next_btn.SetActive(false);
		}

		//データの取得
		LdbCompetition competition = global::LDBManager.Instance.GetTable<LdbCompetition>();

		LdbCompetition.TEAM_DATA ptrd = null;
		if (this.team_id == -1)
		{
			this.team_id = competition.user_info.team_id;
		}

		ptrd = competition.GetTeamData(this.team_id);

		this.reward_data = null;	//一度クリア
		// Linear search over all teams' records; the first record with a matching team_id wins and
		// any later duplicate is ignored.
		foreach (LdbCompetition.DAILY_IN_TEAM_REWARD data in competition.daily_in_team_rewards)
		{
			if (this.team_id == data.team_id)
			{
				this.reward_data = data;
				break;
			}
		}

		// With no record for the team, Init stops here: both buttons stay hidden and the labels
		// and banners are left as they are.
		if (null == this.reward_data)
		{
			return;
		}

		//ボタン
		SetButton(daily_index);

		//文章
		if ( null != label_team_name
			&& null != label_description
		)
		{
			label_team_name.text = string.Format("{0}\n\n", ptrd.name);

			string top_sentence = string.Format("{0}\n\n", reward_data.daily_rewards[daily_index].title);
			string bottom_sentence = string.Format("期間中の獲得ポイントによるチーム内での\nランキングに応じた賞品です。\n順位はチーム内ランキング画面で確認できます。");
			label_description.text = top_sentence + bottom_sentence;
		}

		//バナー
		{
			//バナー用データ作成
			seq_event_prize_detail_popup.Prize[] p = null;
			
			{
				LdbCompetition.RANK_REWARD[] rewards = null;

				rewards = this.reward_data.daily_rewards[daily_index].ranks;

				// One Prize per rank band of the selected daily entry; for example, bands 1-1 and
				// 2-5 give two banners.
				p = new seq_event_prize_detail_popup.Prize[rewards.Length];

				for (int j = 0; j < p.Length; ++j)
				{
					p[j].rank_min = rewards[j].start_rank;
					p[j].rank_max = rewards[j].end_rank;
					p[j].present_id = -1;	//報酬に受け取りプレゼントIDなどがあるか
					// Each band's prize list is copied field by field into PrizeOne entries of the
					// same length.
					p[j].prizes = new seq_event_prize_detail_popup.PrizeOne[rewards[j].rewards.Length];

					for (int k = 0; k < p[j].prizes.Length; ++k)
					{
						p[j].prizes[k].type = rewards[j].rewards[k].type;
						p[j].prizes[k].param = rewards[j].rewards[k].param;
						p[j].prizes[k].name = rewards[j].rewards[k].name;
						p[j].prizes[k].num = rewards[j].rewards[k].num;
					}

					//自分に
					p[j].is_me = false;
				}
			}

			if (null != banner_root
				&& null != banner_prefab
			)
			{
				GameObject root = banner_root.gameObject;
				if (null != root)
				{
					float init_y = 0f;
					// Banners are stacked downward: each goes at init_y, which then drops by that
					// banner's height plus 20. For example, heights 100 and 120 give y = 0 and
					// -120, and a third banner would go at -260.
					for (int j = 0; j < p.Length; ++j)
					{
						GameObject banner_go = NGUITools.AddChild(root, banner_prefab);

						if (null != banner_go)
						{
							EventPrizeBannerForMultiPrize multiPrizeBanner = banner_go.GetComponent<EventPrizeBannerForMultiPrize>();
							if (null != multiPrizeBanner)
							{
								multiPrizeBanner.rank_range_color = Color.yellow;
								multiPrizeBanner.Init(p[j], null, this, true, null, false);
							}

							//gridとして整理します
							Vector3 lp = banner_go.transform.localPosition;
							lp.y = init_y;
							banner_go.transform.localPosition = lp;

							Bounds b = NGUIMath.CalculateRelativeWidgetBounds(root.transform, banner_go.transform);
							init_y -= b.size.y + 20f;
						}
					}
				}
			}

			//タッチエリア追加
			if (null != banner_root)
			{
				// The collider is sized to the widgets under banner_root; its center is then moved
				// to z = -1, off the banners' depth.
				BoxCollider coll = NGUITools.AddWidgetCollider(banner_root.gameObject);
				Vector3 center = coll.center;
				center.z = -1f;
				coll.center = center;
			}
		}
	}

	/// <summary>
	/// Shows no buttons for a single daily entry and both for three or more, where paging wraps
	/// around. With exactly two entries, index 0 shows only next and index 1 shows only back, so
	/// the two buttons never lead to the same page.
	/// </summary>
	private void SetButton(int _daily_index)
	{
		//ボタンを一度全て非アクティブに
		if (null != go_back_btn)
		{
			go_back_btn.SetActive(false);
		}
		if (null != go_next_btn)
		{
			go_next_btn.SetActive(false);
		}

		if (2 <= reward_data.daily_rewards.Length)
		{
			if (null != go_back_btn)
			{
				go_back_btn.SetActive(true);
			}
			if (null != go_next_btn)
			{
				go_next_btn.SetActive(true);
			}
			if (reward_data.daily_rewards.Length == 2)
			{
				if (_daily_index == 0)
				{
					if (null != go_back_btn)
					{
						go_back_btn.SetActive(false);
					}
				}
				else if (_daily_index == 1)
				{
					if (null != go_next_btn)
					{
						go_next_btn.SetActive(false);
					}
				}
			}
		}
	}

	//----------------------------------------------
	void OnClickClose()
	{
		if (IsClosing) return;
		Close();
	}

	void OnDestroy()
	{
		// The replacement popup is opened only once this one is destroyed, so at most one instance
		// is on screen while paging.
		base.OnDestroy();

		if (is_phase_change)
		{
			//フェイズを変更
			OpenNewPopup(new_param);
		}
	}

	// ボタンイベント--------------------------------------------
	void OnClickPhaseBack()
	{
		if (IsClosing) return;

		// Wraps to the last entry; with 3 entries, index 0 goes to 2.
		new_param = (daily_index != 0) ? (daily_index - 1) : (reward_data.daily_rewards.Length - 1);

		is_phase_change = true;
		Close();
	}

	void OnClickPhaseNext()
	{
		if (IsClosing) return;

		// Wraps to the first entry; with 3 entries, index 2 goes to 0.
		new_param = (daily_index + 1 > (reward_data.daily_rewards.Length - 1)) ? (0) : (daily_index + 1);

		is_phase_change = true;
		Close();
	}

	void OpenNewPopup(int _new_param)
	{
		// Opens at this popup's position and under the same parent_spp, so the replacement takes
		// this popup's place.
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_daily_in_team_ranking_reward", transform.localPosition, parent_spp);
		ui_popup_competition_daily_in_team_ranking_reward pp = go.GetComponent<ui_popup_competition_daily_in_team_ranking_reward>();

		pp.Init(team_id, _new_param);
	}

	// プレイヤーアイコン
	void OnClickPLayerIcon(int _player_mst_id)
	{
		// Opens the player detail popup as a child of this popup and asks for its close to be
		// reported by the message name OnClosedPlayerDetailPP.
		if (IsClosing) return;

		// 詳細オープン
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, 0), this);
		if (null != go)
		{
			seq_player_detail_popup ppp = go.GetComponent<seq_player_detail_popup>();
			if (null != ppp)
			{
				ppp.Init(_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
						-20, null, string.Empty, false, -1, -1, -1);
				ppp.SetClosedMessageReceiver(gameObject, "OnClosedPlayerDetailPP");
			}
		}
	}

	/// <summary>
	/// Receiver named in SetClosedMessageReceiver; it takes no action.
	/// </summary>
	void OnClosedPlayerDetailPP()
	{
	}
}
