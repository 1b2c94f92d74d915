/*
 * Renders one ranking banner for a competition participant and handles taps on it. Init fills the
 * labels, rank badge, emblem, keyman player icon and star icon from its arguments and LDB tables.
 * It also stores userId, the keyman management id and the callbacks that the tap handlers read
 * later. Tapping the banner either runs the supplied callback or requests the team profile, shows
 * a connecting popup, and opens the profile popup once that popup finishes. Tapping the player
 * icon fetches a player profile in a coroutine and opens a detail popup; the detail button
 * forwards userId to its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompetitionRankingBanner : MonoBehaviour
{
    #region 定義

    public UISprite background;

    public RankBadge rankBadge;

    public UILabel teamNameLabel;

    public UILabel topLabel;

    public UILabel upperLabel;

    public UILabel middleLabel;

    public UILabel lowerLabel;

    public GameObject emblem;

    public GameObject playerIconPrefab;

    public GameObject playerIconParent;

    public BonusInfoManager currentBonus;

    public GameObject ofdf;

    public UILabel offenseLabel;

    public UILabel defenseLabel;

    public GameObject champion;

    public GameObject banIcon;

    public GameObject starIcon;

    public GameObject numberParent;

    public UISprite rankBase;

    #endregion 定義

    ///////////////////////////////////////////////////////
    // 定数

    /// <summary>
    /// バナーの高さ
    /// </summary>
    public const float BANNER_HEIGHT = 176f;

    ///////////////////////////////////////////////////////
    // プライベート変数

    private int userId;

    private int phaseId;

    private bool isCurrentMe;

    /// <summary>
    /// When set, a banner tap calls this instead of running the team profile flow in OnClick.
    /// </summary>
    private System.Action onTapBanner;

    private System.Action onOpenPopUp;

    /// <summary>
    /// Installed as the team profile popup's onTouchButton when that popup opens.
    /// </summary>
    private OneButtonPopup.OnTouchButton onClosePopUp;

    /// <summary>
    /// Receives userId when the detail button is tapped; when null, the button stays hidden.
    /// </summary>
    private System.Action<int> onTapDetailButton;
    
    public GameObject go_detail_button;

    //　ユーザープロフィラル画面に送るプレイヤーのマネジメントID
    private long playerMngId = 0;

    public DisplayNumber rankNumber;

    public UISprite rank;

    /// <summary>
    /// Holds the connecting popup opened by OnClick until OnGetTeamProfileFinished closes it and
    /// clears the reference.
    /// </summary>
    private GameObject connectingPopup;

    public UISprite sp_join_team_name_base;

    /// <summary>
    /// Z used for popups opened from a SeqBase; popups opened over another popup use that popup's z
    /// minus 15 instead.
    /// </summary>
    public const float OPEN_POPUP_Z = -15f;
    
    public void Init(int userId, string userName, int teamId, int point, int winNum, int keymanMstId, long keymanMngId, int emblemId, int order, bool isBan, int starCount, bool cahngeMyBase = true, System.Action _onTapBanner = null
                     , int level = -1, int paramBonus = -1
                     , System.Action onOpenPopUp = null
                     , OneButtonPopup.OnTouchButton onClosePopUp = null
                     , System.Action<int> onTapDetailButton = null)
    {
        LdbCompetition ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();

        topLabel.text = ldbCompetition.GetTeamData(teamId).name;
        upperLabel.text = userName;
        middleLabel.text = "獲得ポイント  :" + point + "pt";
        // Win counts are clamped at 999 for display, so 1200 wins shows as 999.
        lowerLabel.text = "勝利数           :" + ((999 >= winNum) ? winNum : 999) + "勝";

        onTapBanner = _onTapBanner;
        this.onOpenPopUp = onOpenPopUp;
        this.onClosePopUp = onClosePopUp;
        

        LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();

       
        this.onTapDetailButton = onTapDetailButton;

        //自分には常に表示しない。デグレた時に分かりやすいようにわざと分岐してます。
        if ( null == onTapDetailButton || login.User_id == userId ) 
        {
            // The button is also hidden whenever no onTapDetailButton was passed, since
            // TouchDetailButton would have nothing to call.
            go_detail_button.SetActive(false);
        }else{
            go_detail_button.SetActive(true);    
        }
        
        // A negative order hides every rank visual and 1 uses the champion marker; any other
        // value, including 0, goes to the numbered branch.
        if (0 > order)
        {
            //　順位ではなくゲームメンバーを表示しているとき
            champion.SetActive(false);
            rank.gameObject.SetActive(false);
            rankBase.gameObject.SetActive(false);
        }
        else if (1 == order)
        {
            //　優勝
            champion.SetActive(true);
            rank.gameObject.SetActive(false);
            rankBase.spriteName = "rank_base_1";
        }
        else
        {
            // DisplayNumber is driven through SendMessage by method name, with Init sent before
            // the number is set.
            rankNumber.SendMessage("Init");
            rankNumber.SendMessage("SetNumber", order);

            // After the digits are built, their parent is shifted left by the digits' bounds
            // center so the number stays centered whatever its length; a center at x=12 moves the
            // parent 12 units left.
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(numberParent.transform);
            Vector3 pos = numberParent.transform.localPosition;
            pos.x = pos.x - bounds.center.x;
            numberParent.transform.localPosition = pos;

            // Orders 2 and 3 get their own base sprites; 4 and beyond, and 0, share the fourth.
            switch (order)
            {
                case 2:
                    rankBase.spriteName = "rank_base_2";
                    break;
                case 3:
                    rankBase.spriteName = "rank_base_3";
                    break;
                default:
                    rankBase.spriteName = "rank_base_4";
                    break;
            }
        }

        // With cahngeMyBase true, only the logged-in user's own banner switches to the
        // common_banner_base_gr sprite; other banners keep the prefab background.
        if (true == cahngeMyBase)
        {
            if ( userId == LDBManager.Instance.GetTable<LdbLogin>().User_id )
            {
                background.spriteName = "common_banner_base_gr";
            }
        }

        //　エンブレム
        LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);

        //　キーマン画像
        GameObject player = NGUITools.AddChild(playerIconParent, playerIconPrefab);
        // Each Init call adds a new keyman icon child under playerIconParent.
        player.GetComponent<PlayerIconBase>().Init(keymanMstId, false, false, 0, true, false, false, false,level , paramBonus , true );
        // Both ids are kept for the tap handlers: OnClick and TouchDetailButton use userId, while
        // ShowPlayerDetail and the team profile popup use playerMngId.
        this.userId = userId;
        this.playerMngId = keymanMngId;
        PLayerIconColliderSimple playerIconCollider = player.AddComponent<PLayerIconColliderSimple>();
        // The collider is given keymanMngId, this banner's GameObject and the handler name
        // TouchPlayerIcon, which takes a long id.
        playerIconCollider.Init(keymanMngId,gameObject,true,"TouchPlayerIcon",true);
        // UIDragPanelContents lets a drag that starts on the icon scroll the enclosing NGUI panel.
        player.AddComponent<UIDragPanelContents>();

        isBan = false; // 常にバンチェック非表示
        // rangeW is the width budget for upperLabel, 320 units; each 45-unit shift of the label,
        // made to leave room for an icon, takes 45 from it.
        int rangeW = 320;

        if (true == isBan)
        {
            banIcon.SetActive(true);

            // 移動
            upperLabel.gameObject.transform.localPosition += new Vector3(45, 0, 0);
            rangeW -= 45;
        }
        else if (0 < starCount)
        {
            // The star sprite is shown only when a positive starCount maps to a non-empty sprite
            // name; otherwise the label keeps its position and its full budget.
            string str_star_count_and_rank = UI_get_comm_datas.GetStarIconSprName( starCount, true );
            if( false == string.IsNullOrEmpty( str_star_count_and_rank ) )
            {
                // スターアイコン
                UISprite spr = starIcon.GetComponent<UISprite>();
                spr.spriteName = str_star_count_and_rank;
                spr.MakePixelPerfect();
                starIcon.SetActive(true);

                // 移動
                upperLabel.gameObject.transform.localPosition += new Vector3(45, 0, 0);
                rangeW -= 45;
            }
        }

        Vector3 label_scl = upperLabel.transform.localScale;
        // If the label's drawn width (x scale times relativeSize.x) exceeds rangeW, only the x
        // scale shrinks to fit. For example, scale 20 and relative width 20 give 400; with rangeW
        // 275 the scale becomes 20 * 275 / 400 = 13.75. Shorter names keep their scale.
        if (rangeW < label_scl.x * upperLabel.relativeSize.x)
        {
            float s = rangeW / (label_scl.x * upperLabel.relativeSize.x);
            label_scl.x = label_scl.x * s;

            upperLabel.transform.localScale = label_scl;
        }


        //チーム枠の基本色の変更（枠の数字の色変更で表現されている）
        LdbCompetition.TEAM_DATA team_data = ldbCompetition.GetTeamData(teamId);
        Color frame_col = team_data.glaph_color;
        sp_join_team_name_base.color = frame_col;
    }

    /// <summary>
    /// Receives the tapped icon's management id and starts ShowPlayerDetail as a coroutine so the
    /// profile request can be awaited.
    /// </summary>
    private void TouchPlayerIcon(long playerMngId)
    {
        StartCoroutine(ShowPlayerDetail(playerMngId));
    }

    /// <summary>
    /// Requests a player profile, waits one frame at a time until the finish callback sets the
    /// flag, then opens the player detail popup over the nearest usable parent popup or sequence.
    /// </summary>
    IEnumerator ShowPlayerDetail(long playerMasterId)
    {
        var lp = LDBManager.Instance.GetTable<LdbProfile>();
        bool finished = false;

        // The finish handler is assigned with =, replacing any earlier handler on the shared
        // LdbProfile table; the local flag is captured by the lambda.
        lp.actionGetPlayerProfileFinish = () =>
        {
            finished = true;
        };

        lp.GetPlayerProfile(userId, playerMngId);

        while (!finished)
        {
            yield return null;
        }

        LdbGame.GamePlayer profile = lp.player_profile;

        GameObject popup = null;
        float z = OPEN_POPUP_Z;

        var seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);

        // Inside an open popup that is not closing, the detail popup opens from it at that popup's
        // z minus 15, and z follows it. Otherwise it opens from the parent SeqBase at
        // OPEN_POPUP_Z, but only while no sequence change is running. If neither holds, popup
        // stays null and nothing is shown.
        if (seqPopup != null && !seqPopup.IsClosing)
        {
            popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, seqPopup.transform.localPosition.z - 15), seqPopup);
            z = seqPopup.transform.localPosition.z - 15;
        }
        else
        {
            var seqBase = NGUITools.FindInParents<SeqBase>(gameObject);

            if (seqBase != null && !SequenceManager.Instance.IsChanging())
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, OPEN_POPUP_Z), seqBase);
            }
        }

        if (popup != null)
        {
            if (isCurrentMe)
            {
                //　ポップアップの初期化
                var ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
                var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
                var curDeck = ldbDeck.GetCurDeck();

                foreach (var pmid in curDeck.player_mng_id)
                {
                    if (ldbMyPlayer.GetPlayerMasterByMngId(pmid).player_id == playerMasterId)
                    {
                        popup.GetComponent<seq_player_detail_popup>().Init(pmid, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, z, null, string.Empty, false);
                        break;
                    }
                }
            }
            else
            {
                // For another user's player, the popup gets a PARAM built from the fetched
                // profile: coach skill -1, no team colors, and costup zeroed in both the current
                // and bonus parameters.
                seq_player_detail_popup.PARAM param = default(seq_player_detail_popup.PARAM);

                //　ポップアップの初期化
                param.master_id = profile.player_id;
                param.level = profile.level;
                param.skill_id_1 = profile.skill_id_1;
                param.skill_id_2 = profile.skill_id_2;
                param.skill_id_3 = profile.skill_id_3;
                param.skill_id_4 = profile.skill_id_4;
                param.skill_lv_1 = profile.skill_level_1;
                param.skill_lv_2 = profile.skill_level_2;
                param.skill_lv_3 = profile.skill_level_3;
                param.skill_lv_4 = profile.skill_level_4;
                param.param_current = profile.current;
                param.param_bonus = profile.bonus;
                param.skill_coach = -1;
                param.team_color = new LdbMyPlayer.TeamColor[0];
                param.param_current.costup = 0;
                param.param_bonus.costup = 0;
                param.param_study_bonus = profile.studied_param;

                popup.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, z, null, string.Empty, false, -1, -1, -1, -1, false);
            }
        }
    }

    private void OnClick()
    {
        //まだ開いていない表示だと不便なので先適用しておく
        if ( null != onOpenPopUp )
        {
            onOpenPopUp();
        }

        //クリックしたときのSEを鳴らす
        SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
        
        // A supplied onTapBanner replaces the default behaviour entirely; only without it does the
        // banner request userId's team profile and show a connecting popup.
        if ( null != onTapBanner )
        {
            onTapBanner();
        }
        else
        {
            //　クリックしたユーザーの情報を取得して詳細情報を取得
            LdbProfile ldbProfile = LDBManager.Instance.GetTable<LdbProfile>();
            // The finish handler is set before the request is sent, so a reply arriving at once
            // still reaches OnGetTeamProfileFinished.
            ldbProfile.onGetTeamProfileFinish = OnGetTeamProfileFinished;
            ldbProfile.GetTeamProfile(userId);

            //　通信ポップアップの出現
            var seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);

            // The connecting popup follows the same placement rule as the detail popup. If no
            // popup can be opened, connectingPopup is not assigned and the team profile popup
            // never opens, because OnFinishTeamProfileConnectingPopup is reached only through that
            // popup's onFinish.
            if (seqPopup != null && !seqPopup.IsClosing)
            {
                connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, seqPopup.transform.localPosition.z - 15), seqPopup);
            }
            else
            {
                var seqBase = NGUITools.FindInParents<SeqBase>(gameObject);

                if (seqBase != null && !SequenceManager.Instance.IsChanging())
                {
                    connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, OPEN_POPUP_Z), seqBase);
                }
            }
        }
    }


    /// <summary>
    /// Forwards this banner's userId to onTapDetailButton; does nothing when no callback was given.
    /// </summary>
    private void TouchDetailButton()
    {
        if ( null != onTapDetailButton )
        {
            onTapDetailButton(userId);        
        }    
    }

    //　ポップアップ用のデータを取得したら
    void OnGetTeamProfileFinished()
    {
        // Hooks OnFinishTeamProfileConnectingPopup to the connecting popup's onFinish before
        // closing it, so the profile popup is opened from that callback rather than here; the
        // reference is then dropped.
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<ui_popup_connecting>().onFinish = OnFinishTeamProfileConnectingPopup;
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }

    //　通信のポップアップが閉じたら
    void OnFinishTeamProfileConnectingPopup()
    {
        // Opens the team profile popup with the same placement rule used for the other popups;
        // when neither placement is possible, nothing happens.
        var seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);
        GameObject team_profile_popup = null;

        if (seqPopup != null && !seqPopup.IsClosing)
        {
            team_profile_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_friend_profile", new Vector3(0, 0, seqPopup.transform.localPosition.z - 15), seqPopup);
        }
        else
        {
            var seqBase = NGUITools.FindInParents<SeqBase>(gameObject);

            if (seqBase != null && !SequenceManager.Instance.IsChanging())
            {
                team_profile_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_profile", new Vector3(0, 0, OPEN_POPUP_Z), seqBase);
            }
            else
            {
                //どうにもできないときはなにもしない
            }
        }

        if (null != team_profile_popup)
        {
            // onClosePopUp is installed only when given; otherwise the popup keeps its own button
            // handler.
            if ( null != onClosePopUp )
            {
                team_profile_popup.GetComponent<ui_popup_team_profile>().onTouchButton = onClosePopUp;
            }

            // The popup is initialised as Type.Other with the stored keyman management id.
            team_profile_popup.GetComponent<ui_popup_team_profile>().Init(ui_popup_team_profile.Type.Other,0, playerMngId, true);
        }
    }
}
