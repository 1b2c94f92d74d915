/*
 * Shows ranking prize banners in one of three modes: a team's in-team total ranking, the team
 * ranking of one daily entry, or the final team ranking. Init picks the title and description for
 * the mode, converts that mode's rank entries into Prize structs and stacks one banner per entry.
 * param is a team index (or -1 for the user's own team) in TEAM_REWARD, a daily index in
 * DAILY_REWARD, and is not read in FINAL_REWARD. Paging works as a replacement: a handler stores
 * new_param and closes, and OnDestroy reopens the same mode at that index.
 */
using UnityEngine;

public class ui_popup_competition_ranking_reward : SeqPopup
{
	public UILabel label_title;
	public UILabel label_description;
	public UIGrid banner_root;
	public GameObject banner_prefab;
	public GameObject go_back_btn;
	public GameObject go_next_btn;
	public UISprite sp_back_btn_text;
	public UISprite sp_next_btn_text;

	//============================================================================
	//テキストスプライト名
	//============================================================================
	enum DR_TEXT_SP_NAME
	{
		/// <summary>
		/// Values index dr_btn_sp_name.
		/// </summary>
		ROUND_PREV,	//周
		ROUND_NEXT,	//周
	}
	/// <summary>
	/// Button text sprites indexed by team index in SetButton; the array holds eight names.
	/// </summary>
	private string[] tr_btn_sp_name = new string[]{
		"btn_text_teamrank1",//(1)
		"btn_text_teamrank2",//(2)
		"btn_text_teamrank3",//(3)
		"btn_text_teamrank4",//(4)
		"btn_text_teamrank5",//(5)
		"btn_text_teamrank6",//(6)
		"btn_text_teamrank7",//(7)
		"btn_text_teamrank8",//(8)
	};

	/// <summary>
	/// Eight names in the same order as tr_btn_sp_name.
	/// </summary>
	enum TR_TEXT_SP_NAME
	{
		TEAM_1,//(1)
		TEAM_2,//(2)
		TEAM_3,//(3)
		TEAM_4,//(4)
		TEAM_5,//(5)
		TEAM_6,//(6)
		TEAM_7,//(7)
		TEAM_8,//(8)
	}

	private string[] dr_btn_sp_name = new string[]{
		"btn_text_previouspage",//（周）
		"btn_text_nextpage",//（周）
	};


	//============================================================================
	//表示モード
	//============================================================================
	public enum MODE
	{
		TEAM_REWARD,
		DAILY_REWARD,
		FINAL_REWARD,

	}

	/// <summary>
	/// Mode and param are kept so that the paging handlers and OpenNewPopup can work out and reopen
	/// the next page.
	/// </summary>
	private MODE mode;
	private int param;

	private bool is_phase_change = false;	//フェイズ切り替え
	private int new_param = -1; //新しいデータ

	//============================================================================
	//Unity系
	//============================================================================
	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;

