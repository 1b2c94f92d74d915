/*
 * Drives the league top screen. Init hides or moves the shop and ranking buttons, optionally
 * downloads and shows the ranking banner, and then _initContents builds the weather row, the
 * reward table and the opponent banners before setting isInitialized. OnSequenceChangeFinish
 * starts _checkEffect, which waits for that flag and then plays one pending step: tutorial,
 * rank-up network check, reward change or rematch effect. Each step hands OnSequenceChangeFinish
 * back as its onFinish, so the check repeats until nothing is pending. At that point
 * finish_EffectCheck becomes true, and every touch handler waits on it. All layout and effect
 * choices read the shared LdbLeague2 table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaguePanelManager : MonoBehaviour
{
    public SeqBase SequenceBase;

    [SerializeField]
    public GameObject rankingButton;
    [SerializeField]
    public GameObject itemShopButton;
    [SerializeField]
    public GameObject medalShopButton;
    [SerializeField]
    public GameObject managerProfileButton;
    [SerializeField]
    public GameObject bannerParent;
    [SerializeField]
    public GameObject rankingRewardButton;
    [SerializeField]
    public UILabel bannerInfoLabel;
    [SerializeField]
    public GameObject contents;
    [SerializeField]
    public GameObject rewardPrefab;
    [SerializeField]
    public GameObject rewardParent;
    [SerializeField]
    public GameObject leagueBannerPrefab;
    [SerializeField]
    public GameObject leagueBannerParent;
    [SerializeField]
    public BoxCollider scrollPanelCollider;

    /// <summary>
    /// The reward table currently on screen. _initContents replaces it, and
    /// LeagueRewardChangeEffect hides it while it slides its own copies.
    /// </summary>
    private GameObject reward;
    /// <summary>
    /// Set at the end of _initContents; _checkEffect waits on it before choosing an effect.
    /// </summary>
    bool isInitialized;
    /// <summary>
    /// Set once _checkEffect finds nothing left to play; until then every Touch handler returns at
    /// once.
    /// </summary>
    bool finish_EffectCheck;
    public bool IsFinishEffectCheck
    {
        get{ return finish_EffectCheck; }
        set{ finish_EffectCheck = value; }
    }

    public UILabel InfoBarLabel;                     // 缩小显示时的顶部信息栏 
    public GameObject weatherProbInfoPrefab;         // 天候情報のプレハブ 
    public GameObject weatherProbInfoParent;         // 天候情報の親

    public GameObject Reward {
        get {
            return reward;
        }
        set {
            reward = value;
        }
    }

    public void Init()
    {
        LdbItemShop ldbItemShop = LDBManager.Instance.GetTable<LdbItemShop>();
        // A closed item shop hides its button and shifts the others. The manager profile takes the
        // ranking button's slot, and the ranking button takes the item shop's slot.
        if (!ldbItemShop.IsShopTimeOk())
        {
            itemShopButton.SetActive(false);
            managerProfileButton.transform.localPosition = rankingButton.transform.localPosition;
            rankingButton.transform.localPosition = itemShopButton.transform.localPosition;
        }

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // This runs after the shop shift. If the shop is closed and ranking is also absent, the
        // manager profile ends up in the item shop's original slot.
        if (ldbLeague2.ranking_exist_flag != 1)
        {
            rankingButton.SetActive(false);
            managerProfileButton.transform.localPosition = rankingButton.transform.localPosition;
        }

        LdbMedalShop ldbMedalShop = LDBManager.Instance.GetTable<LdbMedalShop>();
        medalShopButton.GetComponent<UIButton>().isEnabled = ldbMedalShop.IsShopTimeOK();

        managerProfileButton.SetActive(true);

        if (ldbLeague2.IsRanking())
        {
            // In a ranking period the banner loads first, and _loadBanner then starts
            // _initContents itself, so contents are never built twice here.
            StartCoroutine("_loadBanner");
        }
        else
        {
            if (ldbLeague2.up_down_status == 1 || ldbLeague2.up_down_status == 3)
            {
                // When up_down_status is 1 or 3, the previous league's rewards are shown. They are
                // shown with all stamps only when that league lies above top_league.
                StartCoroutine(_initContents(ldbLeague2.before_league_id, ldbLeague2.before_league_id > ldbLeague2.top_league));
            }
            else
            {
                StartCoroutine(_initContents(ldbLeague2.my_league, false));
            }
        }
    }

    /// <summary>
    /// Downloads the ranking banner, blocking with a connecting popup only if the download is still
    /// running. It then shows the banner with the player's points and order, and continues into
    /// _initContents.
    /// </summary>
    IEnumerator _loadBanner()
    {
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        BannerManager.Instance.StartDownload(new int[] { ldbLeague2.ranking_banner_id });
        if (BannerManager.Instance.isLoading())
        {
            GameObject connectPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), SequenceBase);
            while (BannerManager.Instance.isLoading())
            {
                yield return null;
            }
            connectPopup.GetComponent<SeqPopup>().Close();
        }

        GameObject banner = BannerManager.Instance.CreateBannerSprite(ldbLeague2.ranking_banner_id, bannerParent, Vector3.zero, Vector3.zero);
        // bannerParent is activated only when a banner sprite was created; _initContents checks
        // that flag to push the contents down.
        if (banner != null)
        {
            //表示
            bannerParent.SetActive(true);
            banner.GetComponentInChildren<UISprite>().pivot = UIWidget.Pivot.Top;
            banner.GetComponentInChildren<UISprite>().transform.localPosition = Vector3.zero;
            // Negative points display as 0. For example, 1200 points at order 35 give "1200pt
            // 全国35位", while 0 points or an order of 0 or below give "順位なし".
            int point = ldbLeague2.ranking_point <= 0 ? 0 : ldbLeague2.ranking_point;
            bannerInfoLabel.text = point
                                + "pt "
                                + ((point <= 0 || ldbLeague2.ranking_order <= 0) ? "順位なし" : ("全国" + ldbLeague2.ranking_order + "位"));
        }

        if (ldbLeague2.up_down_status == 1 || ldbLeague2.up_down_status == 3)
        {
            StartCoroutine(_initContents(ldbLeague2.before_league_id, ldbLeague2.before_league_id > ldbLeague2.top_league));
        }
        else
        {
            StartCoroutine(_initContents(ldbLeague2.my_league, false));
        }

    }

    /// <summary>
    /// Clears weather entries left from an earlier build so SetTopInfoBar does not stack a second
    /// row.
    /// </summary>
    void isWeatherInfo() 
    {
        bool panelflag = false;
        int childCount = weatherProbInfoParent.transform.childCount;
        if (childCount > 0)
        {
            panelflag = true;
        }
        if (panelflag)//childCount != 0ならすでに情報生成済み 
        {
            DestroyWeatherInfo(childCount);
        }

    }
    void DestroyWeatherInfo(int count)
    {
        //親にぶらさがっている天候情報を全て消す 
        for (int j = 0; j < count; j++)
        {
            // Destroy takes effect at the end of the frame, so GetChild(j) still indexes the
            // original children throughout this loop.
            UnityEngine.GameObject.Destroy(weatherProbInfoParent.transform.GetChild(j).gameObject);
        }
    }

    /// <summary>
    /// Builds the screen body for league. This league number is 1-based, since rewards[league - 1]
    /// is its reward row. countstop_league_promotion selects the fully stamped display.
    /// </summary>
    public IEnumerator _initContents(int league, bool countstop_league_promotion)
    {
        // 縮小表示のためのコードはここから 
        isWeatherInfo();
        SetTopInfoBar();
        //バナーがあるか
        if (bannerParent.activeSelf)
        {
            
            // Moves the contents down by exactly the banner's height so the two do not overlap.
            Bounds post = NGUIMath.CalculateRelativeWidgetBounds(bannerParent.transform);
            var widgetSize = post.size;

            //バナーの高さだけずらす
            float yy = widgetSize.y;
            var pos = contents.transform.localPosition;
            pos.y = -yy;
            contents.transform.localPosition = pos;
            
        }

        // 現在開示しているリーグ所属の報酬を開示
        if (reward != null)
        {
            GameObject.Destroy(reward);
            reward = null;
        }

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();

        reward = NGUITools.AddChild(rewardParent, rewardPrefab);
        LeagueRewardTable lrt = reward.GetComponent<LeagueRewardTable>();

        //初期ではなく表示
        if (countstop_league_promotion == true)
        {
            lrt.Init(league, false);

            // Stamps every reward of the league, one per entry of its reward row.
            for (int i = 0; i < ldbLeague2.rewards[league - 1].Length; ++i)
            {
                lrt.ShowGetStamp(i);
            }
        }
        else
        { 
            lrt.Init(league, true); 
        }

        lrt.HideHeaderTab();

        var pos2 = reward.transform.localPosition;
        // Nudges the table 26 units up from the prefab's default position.
        pos2.y = pos2.y + 26;
        reward.transform.localPosition = pos2;

        // The table's Size is only valid once it reports IsInitialized, and the banner placement
        // below depends on it.
        while (!lrt.IsInitialized)
        {
            yield return null;
        }

        // 報酬テーブルの下にくるようにバナーの表示位置の調整
        var pos3 = leagueBannerParent.transform.localPosition;
        // Puts the opponent list 10 units below the table; for example, a table 300 high gives y =
        // -310.
        pos3.y = -(lrt.Size.y + 10);
        leagueBannerParent.transform.localPosition = pos3;

        // 対戦相手情報作成
        CreateLeagueBanner();

        // This is set as soon as _createLeagueBanner has been started, which may still be waiting
        // a frame before its banners are finished.
        isInitialized = true;
    }

    public void OnSequenceChangeFinish()
    {
        StartCoroutine("_checkEffect");
    }

    /// <summary>
    /// Picks at most one pending step per call, in priority order. Every branch except the last
    /// re-enters this check through an onFinish callback.
    /// </summary>
    IEnumerator _checkEffect()
    {
        while (!isInitialized)
        {
            yield return null;
        }
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        
        if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.League))
        {
            GetComponent<LeagueTutorial>().onFinish = OnSequenceChangeFinish;
            GetComponent<LeagueTutorial>().StartTutorial();
        }
        else if (shouldShowRankUpEffect())
        {
            StartCoroutine("_networkLimitUp");
        }
        else if (ldbLeague2.up_down_status == 1 || ldbLeague2.up_down_status == 3)
        {
            // The reward change effect ends by resetting up_down_status to 0 and starting
            // ReMatchEffect, whose onFinish is set here. The next check therefore does not take
            // this branch again.
            GetComponent<ReMatchEffect>().onFinish = OnSequenceChangeFinish;
            GetComponent<LeagueRewardChangeEffect>().Action();
        }
        else if (ldbLeague2.is_all_game_finish_trigger)
        {
            GetComponent<ReMatchEffect>().onFinish = OnSequenceChangeFinish;
            GetComponent<ReMatchEffect>().Action();
        }
        else
        {
            // Reached only when nothing is pending; it unlocks the back button and every touch
            // handler.
            SequenceBase.EnableBackButton();
            finish_EffectCheck = true;
        }
    }

    /// <summary>
    /// True when a league above exists and the win points reach the last reward threshold of the
    /// current league. For example, with thresholds 100, 200 and 300, 300 points qualifies and 299
    /// does not. my_league must be at least 1 and its reward row must not be empty.
    /// </summary>
    bool shouldShowRankUpEffect()
    {
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        LdbLeague2.Reward[] rewards = ldbLeague2.rewards[ldbLeague2.my_league - 1];
        bool isPlayerOnTopOfCurrentLeague = ldbLeague2.my_league < ldbLeague2.top_league;
        bool isPlayerOverThresholdForNextLeague = ldbLeague2.my_win_points >= rewards[rewards.Length - 1].win_point;

        return isPlayerOnTopOfCurrentLeague && isPlayerOverThresholdForNextLeague;
    }

    /// <summary>
    /// Runs the limit-up command and then reloads league info, waiting on each. It compares
    /// my_league before and after to decide what the connecting popup's close triggers.
    /// </summary>
    IEnumerator _networkLimitUp()
    {
        GameObject connectPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), SequenceBase);

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // Saved before the commands run, because after_league_id is read from my_league only after
        // the reload finishes.
        ldbLeague2.before_league_id = ldbLeague2.my_league;

        NwCmdLeague2LimitUp limitup = NetworkManager.Instance.GetCmd<NwCmdLeague2LimitUp>();
        limitup.ExecCmd();
        while (!limitup.IsFinished())
        {
            yield return null;
        }

        NwCmdLeague2GameInfo league2 = NetworkManager.Instance.GetCmd<NwCmdLeague2GameInfo>();
        league2.ExecCmd();
        while (!league2.IsFinished())
        {
            yield return null;
        }
        ldbLeague2.after_league_id = ldbLeague2.my_league;

        if (ldbLeague2.before_league_id < ldbLeague2.after_league_id)
        {
            //昇級ステータスを変更
            ldbLeague2.up_down_status = 1;
            connectPopup.GetComponent<ui_popup_connecting>().onFinish = ShowRankUpEffect;
        }
        else
        {
            connectPopup.GetComponent<ui_popup_connecting>().onFinish = OnSequenceChangeFinish;
        }

        // ポップアップを閉じる
        connectPopup.GetComponent<SeqPopup>().Close();
    }


    void ShowRankUpEffect()
    {
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // The effect is placed at z -100 so it draws in front of the panel. Its onFinish goes back
        // into _checkEffect.
        GameObject effect = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueChangeEffect") as GameObject);
        effect.transform.localPosition = new Vector3(0, 0, -100);
        effect.GetComponent<LeagueChangeEffect>().onFinish = OnSequenceChangeFinish;
        effect.GetComponent<LeagueChangeEffect>().Action(ldbLeague2.before_league_id, true, true);       // 継続して報酬表示ありならここはtrueで。
    }

    /// <summary>
    /// Starts a league match against userId only after effects are done and no sequence change is
    /// running. An unmatched user ID does nothing.
    /// </summary>
    public void TouchBanner(int userId)
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        LdbLeague2.Adversary adversary = ldbLeague2.SearchAdversary(userId);
        if (adversary.user_id == userId)
        {
            // When current CP is below the opponent's cost, the lack-of-CP popup opens with this
            // object as its target, and no match is set up.
            if (ldbUser.GetCurrentCp() < adversary.cp)
            {
                GameObject dialog = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_CP", new Vector3(0, 0, -10), SequenceBase);
                dialog.GetComponent<YesNoButtonPopup>().target = gameObject;
                return;
            }
            GetComponent<LeagueTutorial>().Clear();
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            ldbGame.SetupLeagueGame(userId);
            // Rental selections are cleared to -1 so the match starts without a borrowed player.
            ldbUser.Rental_user_id = -1;
            ldbUser.Rental_player_mng_id = -1;
            ldbUser.Rental_player_mst_id = -1;
            seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
            SequenceBase.ChangeSequence("ui_pre_game_confirm");
        }

    }

    private void GoToGBShop()
    {
        GetComponent<LeagueTutorial>().Clear();
        SequenceBase.ChangeSequence("ui_shop_GB");
    }

    public void CreateLeagueBanner()
    {
        StartCoroutine("_createLeagueBanner");
    }
    /// <summary>
    /// Rebuilds the opponent list. Old rows are destroyed and one frame passes so they are gone
    /// before the grid repositions. Rows are added in order of game_status, then the scroll
    /// collider is fitted to the new height.
    /// </summary>
    IEnumerator _createLeagueBanner()
    {
        // 対戦相手情報作成
        if (leagueBannerParent.transform.childCount > 0)
        {
            for (int i = leagueBannerParent.transform.childCount - 1; i >= 0; --i)
            {
                GameObject.Destroy(leagueBannerParent.transform.GetChild(i).gameObject);
            }
            yield return null;
        }

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        List<LdbLeague2.Adversary> adversaryList = new List<LdbLeague2.Adversary>(ldbLeague2.adversary);
        // Orders the rows by ascending game_status. Rows with equal status have no guaranteed
        // relative order, since List.Sort is not stable.
        adversaryList.Sort((x, y) =>
        {
            return x.game_status - y.game_status;
        });

        for (int i = adversaryList.Count - 1; i >= 0; --i)
        {
            GameObject banner = NGUITools.AddChild(leagueBannerParent, leagueBannerPrefab);
            // Each row is named by its index in the sorted list; GetFirstLeagueBanner looks rows
            // up by this name.
            banner.name = i.ToString();

            LdbLeague2.Adversary adversaryData = adversaryList[i];
            banner.GetComponent<LeagueBanner>().Init(
               _userId: adversaryData.user_id,
               teamName: adversaryData.team_name,
               level: adversaryData.user_level,
               cp: adversaryData.cp,
               _offence: adversaryData.total_of,
               _defense: adversaryData.total_df,
               emblemId: adversaryData.emblem,
               playerId: adversaryData.keyman_player_id,
               is_clickable: adversaryData.game_status == 0,
               isBan: adversaryData.isBan,
               rankType: adversaryData.rankType,
               leagueId: adversaryData.leagueId,
               starCount: adversaryData.star_num
           );
        }
        leagueBannerParent.GetComponent<UIGrid>().Reposition();
        // Waits a frame after Reposition before measuring the bounds of the new layout.
        yield return null;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanelCollider.transform);
        // The collider spans the screen width and the list height, and its centre sits half the
        // height down so its top edge matches the list's top.
        scrollPanelCollider.center = new Vector3(0f, -bounds.size.y * 0.5f, 0f);
        scrollPanelCollider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0f);
    }

    public GameObject GetFirstLeagueBanner()
    {
        // Looks for the row named "2", which exists only when there are at least three opponents.
        // With exactly three, it is the first row the loop creates.
        Transform firstBanner = leagueBannerParent.transform.Find("2");
        if (firstBanner != null)
        {
            return firstBanner.gameObject;
        }
        return null;
    }

    void TouchRankingButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // Ranking data that has not been fetched yet is loaded first; the popup then opens from
        // the connecting popup's close callback.
        if (ldbLeague2.ranking_users == null)
        {
            // 通信していない場合は通信してからランキング表示
            StartCoroutine("_waitNetworkRanking");
        }
        else
        {
            OpenRankingPopup();
        }
    }

    IEnumerator _waitNetworkRanking()
    {
        GameObject connectPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), SequenceBase);

        NwCmdLeague2Ranking ranking = NetworkManager.Instance.GetCmd<NwCmdLeague2Ranking>();
        ranking.ExecCmd();
        while (!ranking.IsFinished())
        {
            yield return null;
        }

        // The callback is set before Close so the ranking popup opens only once the connecting
        // popup has finished closing.
        connectPopup.GetComponent<ui_popup_connecting>().onFinish = OpenRankingPopup;
        connectPopup.GetComponent<SeqPopup>().Close();
    }

    void OpenRankingPopup()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", new Vector3(0, 0, -10), SequenceBase);
        popup.GetComponent<ui_popup_league_ranking_reward>().Init(ui_popup_league_ranking_reward.Mode.LastPointReward, SequenceBase);
    }

    void TouchItemShopButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        GetComponent<LeagueTutorial>().Clear();
        SequenceBase.ChangeSequence("ui_item_shop", false, true);
    }

    void TouchMedalShopButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        GetComponent<LeagueTutorial>().Clear();
        SequenceBase.ChangeSequence("ui_medal_shop", false, true);
    }

    void TouchManagerProfileButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        GetComponent<LeagueTutorial>().Clear();
        seq_manager_profile.TargetUserId = -1;
        SequenceBase.ChangeSequence("ui_manager_profile", false, true);
    }

    void TouchRankingRewardButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // ランキングまたはポイント報酬ポップアップ
        // サーバーでランキング報酬のお知らせが登録されていれば、お知らせを開く。
        // なければ、ランキング報酬一覧を開く。

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        LdbInformation ldbInformation = LDBManager.Instance.GetTable<LdbInformation>();
        LdbInformation.Information info = ldbInformation.SearchInformation(ldbLeague2.ranking_reward_info_id);
        // An info_id of -1 from SearchInformation means no matching notice, so the point reward
        // list opens instead.
        if (info.info_id != -1)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0, 0, -10), SequenceBase);
            popup.GetComponent<ui_popup_information>().ChangeHeaderText("league_popup_text_midashi_rewards", 25);
            popup.GetComponent<ui_popup_information>().SetTitleSkipFlag(true);
            popup.GetComponent<ui_popup_information>().Init(info);
        }
        else
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", new Vector3(0, 0, -10), SequenceBase);
            popup.GetComponent<ui_popup_league_ranking_reward>().Init(ui_popup_league_ranking_reward.Mode.PointReward, SequenceBase);
        }
    }

    void TouchSpecialEffectBonusButton()
    {
        if (!finish_EffectCheck)
        {
            return;
        }

        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
     
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_specialeffect_information", new Vector3(0, 0, -10), SequenceBase);
        popup.GetComponent<ui_popup_specialeffect_information>().Init();
    }

    /// <summary>
    /// Shows the league number, capped at top_league, and lays out one weather entry for each
    /// weather in weather_order that has a non-zero value.
    /// </summary>
    private void SetTopInfoBar() 
    {
        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        int league = ldbLeague2.my_league;
        InfoBarLabel.text = "リーグ" + Mathf.Min(league, ldbLeague2.top_league);
        List<KeyValuePair<int, float>> list = new List<KeyValuePair<int, float>>(ldbLeague2.w_pairs); 

        int deltaCount = 0;
        float deltaX = 66.0f;
        LdbWeather.GameWindow gamewindow = LdbWeather.GameWindow.LEAGUE_TOP;
        // Walks weather_order from the end, and each matching entry sits 66 units left of the one
        // before. For example, three matches land at x offsets 0, -66 and -132, with the last
        // weather in weather_order at 0.
        for (int i = LdbWeather.weather_order.Length - 1; i >= 0; --i)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].Key == LdbWeather.weather_order[i])
                {
                    if (list[j].Value != 0)
                    {
                        GameObject weatherInfo = NGUITools.AddChild(weatherProbInfoParent, weatherProbInfoPrefab);
                        WeatherProbInfo weatherInfoSc = weatherInfo.GetComponent<WeatherProbInfo>();

                        weatherInfoSc.Init(list[j].Key, list[j].Value, gamewindow);

                        var position = weatherInfo.transform.localPosition;
                        
                        position.x = position.x - (deltaX * deltaCount);
                        position.z = -2.0f;
                        weatherInfo.transform.localPosition = position;
                        deltaCount++;
                    }
                }
            }
        }
    }

}
