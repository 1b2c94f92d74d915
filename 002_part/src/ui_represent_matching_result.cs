/*
 * Shows the matching screen for the joined event's current phase, reading everything from
 * LdbRepresent through JoinedEventId and phase_id. Awake fills the phase header: time range, day
 * and round sprites, weather chances and remaining matches. Start then either fills the player's
 * and the current adversary's banners, strength totals and area labels, or, once today's match
 * limit is used up, hides matching and shows the current order. The button handlers ignore taps
 * during a sequence change. The match button checks regulations, deck cost and CP in that order
 * before starting.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_represent_matching_result : SeqBase {

	public UILabel my_offenseLabel;
	public UILabel my_defenseLabel;

	public UILabel adv_offenseLabel;
	public UILabel adv_defenseLabel;

	public UILabel myTorokuAreaLabel;
	public UILabel myTorokuAreaLabelR1;
	public UILabel orderLabel;

	public UILabel torokuAreaLabel;
    public UILabel torokuAreaLabelR1;
	public UILabel advBeforeRoundNameLabel;
	public UISprite topRoundDay;
	public UISprite topRoundName;
	public UILabel topRoundTime;

	private float t = 0.0f;

	private string r_start = string.Empty;
	private string r_end = string.Empty;

	private string borderRank = string.Empty;

	public GameObject MatchCountParent;
	public GameObject go_my_status_root;
	public GameObject go_adv_status_root;
	public GameObject LimiteCount;
	public UILabel matchCountLabel;
	public GameObject noLimiteCount;
	public GameObject noAdvMessage;

	public UIButton matchButton;

	public GameObject HenseiButton;

	public GameObject Result;
	public UILabel result_now_order_num;
	public UILabel result_border_rank;
	public UILabel result_now_order_left;
	public UILabel result_now_order_right;

	public GameObject wInfoPrefab;
	public GameObject wInfoParent;

	/// <summary>
	/// Indexed by phase_original_id minus one in Awake, so values 1 to 4 pick entries 0 to 3.
	/// </summary>
	private readonly string[] ROUND_NAME_SPRITE = {
		"text_event_announce_kenyosen",
		"text_event_announce_chiikiyosen",
		"text_event_announce_chiikihonsen",
        "text_event_announce_zenkoku"
	};
	
	/// <summary>
	/// Indexed directly by phase_id, so phase 0 shows the first day sprite.
	/// </summary>
	private readonly string[] ROUND_DAY_SPRITE = {
		"text_event_announce_1",
		"text_event_announce_2",
		"text_event_announce_3",
		"text_event_announce_4"
	};
	
	void Awake()
	{
		LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
		SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();

		// Routes the back action to TouchBackButton, which returns to the event top sequence.
		on_back_button = TouchBackButton;

		// A JoinedEventId of -1 means no joined event. In that case only the header, footer and
		// back handler are set, and the labels keep their prefab content.
		if (table.JoinedEventId != -1) {
			int even_id = table.JoinedEventId;
			System.DateTime start_time = System.DateTime.Parse (table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].start_time);
			System.DateTime end_time = System.DateTime.Parse (table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].end_time);
			// Only month and day are compared, not the year. When both fall on the same day, the
			// end time is shown without a date.
			if (start_time.Month == end_time.Month && start_time.Day == end_time.Day) {
				r_start = start_time.ToString ("M/d HH:mm");
				r_end = end_time.ToString ("HH:mm");
			} else {
				r_start = start_time.ToString ("M/d HH:mm");
				r_end = end_time.ToString ("M/d HH:mm");
			}
			topRoundTime.text = r_start + " 〜 " + r_end + "まで";
			topRoundDay.spriteName = ROUND_DAY_SPRITE [table.represent_datas [even_id].phase_id];
			topRoundDay.MakePixelPerfect ();

			// A phase_original_id outside 1 to 4 leaves the sprite name from the prefab.
			switch(table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].phase_original_id) {
			case 1:
				topRoundName.spriteName = ROUND_NAME_SPRITE [0];
				break;
			case 2:
				topRoundName.spriteName = ROUND_NAME_SPRITE [1];
				break;
			case 3:
				topRoundName.spriteName = ROUND_NAME_SPRITE [2];
                break;
            case 4:
				topRoundName.spriteName = ROUND_NAME_SPRITE [3];
                break;
            }
			topRoundName.MakePixelPerfect ();

			SetWeatherInfo ();
			int matchNum = table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].game_count;
			// A game_count of -1 means unlimited matches, and the no-limit object is shown instead
			// of the counter.
			if (matchNum != -1) {
				// Remaining matches are the phase game_count minus today_game_count; for example,
				// 5 and 2 give "残り3試合".
				matchCountLabel.text = "残り" + ((table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].game_count) - (table.represent_datas [even_id].today_game_count)) + "試合";
				Vector3 scale = matchCountLabel.transform.localScale;
				// Uses the same horizontal shrink as the reward labels, but with a 180-unit limit.
				if ((scale.x * matchCountLabel.relativeSize.x) > 180) {
					float ratio = 180 / (scale.x * matchCountLabel.relativeSize.x);
					scale.x = scale.x * ratio;
					matchCountLabel.transform.localScale = scale;
				}
				noLimiteCount.SetActive (false);
				LimiteCount.SetActive (true);
			} else {
				noLimiteCount.SetActive (true);
				LimiteCount.SetActive (false);
			}
        }
    }
	
    // Use this for initialization
	void Start () {
		LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
		if(table.JoinedEventId == -1){
			return;
		}
		int even_id = table.JoinedEventId;
		int matchNum = table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id].game_count;
		// Matching stays available when matches are unlimited or today's count is below the limit.
		// Otherwise the else branch hides matching and shows the result panel.
		if(matchNum == -1 || (table.represent_datas [even_id].today_game_count < matchNum)){
			LdbRepresent.RepresentAdversary adv_data = table.GetCurAdversary(even_id);
			// GetCurAdversary returns user_id -1 when there is no opponent. Both banners are then
			// hidden, the match button is disabled and a not-found message is shown.
			if(adv_data.user_id != -1){
				LdbLogin LoginTable = LDBManager.Instance.GetTable<LdbLogin>();
				LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
				go_my_status_root.GetComponent<RepresentRankingBanner>().Init(LoginTable.User_id, even_id, table.represent_datas[even_id].phase_id, false, true, null);
				// The player's totals add the starting deck, the bench and the coach values,
				// separately for offense and for defense.
				my_offenseLabel.text = (UI_get_comm_datas.GetTotalOffenceMyDeck()+UI_get_comm_datas.GetBenchTotalOffenceMyDeck()+UI_get_comm_datas.GetCoachOffenceMyDeck()).ToString();
				my_defenseLabel.text = (UI_get_comm_datas.GetTotalDefenceMyDeck()+UI_get_comm_datas.GetBenchTotalDefenceMyDeck()+UI_get_comm_datas.GetCoachDiffenceMyDeck()).ToString();
				// From the second phase on, the previous phase's ranking supplies the player's
				// earlier order, and the area goes to the normal label. In the first phase the
				// area goes to the R1 label instead and no order is shown.
				if (table.represent_datas [even_id].phase_id > 0) {
					LdbRepresent.RepresentPhase BeforePhaseData = table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id - 1];
					LdbRepresent.RepresentAdversary[] RankingData = table.represent_datas [even_id].ranking_data [table.represent_datas [even_id].phase_id - 1];
					// The whole list is scanned without breaking out. If the player's id appears
					// more than once, the last entry wins; if it is absent, orderLabel keeps its
					// previous text.
					for (int r_cnt = 0; r_cnt < RankingData.Length; r_cnt++) {
						int usr_id = RankingData [r_cnt].user_id;
						if (usr_id == LoginTable.User_id) {
							orderLabel.text = BeforePhaseData.name + " " + RankingData [r_cnt].order + "位";
						}
					}
					myTorokuAreaLabel.text = UI_get_comm_datas.StrongHoldWithAdminDivisions (userTable.Stronghold) + "代表";
				} else {
					myTorokuAreaLabelR1.text = UI_get_comm_datas.StrongHoldWithAdminDivisions (userTable.Stronghold) + "代表";
				}

				
				go_adv_status_root.GetComponent<RepresentRankingBanner>().Init(adv_data.user_id, even_id, table.represent_datas[even_id].phase_id, false, true, null);
				adv_offenseLabel.text = adv_data.total_of.ToString();
				adv_defenseLabel.text = adv_data.total_df.ToString();

				if (table.represent_datas [even_id].phase_id > 0) {
					LdbRepresent.RepresentPhase BeforePhaseData = table.represent_datas [even_id].phases [table.represent_datas [even_id].phase_id - 1];
					torokuAreaLabel.text = UI_get_comm_datas.StrongHoldWithAdminDivisions (adv_data.stronghold) + "代表";
					// The adversary's previous order comes from last_order on the adversary record
					// itself, not from a ranking scan.
					advBeforeRoundNameLabel.text = BeforePhaseData.name + " " + adv_data.last_order + "位";
				} else {
					torokuAreaLabelR1.text = UI_get_comm_datas.StrongHoldWithAdminDivisions (adv_data.stronghold) + "代表";
				}
            }else{
                go_adv_status_root.SetActive(false);
				go_my_status_root.SetActive(false);
				matchButton.isEnabled = false;
				noAdvMessage.SetActive(true);
				UILabel noAdvLabel = noAdvMessage.GetComponent<UILabel>();
				noAdvLabel.text = "対戦相手が見つかりません。";
			}
		}else{
			go_adv_status_root.SetActive(false);
			go_my_status_root.SetActive(false);
			matchButton.gameObject.SetActive(false);
			HenseiButton.gameObject.SetActive(false);
			MatchCountParent.SetActive(false);
			noAdvMessage.SetActive(true);
			// Wider order numbers push "現在" and "位" further apart: 2 digits move each side out by
			// 15, 3 digits by 40, and 4 or more by 60. Single digits stay in place. For example,
			// order 250 shifts the left label by −40 and the right label by +40.
			if(10 <= table.represent_datas[even_id].order && table.represent_datas[even_id].order < 100) {
				result_now_order_left.transform.localPosition = new Vector3(result_now_order_left.transform.localPosition.x-15, result_now_order_left.transform.localPosition.y, result_now_order_left.transform.localPosition.z);
				result_now_order_right.transform.localPosition = new Vector3(result_now_order_right.transform.localPosition.x+15, result_now_order_right.transform.localPosition.y, result_now_order_right.transform.localPosition.z);
			} else if(100 <= table.represent_datas[even_id].order && table.represent_datas[even_id].order < 1000) {
				result_now_order_left.transform.localPosition = new Vector3(result_now_order_left.transform.localPosition.x-40, result_now_order_left.transform.localPosition.y, result_now_order_left.transform.localPosition.z);
				result_now_order_right.transform.localPosition = new Vector3(result_now_order_right.transform.localPosition.x+40, result_now_order_right.transform.localPosition.y, result_now_order_right.transform.localPosition.z);
			} else if(1000 <= table.represent_datas[even_id].order) {
				result_now_order_left.transform.localPosition = new Vector3(result_now_order_left.transform.localPosition.x-60, result_now_order_left.transform.localPosition.y, result_now_order_left.transform.localPosition.z);
				result_now_order_right.transform.localPosition = new Vector3(result_now_order_right.transform.localPosition.x+60, result_now_order_right.transform.localPosition.y, result_now_order_right.transform.localPosition.z);
			}
			result_now_order_left.text = "現在";
			result_now_order_right.text = "位";
			// Concatenating with an empty string turns the integer order into text.
			result_now_order_num.text = string.Empty + table.represent_datas[even_id].order;
			result_border_rank.text = borderRank;
			Result.SetActive(true);
		}

    }

	/// <summary>
	/// Adds one weather chance item for each weather type whose probability is non-zero. Types are
	/// walked in LdbWeather.weather_order from last to first and matched against the event's pairs.
	/// Each item placed is moved 66 units further left than the one before; for example, three
	/// non-zero entries end up at x offsets 0, −66 and −132 from the prefab's position.
	/// </summary>
	private void SetWeatherInfo()
	{
		LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
		var w_pairs = new List<KeyValuePair<int, float>>(table.represent_datas[table.JoinedEventId].w_pairs);
				
		int idx = 0;
		float wx = 66;
				
		LdbWeather.GameWindow window = LdbWeather.GameWindow.REPRESENT_MATCH;
				
		for(int j=LdbWeather.weather_order.Length-1; j>=0; j--){
			for (int k=0; k<w_pairs.Count; k++)
			{
				if(w_pairs[k].Key == LdbWeather.weather_order[j]){
					// Zero probabilities are skipped and do not advance idx, so the placed items
					// stay packed without gaps.
					if(w_pairs[k].Value != 0)
					{
						var go = NGUITools.AddChild(wInfoParent, wInfoPrefab);
						WeatherProbInfo mgr = go.GetComponent<WeatherProbInfo>();
						mgr.Init(w_pairs[k].Key, w_pairs[k].Value, window);
								
						var pos = go.transform.localPosition;
						pos.x = pos.x - wx*idx;
						go.transform.localPosition = pos;
						idx++;
					}
				}
			}
		}
	}
    //戻る
	void TouchBackButton()
    {
        // Sequence changes already under way block a second transition.
        if (SequenceManager.Instance.IsChanging()) return;

        ChangeSequence("ui_represent_top");
    }

    //ランキング
    void TouchRankingButton()
    {
        if (SequenceManager.Instance.IsChanging()) return;

        ChangeSequence("ui_represent_ranking");
    }

    //編成
    void TouchHenseiButton()
    {
        // Opens the player's own team profile for the current deck, on top of this sequence.
        if (SequenceManager.Instance.IsChanging()) return;

		LdbUser usr_table = LDBManager.Instance.GetTable<LdbUser> ();
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_myteam_profile", new Vector3 (0.0f, 0.0f, -10.0f), this);
		go.GetComponent<ui_popup_team_profile> ().Init (ui_popup_team_profile.Type.My, usr_table.Deck_id);
    }
    //試合開始
    void TouchMatchButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
        int even_id = table.JoinedEventId;
        // With no joined event the tap does nothing.
        if (even_id == -1)
        {
            return;
        }
        LdbDeck deck_table = LDBManager.Instance.GetTable<LdbDeck>();
        // The checks run in order: regulation, then deck cost, then CP. The first failure opens a
        // popup and stops. The regulation popup's yes button calls GoToHensei on this object by
        // name.
        if(table.represent_datas[even_id].regulation.CheckRegulations(true) == false)
        {
            GameObject go_pop2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_regulation", new Vector3(0, 0, -10), this);
            go_pop2.GetComponent<YesNoButtonPopup>().target = this.gameObject;
            go_pop2.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";
            int[] too_much_cost = new int[2];
            // CheckCostOver fills the two-element array, and the values are passed to SetCost only
            // when it reports an overage.
            if(table.represent_datas[even_id].regulation.CheckCostOver(too_much_cost))
            {
                go_pop2.GetComponent<ui_popup_out_of_regulation>().SetCost(too_much_cost[0], too_much_cost[1], true);
            }
            go_pop2.GetComponent<ResizePopup>().SizeToFit();
            return;
        }
        if (deck_table.CheckCurrentDeckCost() == false)
        {
            // A z of −20 places this warning in front of the −10 popups opened elsewhere on this
            // screen.
            GameObject msg_pop = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
            msg_pop.GetComponent<ui_popup_message>().message.text = "チーム編成のコスト上限を超過している為\n試合を行う事が出来ません\n編成よりコスト上限が超えないように、\n編成し直してください";
            msg_pop.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0.0f);
            msg_pop.GetComponent<ResizePopup>().SizeToFit();
            return;
        }
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // When current CP is below the event's use_cp, a popup opens whose yes button calls
        // UpdateCP on this object by name.
        if (user.GetCurrentCp() < table.represent_datas[even_id].use_cp)
        {
            GameObject go_pop2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_CP", new Vector3(0, 0, -10), this);
            go_pop2.GetComponent<YesNoButtonPopup>().target = this.gameObject;
            go_pop2.GetComponent<YesNoButtonPopup>().yesFunctionName = "UpdateCP";
            return;
        }
        LdbGame game_table = LDBManager.Instance.GetTable<LdbGame>();
        // SetupRepresent runs before either branch, so the game table is prepared for this event
        // whichever screen comes next.
        game_table.SetupRepresent(even_id);

        LdbRentalList rentalList = LDBManager.Instance.GetTable<LdbRentalList>();
        // Rental selection comes next only when the event allows rentals and at least one rental
        // player is listed. Otherwise the three rental ids are reset to −1, so no rental is
        // attached, and the pre-game confirmation opens with the default type.
        if (table.represent_datas[even_id].is_rental_enable && rentalList.Rental_players != null && rentalList.Rental_players.Length > 0)
        {
            ChangeSequence("ui_rental_player_select");
        }
        else
        {
            user.Rental_user_id = -1;
            user.Rental_player_mng_id = -1;
            user.Rental_player_mst_id = -1;

            seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
            ChangeSequence("ui_pre_game_confirm");
        }
	}

	/// <summary>
	/// Reached from the regulation popup's yes button by name; unlike the touch handlers, it does
	/// not check IsChanging.
	/// </summary>
	void GoToHensei()
	{
		ChangeSequence("ui_player_hensei");
	}

    /// <summary>
    /// The details come from the current adversary's keyman record, not from playerId. The coach
    /// skill is set to −1, team colors are empty, and costup is zeroed on both parameter sets
    /// before the popup opens.
    /// </summary>
    void TouchPlayerIcon(long playerId)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent> ();
		LdbRepresent.RepresentAdversary advData = table.GetCurAdversary (table.JoinedEventId);
		// With no adversary (user_id −1), no popup opens.
		if (advData.user_id != -1) {
			seq_player_detail_popup.PARAM player_detail_param = new seq_player_detail_popup.PARAM ();
			player_detail_param.master_id = advData.keyman_player_id;
			player_detail_param.level = advData.keyman_level;
			player_detail_param.skill_id_1 = advData.keyman_skill_1_id;
			player_detail_param.skill_id_2 = advData.keyman_skill_2_id;
			player_detail_param.skill_lv_1 = advData.keyman_skill_1_level;
			player_detail_param.skill_lv_2 = advData.keyman_skill_2_level;
			player_detail_param.param_current = advData.keyman_current;
			player_detail_param.param_bonus = advData.keyman_bonus;
			player_detail_param.param_study_bonus = advData.studied_param;
			player_detail_param.skill_id_3 = advData.keyman_skill_3_id;
			player_detail_param.skill_lv_3 = advData.keyman_skill_3_level;
			player_detail_param.skill_id_4 = advData.keyman_skill_4_id;
			player_detail_param.skill_lv_4 = advData.keyman_skill_4_level;
			player_detail_param.skill_coach = -1;
			player_detail_param.team_color = new LdbMyPlayer.TeamColor[]{};
			player_detail_param.param_current.costup = 0;
			player_detail_param.param_bonus.costup = 0;
			
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10.0f),this);
			go.GetComponent<seq_player_detail_popup>().Init(player_detail_param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f);
		}
			
  }
}
