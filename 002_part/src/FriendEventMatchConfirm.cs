/*
 * Builds the confirmation screen shown before a friend-event match. It fills labels for the match
 * count, remaining time, weather forecast and TP cost, and shows the player's club beside the
 * opponent's. After that it refreshes the remaining time once a second. Init must be called after
 * Awake, because init reads the event and match data that Init takes from the friend-event table.
 * Icon and popup callbacks are wired by method name, and every Touch handler returns early while a
 * sequence change is in progress. The connecting and waiting popups are held in fields so each is
 * opened at most once and is closed on destroy.
 */
using UnityEngine;
using System;
using System.Collections;

public class FriendEventMatchConfirm : MonoBehaviour
{
    /// <summary>
    /// Owning sequence, passed as the parent whenever a popup is opened through SequenceManager.
    /// </summary>
    private ui_friend_event_top parent_seq;
    private LdbFriendEvent ldb_friend_event;
    private LdbUser ldb_user;

    // 子の状態
    [SerializeField] private BoxCollider collider;
    [SerializeField] private UILabel label_match_count;
    [SerializeField] private UILabel label_remain_time;
    [SerializeField] private GameObject weather_info_parent;
    [SerializeField] private GameObject weather_info_prefab;
    [SerializeField] private UILabel label_use_tp;
    [SerializeField] private GameObject player_icon_prefab;

    [SerializeField] private UILabel my_club_name;
    [SerializeField] private GameObject my_emblem_root;
    [SerializeField] private GameObject my_key_man_root;
    [SerializeField] private UILabel my_upper_info;
    [SerializeField] private UILabel my_middle_info;
    [SerializeField] private UILabel my_lower_info;
    [SerializeField] private UILabel my_of;
    [SerializeField] private UILabel my_df;

    [SerializeField] private UILabel op_club_name;
    [SerializeField] private GameObject op_emblem_root;
    [SerializeField] private GameObject op_key_man_root;
    [SerializeField] private UILabel op_upper_info;
    [SerializeField] private UILabel op_middle_info;
    [SerializeField] private UILabel op_lower_info;
    [SerializeField] private UILabel op_of;
    [SerializeField] private UILabel op_df;

    // メンバ変数
    private LdbFriendEvent.EVENT_INFO entried_event;
    /// <summary>
    /// Read once in Init. init draws the player's record and the opponent block from it, and
    /// TouchOpPlayerIcon reads the opponent's ids from it.
    /// </summary>
    private LdbFriendEvent.MATCH_INFO match_info;

    // 生成した子
    private GameObject connectingPopup;
    /// <summary>
    /// Waiting popup shown while an opponent profile is fetched. It is null whenever none is open,
    /// which is what the open and close guards test.
    /// </summary>
    private GameObject waitingPopup;

    private void Awake ()
    {
        // Tables are fetched here so they exist before Init, which reads ldb_friend_event straight
        // away.
        ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
        ldb_user = LDBManager.Instance.GetTable<LdbUser>();
    }

    private void OnDestroy()
    {
        // Closes any popup still open when the screen is destroyed, and clears the field so the
        // null checks stay consistent.
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

        if (waitingPopup != null)
        {
            waitingPopup.GetComponent<ui_popup_waiting>().Close();
            waitingPopup = null;
        }

        // CountDown loops forever, so it is stopped here by the same string name that
        // StartCoroutine used to launch it.
        StopCoroutine("CountDown");
    }

    // 初期化
    public void Init (ui_friend_event_top parent)
    {
        // These values are read from the table once, here; init and the handlers use these stored
        // references afterwards.
        parent_seq = parent;

        // 選択中イベント情報を取得
        entried_event = ldb_friend_event.entried_event;

        // 自分の試合情報を取得
        match_info = ldb_friend_event.match_info;

        // Layout runs as a coroutine because it waits a frame before sizing the collider.
        StartCoroutine(init());
    }

