/*
 * Builds and drives one reward cell in a league reward list. Init stores the reward row and picks
 * what to show from its type: a spawned player icon for type 1, or a sprite name set on the item
 * or tactical skill sprite for other types. It can then write the point label, shrink it to fit
 * and tint its backing. The stamp, highlight, collider and point methods only toggle or restyle
 * the parts wired in the inspector. OnClick uses the stored reward to open a detail popup, so Init
 * must run before the cell can be tapped.
 */
using UnityEngine;

public class LeagueRewardObject : MonoBehaviour
{
    public UISprite baseSprite;
    public GameObject iconParent;
    public GameObject playerIconPrefab;
    public UISprite itemIconSprite;			// アイテム
    public UISprite tacticalSkillIconSprite;	// 戦術スキル
    public UISprite pointBaseSprite;			// ポイントの背景
    public UILabel pointLabel;
    public GameObject mask;					// 報酬取得を判別するため
    public GameObject highLight;

    /// <summary>
    /// Reward row given to Init; OnClick reads its type and param again, so it has to stay set for
    /// as long as the cell can be tapped.
    /// </summary>
    private  LdbLeague2.Reward				reward;

    /// <summary>
    /// リーグ報酬オブジェクトの初期化
    /// </summary>
    public void Init(int index, LdbLeague2.Reward r, bool isLastReward, bool isRankingPointReward, bool setLeaguePoint = true)
    {
        reward = r;

        // Raises the base sprite's draw depth by the cell's position, so later cells draw over
        // earlier ones where they overlap; for index 3 the depth grows by 3 over the prefab value.
        baseSprite.depth += index;

        // Type 1 shows a player icon built from reward.param. Every other type fills one of the
        // two sprite fields instead. Types outside 2 to 10 leave both sprites as the prefab set
        // them.
        if (reward.type == 1)
        {
            // The player icon is instantiated under iconParent and initialised from reward.param,
            // with its name label turned off.
            GameObject obj = NGUITools.AddChild(iconParent, playerIconPrefab);
            obj.GetComponent<PlayerIconBase>().Init(reward.param, false, false, 0f, true, false, false, false);
            obj.GetComponent<PlayerIconBase>().ShowPlayerName(false);
        }
        else
        {
            // The tactical skill table is fetched for every non-player type, though only type 5
            // uses it.
            LdbTacticalSkill tacticalSkillTable = LDBManager.Instance.GetTable<LdbTacticalSkill>();

            switch (reward.type)
            {
                case 2:		// ガチャ券、ドリームチケット、ツカエール
                    // For type 2 the param picks the item sprite. The case order is not numeric
                    // (22 sits after 4, 18 after 10). Any param not listed, such as 6, 7 or 35,
                    // falls to the default sprite.
                    switch (reward.param)
                    {
                        case 1:		// ガチャ券
                            itemIconSprite.spriteName = "icon_GB_L";
                            break;
                        case 2:		// ドリームチケット
                            itemIconSprite.spriteName = "PL_icon_img_bottle";
                            break;
                        case 3:		// ツカエール
                            itemIconSprite.spriteName = "PL_icon_img_ticket_continue";
                            break;
                        case 4:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_stock+";
                            break;
                        case 22:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_loungestock+";
                            break;
                        case 5:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_friend+";
                            break;
                        case 8: //ブロンズプレミアガチャ
                            itemIconSprite.spriteName = "PL_icon_img_bp-bottle";
                            break;
                        case 9: //シルバープレミアガチャ
                            itemIconSprite.spriteName = "PL_icon_img_cp-bottle";
                            break;
                        case 10:
                            itemIconSprite.spriteName = "PL_icon_img_medal03";
                            break;
                        case 18:
                            itemIconSprite.spriteName = "PL_icon_img_rare_medal03";
                            break;
                        case 11:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_pratinum";	//プラチナ
                            break;
                        case 12:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_special";	//スペシャル
                            break;
                        case 13:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_red";	//レッドチケット
                            break;
                        case 14:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_purple";	//パープルチケット
                            break;
                        case 15:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_pleminum";	//プレミアムチケット
                            break;
                        case 16:
                            itemIconSprite.spriteName = "icon_study-abroad_ticket"; // 編入チケット
                            break;
                        case 17:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_event"; // イベント開催ガチャ
                            break;
                        case 19:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_rainbow"; // 期間限定＋ガチャ
                            break;
                        case 20:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_green"; // グリーンチケット
                            break;
                        case 21:
                            itemIconSprite.spriteName = "icon_study-abroad_ticket_special"; // 特別編入チケット
                            break;
                        case 23:
                            itemIconSprite.spriteName = "PL_icon_img_box02";
                            break;
                        case 24:
                            itemIconSprite.spriteName = "PL_icon_img_box01";
                            break;
                        case 25:
                            itemIconSprite.spriteName = "PL_icon_img_key01";
                            break;
                        case 26:
                            itemIconSprite.spriteName = "PL_icon_img_badge03";
                            break;
                        case 27:
                            itemIconSprite.spriteName = "PL_icon_img_badge02";
                            break;
                        case 28:
                            itemIconSprite.spriteName = "PL_icon_img_badge01";
                            break;
                        case 29:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_hukubiki";
                            break;
                        case 30:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_collaboevent";
                            break;
                        case 31:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_private";
                            break;
                        case 32:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_hyper";
                            break;
                        case 33:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_ultra";
                            break;
                        case 34:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_crystal";
                            break;
                        default:
                            itemIconSprite.spriteName = "PL_icon_img_ticket_gacha";	//ガチャ
                            break;
                    }
                    // Resizes the sprite to its atlas size after the name changes, then shows it;
                    // this pair follows every sprite assignment below.
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 3:					// エリカ
                    int erika = reward.param;
                    // Params outside 1 to 3 are treated as 1, so 0 or 5 show the plain money icon.
                    if (erika < 1 || 3 < erika) erika = 1;

                    if (erika == 1)
                    {
                        itemIconSprite.spriteName = "icon_money_L";
                    }
                    else
                    {
                        // Param 2 builds "icon_money_L_2win" and param 3 builds
                        // "icon_money_L_3win".
                        itemIconSprite.spriteName = "icon_money_L_" + erika + "win";
                    }
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 4:					// FP
                    itemIconSprite.spriteName = "PL_icon_img_fp";
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 5:					// 戦術スキル
                    // Looks up the skill data by reward.param to get its icon number.
                    TacticalSkillData.Data skillData = tacticalSkillTable.GetSkillInfo(reward.param);
                    // The icon number is zero-padded to two digits: IconId 7 gives
                    // "s_skill_icon_07", while IconId 123 gives "s_skill_icon_123".
                    tacticalSkillIconSprite.spriteName = string.Format("s_skill_icon_{0:D2}", skillData.IconId);
                    tacticalSkillIconSprite.MakePixelPerfect();
                    tacticalSkillIconSprite.gameObject.SetActive(true);
                    break;
                case 6:
                    // Type 6 needs no param lookup and uses a fixed icon on the tactical skill
                    // sprite.
                    tacticalSkillIconSprite.spriteName = "icon_s_skill_slot";
                    tacticalSkillIconSprite.MakePixelPerfect();
                    tacticalSkillIconSprite.gameObject.SetActive(true);
                    break;
                case 7:					// クラブメダル
                    itemIconSprite.spriteName = "icon_club_exp";
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 8:// ブロンズのユニ合成メダル
                    itemIconSprite.spriteName = "PL_icon_img_ex_uniform";
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 9:// シルバーのエンブレム合成メダル
                    itemIconSprite.spriteName = "PL_icon_img_ex_emblem";
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                case 10:// 半額チケット
                    itemIconSprite.spriteName = "PL_icon_gacha_waribiki_pass_s";
                    itemIconSprite.MakePixelPerfect();
                    itemIconSprite.gameObject.SetActive(true);
                    break;
                // Unknown types show no icon but still get the point label below.
                default:
                    break;
            }
        }

        // With setLeaguePoint false the label and its backing keep their prefab text and color,
        // and SetPoint can fill them later. Otherwise the backing ends up red for the last reward
        // in the list and green for all others.
        if (setLeaguePoint)
        {
            // The label is the reward's win_point plus a suffix: "pt" for ranking point rewards,
            // "点" otherwise, so 300 becomes "300pt" or "300点".
            pointLabel.text = reward.win_point + (!isRankingPointReward ? "点" : "pt");

            // 有効幅文字切れ処理
            Vector3 pointLabelScale = pointLabel.transform.localScale;
            // The label's rendered width is its x scale times its relative text width. If that
            // exceeds 55 units, only x is scaled down, so the text gets narrower but keeps its
            // height.
            if (55f < pointLabelScale.x * pointLabel.relativeSize.x)
            {
                // Example: x scale 20 and relative width 3.5 give 70, so the ratio is 55 / 70 ≈
                // 0.786 and x scale becomes about 15.7, making the width exactly 55. A short label
                // is never widened.
                float adjustRatio = 55f / (pointLabelScale.x * pointLabel.relativeSize.x);
                pointLabelScale.x = pointLabelScale.x * adjustRatio;
                pointLabel.transform.localScale = pointLabelScale;
            }

            // 獲得ポイントのテキスト背景カラー
            pointBaseSprite.color = !isLastReward ? new Color32(85, 255, 0, 255) : new Color32(255, 40, 0, 255);	// 全リーグ共通
        }
    }

