/*
 * Builds one opponent banner on the competition matching screen and routes its taps. The public
 * Init has two paths. When the user id is not positive, it shows a grayed empty state with tapping
 * disabled. Otherwise it calls the private Init for name, level, emblem, keyman icon, rank and
 * point bonus, then adds CP, offense and defense. A click starts PopupSelectCP, which waits for
 * the CP popup to close and, on a selection, passes the stored user id and chosen CP to the
 * enclosing ui_competition_matching_result; taps on the keyman icon arrive as TouchPlayerIcon and
 * open a player detail popup.
 */
using UnityEngine;
using System.Collections;

public class CompetitionMatchingPlayerBanner : MonoBehaviour
{
    public GameObject bannerRoot;
    public UILabel noPlayer;
    public UILabel joinTeamNameLabel;
    public UILabel teamNameLabel;
    public UILabel levelLabel;
    public UILabel cpLabel;
    public UILabel pointLabel;
    public GameObject campion;
    public GameObject orderParent;
    public GameObject offense;
    public UILabel offenseLabel;
    public GameObject defense;
    public UILabel defenseLabel;
    public GameObject emblem;
    public GameObject playerIconPrefab;
    public GameObject playerIconParent;
    public GameObject grayout;
    public GameObject line;
    public GameObject banIcon;
    public GameObject starIcon;

    /// <summary>
    /// Opponent id set by the private Init and read by the CP popup, the result screen and both
    /// adversary lookups; it stays 0 for a banner that was only ever empty.
    /// </summary>
    int userId = 0;
    /// <summary>
    /// Gate for OnClick; true only after the banner was filled for a positive user id.
    /// </summary>
    bool isClickable = false;
    public UISprite numberBase;
    public UILabel rankLabel;
    public UILabel numberLabel;

    public GameObject pointBonusRoot;
    public UISprite pointBonusEffect;
    public GameObject rank;
    public GameObject rank_zenkoku;
    public GameObject rank_i;
	public UISprite sp_join_team_name_base;
    public BoxCollider tapCollider;

    /// <summary>
    /// Number-plate colors indexed by rankType: red, orange and blue for 0, 1 and 2.
    /// </summary>
    Color[] baseColors = new Color[] { new Color(233f / 255f, 0f / 255f, 0f / 255f), new Color(230f / 255f, 144f / 255f, 0f / 255f), new Color(0f / 255f, 144f / 255f, 1f), };
    /// <summary>
    /// Rank captions indexed by rankType in the same order as baseColors.
    /// </summary>
    string[] rankStr = new string[] { "格上クラブ", "同格クラブ", "格下クラブ", };

    // Use this for initialization
    public void Init(int _userId, string joinTeamName, string userTeamName, int level, int cp, int _offence, int _defense, int emblemId, int playerId, bool isBan,
        int rankType, int leagueId, float _point_bonus, int starCount,Color _team_col)
    {
        // A zero or negative id marks a slot with no opponent; the private Init is skipped, so
        // userId keeps its prior value and no name, icon or bonus is filled.
        if (_userId <= 0)
        {
            this.isClickable = false;
            this.grayout.SetActive(true);
            this.noPlayer.cachedGameObject.SetActive(true);
            this.noPlayer.text = "対戦相手が見つかりませんでした。";

            this.bannerRoot.SetActive(false);
            this.pointBonusRoot.SetActive(false);
            // With the collider off the banner receives no taps, so OnClick is not reached for an
            // empty slot.
            this.tapCollider.enabled = false;
        }
        else
        {
            // Shared content is filled first, then the opponent-only stats are added; for example
            // cp 12 shows "CP -12".
            this.Init(_userId, joinTeamName, userTeamName, level, emblemId, playerId, isBan, rankType, leagueId, _point_bonus, starCount);
            this.cpLabel.gameObject.SetActive(true);
            this.cpLabel.text = "CP -" + cp;
            this.offense.SetActive(true);
            this.offenseLabel.text = _offence.ToString();
            this.defense.SetActive(true);
            this.defenseLabel.text = _defense.ToString();

            this.isClickable = true;
			// Tints the joined-team name plate with the caller's team color.
			this.sp_join_team_name_base.color = _team_col;

        }
    }

