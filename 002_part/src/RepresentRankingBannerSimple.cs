/*
 * Lighter ranking row that is filled only from an adversary record and from values the caller
 * supplies: border rank, top-10 flag, whether the row is the target user, and whether to show a
 * champion mark. It reads nothing from the data tables to set up the badge. It keeps the record
 * itself, so a tap on the keyman icon builds the player detail popup from it without any search.
 */
using UnityEngine;

public class RepresentRankingBannerSimple : MonoBehaviour {

    public UISprite background;
    public RankBadge rankBadge;
    public UILabel teamNameLabel;
    public UILabel upperLabel;
    public UILabel middleLabel;
    public UILabel lowerLabel;
    public GameObject emblem;
    public GameObject playerIconPrefab;
    public GameObject playerIconParent;

    public GameObject ofdf;
    public UILabel offenseLabel;
    public UILabel defenseLabel;
    public GameObject champion;
    public GameObject banIcon;
    public GameObject starIcon;

    public const float BANNER_HEIGHT = 176.0f;

    /// <summary>
    /// Kept from Init; TouchPlayerIcon builds the popup parameters from it, whatever id the tap
    /// reports.
    /// </summary>
    private LdbRepresent.RepresentAdversary adversary;
    private int phaseId;

    /// <summary>
    /// The caller sets the highlight through _isTargetUser rather than by login id, so any row can
    /// be marked.
    /// </summary>
    public void Init(LdbRepresent.RepresentAdversary adv, int _border_rank, bool _isTop10, bool _isTargetUser, bool _showChampion){
        adversary = adv;
        Init(adv.order, adv.team_name, adv.win_count, adv.lose_count, adv.draw_count, adv.win_point, adv.goal_difference, adv.total_goal_count, adv.winning_percentage, adv.emblem, adv.keyman_player_id,adv.isBan,adv.star_num,_border_rank,_isTop10, _isTargetUser,_showChampion);
    }

    private void Init(
          int rank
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
        , int border_rank
        , bool isTop10
        , bool isTargetUser
        , bool show_champion
    )
    {
        // ランクバッジ
        if (rankBadge != null)
        {
            // The badge and the green background are both set only when rankBadge is assigned.
            rankBadge.Init(rank, isTargetUser, border_rank, isTop10);

            // 背景
            if (isTargetUser) { this.background.spriteName = "common_banner_base_gr"; }
        }

        //優勝バッジ
        if(show_champion == true && rank == 1)
        {
            // The champion mark shows only for rank 1 and only when requested; rank 2 with
            // _showChampion true shows nothing.
            this.ShowChampion(true);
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

            // The name shifts 30 units right only when a star sprite name was found.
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
        // With 3 wins, 4 losses and 2 draws the line reads 3勝4敗2引き分け; with no draws the draw part
        // is left off.
        if(drawCount > 0)
        {
            upperLabel.text += drawCount + "引き分け";

        }
        middleLabel.text = "勝ち点"+winPoint+" / 得失点"+goalDefferece;
        lowerLabel.text = "総得点" + totalGoalCount + " / 勝率" + winPercentage + "%";

        // 選手アイコン

        LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);

        // Each Init adds another keyman icon; its collider is told to call TouchPlayerIcon on this
        // banner by name.
        GameObject playerIcon = NGUITools.AddChild(playerIconParent, playerIconPrefab);
        playerIcon.GetComponent<PlayerIconBase>().Init(keymanPlayerId, false, false, 0.0f, true, false, false, false, -1, -1, true);

        PLayerIconColliderSimple iconCollider = playerIcon.AddComponent<PLayerIconColliderSimple>();
        iconCollider.Init(keymanPlayerId, gameObject, true, "TouchPlayerIcon", true);

        playerIcon.AddComponent<UIDragPanelContents>();
    }

    //KeymanSkill を Invokeするためにわざわざラップ
    private void TouchPlayerIcon(long playerMasterId)
    {
        //ポップアップの表示は派手タップ以外では出来ない仕様になってしまっているので
        //SeqPopupとして出している。その都合でPopupさせるためのソースがややこしい。（これは他のところも同じ。）
        GameObject popup = null;
        // Chooses the popup host the same way as the full banner: 5 units in front of an open
        // popup, otherwise z -10 from the enclosing sequence, and nothing during a sequence
        // change.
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
            // Parameters come straight from the stored record, with costup zeroed, no coach skill
            // (-1) and an empty team colour list.
            seq_player_detail_popup.PARAM parameter = new seq_player_detail_popup.PARAM();
            parameter.master_id = adversary.keyman_player_id;
                parameter.level = adversary.keyman_level;
                parameter.skill_id_1 = adversary.keyman_skill_1_id;
                parameter.skill_id_2 = adversary.keyman_skill_2_id;
                parameter.skill_id_3 = adversary.keyman_skill_3_id;
                parameter.skill_id_4 = adversary.keyman_skill_4_id;
                parameter.skill_lv_1 = adversary.keyman_skill_1_level;
                parameter.skill_lv_2 = adversary.keyman_skill_2_level;
                parameter.skill_lv_3 = adversary.keyman_skill_3_level;
                parameter.skill_lv_4 = adversary.keyman_skill_4_level;
                parameter.param_current = adversary.keyman_current;
                parameter.param_bonus = adversary.keyman_bonus;
                parameter.skill_coach = -1;
                parameter.team_color = new LdbMyPlayer.TeamColor[] { };
                parameter.param_current.costup = 0;
                parameter.param_bonus.costup = 0;
                parameter.param_study_bonus = adversary.studied_param;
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

    public void SizeToFit()
    {
        Vector3 scale = background.transform.localScale;
        // The background height becomes the content bounds plus 20.
        scale.y = NGUIMath.CalculateRelativeWidgetBounds(transform).size.y+20.0f;
        background.transform.localScale = scale;
    }

    public void ShowOffenseDefense(int of, int df)
    {
        ofdf.SetActive(true);
        offenseLabel.text = of.ToString();
        defenseLabel.text = df.ToString();
        // Refits so the background takes in the offense and defense block that was just turned on.
        SizeToFit();
    }

    public void ShowChampion(bool flg)
    {
        this.champion.SetActive(flg);
    }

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
}