    /// <summary>
    /// リーグ報酬獲得マークの表示
    /// </summary>
    public void ShowGetStamp()
    {
        // Marks the reward as taken. LeagueRewardTable reads whether this mask is active when it
        // picks which cell to highlight, so stamping a cell also moves that choice.
        mask.SetActive(true);
    }

    /// <summary>
    /// 報酬枠ハイライト
    /// </summary>
    public void SetHighLight(bool flg)
    {
        // Only toggles the highlight object; LeagueRewardTable clears all cells before lighting
        // one.
        highLight.SetActive(flg);
    }

    public void SetCollider(bool flg)
    {
        // Needs a BoxCollider on the same object; disabling it stops taps from reaching OnClick.
        GetComponent<BoxCollider>().enabled = flg;
    }

    /// <summary>
    /// Overrides the point text and both colors directly, applying the same 55-unit fit rule as
    /// Init.
    /// </summary>
    public void SetPoint(string text, Color font_color, Color base_color)
    {
        pointLabel.text = text;
        pointLabel.color = font_color;

        // 有効幅文字切れ処理
        Vector3 pointLabelScale = pointLabel.transform.localScale;
        // The fit only shrinks. A scale reduced by an earlier long text stays reduced when a
        // shorter text is set later.
        if (55f < pointLabelScale.x * pointLabel.relativeSize.x)
        {
            float adjustRatio = 55f / (pointLabelScale.x * pointLabel.relativeSize.x);
            pointLabelScale.x = pointLabelScale.x * adjustRatio;
            pointLabel.transform.localScale = pointLabelScale;
        }

        pointBaseSprite.color = base_color;
    }

