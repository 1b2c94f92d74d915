/*
 * Builds the screen where the player buys extra event encounter probability with TP. Awake shows a
 * connecting popup and asks ldbPenetrateEvent for probability data with Init as callback; Init
 * starts InitSetting, which lays out the base rate and any pass bonus, sets the slider's floor,
 * and reads the map's TP cost. Every frame, Update keeps the slider at or above that floor and
 * eases viewRate toward it. It also turns the gap above the floor into a TP cost and opens a
 * recovery or shop popup when current TP cannot pay for it. Recovery callbacks end in EndRecover,
 * which re-runs ClickMaxButton. TouchButton stores the TP to spend in SelectedUseTp before
 * DecideSequence moves on.
 */
using UnityEngine;
using System.Collections;

public class seq_penetrateevent_arrivalrate : SeqBase
{
    // スプライト（Editor上でセット
    [SerializeField] private UISprite circleGraph;                  // 円グラフスプライト
    [SerializeField] private UISprite circleStandardGraph;          // 標準割合の円グラフスプライト
    [SerializeField] private UISprite circleTicketGraph;            // 無料券割合の円グラフスプライト
    [SerializeField] private UISprite standardBar;                  // 標準割合のバー
    [SerializeField] private UISprite ticketBar;                    // 無料券割合のバー
    [SerializeField] private UISprite foreGroundBar;                // バーの前面スプライト
    // スライドバー
    [SerializeField] private UISlider barGraph;                     // スライドバー
    // ラベル
    [SerializeField] private UILabel rateTPLabel;                   // TP量で何倍くらいになるのかを表示
    [SerializeField] private UILabel costTPLabel;                   // TPスライダー用、現在のTP量を表示
    [SerializeField] private UILabel maxTPLabel;                    // TPスライダー用、TP上限量を表示
    // その他
    [SerializeField] private GameObject itemButton;                 // について消費アイテム一覧 
    [SerializeField] private UILabel teamNameLabel;                 // ユーザーの入っているチームの名前を表示
    private GameObject connectingPopup;
    private GameObject popup;
    [SerializeField] private GameObject iconParent;                 //キャラのアイコンを表示する親オブジェクト
    [SerializeField] private PenetrateEventPlayerList rewardPlayerList;        //乱入確率イベントの対象選手リストクラス
    [SerializeField] private UISlider TPBar;                        //TPパネルのバー
    [SerializeField] private UISpritePercentage totalPercentage;    // 円グラフ中央のパーセンテージゲージ
    [SerializeField] private UISpritePercentage standardPercentage; // 標準確率のパーセンテージゲージ
    [SerializeField] private UISpritePercentage ticketPercentage;   // 無料券のパーセンテージゲージ
    [SerializeField] private UISpritePercentage barPercentage;      // バーの確率パーセンテージゲージ
    [SerializeField] private UILabel regularPassLabel;              // シルバー会員のパス補正
    [SerializeField] private UILabel goldPassLabel;                 // ゴールド会員のパス補正
    [SerializeField] private UISprite passObjectBack;               // パス補正をアピールする画像の背景
    [SerializeField] private UISprite passObjectPlus;               // パス補正をアピールする画像の「＋」
    [SerializeField] private UISprite passObjectPercent;            // パス補正をアピールする画像の右の「%」
    [SerializeField] private UISprite passObjectText;               // パス補正をアピールする画像の下段の色付きテキスト
    [SerializeField] private UI_OPT_FlipFlopSlider autoTpRecoverSlider;// 自動回復トグルボタン
    [SerializeField] private GameObject rankingButton;              //ランキングボタン
    [SerializeField] private GameObject grayMask;                   //プレミアム会員の場合、表示するグレーマスク
    [SerializeField] private BoxCollider purchaseButton;            //会員登録ボタン
    // フォーマット
    private const string rateFormat = "{0:F0}%";
    /// <summary>
    /// Arguments are the pass bonus in percent; the same pattern as passFormat but only passFormat
    /// is used in the code shown.
    /// </summary>
    private const string ticketFormat = "＋{0}%";
    private const string rateTPFormat = "TP{0}で乱入確率+{1}%UP";
    /// <summary>
    /// Argument 1 is a hex colour written inside brackets before the TP number, the NGUI label
    /// colour tag; Update passes either a red or a white code.
    /// </summary>
    private const string costTPFormat = "[{1}]{0}";
    private const string maxTPFormat = "/{0}";
    // 数値系ステータス
    private float minRate = 0;      // ユーザが最低限買わなければならない確率
    /// <summary>
    /// A 0 to 1 fraction that trails barGraph.sliderValue by diff per frame, so the circle and cost
    /// animate instead of jumping.
    /// </summary>
    private float viewRate = 0;     // 画面に表示している確率
    private int costTP = 0;         // 消費TP量
    private int TPRate = 0;         // 100TPでどのくらい上昇するか
    private int MapCost = 0;        // マップに入場する際に消費するTP量
    private LdbPenetrateEvent ldbPenetrateEvent;    // 乱入確率イベントで使用するLDB
    private LdbUser myUser;         // ユーザー管理Table
    private int userMaxTP = 0;
    /// <summary>
    /// Step per frame for viewRate; moving from 0.40 to 0.70 takes about 30 frames before the snap
    /// in Update finishes it.
    /// </summary>
    private float diff = 0.01f;
    private const string passFormat = "＋{0}％";
    /// <summary>
    /// Guards ShowPopup so one popup opens per shortage; Update resets it only when TP suffices and
    /// popup is null, and EndRecover resets it too.
    /// </summary>
    private bool showPopup = false;