    private IEnumerator init()
    {
        // 試合数
        label_match_count.text = string.Format("{0}試合目/{1}試合中", match_info.match_index, entried_event.max_match_count);

        // 天気予報
        LdbWeather lw = LDBManager.Instance.GetTable<LdbWeather>();
        // The weather group comes from the event rule's weather id. The forecast widget is added
        // under weather_info_parent and shown with the default game window.
        int w_group_id = lw.GetWeatherGroupId(entried_event.rule.rule_weather_id);
        GameObject go = NGUITools.AddChild(weather_info_parent, weather_info_prefab);
        WeatherProbInfo wpi = go.GetComponent<WeatherProbInfo>();
        wpi.Init(w_group_id, 100f, LdbWeather.GameWindow.DEFAULT);

        // Fills the remaining-time label at once so it is not blank for the first second, before
        // CountDown's first tick.
        SetMatchRemainTime();

        // 使用TP
        label_use_tp.text = string.Format("消費TP{0}", ldb_friend_event.info.match_need_tp);

        // 自分
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
        my_club_name.text = ldb_user.Team_name;
        LoadABEmblem.Instance.CreateEmblem(my_emblem_root, ldb_user.Emblem);
        // The deck stores its key man as a management id. It is mapped to a master id because the
        // icon and its touch handler work with master ids.
        int key_man_player_mst_id = lmp.GetPlayerMasterByMngId(ld.GetCurDeck().keyman_player_mng_id).player_id;
        GameObject playerIcon = NGUITools.AddChild(my_key_man_root, player_icon_prefab);
        playerIcon.GetComponent<PlayerIconBase>().Init(key_man_player_mst_id, false, false, 0f, true, false, false, false, -1, -1, true);
        PLayerIconColliderSimple pics = playerIcon.AddComponent<PLayerIconColliderSimple>();
        // The collider component gets this object and the handler name TouchMyPlayerIcon, which is
        // how that private method receives the touched master id.
        pics.Init(key_man_player_mst_id, this.gameObject, true, "TouchMyPlayerIcon", true);
        playerIcon.AddComponent<UIDragPanelContents>();

        // 自分---攻
        int offense =
        UI_get_comm_datas.GetTotalOffenceMyDeck()
        + UI_get_comm_datas.GetBenchTotalOffenceMyDeck()
        + UI_get_comm_datas.GetCoachOffenceMyDeck();
        // Own attack is the sum of the starting, bench and coach offence of the current deck, e.g.
        // 1200 + 300 + 50 shows 1550.
        my_of.text = offense.ToString();

        // 自分---守
        int defense =
        UI_get_comm_datas.GetTotalDefenceMyDeck()
        + UI_get_comm_datas.GetBenchTotalDefenceMyDeck()
        + UI_get_comm_datas.GetCoachDiffenceMyDeck();
        // Defence is summed the same way from the three defence getters.
        my_df.text = defense.ToString();

        // 自分---成績Upper
        my_upper_info.text = match_info.win_num + "勝" + match_info.loss_num + "敗";
        // Draws are appended only when there is at least one: 3 wins, 1 loss and 0 draws reads
        // 3勝1敗, and with 2 draws it reads 3勝1敗2引き分け.
        if (match_info.draw_num > 0) my_upper_info.text += match_info.draw_num + "引き分け";

        // 自分---成績Middle
        my_middle_info.text = "勝ち点" + match_info.gtrs_points + " / " + "得失点" + match_info.gain_point;

        // 自分---成績Lower
        int win_rate = (match_info.win_num + match_info.loss_num + match_info.draw_num) != 0
                       ? (int)((float)match_info.win_num / (match_info.win_num + match_info.loss_num + match_info.draw_num) * 100) :
                       0;
        // Win rate counts draws in the divisor and truncates. 3 wins, 1 loss and 2 draws gives
        // 3/6*100 = 50; 1 win in 3 games gives 33.33, shown as 33. With no games played, the guard
        // yields 0 instead of dividing by zero.
        my_lower_info.text = "総得点" + match_info.all_points + " / 勝率" + win_rate + "%";

        // 相手
        op_club_name.text = match_info.opponent.team_name;
        // The opponent side mirrors the player's side, but every value comes from
        // match_info.opponent rather than from local deck tables.
        LoadABEmblem.Instance.CreateEmblem(op_emblem_root, match_info.opponent.emblem);
        playerIcon = NGUITools.AddChild(op_key_man_root, player_icon_prefab);
        playerIcon.GetComponent<PlayerIconBase>().Init(match_info.opponent.keyman_mst_id, false, false, 0f, true, false, false, false, -1, -1, true);
        pics = playerIcon.AddComponent<PLayerIconColliderSimple>();
        // Touches on the opponent icon go to TouchOpPlayerIcon, which fetches the opponent's
        // profile before showing details.
        pics.Init(match_info.opponent.keyman_mst_id, this.gameObject, true, "TouchOpPlayerIcon", true);
        playerIcon.AddComponent<UIDragPanelContents>();

        // 相手---攻
        offense = match_info.opponent.total_offence;
        // Opponent attack and defence are the single totals in the opponent record, not sums of
        // parts as on the player's side.
        op_of.text = offense.ToString();

        // 相手---守
        defense = match_info.opponent.total_defence;
        op_df.text = defense.ToString();

        // 相手---成績Upper
        op_upper_info.text = match_info.opponent.win_num + "勝" + match_info.opponent.loss_num + "敗";
        if (match_info.opponent.draw_num > 0) op_upper_info.text += match_info.opponent.draw_num + "引き分け";

        // 相手---成績Middle
        op_middle_info.text = "勝ち点" + match_info.opponent.gtrs_points + " / " + "得失点" + match_info.opponent.gain_point;

        // 相手---成績Lower
        win_rate = (match_info.opponent.win_num + match_info.opponent.loss_num + match_info.opponent.draw_num) != 0
                   ? (int)((float)match_info.opponent.win_num / (match_info.opponent.win_num + match_info.opponent.loss_num + match_info.opponent.draw_num) * 100) :
                   0;
        // Uses the same truncating, draw-inclusive win-rate rule as the player's side.
        op_lower_info.text = "総得点" + match_info.opponent.all_points + " / 勝率" + win_rate + "%";

        // Waits one frame so the labels and children added above are in place before the widget
        // bounds are measured.
        yield return null;
        // カウントダウン開始
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
        // The collider is centred horizontally and spans the full screen width. Its height and
        // vertical centre come from the measured content, and its depth is 0.
        collider.center = new Vector3(0, bounds.center.y, 0);
        collider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0);
        // Started by name so OnDestroy can stop it with StopCoroutine("CountDown").
        StartCoroutine("CountDown");
    }

    // カウントダウン
    private IEnumerator CountDown()
    {
        while (true)
        {
            // The wait comes before the update, so the first refresh is one second after start.
            // The loop ends only when stopped or when the object is destroyed.
            yield return new WaitForSeconds(1f);
            SetMatchRemainTime();
        }
    }

    private void SetMatchRemainTime()
    {
        // 試合残り時間
        TimeSpan remain = entried_event.match_end_date - ldb_user.GetNow();
        // A match end date in the past is clamped to zero, so the label shows 0:00:00 instead of a
        // negative time.
        if (remain < TimeSpan.Zero) remain = TimeSpan.Zero;
        int hour = (int)remain.TotalHours;
        label_remain_time.text = "試合時間残り" + "\u3000"
                                 + (hour <= 99 ? hour.ToString() : "99") + ":"
                                 + remain.Minutes.ToString("D2") + ":"
                                 + remain.Seconds.ToString("D2");
    }

    private void TouchMyPlayerIcon(long playerMasterId)
    {
        // Ignores touches during a sequence change, so a popup is not opened over a screen that is
        // leaving.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        GameObject popup = null;
        float zpos = -10f;
        popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, zpos), parent_seq);
        if (popup != null)
        {
            LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            LdbDeck.Deck myDeck = ld.GetCurDeck();
            // Walks the current deck's management ids and opens the detail for the first one whose
            // master id equals the touched id. If none matches, the popup stays open without Init.
            foreach (long id in myDeck.player_mng_id)
            {
                if (lmp.GetPlayerMasterByMngId(id).player_id == playerMasterId)
                {
                    popup.GetComponent<seq_player_detail_popup>().Init(
                            id,
                            UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                            seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
                            zpos);
                    break;
                }
            }
        }
    }

    private void TouchOpPlayerIcon(long playerMasterId)
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        // Passes the opponent's key man management id from match_info, not the master id received,
        // and a match index of 0.
        StartCoroutine(on_click_player_icon(entried_event.event_id, match_info.opponent.user_id, match_info.opponent.keyman_mng_id, 0));
    }

    private IEnumerator on_click_player_icon(int event_id, int user_id, long player_mng_id, int match_index)
    {
        // Reuses a waiting popup that is already open instead of stacking a second one.
        if (waitingPopup == null)
        {
            waitingPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -30f));
        }
        // Set by the request's completion callback and polled each frame. If the callback never
        // runs, the coroutine keeps waiting and the waiting popup stays up.
        bool is_finished = false;
        LdbProfile lp = LDBManager.Instance.GetTable<LdbProfile>();
        lp.GetPlayerProfileFriendEvent(
            event_id, match_index, user_id, player_mng_id, () =>
            {
                is_finished = true;
            });

        while (!is_finished)
        {
            yield return null;
        }
        if (waitingPopup != null)
        {
            waitingPopup.GetComponent<ui_popup_waiting>().Close();
            waitingPopup = null;
        }

        GameObject popup = null;
        float zpos = -10f;
        popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, zpos), parent_seq);
        if (popup != null)
        {
            // The request leaves its result in lp.player_profile, which is read only after
            // is_finished is set.
            LdbGame.GamePlayer p = lp.player_profile;
            seq_player_detail_popup.PARAM player_param =
                                    new seq_player_detail_popup.PARAM();
            player_param.master_id = p.player_id;
            player_param.level = p.level;
            player_param.skill_id_1 = p.skill_id_1;
            player_param.skill_id_2 = p.skill_id_2;
            player_param.skill_id_3 = p.skill_id_3;
            player_param.skill_id_4 = p.skill_id_4;
            player_param.skill_lv_1 = p.skill_level_1;
            player_param.skill_lv_2 = p.skill_level_2;
            player_param.skill_lv_3 = p.skill_level_3;
            player_param.skill_lv_4 = p.skill_level_4;
            player_param.param_current = p.current;
            player_param.param_bonus = p.bonus;
            // The opponent is shown with no coach skill (-1), an empty team-colour list, and
            // cost-up zeroed in both the current and bonus parameter blocks.
            player_param.skill_coach = -1;
            player_param.team_color = new LdbMyPlayer.TeamColor[]{ };
            player_param.param_current.costup = 0;
            player_param.param_bonus.costup = 0;
            player_param.param_study_bonus = p.studied_param;
            popup.GetComponent<seq_player_detail_popup>().Init(
                player_param,
                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                zpos);
        }
    }

    // ランキングボタン押下時の処理
    private void TouchRankingButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // Shares connectingPopup with the exit flow, so only one connecting popup is open at a
        // time.
        if (connectingPopup == null)
        {
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -30f), parent_seq);
        }

        // When the history request completes, it closes the connecting popup, stores the event id
        // in the static EventID, and only then changes sequence, so the ranking screen can read
        // that id.
        ldb_friend_event.GetHistoryDetail(entried_event.event_id, () =>
        {
            if (connectingPopup != null)
            {
                connectingPopup.GetComponent<SeqPopup>().Close();
                connectingPopup = null;
            }
            ui_friendevent_ranking_history.EventID = entried_event.event_id;
            SequenceManager.Instance.ChangeSequence("ui_friendevent_ranking_history", false, true);
        });
    }

    // ルールボタン押下時の処理
    private void TouchRuleButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // 対象ポップアップの生成
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_selection_settings", new Vector3(0f, 0f, -10f), parent_seq);
        ui_popup_friendevent_selection_settings script = popup.GetComponent<ui_popup_friendevent_selection_settings>();
        // Passes this object and the method name OnCloseRulrPopup as the close callback;
        // MATCH_CONFIRM identifies the screen that opened the popup.
        script.Init(gameObject, "OnCloseRulrPopup", -10f, ui_popup_friendevent_selection_settings.LOCATION_ID.MATCH_CONFIRM, entried_event.event_id, null);
    }

    // ルールポップアップを閉じる
    private void OnCloseRulrPopup()
    {
        // なにもしない
    }

    // ゲーム配置画面以外に戻るボタン押下時の処理
    private void TouchExitButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // 対象ポップアップの生成
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_confirm_2text", new Vector3(0f, 0f, -10f), parent_seq);
        popup.GetComponent<ui_popup_confirm>().message.text = "このイベントから退場しますか？";
        popup.GetComponent<ui_popup_confirm_2text>().message2.text = "※退場すると、\n本イベント内の残りの試合を\n遊ぶことはできなくなります。";
        popup.GetComponent<ui_popup_confirm_2text>().SetFontSizeText2(20f, 20f);
        // The Yes button reaches OnConfirmEventExit on this object by name, which starts the exit
        // request.
        popup.GetComponent<YesNoButtonPopup>().target = gameObject;
        popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnConfirmEventExit";
        popup.GetComponent<ResizePopup>().SizeToFit();
    }

    // 退場OK
    private void OnConfirmEventExit()
    {
        StartCoroutine(_event_exit());
    }

    // 退場処理
    private IEnumerator _event_exit()
    {
        if (connectingPopup == null)
        {
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -30f), parent_seq);
        }

        // int.MaxValue means no reply yet; the Exit callback replaces it with the result code and
        // ends the wait loop below.
        int error = int.MaxValue;
        ldb_friend_event.Exit(
            (int e) =>
            {
                error = e;
            }
        );

        // 通信完了まで待機
        while (error == int.MaxValue)
        {
            yield return null;
        }

        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

        // Code 1 (not entered or already exited) and code 0 (exit applied) both return to the
        // event top when OK is pressed. Code -1 shows a message and leaves the screen as is. Any
        // other code only closes the connecting popup.
        if (error == 1)	// 未エントリー
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), parent_seq);
            popup.GetComponent<ui_popup_message>().SetMessage("未エントリー、または退場済みのため\n退場できませんでした。");
            popup.GetComponent<OneButtonPopup>().onTouchButton = ReturnEventTop;
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else if (error == -1)	// 通信エラー
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), parent_seq);
            popup.GetComponent<ui_popup_message>().SetMessage("退場できませんでした。");
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else if (error == 0)	// 退場反映
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), parent_seq);
            popup.GetComponent<ui_popup_message>().SetMessage("参加していたイベントから退場しました。\nフレンド選手権TOP画面に移動します。");
            popup.GetComponent<OneButtonPopup>().onTouchButton = ReturnEventTop;
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    // 試合開始ボタン押下時の処理
    private void TouchMatchButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // TP不足チェック
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        // When TP is short, the popups are tried in order: recovery by bottle if any are held,
        // then recovery with golden balls, and otherwise a popup offering the shop.
        if (lu.GetCurrentTp() < ldb_friend_event.info.match_need_tp)
        {
            GameObject popup = null;
            if (lu.Recovery_bottle > 0)
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                    "ui_popup_TP_recovery_by_item_in_stageselect",
                    new Vector3(0f, 0f, -20f),
                    parent_seq);
            }
            else if (lu.Golden_ball > 0)
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                    "ui_popup_TP_recovery_by_GB_in_stageselect",
                    new Vector3(0f, 0f, -20f),
                    parent_seq);
            }
            else
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                    "ui_popup_lack_of_GB_in_stageselect",
                    new Vector3(0f, 0f, -20f),
                    parent_seq);
                // Only the no-golden-ball popup gets a handler here; answering yes switches to the
                // golden ball shop.
                popup.GetComponent<YesNoButtonPopup>().onSelected = (is_yes) =>
                {
                    if (is_yes)
                    {
                        SequenceManager.Instance.ChangeSequence("ui_shop_GB", false, true);
                    }
                };
            }
        }
        else
        {
            // 選択中イベント情報を取得
            LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
            // If SetupFriendEvent fails, a message is shown and OK returns to the home screen.
            bool result = lg.SetupFriendEvent();

            if (result == false)
            {
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                                       "ui_popup_message",
                                       new Vector3(0f, 0f, -10f),
                                       parent_seq);
                popup.GetComponent<ui_popup_message>().SetMessage("現在フレンド選手権を行うことはできません。");
                popup.GetComponent<OneButtonPopup>().onTouchButton = ReturnHome;
                popup.GetComponent<ResizePopup>().SizeToFit();
            }
            else
            {
                // 試合期間終了
                if (ldb_friend_event.entried_event.IsMatchTermOver())
                {
                    // Checked after setup, against entried_event read fresh from the table rather
                    // than the copy stored in Init. If the match term is over, OK moves to the
                    // match history.
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                                           "ui_popup_message",
                                           new Vector3(0f, 0f, -10f),
                                           parent_seq);
                    popup.GetComponent<ui_popup_message>().SetMessage("試合期間は終了しました。");
                    popup.GetComponent<OneButtonPopup>().onTouchButton = GotoEventMatchHistory;
                    popup.GetComponent<ResizePopup>().SizeToFit();
                }
                else
                {
                    // With enough TP, a successful setup and the term still open, moves on to
                    // choosing a rental player.
                    SequenceManager.Instance.ChangeSequence("ui_rental_player_select_friend_event", false, true);
                }
            }
        }
    }

    // イベントトップへ戻る
    private void ReturnEventTop()
    {
        // Shared OK handler for both the not-entered and the exit-applied popups.
        SequenceManager.Instance.ChangeSequence("ui_friend_event_top", true, false);
    }

    // イベント履歴へ遷移
    private void GotoEventMatchHistory()
    {
        SequenceManager.Instance.ChangeSequence("ui_friendevent_match_history", true, false);
    }

    // ホーム画面へ戻る
    private void ReturnHome()
    {
        SequenceManager.Instance.ChangeSequence("ui_mypage", true, false);
    }
}