		on_back_button = OnClickClose;
	}

	public void Init(MODE _mode, int _param)
	{
		mode = _mode;
		param = _param;

		//データの取得
		LdbCompetition competition = global::LDBManager.Instance.GetTable<LdbCompetition>();

		//ボタン
		SetButton(mode, param);

		//文章
		if (null != label_title
			&& null != label_description
		)
		{
			string top_sentence = string.Empty;
			string bottom_sentence = string.Empty;

			switch (mode)
			{
				case MODE.TEAM_REWARD:
					{
						LdbCompetition.TEAM_DATA ptrd = null;
						// -1 looks the user's team up by id; any other value is used directly as
						// an index into team_datas.
						if (param == -1)
						{
							ptrd = competition.GetTeamData(competition.user_info.team_id);
						}
						else
						{
							ptrd = competition.team_datas[param];
						}

						top_sentence = string.Format("トータル　チーム内ランキング賞品");

						bottom_sentence = string.Format("{0}\n\n", ptrd.name);
						bottom_sentence += string.Format("期間中の獲得ポイントによるチーム内での\nランキングに応じた賞品です。\n順位はチーム内ランキング画面で確認できます。");
					}
					break;
				case MODE.DAILY_REWARD:
					top_sentence = string.Format("デイリー　チーム別ランキング賞品\n");

					// The daily entry's title heads the description, followed by the fixed
					// explanation.
					bottom_sentence = string.Format("{0}\n\n", competition.daily_rewards[param].title);
					bottom_sentence += string.Format("チームの順位に応じた賞品です。\n順位は勢力確認でチェックできます。");
					break;
				case MODE.FINAL_REWARD:
					top_sentence = string.Format("トータル　チーム別ランキング賞品\n");

					bottom_sentence = string.Format("全期間中のptによる順位に応じた賞品です。\n順位は勢力確認でチェックできます。");
					break;
			}

			label_title.text = top_sentence;
			label_description.text = bottom_sentence;
		}

		//バナー
		{
			//バナー用データ作成
			seq_event_prize_detail_popup.Prize[] p = null;
			switch (mode)
			{
				case MODE.TEAM_REWARD:
					{
						LdbCompetition.RANKING_REWARD ptrd = null;
						if (param == -1)
						{
							// For the user's own team, the first ranking_rewards record whose
							// team_id matches is used.
							foreach (LdbCompetition.RANKING_REWARD data in competition.ranking_rewards)
							{
								if (data.team_id == competition.user_info.team_id)
								{
									ptrd = data;
									break;
								}
							}
						}
						else
						{
							// The same param indexes ranking_rewards here and team_datas for the
							// text, so the two arrays are expected to list teams in the same
							// order.
							ptrd = competition.ranking_rewards[param];
						}

						// One Prize per rank band of that team; each band's prizes are copied
						// field by field.
						p = new seq_event_prize_detail_popup.Prize[ptrd.ranks.Length];

						for (int j = 0; j < p.Length; ++j)
						{
							p[j].rank_min = ptrd.ranks[j].start_rank;
							p[j].rank_max = ptrd.ranks[j].end_rank;
							p[j].present_id = -1;	//報酬に受け取りプレゼントIDなどがあるか
							p[j].prizes = new seq_event_prize_detail_popup.PrizeOne[ptrd.ranks[j].rewards.Length];

							for (int k = 0; k < p[j].prizes.Length; ++k)
							{
								p[j].prizes[k].type = ptrd.ranks[j].rewards[k].type;
								p[j].prizes[k].param = ptrd.ranks[j].rewards[k].param;
								p[j].prizes[k].name = ptrd.ranks[j].rewards[k].name;
								p[j].prizes[k].num = ptrd.ranks[j].rewards[k].num;
							}

							//自分に
							p[j].is_me = false;
						}
					}
					break;
				case MODE.DAILY_REWARD:
					LdbCompetition.RANK_REWARD[] rewards = null;

					// The rank bands of the selected daily entry; param must be a valid index into
					// daily_rewards.
					rewards = competition.daily_rewards[param].ranks;

					p = new seq_event_prize_detail_popup.Prize[rewards.Length];

					for (int j = 0; j < p.Length; ++j)
					{
						p[j].rank_min = rewards[j].start_rank;
						p[j].rank_max = rewards[j].start_rank;
						p[j].present_id = -1;	//報酬に受け取りプレゼントIDなどがあるか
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
					break;

				case MODE.FINAL_REWARD:
					// FINAL_REWARD ignores param and always builds from the single team_rewards
					// list.
					p = new seq_event_prize_detail_popup.Prize[competition.team_rewards.Length];

					for (int j = 0; j < p.Length; ++j)
					{
						p[j].rank_min = competition.team_rewards[j].start_rank;
						p[j].rank_max = competition.team_rewards[j].start_rank;
						p[j].present_id = -1;	//報酬に受け取りプレゼントIDなどがあるか
						p[j].prizes = new seq_event_prize_detail_popup.PrizeOne[competition.team_rewards[j].rewards.Length];

						for (int k = 0; k < p[j].prizes.Length; ++k)
						{
							p[j].prizes[k].type = competition.team_rewards[j].rewards[k].type;
							p[j].prizes[k].param = competition.team_rewards[j].rewards[k].param;
							p[j].prizes[k].name = competition.team_rewards[j].rewards[k].name;
							p[j].prizes[k].num = competition.team_rewards[j].rewards[k].num;
						}

						//自分に
						p[j].is_me = false;
					}
					break;
			}

			if (null != banner_root
				&& null != banner_prefab
			)
			{
				GameObject root = banner_root.gameObject;
				if (null != root)
				{
					// Stacking matches the daily in-team popup: each banner goes at init_y, which
					// then drops by its height plus 20. Heights 100 and 120 give y = 0 and -120.
					float init_y = 0f;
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
				// The collider covers the widgets under banner_root, with its center moved to z =
				// -1, off the banners' depth.
				BoxCollider coll = NGUITools.AddWidgetCollider(banner_root.gameObject);
				Vector3 center = coll.center;
				center.z = -1f;
				coll.center = center;
			}
		}
	}

	/// <summary>
	/// Both buttons are hidden first, and each mode then turns on only what applies. In TEAM_REWARD
	/// and DAILY_REWARD, a button appears only when both its object and its text sprite are
	/// assigned.
	/// </summary>
	private void SetButton(MODE _mode, int _param)
	{
		//データの取得
		LdbCompetition competition = global::LDBManager.Instance.GetTable<LdbCompetition>();

		//ボタンを一度全て非アクティブに
		if (null != go_back_btn)
		{
			go_back_btn.SetActive(false);
		}
		if (null != go_next_btn)
		{
			go_next_btn.SetActive(false);
		}

		switch (_mode)
		{
			case MODE.TEAM_REWARD:
				// The user's own-team view (param -1) shows no paging buttons, and neither does a
				// competition with fewer than two teams.
				if (2 <= competition.team_datas.Length && _param != -1)
				{
					if (null != go_back_btn
						&& null != sp_back_btn_text
					)
					{
						// Wraps backward; with 4 teams, param 0 gives prev_index 3 and the sprite
						// "btn_text_teamrank4".
						int prev_index = (_param - 1 >= 0) ? (_param - 1) : (competition.team_datas.Length - 1);
						go_back_btn.SetActive(true);
						sp_back_btn_text.spriteName = tr_btn_sp_name[prev_index];
						sp_back_btn_text.MakePixelPerfect();
					}
					if (null != go_next_btn
						&& null != sp_next_btn_text
					)
					{
						// Wraps forward; with 4 teams, param 3 gives next_index 0.
						int next_index = (_param + 1 < competition.team_datas.Length) ? (_param + 1) : (0);
						go_next_btn.SetActive(true);
						sp_next_btn_text.spriteName = tr_btn_sp_name[next_index];
						sp_next_btn_text.MakePixelPerfect();
					}
					// With exactly two teams, team 0 shows only next and team 1 shows only back,
					// so the buttons never lead to the same page.
					if (competition.team_datas.Length == 2)
					{
						if (_param == 0)
						{
							if (null != go_back_btn)
							{
								go_back_btn.SetActive(false);
							}
						}
						else if (_param == 1)
						{
							if (null != go_next_btn)
							{
								go_next_btn.SetActive(false);
							}
						}
					}
				}
				break;
			case MODE.DAILY_REWARD:
				if (2 <= competition.daily_rewards.Length)
				{
					if (null != go_back_btn
						&& null != sp_back_btn_text
					)
					{
						go_back_btn.SetActive(true);
						// Daily paging uses fixed previous and next sprites instead of per-index
						// labels.
						sp_back_btn_text.spriteName = dr_btn_sp_name[(int)(DR_TEXT_SP_NAME.ROUND_PREV)];
						sp_back_btn_text.MakePixelPerfect();
					}
					if (null != go_next_btn
						&& null != sp_next_btn_text
					)
					{
						go_next_btn.SetActive(true);
						sp_next_btn_text.spriteName = dr_btn_sp_name[(int)(DR_TEXT_SP_NAME.ROUND_NEXT)];
						sp_next_btn_text.MakePixelPerfect();
					}
					// Same two-entry rule as for teams: entry 0 hides back and entry 1 hides next.
					if (competition.daily_rewards.Length == 2)
					{
						if (_param == 0)
						{
							if (null != go_back_btn)
							{
								go_back_btn.SetActive(false);
							}
						}
						else if (_param == 1)
						{
							if (null != go_next_btn)
							{
								go_next_btn.SetActive(false);
							}
						}
					}
				}
				break;
			// The final ranking has a single page, so both buttons stay hidden.
			case MODE.FINAL_REWARD:
				if (null != go_back_btn)
				{
					go_back_btn.SetActive(false);
				}
				if (null != go_next_btn)
				{
					go_next_btn.SetActive(false);
				}
				break;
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
		// The replacement popup opens only after this one is destroyed, so at most one instance
		// shows at a time.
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

		//データの取得
		LdbCompetition competition = global::LDBManager.Instance.GetTable<LdbCompetition>();

		switch (mode)
		{
			case MODE.TEAM_REWARD:
				// Paging moves only between indexed teams; with param -1, new_param is left as it
				// was, though the popup still closes and reopens.
				if (param != -1)
				{
					new_param = (param - 1 >= 0) ? (param - 1) : (competition.team_datas.Length - 1);
				}
				break;
			case MODE.DAILY_REWARD:
				// Wraps to the last daily entry; with 3 entries, 0 goes to 2.
				new_param = (param != 0) ? (param - 1) : (competition.daily_rewards.Length - 1);
				break;
			case MODE.FINAL_REWARD:
				break;
		}

		is_phase_change = true;
		Close();
	}

	void OnClickPhaseNext()
	{
		if (IsClosing) return;

		//データの取得
		LdbCompetition competition = global::LDBManager.Instance.GetTable<LdbCompetition>();

		switch (mode)
		{
			case MODE.TEAM_REWARD:
				if (param != -1)
				{
					// Wraps past the last team; with 4 teams, 3 goes to 0.
					new_param = (param + 1 > (competition.team_datas.Length - 1)) ? (0) : (param + 1);
				}

				break;
			case MODE.DAILY_REWARD:
				// With 3 daily entries, 2 goes to 0.
				new_param = (param + 1 > (competition.daily_rewards.Length - 1)) ? (0) : (param + 1);
				break;
			case MODE.FINAL_REWARD:
				break;
		}

		is_phase_change = true;
		Close();
	}

	void OpenNewPopup(int _new_param)
	{
		// Reopens at this popup's position, under the same parent_spp and in the same mode, so
		// only the index changes.
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_ranking_reward", transform.localPosition, parent_spp);
		ui_popup_competition_ranking_reward pp = go.GetComponent<ui_popup_competition_ranking_reward>();

		pp.Init(mode, _new_param);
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