    public void Awake()
    {
        SequenceManager.Instance.HideHeader();
        SequenceManager.Instance.HideFooter();
        ShowConnectingPopup();
        myUser = LDBManager.Instance.GetTable<LdbUser>();
        // Gold or higher members already hold the best pass, so the membership purchase button is
        // masked and its collider turned off.
        if(myUser.PremiumMemberRank >= LdbUser.PremiumMemberType.GOLD)
        {
            grayMask.SetActive(true);
            purchaseButton.enabled = false;
        }
        ldbPenetrateEvent = LDBManager.Instance.GetComponent<LdbPenetrateEvent>();
        // Asynchronous request; Init receives 0 on success and any other value routes InitSetting
        // to the out-of-period popup.
        ldbPenetrateEvent.GetProbabilityInfo(Init);
    }

    public void Init(int error)
    {
        StartCoroutine(InitSetting(error));
    }

    public IEnumerator InitSetting(int errorCode)
    {
        yield return null;

        if (errorCode == 0)
        {
            // ランキングボタンの表示制御
            if (!ldbPenetrateEvent.probability_info.exist_ranking)
            {
                rankingButton.SetActive(false);
            }
            // ユーザが入っているチーム名
            teamNameLabel.text = ldbPenetrateEvent.probability_info.event_name;
            //=============================================================================
            // 乱入赤丸初期化
            standardBar.fillAmount = ldbPenetrateEvent.probability_info.apppear_rate / 100f;
            CalcBarSize(standardBar.gameObject, standardBar.fillAmount);
            circleStandardGraph.fillAmount = CalcCircleFillAmount(standardBar.fillAmount);
            standardPercentage.SetPercentage(ldbPenetrateEvent.probability_info.apppear_rate);
            // 無料券でかさまし
            // ゴールド会員無料券
            ldbPenetrateEvent.SelectedUsePass = myUser.PremiumMemberRank;
            goldPassLabel.text = string.Format(passFormat, ldbPenetrateEvent.probability_info.pass_up_gold);
            regularPassLabel.text = string.Format(passFormat, ldbPenetrateEvent.probability_info.pass_up_regular);
            if (myUser.PremiumMemberRank >= LdbUser.PremiumMemberType.GOLD)
            {
                // The pass bonus is stacked on top of the base fill, so base 30 plus gold bonus 10
                // gives 0.40, drawn as a longer bar behind the base bar.
                ticketBar.fillAmount = standardBar.fillAmount + ldbPenetrateEvent.probability_info.pass_up_gold / 100f;
                ticketBar.color = new Color(192f / 255f, 171f / 255f, 14f / 255f, 1f);      // CODE: C0AB0E
                circleTicketGraph.color = new Color(192f / 255f, 171f / 255f, 14f / 255f, 1f);
                CalcBarSize(ticketBar.gameObject, ticketBar.fillAmount);
                ticketPercentage.NumberSpriteFormat = "event_rannyu_num_{0}_gold";
                passObjectBack.spriteName = "rannyu_num_ravel_gold";
                passObjectPlus.spriteName = "event_rannyu_num_+_gold";
                passObjectPercent.spriteName = "event_rannyu_num_%_gold";
                passObjectText.spriteName = "txt_rannyu_goldpass";
                ticketPercentage.SetPercentage(ldbPenetrateEvent.probability_info.pass_up_gold);
            }
            // シルバー会員無料券
            else if (myUser.PremiumMemberRank == LdbUser.PremiumMemberType.SILVER)
            {
                ticketBar.fillAmount = standardBar.fillAmount + ldbPenetrateEvent.probability_info.pass_up_regular / 100f;
                ticketBar.color = new Color(249f / 255f, 145f / 255f, 6f / 255f, 1f);       // CODE: F99106
                circleTicketGraph.color = new Color(249f / 255f, 145f / 255f, 6f / 255f, 1f);
                CalcBarSize(ticketBar.gameObject, ticketBar.fillAmount);
                ticketPercentage.NumberSpriteFormat = "event_rannyu_num_{0}_orange";
                passObjectBack.spriteName = "rannyu_num_ravel_orange";
                passObjectPlus.spriteName = "event_rannyu_num_+_orange";
                passObjectPercent.spriteName = "event_rannyu_num_%_orange";
                passObjectText.spriteName = "txt_rannyu_regular";
                ticketPercentage.SetPercentage(ldbPenetrateEvent.probability_info.pass_up_regular);
            }
            // 無料券無し
            else
            {
                // Without a pass the ticket bar equals the base bar, so no coloured extra segment
                // is visible and minRate equals the base rate.
                ticketBar.fillAmount = standardBar.fillAmount;
                CalcBarSize(ticketBar.gameObject, ticketBar.fillAmount);
                ticketPercentage.NumberSpriteFormat = "event_rannyu_num_{0}_gray";
                passObjectBack.spriteName = "rannyu_num_ravel_gray";
                passObjectPlus.spriteName = "event_rannyu_num_+_gray";
                passObjectPercent.spriteName = "event_rannyu_num_%_gray";
                passObjectText.spriteName = "txt_rannyu_nopass";
                ticketPercentage.SetPercentage(0);
            }
            circleTicketGraph.fillAmount = CalcCircleFillAmount(ticketBar.fillAmount);
            //=============================================================================
            // TP量によっての上昇率のを表示初期化
            TPRate = 1;
            // TPRate of 1 means each 1% step costs one TP, which Update, TouchButton and the
            // TP-reduction loops all assume.
            rateTPLabel.text = string.Format(rateTPFormat, TPRate, 1);
            //=============================================================================
            // スライドバーを調整（自分が入っているチーム以下には変更できないようにする
            minRate = ticketBar.fillAmount;
            barGraph.sliderValue = minRate;
            viewRate = minRate;
            //=============================================================================
            // TPパネル初期化
            userMaxTP = myUser.Tp_max;
            // マップ入場時の消費TP
            LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            LdbMyPage.WTStage stage = ldbMyPage.GetStage(ldbGame.stage_id);
            MapCost = stage.tp_num;
            //=============================================================================
            // 対象選手リスト初期化
            rewardPlayerList.Init(iconParent);
            //=============================================================================
            // 自動回復スライダー初期化
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            // The toggle reports changes by calling OnSliderSwitchChange on this object by name.
            autoTpRecoverSlider.event_receiver = gameObject;
            autoTpRecoverSlider.function = "OnSliderSwitchChange";
            // When the saved setting is on, the slider jumps to the highest affordable rate before
            // the toggle shows its on state.
            if (lu.PenetrateSettingProbability100)
            {
                ClickMaxButton();
                autoTpRecoverSlider.Init(true);
            }
            else
            {
                autoTpRecoverSlider.Init(false);
            }
        }
        else
        {
            // Failure path: shows a closed-period message whose OK button returns to the previous
            // sequence.
            popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10f), this);
            ui_popup_message messagePopup = popup.GetComponent<ui_popup_message>();
            messagePopup.SetTitle("開催期間外です！");
            messagePopup.SetMessage("開催時間が過ぎました。\nステージ選択に戻ります。");
            popup.GetComponent<ResizePopup>().SizeToFit();
            OneButtonPopup okPopup = popup.GetComponent<OneButtonPopup>();
            okPopup.onTouchButton = delegate ()
            {
                SequenceManager.Instance.BackSequence();
            };
        }
        // Runs on both branches so the connecting popup opened in Awake is always closed.
        DismissConnectingPopup();
    }

    protected void Update()
    {
        // 計算
        if(barGraph.sliderValue <= minRate)
        {
            // Enforces the floor every frame, even if the slider was dragged or set below minRate.
            barGraph.sliderValue = minRate;
        }
        viewRate += (viewRate < barGraph.sliderValue) ? diff : -diff;
        // The 0.015 snap window is wider than the 0.01 step, so viewRate lands exactly on the
        // slider instead of oscillating around it.
        if (Mathf.Abs(viewRate - barGraph.sliderValue) <= 0.015f)
        {
            viewRate = barGraph.sliderValue;
        }
        circleGraph.fillAmount = CalcCircleFillAmount(viewRate);
        // TP cost is the bought percent plus entry cost: viewRate 0.55, ticket fill 0.40 and
        // MapCost 10 give 15 + 10 = 25.
        float calcCost = (viewRate - ticketBar.fillAmount) * 100;
        calcCost += MapCost;
        // The small epsilon keeps a float result such as 24.9999 from truncating to 24.
        costTP = (int)(calcCost + 0.0001f);
        float calcTotalRate = viewRate * 100;
        // ゲージ
        totalPercentage.SetPercentage((int)calcTotalRate);
        // The bar gauge shows only the bought part: 55% total minus 40% free gives 15, with the
        // epsilon again guarding truncation.
        calcTotalRate = calcTotalRate - ticketBar.fillAmount * 100 + 0.00001f;

        barPercentage.SetPercentage((int)calcTotalRate);
        // UI
        int nowTP = myUser.GetCurrentTp();

        maxTPLabel.text = string.Format(maxTPFormat, userMaxTP);
        // 表示はするが全然足りない
        if (nowTP - costTP > userMaxTP)
        {
            // Red when the TP left after the cost would exceed userMaxTP, white otherwise.
            costTPLabel.text = string.Format(costTPFormat, nowTP - costTP,"FF0000");
        }
        else
        {
            costTPLabel.text = string.Format(costTPFormat, nowTP - costTP, "FFFFFF");
        }
        // Fill is remaining TP over max TP, capped at 1 when the remainder exceeds the max; e.g.
        // 50 left of 100 gives 0.5.
        TPBar.sliderValue = (nowTP - costTP <= userMaxTP) ? (float)(nowTP - costTP) / (float)userMaxTP : 1;

        // 現在TPが足りないなら回復ポップアップ出す
        float lackRate = (barGraph.sliderValue - ticketBar.fillAmount) * 100;      // 不足TP量
        // E.g. slider 0.70, fill 0.40, MapCost 10 needs 40 TP; with 30 TP the popup opens,
        // otherwise the slider is re-enabled once no popup remains.
        if (((int)lackRate + MapCost) > nowTP)
        {
            ShowPopup();
        }
        else if (popup == null)
        {
            showPopup = false;
            barGraph.enabled = true;
        }
    }

    /// <summary>
    /// TP最大ボタン
    /// </summary>
    private void ClickMaxButton()
    {
        // Same affordability rule as Update: each TP left after the entry cost buys 0.01 of rate.
        int TP = myUser.GetCurrentTp();
        float remainTP = TP - MapCost;

        // E.g. 60 TP and MapCost 10 leave 50 TP, worth 0.50, so with a 0.40 fill resultRate is
        // 0.90.
        float totalAdd = remainTP * 0.01f;
        float resultRate = totalAdd + ticketBar.fillAmount;
        // Reaching 100% clamps to 1 without a popup; anything lower is applied immediately,
        // skipping the viewRate animation, and then offers recovery via ShowPopup.
        if(resultRate >= 1f)
        {
            barGraph.sliderValue = 1f;
            viewRate = 1f;
        }
        else
        {
            barGraph.sliderValue = resultRate;
            viewRate = resultRate;
            ShowPopup();
        }
    }

    /// <summary>
    /// 確率に応じた赤丸の大きさを取得
    /// </summary>
    private float CalcCircleFillAmount(float source)
    {
        // Maps a 0 to 1 rate onto the circle sprite's usable arc, 0.12 to 0.875; e.g. a rate of
        // 0.5 gives 0.4975.
        return 0.12f + source * 0.755f;
    }

    // 割合の大きさとバーの長さを等しくするため
    private void CalcBarSize(GameObject originBar,float size)
    {
        // A full rate is 480 units wide and height stays 20, so a 0.40 fill scales the bar to 192
        // units.
        originBar.transform.localScale = new Vector3(size * 480, 20, 1);
    }


    private void ClickPerchase()
    {
        // The shop tab must be set before the sequence change so the shop opens on the membership
        // tab.
        ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
        SequenceManager.Instance.ChangeSequence("ui_shop_GB", false, true);
    }

    /// <summary>
    /// Detail and reward popups pass each other as callbacks, so the player can switch between the
    /// two views repeatedly.
    /// </summary>
    private void OnClickEventDetail()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_penetrate_event_info", new Vector3(0, 0, -30f), this);
        ui_popup_penetrate_event_info uiPopup = popup.GetComponent<ui_popup_penetrate_event_info>();

        uiPopup.Init(ldbPenetrateEvent.probability_info, OnClickEventReward);
    }

    private void OnClickEventReward()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_penetrate_event_reward_list", new Vector3(0, 0, -30f), this);
        ui_popup_penetrate_event_reward_list uiPopup = popup.GetComponent<ui_popup_penetrate_event_reward_list>();

        uiPopup.Init(ldbPenetrateEvent.probability_info, OnClickEventDetail);
    }

    private void DecideSequence()
    {
        // With no rental players, the rental ids are reset to -1 and the flow skips the rental
        // selection screen.
        LdbRentalList.RentalPlayer[] rentails = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;
        if(rentails == null || rentails.Length == 0)
        {
            LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1;
            LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = -1;
            LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = -1;
            seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
            ChangeSequence("ui_pre_game_confirm");
        }
        else
        {
            ChangeSequence("ui_rental_player_select");
        }
    }

    private void OnClickReturnBack()
    {
        SequenceManager.Instance.BackSequence();
    }

    private void OnClickRanking()
    {
        ui_event_ranking.mode = ui_event_ranking.Mode.Penetrate;
        SequenceManager.Instance.ChangeSequence("ui_event_ranking");
    }

    private void TouchButton()
    {
        // すでに先に進んでいた場合
        if (1f <= viewRate)
        {
            // A full 100% rate also tells the game table to skip the normal game on this tour.
            LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
            lg.SkipNormalGameOnTourPenetrate();
        }
        // Bought percent from the slider target, truncated to whole points; slider 0.55 and fill
        // 0.40 give 15, times TPRate 1 is 15 TP sent. MapCost is not included here.
        float calcLackTP = 100 * (barGraph.sliderValue - ticketBar.fillAmount);
        int sendTPNum = TPRate * (int)calcLackTP;
        ldbPenetrateEvent.SelectedUseTp = sendTPNum;

        DecideSequence();
    }

    private void ShowConnectingPopup()
    {
        // Reuses an open connecting popup rather than stacking a second one.
        if(connectingPopup == null)
        {
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -40f), this);
        }
    }

    private void DismissConnectingPopup()
    {
        if(connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }

    private void ShowPopup()
    {
        if (!showPopup)
        {
            // Pulls the slider back to the most that current TP can pay, unclamped, before
            // offering recovery.
            int nowTP = myUser.GetCurrentTp();
            float remainTP = nowTP - MapCost;
            barGraph.sliderValue = remainTP * 0.01f + ticketBar.fillAmount;
            int holdRecovery = myUser.Recovery_bottle;
            int holdGBall = myUser.Golden_ball;

            // Recovery bottles are offered first, golden balls second, and only when neither is
            // held does the shop prompt open.
            if (holdRecovery > 0)
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_item_penetrate_event", new Vector3(0f, 0, -30f), this);
                popup.GetComponent<ui_popup_TP_recovery_by_item_penetrate_event>().target = gameObject;
                popup.GetComponent<ui_popup_TP_recovery_by_item_penetrate_event>().yesFunction = BottleUseAction;
                // The slider is locked while a recovery popup is open; Update unlocks it only
                // after the popup is gone and TP suffices.
                barGraph.enabled = false;
            }
            else if (holdGBall > 0)
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_GB_penetrate_event", new Vector3(0f, 0, -30f), this);
                popup.GetComponent<ui_popup_TP_recovery_by_GB_penetrate_event>().target = gameObject;
                popup.GetComponent<ui_popup_TP_recovery_by_GB_penetrate_event>().yesFunction = GoldenBallUseAction;
                barGraph.enabled = false;
            }
            else
            {
                // This prompt calls BuyGB on this object by method name, and the slider stays
                // enabled.
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB_in_stageselect", new Vector3(0f, 0, -30f), this);
                popup.GetComponent<YesNoButtonPopup>().target = gameObject;
                popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "BuyGB";
            }
            // Set on every branch so Update does not reopen a popup each frame while the shortage
            // remains.
            showPopup = true;
        }
    }

    private void OnClickUnUseItem()
    {
        itemButton.gameObject.SetActive(false);
        int curTP = myUser.GetCurrentTp();
        // Steps the cost down by TPRate and the slider by 1% until it fits; cost 25 against 22 TP
        // takes three steps. TPRate must stay positive for the loop to end.
        if (curTP < costTP)
        {
            while (costTP > curTP)
            {
                costTP -= TPRate;
                barGraph.sliderValue -= 0.01f;
            }
            viewRate = barGraph.sliderValue;
        }
    }

    private void BottleUseAction(int _use_item_count)
    {
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        // EndRecover is registered as the completion callback of the recovery request.
        lu.RecoveryTp(LdbUser.ItemId.RECOVERY_BOTTLE, _use_item_count);
        lu.onRecoveryTpFinish = EndRecover;
    }

    private void GoldenBallUseAction()
    {
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        lu.RecoveryTp(LdbUser.ItemId.GOLDEN_BALL, 1);
        lu.onRecoveryTpFinish = EndRecover;
    }

    /// <summary>
    /// is_error is not checked; the guard is cleared and ClickMaxButton recomputes, which reopens a
    /// popup if TP is still short.
    /// </summary>
    private void EndRecover(bool is_error = false)
    {
        showPopup = false;
        ClickMaxButton();
    }

    private void TouchNoButton()
    {
        int curTP = myUser.GetCurrentTp();
        // The same step-down as OnClickUnUseItem, run without the initial check or hiding the item
        // button.
        while (costTP > curTP)
        {
            costTP -= TPRate;
            barGraph.sliderValue -= 0.01f;
        }
        viewRate = barGraph.sliderValue;
    }

    private void BuyGB()
    {
        ChangeSequence("ui_shop_GB", false, true);
    }

    /// <summary>
    /// 自動回復切り替えボタン押下
    /// </summary>
    private void OnSliderSwitchChange(int _dir)
    {
        // dirが１のときは自動回復Offになる
        bool is_on = _dir == 0;

        // _dir 0 saves the setting as on and 1 as off; turning it on also moves the slider to the
        // maximum affordable rate.
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        lu.SavePenetrateSettingProbability100(is_on);

        // 自動回復を使用した場合は確率を最大に
        if(is_on)
        {
            ClickMaxButton();
        }
    }
}