    /// <summary>
    /// Fills the content common to every filled banner: names, a width-fitted team name, level,
    /// emblem, the keyman icon when the opponent is in the adversary table, the rank plate and the
    /// point bonus; CP, offense and defense are left to the caller.
    /// </summary>
    void Init(int _userId, string joinTeamName, string userTeamName, int level, int emblemId, int playerId, bool isBan, int rankType, int leagueId, float _point_bonus, int starCount)
    {
		this.userId = _userId;
        this.joinTeamNameLabel.text = joinTeamName;
        this.teamNameLabel.text = userTeamName;
		// スケール補正の為の制御
		int dispMaxWidth = 320;
        LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		isBan = false;

        if (isBan)
        {
            this.banIcon.SetActive(true);
            this.teamNameLabel.gameObject.transform.localPosition += new Vector3(45.0f, 0.0f, 0.0f);
			dispMaxWidth -= 45;
        }
		else if (starCount > 0)
		{
			string sprName = UI_get_comm_datas.GetStarIconSprName(starCount, true);
			if (!string.IsNullOrEmpty(sprName))
			{
				UISprite sprite = starIcon.GetComponent<UISprite>();
				sprite.spriteName = sprName;
				sprite.MakePixelPerfect();

				this.starIcon.SetActive(true);
				this.teamNameLabel.gameObject.transform.localPosition += new Vector3(45.0f, 0.0f, 0.0f);
				dispMaxWidth -= 45;
			}
		}

		// スケール補正
		Vector3 scale = teamNameLabel.transform.localScale;
		// Shrinks only the x scale so the drawn width equals the limit. Example: x scale 20 and
		// relative width 20 give 400 > 320, fScale 0.8, new scale 16; with a star the limit is 275
		// and the scale becomes 13.75. Narrower names keep their scale.
		if( dispMaxWidth < (scale.x * teamNameLabel.relativeSize.x) )
		{
			float fScale = (float)dispMaxWidth / (scale.x * teamNameLabel.relativeSize.x);
			scale.x = scale.x * fScale;
			teamNameLabel.transform.localScale = scale;
		}

        this.levelLabel.text = "Lv." + level;


        // emblem
        LoadABEmblem.Instance.CreateEmblem(this.emblem, emblemId);

        // key men
        LdbCompetition.Adversary adversary = table.SearchAdversary(userId);
        // The keyman icon is added only for a record whose id is not -1 and equals this
        // opponent's; it shows the keyman level and offense bonus, and its collider sends
        // TouchPlayerIcon back to this object.
        if (adversary.user_id != -1 && adversary.user_id == userId)
        {
            GameObject playerIconObj = NGUITools.AddChild(this.playerIconParent, this.playerIconPrefab);
            playerIconObj.GetComponent<PlayerIconBase>().Init((long)playerId,
                                                false, false, 0, true, false, false, false, adversary.keyman_level,
                                                adversary.keyman_bonus.offense, true);
            PLayerIconColliderSimple box = playerIconObj.AddComponent<PLayerIconColliderSimple>();
            box.Init((long)playerId, this.gameObject, true, "TouchPlayerIcon", true);
            // Lets drags that start on the icon still scroll the surrounding NGUI panel.
            playerIconObj.AddComponent<UIDragPanelContents>();
        }

        // A negative rankType leaves the plate as authored; only 0, 1 and 2 have entries in the
        // two arrays.
        if (rankType >= 0)
        {
            this.numberBase.color = baseColors[rankType];
            this.rankLabel.text = rankStr[rankType];
            this.numberLabel.text = "リーグ" + leagueId;
        }

        // ポイントボーナスが設定されている場合はＵＩを表示する
        SetPointBonus(_point_bonus);
    }

    /// <summary>
    /// ポイントボーナスの表示
    /// </summary>
    /// <param name="_point_bonus"></param>
    void SetPointBonus(float _point_bonus)
    {
        // Bonuses of 1.0 or less hide the bonus UI; for example 1.0 hides it, while 1.5 shows it
        // and feeds 1.5 to the number display under rank.
        if (_point_bonus > 1.0f)
        {
            this.pointBonusRoot.SetActive(true);
            // Init is sent before SetNumber so the display is reset and then set;
            // DontRequireReceiver avoids an error when no component handles either message.
            this.rank.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
            this.rank.SendMessage("SetNumber", _point_bonus, SendMessageOptions.DontRequireReceiver);

            float size = 0.0f;
            // Lays the row out left to right: rank starts at rank_zenkoku's x scale and rank_i
            // follows after the number's width plus 2. Example: scale 60 and TotalWidth 30 put
            // rank at 60 and rank_i at 92.
            size = rank_zenkoku.transform.localScale.x;
            Vector3 pos = this.rank.transform.localPosition;
            pos.x = size;
            this.rank.transform.localPosition = pos;
            size = size + (this.rank.GetComponent<DisplayNumber>().TotalWidth + 2);	// サイズ調整
            pos = rank_i.transform.localPosition;
            pos.x = size;
            rank_i.transform.localPosition = pos;

            // アルファアニメーション
            Color col = pointBonusEffect.color;
            // Alpha starts at 0 so the effect is hidden until the first tween update; the tween
            // then swings between 0.3 and 1.0 every 0.5 seconds, calling UpdateAlpha each step.
            col.a = 0.0f;
            pointBonusEffect.color = col;
            iTween.ValueTo(this.gameObject,
                iTween.Hash("from", 0.3f, "to", 1.0f, "time", 0.5f, "delay", 0.0f,
                    "onupdate", "UpdateAlpha",
                    "looptype", iTween.LoopType.pingPong));
        }
        else
        {
            this.pointBonusRoot.SetActive(false);
        }
    }

