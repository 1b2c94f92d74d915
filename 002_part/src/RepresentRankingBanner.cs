/*
 * Fills one ranking row for a team in a represent event: rank badge, team name, record lines,
 * emblem, a keyman player icon and an optional detail button. The public Init overloads take a
 * team's figures either from the login user's own represent data and current deck or from an
 * adversary record. They store the user, event and phase ids and hand everything to the private
 * Init, which builds the widgets. The stored ids and the isCurrentMe and isTop10 flags are read
 * again when the keyman icon is tapped, to find the player data for the detail popup.
 * ShowCurrentBonus and ShowOffenseDefense extend the banner after Init and refit its background.
 */
using System;
using UnityEngine;

public class RepresentRankingBanner : MonoBehaviour {

    public UISprite background;
    public RankBadge rankBadge;
    public UILabel teamNameLabel;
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

    /// <summary>
    /// Row pitch used by RepresentRankingContents, which places row i at y = -BANNER_HEIGHT * i.
    /// </summary>
    public const float BANNER_HEIGHT = 176.0f;
    /// <summary>
    /// Assigned only when go_detail_button exists; TouchDetailButton passes userId to it.
    /// </summary>
    private Action<int> onTapDetailButton;

    // Button Object
    public GameObject go_detail_button;

    private int userId;
    private int eventId;
    private int phaseId;

    /// <summary>
    /// True only when the first Init overload found the login user in the event's current phase;
    /// TouchPlayerIcon then looks the keyman up in the own current deck.
    /// </summary>
    private bool isCurrentMe;
    /// <summary>
    /// Set only by the adversary overload. It is passed to the rank badge, and it decides whether
    /// TouchPlayerIcon searches top10_data or calls SearchAdversary.
    /// </summary>
    private bool isTop10;

    /// <summary>
    /// Builds the banner for a user id. With showRankBadge false, the badge is hidden and its
    /// reference dropped before the private Init, so that Init skips badge setup and the own-team
    /// background. isRankCounting sends rank -1 in place of the stored order.
    /// </summary>
    public void Init(int _userId, int _eventId, int _phaseId, bool isRankCounting, bool showRankBadge = true, Action<int> onTapDetailButton = null)
    {
        userId = _userId;
        eventId = _eventId;
        phaseId = _phaseId;

        if (!showRankBadge)
        {
            DismissRankBadge();
        }

        LdbLogin loginData = LDBManager.Instance.GetTable<LdbLogin>();
        LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();

        // The own row is read from the login user's represent data only while the event's current
        // phase is shown. In any other phase the own user goes through SearchAdversary like every
        // other user.
        if (_phaseId == represent.GetPhaseId(eventId) && userId == loginData.User_id)
        {
            isCurrentMe = true;
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

            LdbMyPlayer myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();


            // The keyman id comes from the current deck: its keyman management id is mapped
            // through the owned players to the master player_id.
            Init(isRankCounting ? -1 : represent.represent_datas[eventId].order, eventId, phaseId,
                ldbUser.Team_name,
                represent.represent_datas[eventId].win_count,
                represent.represent_datas[eventId].lose_count,
                represent.represent_datas[eventId].draw_count,
                represent.represent_datas[eventId].win_point,
                represent.represent_datas[eventId].goal_difference,
                represent.represent_datas[eventId].total_goal_count,
                represent.represent_datas[eventId].winning_percentage,
                ldbUser.Emblem,
                myplayer.GetPlayerMasterByMngId(deck.GetCurDeck().keyman_player_mng_id).player_id,
                false,
                ldbUser.Star,
                onTapDetailButton
            );
        }
        else
        {
            LdbRepresent.RepresentAdversary target = represent.SearchAdversary(eventId, userId, phaseId);
            // If the search does not return a record for this user, the banner is left unfilled.
            if (target.user_id == userId)
            {
                Init(isRankCounting ? -1 : target.order,
                    eventId,
                    phaseId,
                    target.team_name,
                    target.win_count,
                    target.lose_count,
                    target.draw_count,
                    target.win_point,
                    target.goal_difference,
                    target.total_goal_count,
                    target.winning_percentage,
                    target.emblem,
                    target.keyman_player_id,
                    target.isBan,
                    target.star_num,
                    onTapDetailButton
                );
            }
        }
    }

