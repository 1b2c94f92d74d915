/*
 * Builds the competition top screen once per screen change. It shows a banner for the player's own
 * standing, a panel for the next point reward or a notice that all rewards are reached, and
 * today's team standings as point bars. Each section is placed below the previous one by measuring
 * its bounds. Init starts the _init coroutine, which clears generated children first and stops
 * there when no match is running. Layout runs top to bottom through a running pos_y offset, and
 * one frame is yielded after the grid repositions. Two tap handlers open the point reward popup or
 * switch to the ranking sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompetitionTopMatchOpenManager : MonoBehaviour {
    //===================================================================================
    // コンポーネント取得
    //===================================================================================
    //背景のベース
    public Transform base_sprite;
    //スライドパネル前の親パーツ：動かさない
    public Transform upper_parts_root;
    //スライドパネル後の親パーツ：動かす
    public Transform lower_parts_root;
    //スライドする領域：下部はスクロールビューにはしていない、順位表が可変なため
    public Transform slide_panel_root;
    //本日のオブジェクト
    public Transform slide_object_today;
    //累計オブジェクト
    public Transform slide_object_total;
    //自分のオブジェクト
    public Transform myinfo_root;
    //自分のバナー
    public GameObject myinfo_banner_root;
    //勢力状況系のベースオブジェクト
    public Transform seiryoku_root;
    //倍率順位：その時点
    public GameObject seiryoku_teaminfo_today_root;
    //倍率順位：累計
    public GameObject seiryoku_teaminfo_total_root;
    //下にずらす部分：勢力リスト以下ベース部分
    public Transform seiryoku_down_parts;
    //勢力系情報ベース部分
    public Transform seiryoku_today_teaminfo_base;
    //次の勢力リワードまで　親
    public Transform next_reward_parts;
    //次の勢力リワードまで　ポイント表示
    public UILabel next_reward_point_label;
    //次の勢力リワードまで　リワードパネルのルート
    public GameObject next_reward_banner_root;
    //次の勢力リワードまで　表示のルート
    public GameObject next_reward_root;
    //次の勢力リワードまで　最終勢力リワードまで行っている場合、表示するオブジェクト
    public GameObject next_reward_max_point_over_root;
    //報酬まで　ポップアップから一度報酬を見せれば遷移を見たかのようにさせても良いのであれば付けておく
    public GameObject open_popup_button;
    //勢力画面系へのリンクボタン
    public UILabel seiryoku_jyoukyou_btn_label;
    //本日勢力状況タイトルの表示
    public UILabel today_seiryoku_jyoukyou_title_label;
    //順位集計日表示：即時反映用のためアニメーション取ることにしました
    public UILabel rank_count_date_label;

    //ティッカーの制御
    public CompetitionTopTickerController ticker_ctrl;

    //本日情報
    private LdbCompetition.DAILY_CLAN_INFO today_dci;
    //累計
    private LdbCompetition.DAILY_CLAN_INFO total_dci;

    //親のSequenceBase：何度も参照するためキャッシュしておく
    private SeqBase SequenceBase;
    //参戦可能チーム変更可・不可表示
    [SerializeField] GameObject team_transfer_root;
    //参戦可能期間・終了時間等表示
    [SerializeField] UILabel team_transfer_term;

    //Awake
    void Awake ()
    {
        // Found once here; the tap handlers and the reward banner depend on it, and it is null
        // when no parent SeqBase exists.
        SequenceBase = this.gameObject.GetComponentInParent<SeqBase>();
	}

    //Initialize：画面遷移したとき一度だけ
    public void Init( bool _set_fever_time_ticker )
    {
        // The work runs as a coroutine because the layout waits one frame partway through.
        StartCoroutine(_init( _set_fever_time_ticker));
    }

    //Init本体
    IEnumerator _init( bool _set_fever_time_ticker )
    {
        LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>(); ;

        //今日の勝利条件を取得しておく
        LdbCompetition.MATCH_DATA match_data = lc.GetTodayMatchData();

        //全情報削除
        UI_PDP_Utils.DeleteAllChildren(seiryoku_teaminfo_today_root);
        // Children are cleared before the match check, so a repeated Init rebuilds from empty, and
        // outside a match these sections stay empty.
        UI_PDP_Utils.DeleteAllChildren(seiryoku_teaminfo_total_root);
        UI_PDP_Utils.DeleteAllChildren(myinfo_banner_root);
        UI_PDP_Utils.DeleteAllChildren(next_reward_banner_root);

        //そもそもコンペ開催期間ではなかった場合
        if( match_data.match_id == -1 ) 
        { 
            // match_id -1 means no competition period; the ticker and the layout are left
            // untouched.
            yield break;
        }

        // 位置調整
        float pos_y = 0;


        //ティッカー関係の初期化
        ticker_ctrl.InitTicker(_set_fever_time_ticker);

        //LDB系の初期化
        LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();

        //使用するキーマンの情報
        LdbDeck.Deck cur_deck = ld.GetCurDeck();
        // The current deck's keyman is the player shown on the own banner.
        long keyman_mng_id = cur_deck.keyman_player_mng_id;

        //自分の情報
        //今回、必要なのは“ポイント”（現在と予定）のみなので汎用的じゃなくても問題なしと判断しました。
        //そのため ( 1つめの引数はuser情報だけど)user_infoはここで取る
        //一応、コンペの日程によってはuser_info取ってない場合あるので、rankはいなくかも
        GameObject go = NGUITools.AddChild( myinfo_banner_root , Resources.Load("Prefabs/UI_Parts/League/Competition/CompetitionRankingBanner") as GameObject);
        LdbMyPlayer.MyPlayer myPlayer = lmp.GetPlayerByMngId(keyman_mng_id);
        // On the own banner, the rank is passed only when IsDairyInterval(true) is false;
        // otherwise order -1 hides it. The ban flag is false, the star count comes from LdbUser,
        // the own-base sprite change is off, and a banner tap goes to
        // TouchCompetitionRankingButton.
        go.GetComponent<CompetitionRankingBanner>().Init(ll.User_id, lu.Team_name, lc.user_info.team_id, lc.user_info.point.value, lc.user_info.win.value, myPlayer.player_id, keyman_mng_id, lu.Emblem, (lc.IsDairyInterval( true ) == false ? (int)lc.user_info.rank_in_team.value : -1) , false, lu.Star,false,new System.Action(TouchCompetitionRankingButton),myPlayer.level, myPlayer.bonus.offense);
        {
            Bounds bb = NGUIMath.CalculateRelativeWidgetBounds(myinfo_root.transform.parent, myinfo_root);
            // pos_y moves down by the own info height plus 20; a 176-high block leaves pos_y at
            // -196 for the reward section.
            pos_y -= bb.size.y + 20;
        }

        //次のポイントリワードの情報を表示
        Vector3 pos = next_reward_parts.localPosition;
        pos.y = pos_y;
        next_reward_parts.localPosition = pos;

        //次の勢力リワードまで　の情報を取る
        LdbCompetition.POINT_REWARD reward = lc.GetNextPointReward();
        // Both reward displays and the popup button start hidden; exactly one of the two displays
        // is then turned on.
        next_reward_root.SetActive(false);
        next_reward_max_point_over_root.SetActive(false);
        open_popup_button.SetActive( false );
        //今月の報酬見終わるまで1位表示で良い
        if (reward.point == -1 )
        {
            // reward.point -1 means no further point reward, so the max-reached object is shown
            // instead of the countdown.
            next_reward_max_point_over_root.SetActive(true);
        }
        else
        {
            next_reward_root.SetActive(true);
            // The text uses NGUI color tags; the number is the points still missing before the
            // next reward.
            next_reward_point_label.text = string.Format("[FFB400]次の獲得ポイント報酬まで [FBFF00]{0}pt[-]", lc.GetPointToNextPointReward().ToString());
            {
                seq_event_prize_detail_popup.Prize prize = default(seq_event_prize_detail_popup.Prize);
                //1位固定
                prize.rank_min = 1;
                prize.rank_max = 2;

                // Each reward entry is copied field by field into a PrizeOne array of the same
                // length.
                prize.prizes = new seq_event_prize_detail_popup.PrizeOne[ reward.rewards.Length ];

                for (int i = 0; i < reward.rewards.Length; i++)
                {
                    prize.prizes[i].type = reward.rewards[i].type;
                    prize.prizes[i].param = reward.rewards[i].param;
                    prize.prizes[i].name = reward.rewards[i].name;
                    prize.prizes[i].num = reward.rewards[i].num;
                }

                GameObject go_prize = NGUITools.AddChild(next_reward_banner_root, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
                EventPrizeBannerForMultiPrize epbfmp = go_prize.GetComponent<EventPrizeBannerForMultiPrize>();
                // If the prefab lacks EventPrizeBannerForMultiPrize, the banner is left
                // uninitialised but is still measured below.
                if (epbfmp != null)
                {
                    epbfmp.rank_range_color = Color.yellow;
                    epbfmp.Init(prize, SequenceBase);
                }

                Bounds bb = NGUIMath.CalculateRelativeWidgetBounds(next_reward_banner_root.transform, go_prize.transform);
                //報酬情報を開くボタンの位置を報酬にあわせる
                open_popup_button.SetActive( true );
                // The popup button is placed 10 units below the prize banner's height; a banner
                // 120 high puts it at y=-130.
                open_popup_button.transform.localPosition = new Vector3( 
                    open_popup_button.transform.localPosition.x ,
                    -(bb.size.y + 10.0f) ,
                    open_popup_button.transform.localPosition.z );
            }

        }
        //終了表示
        {
            Bounds bb = NGUIMath.CalculateRelativeWidgetBounds(next_reward_parts.transform.parent, next_reward_parts.transform);
            // pos_y then drops by the reward section height plus 80 before the standings section
            // is placed.
            pos_y -= bb.size.y + 80;
        }

        //勢力状況OPENチーム勢力状況OPEN
        pos = seiryoku_root.localPosition;
        pos.y = pos_y;
        seiryoku_root.localPosition = pos;

        //本日の勢力状況
        {
            //タイトルの表示
            today_seiryoku_jyoukyou_title_label.text = string.Format( "{0}日目勢力状況" , match_data.match_id );

            //本日のチーム情報
            today_dci = lc.GetTodayClanInfoData( false );

            //集計時間表示
            System.DateTime count_date = today_dci.count_time;
            // {0,2} pads month, day and hour to width 2 with spaces, and {3:D2} pads minutes with
            // a zero, so 5 March 9:05 becomes " 3/ 5  9:05" followed by the suffix.
            rank_count_date_label.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2} 時点" , count_date.Month , count_date.Day , count_date.Hour , count_date.Minute );

            //情報がnullの場合は無視
            if ( null != today_dci.clan_infos )
            { 
                //データ作成：対象が3位圏内の場合はそれ以上の情報を作らない。
                int toFor = (3 > today_dci.clan_infos.Length) ? today_dci.clan_infos.Length : 3;
                //3件にデータを絞って作る
                List<KeyValuePair<int, LdbCompetition.DAILY_CLAN_INFO.CLAN_INFO>> dci_databox = new List<KeyValuePair<int, LdbCompetition.DAILY_CLAN_INFO.CLAN_INFO>>();
                //データの絞り込み：自分のチームが含まれた順位を描画する
                int my_team_in_region = -1;
                {
                    // Keeps a window of at most three consecutive teams, walking clan_infos in
                    // order. When it overflows, the newest entry is dropped if the own team sits
                    // at window index 0 or 1; otherwise the oldest is dropped and the own index is
                    // decreased. With five teams and the own team fourth: [1,2,3,4] becomes
                    // [2,3,4], and then [2,3,4,5] becomes [3,4,5]. With the own team first:
                    // [1,2,3]. With the own team absent, the last three remain.
                    for (int i = 0; i < today_dci.clan_infos.Length; i++)
                    {
                        dci_databox.Add(new KeyValuePair<int, LdbCompetition.DAILY_CLAN_INFO.CLAN_INFO>((i + 1), today_dci.clan_infos[i]));
                        //自分のチームかをチェック
                        if (dci_databox[dci_databox.Count - 1].Value.team_id == lc.user_info.team_id)
                        {
                            my_team_in_region = dci_databox.Count - 1;
                        }
                        //指定件数より多くなったら調整
                        if (dci_databox.Count > toFor)
                        {
                            //自分のチームが1位・2位にいるとき後方を削除して3位までに
                            if (1 >= my_team_in_region && 0 <= my_team_in_region)
                            {
                                    dci_databox.RemoveAt(dci_databox.Count-1);
                            }
                            else
                            {
                                //前方を削除して自分のチームがリストに入るようにしておく
                                dci_databox.RemoveAt(0);
                                //ある程度削られる前提で順位を変える
                                if (-1 != my_team_in_region)
                                {
                                    my_team_in_region--;
                                }
                            }
                        }
                    }//for
                }

                // Bars are scaled against the first kept team's points, and the first displayed
                // rank comes from GetTodayClanRank for that team.
                if (0 < dci_databox.Count)
                {
                    //順位の描画
                    int team_max_point = dci_databox[0].Value.point;
                    //同率順位を考慮した順位
                    int prev_point = 0;
                    int now_rank = lc.GetTodayClanRank(dci_databox[0].Value.team_id);

                    for (int i = 0; i < dci_databox.Count; i++)
                    {
                        LdbCompetition.TEAM_DATA team_data = lc.GetTeamData(dci_databox[i].Value.team_id);

                        //ポイントが前回データと異なる場合のみ現在の順位を進める
                        if( 0 < i )
                        {
                            // Rank advances only when points differ from the previous row, so ties
                            // share a rank: points 50, 50, 40 starting at rank 3 give 3, 3, 4.
                            if( prev_point != dci_databox[i].Value.point )
                            {
                                now_rank++;
                            }
                        }

                        //前回ポイントを保持
                        prev_point = dci_databox[i].Value.point;

                        //作成と初期化
                        go = NGUITools.AddChild(seiryoku_teaminfo_today_root, Resources.Load("Prefabs/UI_Parts/League/Competition/CompetitionSeiryokuInfo") as GameObject);
                        go.name = (i + 1).ToString();
                        CompetitionPointBarController comp_team_info_ctrl = go.GetComponent<CompetitionPointBarController>();
                        // Every row except the first gets an upper separator, and the own team's
                        // row is flagged for its icon.
                        comp_team_info_ctrl.Init(team_data.name , now_rank , dci_databox[i].Value.point , team_max_point , dci_databox[i].Value.team_id == lc.user_info.team_id , team_data.glaph_color , ( 0 != i) );
                    }
                }
            }

            //位置調整：ここまででオブジェクト全体のサイズが決まる
            {
                UIGrid grid = seiryoku_teaminfo_today_root.GetComponent<UIGrid>();
                grid.Reposition();
            }

            // The measurements below are taken one frame after the grid has been repositioned.
            yield return null;

            //下部パーツの位置を変更
            {
                Bounds bb = NGUIMath.CalculateRelativeWidgetBounds( this.slide_panel_root.transform.parent , this.slide_panel_root );
                Vector3 s = bb.size;
                // The lower parts go to minus the slide panel height plus 30; a height of 500
                // gives y=-470.
                float py = -( s.y - 30 );
                pos = seiryoku_down_parts.localPosition;
                pos.y = py;
                seiryoku_down_parts.localPosition = pos;
            }

            //背景をリストのサイズに合わせる
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(slide_object_today.transform, seiryoku_teaminfo_today_root.transform);
                Vector3 now_scl = seiryoku_today_teaminfo_base.localScale;
                // The today background is stretched to the list height plus 30 and pinned at y=24.
                now_scl.y = bounds.size.y + 30;
                seiryoku_today_teaminfo_base.localScale = now_scl;
                seiryoku_today_teaminfo_base.localPosition = new Vector3( seiryoku_today_teaminfo_base.localPosition.x , 24f , seiryoku_today_teaminfo_base.localPosition.z );
            }
        }

        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.seiryoku_root.transform.parent, this.seiryoku_root);
        }
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform, this.lower_parts_root);
            // Finally, the base sprite's y scale is set to the lower parts' height plus 40.
            this.base_sprite.localScale = new Vector3(base_sprite.localScale.x, bounds.size.y + 40, base_sprite.localScale.z);
        }
    }

    //****************************************************************************
    //タップ系
    //****************************************************************************
    //ポイントリワードのバナータップ
    void TouchNextPointRewardBanner()
    {
        // Opens the point reward popup at the cached SeqBase's z minus 10, which requires the
        // SeqBase found in Awake.
        GameObject win_go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_competition_point_reward", new Vector3(0, 0, this.SequenceBase.transform.localPosition.z - 10), this.SequenceBase);
        {
            var popup = win_go.GetComponent<ui_popup_competition_point_reward>();
            popup.Init();    
        }
    }

    //バナーをClick :　キーマン確認済みのため、プロフィールへは行かないようにしました。
    void TouchCompetitionRankingButton()
    {
        // Ignored while a sequence change is already running, so a second change is not requested.
        if (SequenceManager.Instance.IsChanging()) return;
        this.SequenceBase.ChangeSequence("ui_competition_ranking");
    }
}