    public void ShowPoint(bool show)
    {
        // Shows or hides the label and its backing together.
        pointLabel.gameObject.SetActive(show);
        pointBaseSprite.gameObject.SetActive(show);
    }

    /// <summary>
    /// NGUI calls this on tap. Nothing opens while an enclosing league panel reports its effects
    /// unfinished. Inside a popup that is not closing, detail popups open over that popup.
    /// Otherwise they open over the enclosing sequence, and only while no sequence change is
    /// running.
    /// </summary>
    void OnClick()
    {
        // 演出スキップ中はタップ判定をスルー
        LeaguePanelManager leaguePanel = NGUITools.FindInParents<LeaguePanelManager>(gameObject);
        if (leaguePanel != null && !leaguePanel.IsFinishEffectCheck) return;

        SeqPopup popup = NGUITools.FindInParents<SeqPopup>(gameObject);
        // The new popup sits 10 units lower in z than the current popup, which puts it in front; a
        // popup at z -20 opens its child at -30.
        if (popup != null && !popup.IsClosing)
        {
            // For player rewards, a param for which ModelManager.IsMisanga is true opens the skill
            // detail, but only when IsExMisanga is false; an Ex one opens nothing. Any other param
            // opens the player detail in one-button mode.
            if (reward.type == 1)
            {
                if (ModelManager.IsMisanga(reward.param))
                {
                    if (!ModelManager.IsExMisanga(reward.param))
                    {
                        GameObject skill4 = SequenceManager.Instance.OpenPopupFromPopup(
                                                 "ui_popup_skill4_detail",
                                                 new Vector3(0f, 0f, popup.transform.localPosition.z - 10f),
                                                 popup);
                        seq_skill4_detail_popup skill4_detail = skill4.GetComponent<seq_skill4_detail_popup>();
                        skill4_detail.Init(reward.param, popup.transform.localPosition.z - 10f);
                    }
                }
                else
                {
                    // 選手詳細画面を“ポップアップ上”で開く
                    GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
                                                 "ui_popup_player_detail",
                                                 new Vector3(0f, 0f, popup.transform.localPosition.z - 10f),
                                                 popup);
                    // The int param is widened to long for the player detail, and the same z is
                    // passed on to its Init.
                    obj.GetComponent<seq_player_detail_popup>().Init((long)reward.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                                                                    seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                                                                    popup.transform.localPosition.z - 10f);
                }
            }
            else
            {
                // 報酬内容の詳細を見るポップアップ
                // Z軸は小さい値（前面に表示される値）
                GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
                                                 "ui_popup_league_reward_detail",
                                                 new Vector3(0f, 0f, popup.transform.localPosition.z - 10f),
                                                 popup);
                obj.GetComponent<ui_popup_league_reward_detail>().Init(reward);
                // The confirm sound plays only in this non-player branch; the player and skill
                // detail paths open silently.
                SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
            }
        }
        else
        {
            // 演出中はタップ判定をスルー
            SeqBase seq = NGUITools.FindInParents<SeqBase>(gameObject);
            // Without a popup the cell needs an enclosing SeqBase; if none is found, or a sequence
            // change is in progress, the tap does nothing.
            if (seq != null && !SequenceManager.Instance.IsChanging())
            {
                if (reward.type == 1)
                {
                    if (ModelManager.IsMisanga(reward.param))
                    {
                        if (!ModelManager.IsExMisanga(reward.param))
                        {
                            // Here the z is a fixed -10 rather than relative to a parent popup.
                            GameObject skill4 = SequenceManager.Instance.OpenPopupFromSeqBase(
                                                     "ui_popup_skill4_detail",
                                                     new Vector3(0f, 0f, -10f),
                                                     seq);
                            seq_skill4_detail_popup skill4_detail = skill4.GetComponent<seq_skill4_detail_popup>();
                            skill4_detail.Init(reward.param, -10f);
                        }
                    }
                    else
                    {
                        // 選手詳細画面を“ポップアップ上”で開く
                        GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase(
                                                     "ui_popup_player_detail",
                                                     new Vector3(0f, 0f, -10f),
                                                     seq);
                        obj.GetComponent<seq_player_detail_popup>().Init((long)reward.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                                                                        seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                                                                        -10f);
                    }
                }
                else
                {
                    // 報酬内容の詳細を見るポップアップ
                    GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase(
                                                 "ui_popup_league_reward_detail",
                                                 new Vector3(0f, 0f, -10f),
                                                 seq);
                    // Same reward detail and sound as the popup path.
                    obj.GetComponent<ui_popup_league_reward_detail>().Init(reward);
                    SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
                }
            }
        }
    }
}