    /// <summary>
    /// Used when a ready adversary record exists; isTop10 is stored here so that a later icon tap
    /// searches top10_data for this user.
    /// </summary>
    public void Init(LdbRepresent.RepresentAdversary adv, int _eventId, int _phaseId,bool _isTop10, Action<int> onTapDetailButton = null)
    {
        userId = adv.user_id;
        eventId = _eventId;
        phaseId = _phaseId;
        isTop10 = _isTop10;

        Init(adv.order, eventId, phaseId, adv.team_name, adv.win_count, adv.lose_count, adv.draw_count, adv.win_point, adv.goal_difference, adv.total_goal_count, adv.winning_percentage, adv.emblem, adv.keyman_player_id, adv.isBan, adv.star_num, onTapDetailButton);
    }

    private void Init(
          int rank
        , int eventId
        , int phaseId
        , string teamName
        , int winCount
        , int loseCount
        , int drawCount
        , int winPoint
        , int goalDefferece
        , int totalGoalCount
        , int winPercentage
        , int emblemId
        , int keymanPlayerId
        , bool isBan
        , int starCount
        , Action<int> onTapDetailButton = null
    )
    {
        // Own team is judged by the stored userId against the login id, whatever the phase, so own
        // rows in past phases are marked as well.
        Boolean is_my_team = (this.userId == LDBManager.Instance.GetTable<LdbLogin>().User_id);

        // ボタンのセット
        if (null != go_detail_button)
        {
            this.onTapDetailButton = onTapDetailButton;

            // The own row never shows its detail button, and neither does a row created without a
            // callback.
            if (null == onTapDetailButton || is_my_team)
            {
                this.go_detail_button.SetActive(false);
            }
            else
            {
                this.go_detail_button.SetActive(true);
            }
        }

        // ランクバッジ
        if (rankBadge != null)
        {
            //順位セット
            LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
            // The border rank is taken from the phase being shown, at phases[phaseId] of this
            // event.
            rankBadge.Init(rank, is_my_team, represent.represent_datas[eventId].phases[phaseId].border_rank,  this.isTop10);

            // 背景
            if (is_my_team) { this.background.spriteName = "common_banner_base_gr"; }
        }

        teamNameLabel.text = teamName;
        isBan = false;
        if (isBan)
        {
            // BAN
            banIcon.SetActive(true);
            teamNameLabel.gameObject.transform.localPosition += new Vector3(30, 0, 0);
        }
        else if (0 < starCount)
        {
            // 星
            string sprName = UI_get_comm_datas.GetStarIconSprName(starCount, true);

            // The team name moves 30 units right only when a star sprite name was found, to clear
            // the icon.
            if (!string.IsNullOrEmpty(sprName))
            {
                UISprite sprite = starIcon.GetComponent<UISprite>();
                sprite.spriteName = sprName;
                sprite.MakePixelPerfect();
                starIcon.SetActive(true);
                teamNameLabel.gameObject.transform.localPosition += new Vector3(30, 0, 0);
            }
        }
        //勝利、引き分け
        upperLabel.text = winCount + "勝" + loseCount + "敗";
        // Draws are appended only when there are any: 5 wins, 2 losses and 0 draws give 5勝2敗; with
        // 1 draw the text becomes 5勝2敗1引き分け.
        if (drawCount > 0)
        {
            upperLabel.text += drawCount + "引き分け";

        }
        middleLabel.text = "勝ち点" + winPoint + " / 得失点" + goalDefferece;
        lowerLabel.text = "総得点" + totalGoalCount + " / 勝率" + winPercentage + "%";
        

        UI_PDP_Utils.SetUILabelWidth(lowerLabel, 220.0f);

        // 選手アイコン
        LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);