    /// <summary>
    /// アルファ値更新
    /// </summary>
    /// <param name="_val"></param>
    void UpdateAlpha(float _val)
    {
		// The looping tween keeps calling this, so updates are skipped once the sprite reference
		// is missing or destroyed.
		if (null != pointBonusEffect)
		{
			Color col = pointBonusEffect.color;
			col.a = _val;
			pointBonusEffect.color = col;
		}
    }

    /// <summary>
    /// Plays the OK sound and opens the CP selection only for a filled opponent banner.
    /// </summary>
    void OnClick()
    {
        if (!this.isClickable)
        {
            return;
        }

        SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

        StartCoroutine(this.PopupSelectCP());
    }

    /// <summary>
    /// Both callbacks set closed, so the loop yields one frame at a time until the popup is
    /// dismissed either way; only the selection callback sets selected, so a plain close ends the
    /// coroutine with no further action.
    /// </summary>
    IEnumerator PopupSelectCP()
    {
        SeqBase seqBase = this.gameObject.FindInParents<SeqBase>();
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_competition_select_cp", new Vector3(0, 0, -10), seqBase);

        bool closed = false;
        bool selected = false;

        var selectCp = popup.GetComponent<ui_popup_competition_select_cp>();
        selectCp.onTouchButton = () =>
        {
            closed = true;
        };
        selectCp.Init(this.userId, () =>
        {
            selected = true;
            closed = true;
        });

        while (!closed)
        {
            yield return null;
        }

        if (selected)
        {
            // CP is read from the popup after its selection callback has run.
            this.TouchBanner(selectCp.CP);
        }
    }

    void TouchBanner(int cp)
    {
        // Without an enclosing result screen the selection is dropped.
        ui_competition_matching_result result = this.gameObject.FindInParents<ui_competition_matching_result>();
        if (result != null)
        {
            StartCoroutine(result.TouchBanner(this.userId, cp));
        }
    }

    /// <summary>
    /// Inside an open popup that is not closing, the detail popup opens 5 units in front of it, so
    /// z -10 becomes -15; otherwise it opens at -10 from the sequence base, only while no sequence
    /// change runs. If neither applies nothing opens.
    /// </summary>
    void TouchPlayerIcon(long playerMasterId)
    {
        GameObject popup = null;
        float depth = -10f;

        SeqPopup seqPopup = this.gameObject.FindInParents<SeqPopup>();
        if (seqPopup != null && !seqPopup.IsClosing)
        {
            popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, seqPopup.transform.localPosition.z - 5), seqPopup);
            depth = seqPopup.transform.localPosition.z - 5;
        }
        else
        {
            SeqBase seqBase = this.gameObject.FindInParents<SeqBase>();
            if (seqBase != null && !SequenceManager.Instance.IsChanging())
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), seqBase);
            }
        }

        if (popup != null)
        {
            LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
            LdbCompetition.Adversary adversary = table.SearchAdversary(userId);
            // For a listed opponent the popup gets the keyman's skills, levels and current, bonus
            // and studied stats, with no coach, no team colors and costup zeroed in both stat
            // sets; otherwise it shows playerMasterId as another user's player.
            if (adversary.user_id != -1 && adversary.user_id == userId)
            {
                seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
                param.master_id = adversary.keyman_player_id;
                param.level = adversary.keyman_level;
                param.skill_id_1 = adversary.keyman_skill_1_id;
                param.skill_id_2 = adversary.keyman_skill_2_id;
                param.skill_lv_1 = adversary.keyman_skill_1_level;
                param.skill_lv_2 = adversary.keyman_skill_2_level;
                param.param_current = adversary.keyman_current;
                param.param_bonus = adversary.keyman_bonus;
                param.param_study_bonus = adversary.studied_param;

                param.skill_id_3 = adversary.keyman_skill_3_id;
                param.skill_lv_3 = adversary.keyman_skill_3_level;
                param.skill_id_4 = adversary.keyman_skill_4_id;
                param.skill_lv_4 = adversary.keyman_skill_4_level;

                param.skill_coach = -1;
                param.team_color = new LdbMyPlayer.TeamColor[] { };

                param.param_current.costup = 0;
                param.param_bonus.costup = 0;

                popup.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10f, null, string.Empty, false);
            }
            else
            {
                popup.GetComponent<seq_player_detail_popup>().Init(
                    playerMasterId,
                    UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                    seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                    depth);
            }
        }
    }
}