        // Each Init call adds another icon under playerIconParent, so calling Init twice on one
        // banner leaves two icons.
        GameObject playerIcon = NGUITools.AddChild(playerIconParent, playerIconPrefab);
        playerIcon.GetComponent<PlayerIconBase>().Init(keymanPlayerId, false, false, 0.0f, true, false, false, false, -1, -1, true);
        PLayerIconColliderSimple iconCollider = playerIcon.AddComponent<PLayerIconColliderSimple>();
        // The collider gets this banner object and a method name as a string; that string has to
        // match TouchPlayerIcon below.
        iconCollider.Init(keymanPlayerId, gameObject, true, "TouchPlayerIcon", true);
        playerIcon.AddComponent<UIDragPanelContents>();
    }

    //KeymanSkill を Invokeするためにわざわざラップ
    private void TouchPlayerIcon(long playerMasterId)
    {
        //ポップアップの表示は派手タップ以外では出来ない仕様になってしまっているので
        //SeqPopupとして出している。その都合でPopupさせるためのソースがややこしい。（これは他のところも同じ。）
        GameObject popup = null;
        // Inside an open popup that is not closing, the detail popup opens 5 units in front of it,
        // and that z is passed on as parentZ: a parent at z -10 gives -15. Otherwise it opens from
        // the enclosing sequence at z -10. It does not open at all while a sequence change is
        // underway or when no host is found.
        float parentZ = -10.0f;
        SeqPopup popupCheck = NGUITools.FindInParents<SeqPopup>(gameObject);
        if (popupCheck != null && !popupCheck.IsClosing)
        {
            popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0.0f, 0.0f, popupCheck.transform.localPosition.z - 5.0f), popupCheck);
            parentZ = popupCheck.transform.localPosition.z - 5.0f;
        }
        else
        {
            SeqBase parentSeq = NGUITools.FindInParents<SeqBase>(gameObject);
            if (parentSeq != null && !SequenceManager.Instance.IsChanging())
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10.0f), parentSeq);
            }
        }

        if (popup != null)
        {
            LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();

            // 自分のチーム
            if (isCurrentMe)
            {
                LdbMyPlayer myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

                LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
                LdbDeck.Deck curDeck = deck.GetCurDeck();
                // Own team: scans the current deck for the member whose master player_id equals
                // the tapped id, and opens the popup with that member's management id in MY mode.
                foreach (long pmn_id in curDeck.player_mng_id)
                {
                    PlayerMasterAsset master = myplayer.GetPlayerMasterByMngId(pmn_id);

                    if (master.player_id == playerMasterId)
                    {
                        popup.GetComponent<seq_player_detail_popup>().Init(pmn_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, parentZ);
                        break;
                    }
                }
            }

            // 他のチーム
            else
            {
                // top10
                if (isTop10)
                {
                    // Top-10 rows look the user up in the event's top10_data rather than through
                    // the phase-based search.
                    foreach (LdbRepresent.RepresentAdversary adv in represent.represent_datas[this.eventId].top10_data)
                    {
                        if (adv.user_id == userId)
                        {
                            seq_player_detail_popup.PARAM parameter = new seq_player_detail_popup.PARAM();
                            parameter.master_id = adv.keyman_player_id;
                            parameter.level = adv.keyman_level;
                            parameter.skill_id_1 = adv.keyman_skill_1_id;
                            parameter.skill_id_2 = adv.keyman_skill_2_id;
                            parameter.skill_id_3 = adv.keyman_skill_3_id;
                            parameter.skill_id_4 = adv.keyman_skill_4_id;
                            parameter.skill_lv_1 = adv.keyman_skill_1_level;
                            parameter.skill_lv_2 = adv.keyman_skill_2_level;
                            parameter.skill_lv_3 = adv.keyman_skill_3_level;
                            parameter.skill_lv_4 = adv.keyman_skill_4_level;
                            parameter.param_current = adv.keyman_current;
                            parameter.param_bonus = adv.keyman_bonus;
                            parameter.skill_coach = -1;
                            parameter.team_color = new LdbMyPlayer.TeamColor[] { };
                            // costup is zeroed on both parameter sets before the popup reads them.
                            parameter.param_current.costup = 0;
                            parameter.param_bonus.costup = 0;
                            parameter.param_study_bonus = adv.studied_param;
                            popup.GetComponent<seq_player_detail_popup>().Init(
                                parameter,
                                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                                parentZ,
                                null,
                                string.Empty,
                                false,
                                -1,
                                -1,
                                -1,
                                -1,
                                false
                            );
                            // Stops at the first record for this user.
                            break;
                        }
                    }
                }
                //top10以外
                else
                {
                    // Other rows repeat the search Init made, using the stored event and phase
                    // ids.
                    LdbRepresent.RepresentAdversary targetAdv = represent.SearchAdversary(this.eventId, userId, this.phaseId);
                    if (targetAdv.user_id == userId)
                    {
                        seq_player_detail_popup.PARAM parameter = new seq_player_detail_popup.PARAM();
                        parameter.master_id = targetAdv.keyman_player_id;
                        parameter.level = targetAdv.keyman_level;
                        parameter.skill_id_1 = targetAdv.keyman_skill_1_id;
                        parameter.skill_id_2 = targetAdv.keyman_skill_2_id;
                        parameter.skill_id_3 = targetAdv.keyman_skill_3_id;
                        parameter.skill_id_4 = targetAdv.keyman_skill_4_id;
                        parameter.skill_lv_1 = targetAdv.keyman_skill_1_level;
                        parameter.skill_lv_2 = targetAdv.keyman_skill_2_level;
                        parameter.skill_lv_3 = targetAdv.keyman_skill_3_level;
                        parameter.skill_lv_4 = targetAdv.keyman_skill_4_level;
                        parameter.param_current = targetAdv.keyman_current;
                        parameter.param_bonus = targetAdv.keyman_bonus;
                        parameter.skill_coach = -1;
                        parameter.team_color = new LdbMyPlayer.TeamColor[] { };
                        parameter.param_current.costup = 0;
                        parameter.param_bonus.costup = 0;
                        parameter.param_study_bonus = targetAdv.studied_param;
                        popup.GetComponent<seq_player_detail_popup>().Init(
                            parameter,
                            UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                            parentZ,
                            null,
                            string.Empty,
                            false,
                            -1,
                            -1,
                            -1,
                            -1,
                            false
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stretches the background's y scale to the measured bounds of everything under the banner
    /// plus 20, so bounds 156 high give a scale of 176. It has to run after extra parts are shown
    /// so that they are counted.
    /// </summary>
    public void SizeToFit()
    {
        Vector3 scale = background.transform.localScale;
        scale.y = NGUIMath.CalculateRelativeWidgetBounds(transform).size.y + 20.0f;
        background.transform.localScale = scale;
    }

    public void ShowCurrentBonus()
    {
        LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
        LdbRepresent.RepresentReward reward = represent.GetCurrentReward(eventId);
        // The bonus appears only when the current reward has both a positive high order and a
        // positive low order.
        if(reward.order_high > 0 && reward.order_low > 0)
        {
            currentBonus.gameObject.SetActive(true);
            currentBonus.Init(reward);
            SizeToFit();
        }
    }

    public void ShowOffenseDefense(int of, int df)
    {
        ofdf.SetActive(true);
        offenseLabel.text = of.ToString();
        defenseLabel.text = df.ToString();

        Vector3 pos = currentBonus.transform.localPosition;
        // The bonus block moves to y -270 before the refit, so the background is measured with it
        // in its new place.
        pos.y = -270;
        currentBonus.transform.localPosition = pos;
        SizeToFit();
    }

    public void ShowChampion(bool flg)
    {
        this.champion.SetActive(flg);
    }

    /// <summary>
    /// Hides the badge and nulls the reference, which makes a later private Init skip badge and
    /// background setup. The team name moves to x -265, and the ban and star icons take that x
    /// together with the ban icon's y and z 0.
    /// </summary>
    private void DismissRankBadge()
    {
        if (rankBadge != null)
        {
            rankBadge.gameObject.SetActive(false);
            rankBadge = null;

            Vector3 pos = teamNameLabel.transform.localPosition;
            pos.x = -265;
            teamNameLabel.transform.localPosition = pos;

            pos.y = banIcon.transform.localPosition.y;
            pos.z = 0;
            banIcon.transform.localPosition = pos;
            starIcon.transform.localPosition = pos;
        }
    }

    // 詳細ボタンタップ
    private void TouchDetailButton()
    {
        // No callback is stored when go_detail_button is absent, so a tap then does nothing.
        if ( null != this.onTapDetailButton )
        {
            this.onTapDetailButton( userId );
        }
    }
    // 詳細ボタンタップ(END)

}
