/*
 * Runs an NGUI screen where one base player icon sits in a frame and partner icons fill a select
 * table. It previews what consuming those partners would do, then submits the operation.
 * SetBasePlayer, SetPartnerPlayer and RemovePartnerPlayer call UpdateCost and then UpdateStatus,
 * which compute cost, predicted experience, bonus, per-slot gauges and limit-break arrows from
 * master data. Update ticks the seven gauges every frame. The button runs CheckToTrain, a chain of
 * checks in which any dialog stops the flow; dialog callbacks re-enter CheckToTrain or
 * TrainPlayer. TrainPlayer calls LdbMyPlayer.StartIkusei, and OnIkuseiFinish plays the effect,
 * rebuilds the base icon and finally runs the tactical-skill unlock checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ikusei_Popup : MonoBehaviour {
    /// <summary>
    /// Selects which text set DisplaySlotLabels writes into the slot labels. MAX has no case there,
    /// so passing it leaves the labels as they are.
    /// </summary>
    public enum DispLabelType {
        DEFAULT = 0,
        PLAYER,
        MANAGER,
        MAX,
    }

    /// <summary>
    /// The action button, its text sprite and buttonDisabled are always switched together in this
    /// class. When the button is enabled, the text is white and buttonDisabled's UIButton is
    /// disabled. When the button is disabled, the text is gray and buttonDisabled's UIButton is
    /// enabled.
    /// </summary>
    public GameObject button;
    public UISprite buttonText;
    public GameObject buttonDisabled;
    public GameObject iconFrameBase;
    public GameObject iconFrameBaseBg;
    public GameObject badge;
    public GameObject badgeLabel;
    public GameObject gaugeEXP;
    public GameObject gaugeEXP_Plus;
    public GameObject gaugeBO;
    public GameObject gaugeSK01;
    public GameObject gaugeSK02;
    public GameObject gaugeSK03;
    public GameObject gaugeSK04;
    public GameObject slot01Label;
    public GameObject slot02Label;
    public GameObject slot03Label;
    public GameObject slot04Label;
    public GameObject lvMaxLabel;
    public GameObject sk01LvMaxLabel;
    public GameObject sk02LvMaxLabel;
    public GameObject sk03LvMaxLabel;
    public GameObject sk04LvMaxLabel;
    public UILabel costLabel;
    /// <summary>
    /// Last cost computed by UpdateCost. UpdateStatus and OnClickDisabledIkuseiButton compare it
    /// with the owned money, so it must be refreshed before those run.
    /// </summary>
    private int costIkusei = 0;
    public Ikusei_Dialog ikuseiDialog;
    public IKB_SelectPanel ikbSelectPanel;
    public GameObject selectTable;
    public IKB_TeamPanel ikbTeamPanel;
    /// <summary>
    /// Holds three entries. TrainPlayer copies the base player's team_color into it by index before
    /// the request, so the loop assumes the base has at most three team colors. OnIkuseiFinish
    /// hands it to the effect as the before state.
    /// </summary>
    private LdbMyPlayer.TeamColor[] before_team_color = new LdbMyPlayer.TeamColor[3] ;

    //Limit Break Arrows
    public LimitBreakArrowsManager lbam;

    // Ikusei effect prefab
    private GameObject ikuseiEffect;
    /// <summary>
    /// Parent under which the effect prefab is created. The effect is placed at local z -15 with
    /// unit scale. The waiting popup opened alongside it sits at z -20.
    /// </summary>
    public GameObject centerAnchor;

    /// <summary>
    /// The base frame's container is the source of truth for whether a base icon exists
    /// (GetIconPlayer, IsEmpty). Several checks read the base through it rather than through
    /// basePlayer.
    /// </summary>
    private IKB_DragDropContainer ddcBase;
    private IKB_DragDropHighlight ddhBase;
    private IKB_Fukidashi fukidashiBase;

    /// <summary>
    /// Set by CleateBasePlayerIcon and cleared whenever the base icon is destroyed. Most
    /// calculations dereference it, so they run only behind a null check or from paths that already
    /// require a base.
    /// </summary>
    private IKB_IconPlayer basePlayer;
	/// <summary>
	/// Read-only access for other components; it returns null while the frame is empty.
	/// </summary>
	public IKB_IconPlayer base_player{
		get{ return basePlayer; }
	}
    /// <summary>
    /// Snapshots taken around one request. TrainPlayer fills the before state and the partner ids.
    /// OnIkuseiFinish fills the after state from the table and passes all three to the effect.
    /// </summary>
    private LdbMyPlayer.MyPlayer basePlayerBeforeIkusei;
    private LdbMyPlayer.MyPlayer basePlayerAfterIkusei;
    private List<int> partnerIdBeforeIkusei;

    /// <summary>
    /// Background colour captured once in Init. UpdateStatus writes it back on every recompute.
    /// </summary>
    private Color iconFrameColor;
    
    /// <summary>
    /// These values are written to the label's localScale.x by SetSlotTypeLabel, one per label
    /// type. They are not NGUI font sizes.
    /// </summary>
    private float slot_type_font_size = 13.5f;
    private float skill_type_font_size = 16.5f;
    private float team_color_type_font_size = 13.6f;

    /// <summary>
    /// The seven gauges in a fixed order: EXP, EXP plus, BO, then slots 1 to 4. Update and Disable
    /// iterate all of them, and UpdateStatus reaches each one by its GameObject.
    /// </summary>
    private Ikusei_Gage[] gageArray;

    /// <summary>
    /// SetBasePlayer sets repositionNow on the gauge and slot-label grids after switching the
    /// slot-4 gauge and label on or off, so the remaining items are re-laid out.
    /// </summary>
    [SerializeField]private UIGrid guageGrid;
    [SerializeField]private UIGrid slotLabelGrid;
    [SerializeField]private UIGrid lvMaxLabelGrid;

    /// <summary>
    /// badgeCount is the number of level-ups UpdateStatus predicts, and lastBadgeCount is the
    /// previous prediction. currentBadgeCount is what the badge shows, advanced by the EXP-plus
    /// gauge's loop callbacks. currentBadgeCountEx counts those loops without clamping, so a
    /// Decrease pass lowers the displayed count only once the raw count drops below it.
    /// </summary>
    private int badgeCount = 0;
    private int lastBadgeCount = 0;
    private int currentBadgeCount = 0;
    private int currentBadgeCountEx = 0;

    /// <summary>
    /// Set by the OK button of the two limit-break dialogs and cleared on every button press. While
    /// true, CheckToTrain skips that check. If either flag is true, CheckToTrain goes straight to
    /// TrainPlayer instead of showing the final confirmation dialog.
    /// </summary>
    private bool isLowerRarityLimitBreakCoachPartnerOK = false;
    private bool isLimitBreakCountIsMaxOK = false;

	/// <summary>
	/// Unity calls Start once before the first Update, so the gauges exist before Update touches
	/// them.
	/// </summary>
	void Start() {
        Init();
    }
    
    /// <summary>
    /// Builds the gauge array and subscribes the gauge and dialog callbacks. It then resets the
    /// visuals through Disable, which iterates gageArray and so must come after the array is
    /// filled.
    /// </summary>
    public void Init() {

        // Besides filling this array, Init registers a loop-end handler only on the EXP-plus
        // gauge, so only that gauge drives the badge.
        gageArray = new Ikusei_Gage[7];
        gageArray[0] = gaugeEXP.GetComponent<Ikusei_Gage>();
        gageArray[1] = gaugeEXP_Plus.GetComponent<Ikusei_Gage>();
        gageArray[2] = gaugeBO.GetComponent<Ikusei_Gage>();
        gageArray[3] = gaugeSK01.GetComponent<Ikusei_Gage>();
        gageArray[4] = gaugeSK02.GetComponent<Ikusei_Gage>();
        gageArray[5] = gaugeSK03.GetComponent<Ikusei_Gage>();
        gageArray[6] = gaugeSK04.GetComponent<Ikusei_Gage>();

        // set animationEnd callback
        gaugeEXP_Plus.GetComponent<Ikusei_Gage>().onLoopAnimationEnd += OnGageLoopAnimationEnd;

        // Stores the frame background colour so UpdateStatus can restore it after other code tints
        // the frame.
        UISprite ctl_background = iconFrameBaseBg.GetComponent<UISprite>();
        if (null != ctl_background) {
            iconFrameColor = ctl_background.color;
        }

        // With no base player, UpdateCost computes 0, so the cost label starts at 0 in the normal
        // colour.
        Disable();
        UpdateCost();
        
        // Cached because GetBasePlayerManageId and the composition checks read the base icon from
        // this container.
        ddcBase = iconFrameBase.GetComponent<IKB_DragDropContainer>();
        if(null != ddcBase){
            // ゲーム中の編成画面から来た場合はFinishMakeTeamPanelでセットしているので初期化は不要
        }
        
        // Used without a null check, so the base frame must carry this component. The frame starts
        // empty and highlighted; SetBasePlayer hides the highlight and RemoveBasePlayer shows it
        // again.
        ddhBase = iconFrameBase.GetComponent<IKB_DragDropHighlight>();
        ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
        
        // The speech bubble is optional; every use of it in this class is null-checked.
        fukidashiBase = iconFrameBase.GetComponentInChildren<IKB_Fukidashi>();
        if (null != fukidashiBase) {
            fukidashiBase.Hide();
        }

        // Three dialogs (rarePartnerDialogBox, misangaPartnerDialog and
        // misangaAndRarePartnerDialog) share OnClickButtonRarePartnerDialog. Button 0 on any of
        // them calls TrainPlayer directly.
        if (ikuseiDialog != null)
        {
            ikuseiDialog.gkPartnerDialogBox.onClickButton += OnClickButtonGKPartnerDialog;
            ikuseiDialog.rarePartnerDialogBox.onClickButton += OnClickButtonRarePartnerDialog;
            ikuseiDialog.startMemberPartnerDialogBox.onClickButton += OnClickButtonStartMemberDialog;
            ikuseiDialog.otherDeckPartnerDialogBox.onClickButton += OnClickButtonOtherDeckPartnerDialog;
            ikuseiDialog.ikuseiConfirmationDialogBox.onClickButton += OnClickButtonIkuseiConfirmationDialog;
            ikuseiDialog.moneyInsufficientDialogBox.onClickButton += OnClickButtonMoneyInsufficientDialog;
            ikuseiDialog.baseAndPartnerSameDialog.onClickButton += OnClickButtonBaseAndPartnerSameDialog;
            ikuseiDialog.lowerRarityLimitBreakCoachThanBasePlayer.onClickButton += OnClickButtonLowerRarityLimitBreakCoachThanBasePlayerDialog;
            ikuseiDialog.limitBreakCountIsMax.onClickButton += OnClickButtonLimitBreakCountIsMaxDialog;
            ikuseiDialog.misangaPartnerDialog.onClickButton += OnClickButtonRarePartnerDialog;
            ikuseiDialog.misangaAndRarePartnerDialog.onClickButton += OnClickButtonRarePartnerDialog;
        }

        // Partner drag-drop stays off and unhighlighted until a base exists; SetBasePlayer turns
        // it on.
        if(null != ikbSelectPanel){
            ikbSelectPanel.HideDragDropHighlighting();
            ikbSelectPanel.EnableDragDrop(false);
        }
        
        // Created here because TrainPlayer clears and refills it before each request.
        partnerIdBeforeIkusei = new List<int>();
    }
    
    /// <summary>
    /// Loop-end callback of the EXP-plus gauge. It moves the displayed badge count one step per
    /// loop in the animation's direction, toggles the EXP gauge when the prediction crosses a full
    /// bar, and refreshes the badge text. It returns true except on a Decrease pass whose
    /// remainingValue has fallen below 1.
    /// </summary>
    private bool OnGageLoopAnimationEnd(Ikusei_Gage gage) {
        bool isRemain = true;
        // 経験値ゲージでループ終了した時だけ処理
        // 経験値ゲージをゲージ演出終了後に切り替えるようにして欲しいとの要望で、演出終了時の処理を追加
        if (gage.gameObject.Equals(gaugeEXP_Plus)) {
            bool is_disp_badge = false;
            if (gage.animParam.animType == Ikusei_Gage.GageAnimationType.Increase) {
                // The raw loop count rises on every Increase pass, even past badgeCount.
                currentBadgeCountEx++;
                // Clamped to badgeCount. Example: with badgeCount 2, three Increase loops give 1,
                // then 2, then 2, while currentBadgeCountEx reaches 3.
                currentBadgeCount = currentBadgeCount + 1 < badgeCount ? currentBadgeCount + 1 : badgeCount;
                is_disp_badge = 0 < currentBadgeCount;

                // 予測ゲージが最大値を超える場合、予測数値とバッジ数が加算されていくタイミングでEXPゲージを非表示にする
                // このインスタンスは、どっちにしろ予測ゲージが１以上なら非表示にするので、減算のケースは考えない。
                if (gage.animParam.targetValue > 1f && gage.animParam.remainingValue >= 1f) {
                    // Hidden when the target exceeds one bar and at least one bar remains. For
                    // example, with target 2.4 and remainingValue 1.0, only the plus gauge and the
                    // badge stay visible.
                    gaugeEXP.SetActive(false);
                }
            }
            // The same two counters move down on a Decrease pass.
            if (gage.animParam.animType == Ikusei_Gage.GageAnimationType.Decrease) {
                currentBadgeCountEx--;
                // Continuing the example: Ex goes 3 to 2, which is not below 2, so the badge stays
                // at 2. The next pass gives Ex 1, which is below 2, so the badge drops to 1. The
                // value is floored at 0.
                if (currentBadgeCountEx < currentBadgeCount) {
                    currentBadgeCount = currentBadgeCount - 1 > 0 ? currentBadgeCount - 1 : 0;
                }
                is_disp_badge = 0 < currentBadgeCount;

                // 超えていた予測数値が最大値以下になったら、EXPゲージを表示する
                if (gage.animParam.targetValue < 1f && gage.animParam.remainingValue <= 1f) {
                    // Shown again once both the target and the remaining value are back within one
                    // bar.
                    gaugeEXP.SetActive(true);
                }

                // 予測ゲージアニメーションの減算が完了していない場合(繰り上がりのタイミングでストップしている)、ゲージ演出を中断しない。
                if (gage.animParam.remainingValue < 1f) {
                    // On a Decrease pass, this value is the callback's only return of false.
                    isRemain = false;
                }
            }
            // The badge is visible only while the displayed count is positive.
            badge.SetActive(is_disp_badge);

            if (is_disp_badge) {
                string sz_text = currentBadgeCount.ToString();
                // The badge reads MAX when the current level plus the displayed count reaches
                // level_max. For example, level 48 with level_max 50 shows "1" at count 1 and
                // "MAX" at count 2.
                IKB_IconPlayer top_player = ddcBase.GetIconPlayer();
                if (top_player != null) {
                    LdbMyPlayer.MyPlayer my_player = top_player.GetMyPlayer();
                    int my_player_lv = my_player.level;
                    int lv_max = PlayerMasterManager.Instance.Get(my_player.player_id).level_max;
                    if (lv_max <= my_player_lv + currentBadgeCount) {
                        sz_text = "MAX";
                    }
                }

                // After changing the text, the label's scale is reset to 22x18 and its width to
                // 30, so the text length does not change the badge layout.
                UILabel ctl_badge_text = badgeLabel.GetComponent<UILabel>();
                Vector3 label_scale = new Vector3(22.0f, 18.0f, 1.0f);
                ctl_badge_text.transform.localScale = label_scale;
                ctl_badge_text.text = sz_text;

                UI_PDP_Utils.SetUILabelWidth(ctl_badge_text, 30.0f);
            }
        }

        return isRemain;
    }

    /// <summary>
    /// Every frame it ticks all seven gauges, which animate only through these UpdateGage calls. It
    /// then syncs the select panel's highlight and title with whether a base exists, and rewrites
    /// the slot labels for the base's position. The labels are rewritten each frame even when
    /// nothing has changed.
    /// </summary>
    private void Update() {
        if(null != gageArray) {
            foreach(Ikusei_Gage gage in gageArray) {
                gage.UpdateGage();
            }
        }

        if(null != ikbSelectPanel) {
		    // GetBasePlayerManageId returns -1 for an empty frame, so any non-negative id,
		    // including 0, means a base is present.
		    if(0 <= GetBasePlayerManageId()) {
                ikbSelectPanel.DispDragDropHighlighting(true);
                ikbSelectPanel.DispTitle(true);

                // 予測ゲージが最大値を超える場合、予測数値がバッジ数が加算される演出中に、EXPゲージを非表示にする
                Ikusei_Gage gauge_exp_plus = gaugeEXP_Plus.GetComponent<Ikusei_Gage>();
                // This applies the same visibility rule as the loop callback on every frame, so
                // the EXP gauge follows the plus gauge between loop ends. At a target of exactly
                // 1, neither branch matches and the state is left unchanged.
                if (gauge_exp_plus.animParam.targetValue > 1f && gauge_exp_plus.animParam.remainingValue >= 1f) {
                    gaugeEXP.SetActive(false);
                }
                if (gauge_exp_plus.animParam.targetValue < 1f && gauge_exp_plus.animParam.remainingValue <= 1f) {
                    gaugeEXP.SetActive(true);
                }

                // スロットラベルの表示文言を決定する。
                IKB_IconPlayer top_player = ddcBase.GetIconPlayer();
                // Position 6 selects the team-colour labels; positions 4, 5 and 7 get the generic
                // slot labels; every other position gets skill labels. Only labels 1 to 3 are
                // rewritten.
                if (top_player != null) {
                    LdbMyPlayer.MyPlayer my_player = top_player.GetMyPlayer();
                    PlayerMasterAsset player_master = PlayerMasterManager.Instance.Get(my_player.player_id);
                    if (player_master.position == 6) {//ヘッドコーチ判定
                        DisplaySlotLabels(DispLabelType.MANAGER);
                    } else if (player_master.position == 4 ||    //監督
                               player_master.position == 5 ||    //GKコーチ
                               player_master.position == 7) {    //サポートコーチ
                        DisplaySlotLabels(DispLabelType.DEFAULT);
                    } else {
                        DisplaySlotLabels(DispLabelType.PLAYER);
                    }
                }

            } else {
                // With no base, the panel's highlight and title are hidden and the generic slot
                // labels are shown.
                ikbSelectPanel.DispDragDropHighlighting(false);
                ikbSelectPanel.DispTitle(false);
                DisplaySlotLabels(DispLabelType.DEFAULT);
            }
        }
    }
    
    /// <summary>
    /// Consumes a one-shot preset from IKB_MainSetting. If it holds a management id of 0 or more,
    /// that player is forced in as the base and masked in the team panel. The id is then reset to
    /// -1 so the preset cannot be applied twice. It needs ikbTeamPanel, because icon creation
    /// depends on it.
    /// </summary>
    public void OnFinishMakeTeamPanel(){
        if (0 <= IKB_MainSetting.Instance.default_set_ply_mng_id) {
            SetBasePlayer(IKB_MainSetting.Instance.default_set_ply_mng_id, true);
            ikbTeamPanel.SetIconMask(true, IKB_MainSetting.Instance.default_set_ply_mng_id);
            IKB_MainSetting.Instance.default_set_ply_mng_id = -1;
        }
    }

	/// <summary>
	/// Explains why the action button is unavailable, but only when a base and at least one partner
	/// are set. Short money shows dialog 5; otherwise an ineligible base position shows dialog 7.
	/// Position 8 passes the eligibility test, so the separate test below is what catches it, and
	/// it runs even after the money dialog.
	/// </summary>
	void OnClickDisabledIkuseiButton() {
        if(null != basePlayer) {
            IKB_IconPlayer[] partnerList = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            if(partnerList.Length > 0) {
                MonoBehaviour.print("OnClickDisabledIkuseiButton");
                int moneyOwned = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
                if(moneyOwned < costIkusei) {
                    ShowDialogBox(5);
                }
                else if(!BasePlayerIsNeitherACoachNorASponser()) {
                    ShowDialogBox(7);
                }

                // ミサンガ判定
                IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
                LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
                PlayerMasterAsset player_master = PlayerMasterManager.Instance.Get(player.player_id);
                // Position 8 is rejected here independently, because
                // BasePlayerIsNeitherACoachNorASponser returns true for it.
                if (player_master.position == 8) {
                    ShowDialogBox(7);
                }
            }
        }
    }

    /// <summary>
    /// Ignored while a sequence change is in progress. Each press starts with both confirmation
    /// flags cleared, so every check in the chain runs again.
    /// </summary>
    void OnClickIkuseiButton() {
        if(SequenceManager.Instance.IsChanging()) return;

        isLowerRarityLimitBreakCoachPartnerOK = false;
        isLimitBreakCountIsMaxOK = false;
        CheckToTrain();
    }

    /// <summary>
    /// Runs the pre-training checks in a fixed order. Each check shows its own dialog and returns
    /// true, which ends this call. The limit-break checks can be passed by confirming their
    /// dialogs, which set a flag and call this method again. Confirming the misanga or rarity
    /// dialog calls TrainPlayer directly, so the later steps of this chain are not revisited.
    /// </summary>
    void CheckToTrain() {
        // プレイヤーとマネージャ/サポートコーチのチェック
        if (CheckPlayerPartner()) {
            return;
        }

        // ヘッドコーチとプレイヤー/監督のチェック
        if (CheckHeadCoachPartner()) {
            return;
        }

        // LB3ベースで、LB最大数でない素材がいないかのチェック
        if (!isLimitBreakCountIsMaxOK) {
            // Skipped once the user has confirmed the limit-break-max dialog during this press.
            if (CheckLimitBreakCountIsMax()) {
                return;
            }
        }

        // LBコーチにレア度違いがいないかのチェック
        if (!isLowerRarityLimitBreakCoachPartnerOK) {
            // Skipped once the user has confirmed the lower-rarity coach dialog during this press.
            if (CheckLowerRarityLimitBreakCoachPartner()) {
                return;
            }
        }

        // ミサンガが含まれていないか確認する。
        if (CheckMisangaPartner()) {
            return;
        }

        // レア度３以上がいないか確認する。
        if (CheckRarePartner()) {
            return;
        }

        // base選手が0以外かつ、素材として組み込まれていないか確認する。
        if (CheckBaseAndPartnerIsSame()) {
           return;
        }

        // A confirmed limit-break dialog stands in for the general confirmation. Otherwise
        // CheckConfirmIkusei shows dialog 4, and training continues only from that dialog's
        // callback.
        if (isLimitBreakCountIsMaxOK || isLowerRarityLimitBreakCoachPartnerOK) {
            TrainPlayer();
            return;
        } else {
            CheckConfirmIkusei();
        }        
    }

    /// <summary>
    /// Final gate and request. Each partner is checked for being the sole keeper, a current-deck
    /// member, a member of another deck, or locked; the first hit shows its dialog and stops. The
    /// remaining-count check follows. It then snapshots the base, computes bonus and cost, shows
    /// the waiting popup and effect, resets the UI, and starts the request with OnIkuseiFinish as
    /// its completion callback.
    /// </summary>
    void TrainPlayer() {
        // The partners are taken from the icons currently under the select table, so the request
        // covers exactly what is on screen at this moment.
        IKB_IconPlayer[] partnerList = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        if(partnerList != null) {
            foreach(IKB_IconPlayer partner in partnerList) {
                LdbMyPlayer.MyPlayer player = partner.GetMyPlayer();
                if(CheckGoalKeeperPartner(player.player_mng_id)) {
                    return;
                }
                if(CheckStartingMemberPartner(player.player_mng_id)) {
                    return;
                }
                if(CheckOtherDeckPlayer(player.player_mng_id)) {
                    return;
                }
                if(CheckLockedPartner(player.player_mng_id)) {
                    return;
                }
            }
        }

        // An id of -1 adds nothing to the count, because CheckFewRemainPlayer counts the id only
        // when it is above 0.
        if (CheckFewRemainPlayer(-1)) {
            return;
        }

        //then proceed with training
        if(null != basePlayer) {
            // The before-state is captured here, ahead of the request, so the effect can compare
            // it with the table's result.
            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            basePlayerBeforeIkusei = base_player.GetMyPlayer();

            // Team colours are copied element by element into the class's own three-entry array.
            for (int i = 0; i < basePlayerBeforeIkusei.team_color.Length; i++) {
                before_team_color[i] = basePlayerBeforeIkusei.team_color[i];
            }

            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            long baseMngID = player.player_mng_id;

            // The bonus sent excludes the event boost and is capped at 100 by CalculateBO. The
            // cost is the base level times 100 times the partner count.
            int bonus = CalculateBO(false);
            int cost = CalculateCost(player);

            if(partnerList != null) {
		        // The effect and the waiting popup are created only when no effect object exists
		        // yet. Once created, the effect is reused by OnIkuseiFinish.
		        if(null == ikuseiEffect){
		            ui_popup_waiting.Open(new Vector3(0, 0, -20f));
                    ikuseiEffect = NGUITools.AddChild(centerAnchor, Resources.Load("Prefabs/UI_Parts/PlayerMenu/IkuseiEffect") as GameObject);
                    ikuseiEffect.SetActive(true);
                    Vector3 pos = ikuseiEffect.transform.localPosition;
                    pos.z = -15f;
                    ikuseiEffect.transform.localPosition = pos;
                    Vector3 scale = ikuseiEffect.transform.localScale;
                    scale.x = scale.y = scale.z = 1;
                    ikuseiEffect.transform.localScale = scale;
		        }
		        
                // Resets gauges, arrows and the button before the request, so the screen shows no
                // stale preview and the button is disabled.
                Disable();
                int partnerCount = partnerList.Length;
                List<long> partnerMngIDs = new List<long>();
                // Partner master ids are recorded before the icons are deleted in OnIkuseiFinish,
                // so the effect can still show who was consumed.
                partnerIdBeforeIkusei.Clear();
                int partnerCounter = 0;
                foreach(IKB_IconPlayer partner in partnerList) {
                    LdbMyPlayer.MyPlayer partnerPlayer = partner.GetMyPlayer();
                    partnerMngIDs.Add(partnerPlayer.player_mng_id);
                    partnerIdBeforeIkusei.Add(partnerPlayer.player_id);
                    partnerCounter++;
                }

                LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
               
                //マルチ/ランキングカップの理想のチームデータを持っているかの判定に関わるので、チームで3対3で扱う値がマイプレイヤーで3対1で返ってこないように
                //別のアドレスを持っておく。
                //getTeams...で帰ってくる配列を利用してロジックを書いてると問題
                table.onIkuseiFinish = OnIkuseiFinish;
                // The completion callback is assigned just before this call, so it is in place
                // even if the table finishes at once.
                table.StartIkusei(baseMngID, partnerMngIDs.ToArray(), bonus, cost);
            }
        }
    }

    /// <summary>
    /// Runs when the table reports completion. It re-reads the base from the table, plays the
    /// effect with the before and after states, destroys the base and partner icons, recreates the
    /// base icon from the new data and reloads it in the team panel. The hardware back button stays
    /// disabled until TacticalSkillUnlock finishes.
    /// </summary>
    void OnIkuseiFinish() {
        MonoBehaviour.print("OnIkuseiFinish");

        // 錬成後の基準選手の情報を更新
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        // The management id comes from the old icon, but the after-state is fetched from the table
        // by that id rather than read from the icon.
        IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
        long baseMngId = player.player_mng_id;
        player = table.GetPlayerByMngId(baseMngId);
        basePlayerAfterIkusei = player;

        // The ids recorded in TrainPlayer are used here because the partner icons still exist but
        // are about to be deleted.
        int[] partnerPlayerIDs = partnerIdBeforeIkusei.ToArray();
		
		// Same lazy creation as in TrainPlayer, so the effect exists even if this callback arrives
		// without it.
		if(null == ikuseiEffect){
		    ui_popup_waiting.Open(new Vector3(0, 0, -20f));
            ikuseiEffect = NGUITools.AddChild(centerAnchor, Resources.Load("Prefabs/UI_Parts/PlayerMenu/IkuseiEffect") as GameObject);
            ikuseiEffect.SetActive(true);
            Vector3 pos = ikuseiEffect.transform.localPosition;
            pos.z = -15f;
            ikuseiEffect.transform.localPosition = pos;
            Vector3 scale = ikuseiEffect.transform.localScale;
            scale.x = scale.y = scale.z = 1;
            ikuseiEffect.transform.localScale = scale;
		}
        // The table's integer flag is cast straight to the effect's mode enum, so its values must
        // line up with that enum.
        IkuseiEffect.EffectMode explosion_mode = (IkuseiEffect.EffectMode)table.Ikusei_res_explosion_flag;
        ikuseiEffect.GetComponent<IkuseiEffect>().Action(basePlayerBeforeIkusei,
                                                         basePlayerAfterIkusei,
                                                         partnerPlayerIDs,
                                                         explosion_mode,
                                                         before_team_color);
        // When the effect reports it is finished, OnIkuseiEffectFinish starts the unlock
        // coroutine.
        ikuseiEffect.GetComponent<IkuseiEffect>().onFinish = OnIkuseiEffectFinish;

        // Dismisses whichever dialog led here, including a rare or confirmation dialog left open
        // by its OK button.
        ikuseiDialog.Dismiss();
        
        // DestroyImmediate empties the base frame within this frame, so the later SetBasePlayer
        // finds an empty container.
        if(null != basePlayer) {
            MonoBehaviour.DestroyImmediate(basePlayer.gameObject);
        }
        basePlayer = null;
        // Consumed partners are cleared out of every select box.
        DeleteSelectedPlayers();
        Disable();

        // The base is recreated with its post-operation data and reloaded in the team panel. No
        // members are listed as leaving, and only the base is listed as added.
        if(null != ikbTeamPanel) {
            List<long> leavingMemberIds = new List<long>();
            List<long> addingMemberIds = new List<long>();
            addingMemberIds.Add(basePlayerAfterIkusei.player_mng_id);
            SetBasePlayer(basePlayerAfterIkusei.player_mng_id, true);
            ikbTeamPanel.ReLoadTeamMembers(leavingMemberIds, addingMemberIds, false);
        }

        // 戦術スキル解放チェック用code
        IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
    }
    
    /// <summary>
    /// Starts the coroutine by its string name, so renaming TacticalSkillUnlock would break this
    /// call without a compile error.
    /// </summary>
    void OnIkuseiEffectFinish() {
        StartCoroutine("TacticalSkillUnlock");
    }
    
    // 戦術スキル解放チェック用code
    IEnumerator TacticalSkillUnlock() {
        // Checks three unlock categories in turn: deck cost, offence and defence, each from the
        // current deck's total. When CreateMe returns an object, the coroutine waits frame by
        // frame while a sequence is working, so the unlock sequences never overlap. It re-enables
        // the hardware back button at the end.
        int deckId = LDBManager.Instance.GetTable<LdbUser>().Deck_id;
        LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
        int totalCost;
        GameObject gobjUILock;

        // The same totalCost variable is reused for the offence and defence totals below.
        totalCost = ldbDeck.CalcDeckTotalCost(deckId);
        gobjUILock = UnlockTacticalSkillSeqManager.CreateMe(LdbTacticalSkill.UnlockTermsCategory.Cost, totalCost,
                                                            -1, GameObject.Find("UI Root (2D)/UICamera"), -10f);
        if(null != gobjUILock) {
            while(UnlockTacticalSkillSeqManager.IsWorking()) {
                yield return null;
            }
        }


        // ofの判定
        totalCost = ldbDeck.CalcDeckTotalOffence(deckId);
        // This step starts only after the cost sequence, if any, has finished.
        gobjUILock = UnlockTacticalSkillSeqManager.CreateMe(LdbTacticalSkill.UnlockTermsCategory.OF, totalCost,
                                                            -1, GameObject.Find("UI Root (2D)/UICamera"), -10f);
        if(null != gobjUILock) {
            while(UnlockTacticalSkillSeqManager.IsWorking()) {
                yield return null;
            }
        }


        // dfの判定
        totalCost = ldbDeck.CalcDeckTotalDefence(deckId);
        // The last category; the back button is restored after it.
        gobjUILock = UnlockTacticalSkillSeqManager.CreateMe(LdbTacticalSkill.UnlockTermsCategory.DF, totalCost,
                                                            -1, GameObject.Find("UI Root (2D)/UICamera"), -10f);
        if(null != gobjUILock) {
            while(UnlockTacticalSkillSeqManager.IsWorking()) {
                yield return null;
            }
        }

        // 戦術スキル解放チェック用code
        IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
    }
    
    /// <summary>
    /// Empties every select box under the table, removing the partner icons.
    /// </summary>
    void DeleteSelectedPlayers() {
        IKB_SelectBox[] boxes = selectTable.GetComponentsInChildren<IKB_SelectBox>();
        foreach(IKB_SelectBox box in boxes) {
            box.DeleteBoxContents();
        }
    }

    /// <summary>
    /// Turns the colliders of every select box under the table on or off.
    /// </summary>
    void EnableSelectBoxDragAndDrop(bool enable) {
        IKB_SelectBox[] boxes = selectTable.GetComponentsInChildren<IKB_SelectBox>();
        foreach(IKB_SelectBox box in boxes) {
            box.EnableBoxCollider(enable);
        }
    }

    /// <summary>
    /// Shows dialog 4; its OK button leads to TrainPlayer through
    /// OnClickButtonIkuseiConfirmationDialog.
    /// </summary>
    void CheckConfirmIkusei() {
        ShowDialogBox(4);
    }

    /// <summary>
    /// Returns true if any partner has position 8. In that case it shows dialog 15 when the highest
    /// rarity among the other partners is 3 or more, and dialog 14 otherwise. Example: partners at
    /// position 8, rarity 4 and rarity 2 give a max of 4, so the red "4" is written and dialog 15
    /// opens.
    /// </summary>
    bool CheckMisangaPartner() {
        bool is_misanga = false;
        int rare_count = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach (IKB_IconPlayer p in partners) {
            LdbMyPlayer.MyPlayer player = p.GetMyPlayer();
            PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(player.player_id);
            // Position-8 partners are left out of the rarity maximum, so only the other partners
            // set the rarity shown.
            if (mItem.position == 8) {
                is_misanga = true;
            } else if (UI_PDP_Utils.GetPlayerRarity(player.player_id) > rare_count) {
                rare_count = UI_PDP_Utils.GetPlayerRarity(player.player_id);
            }
        }

        if (is_misanga) {
            if (rare_count >= 3) {
                // The rarity number is wrapped in NGUI colour markup to display it in red.
                ikuseiDialog.misangaRareLabel.text = "[FF0000]" + rare_count + "[-]";
                ShowDialogBox(15);
            } else {
                ShowDialogBox(14);
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows dialog 1 with the highest partner rarity in red when it is 3 or more. In the
    /// CheckToTrain chain this runs after the misanga check, so no position-8 partner reaches it
    /// there.
    /// </summary>
    bool CheckRarePartner() {
        bool is_rare = false;
        int rare_count = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer p in partners) {
            LdbMyPlayer.MyPlayer player = p.GetMyPlayer();
            if (UI_PDP_Utils.GetPlayerRarity(player.player_id) > rare_count) {
                rare_count = UI_PDP_Utils.GetPlayerRarity(player.player_id);
            }
        }

        if (rare_count >= 3) {
            is_rare = true;
            ikuseiDialog.rareLabel.text = "[FF0000]" + rare_count + "[-]";
            ShowDialogBox(1);
        }

        return is_rare;
    }

    /// <summary>
    /// Counts every owned player whose master position is 0, the value this class uses for keepers.
    /// </summary>
    int GetNumGoalKeepers() {
        LdbMyPlayer eLdbMyPlayers = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer[] myPlayers = eLdbMyPlayers.Players;
        int goalKeeperId = 0; //id for GK
        int numGoalKeepers = 0;
        foreach (LdbMyPlayer.MyPlayer myPlayer in myPlayers) {
            PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(myPlayer.player_id);
            int pos = mItem.position;
            if (pos == goalKeeperId) {
                numGoalKeepers++;
            }
        }

        return numGoalKeepers;
    }
    
    /// <summary>
    /// Same keeper rule as the id overload, but it reads the player from an icon's GameObject.
    /// </summary>
    bool CheckGoalKeeperPartner(GameObject partner) {
        bool isGKPartner = false;
        IKB_IconPlayer iconPlayer = partner.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = iconPlayer.GetMyPlayer();
        PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(player.player_id);
        int numGoalkeepers = GetNumGoalKeepers();
        int goalKeeperId = 0;
        int playerId = mItem.position;
        if(playerId == goalKeeperId && numGoalkeepers == 1) {
            isGKPartner = true;
            ShowDialogBox(0);
        }
        return isGKPartner;
    }

    /// <summary>
    /// Rejects a partner only when it has position 0 and the owner has exactly one such player.
    /// With two keepers owned, either one may be used.
    /// </summary>
    bool CheckGoalKeeperPartner(long _ply_mng_id) {
        bool ret = false;
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        PlayerMasterAsset mItem = table.GetPlayerMasterByMngId(_ply_mng_id);
        int goalk_num = GetNumGoalKeepers();
        int goalk_id  = 0;
        int pos = mItem.position;
        if (pos == goalk_id && goalk_num == 1) {
            ret = true;
            ShowDialogBox(0);
        }
        return ret;
    }

    /// <summary>
    /// Shows dialog 6 when the player on the given icon is locked.
    /// </summary>
    bool CheckLockedPartner(GameObject player) {
        IKB_IconPlayer iconPlayer = player.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer p = iconPlayer.GetMyPlayer();
        if(p.is_locked){
            ShowDialogBox(6);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks the player up in the table by management id and shows dialog 6 if it is locked.
    /// </summary>
    bool CheckLockedPartner(long _ply_mng_id) {
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer p = table.GetPlayerByMngId(_ply_mng_id);
        if(p.is_locked){
            ShowDialogBox(6);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns whether the icon's player is a member or on the bench of the current deck, without
    /// showing a dialog.
    /// </summary>
    bool CheckStartingMemberPartner(GameObject partner) {
        IKB_IconPlayer iconPlayer = partner.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = iconPlayer.GetMyPlayer();
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        int deckId = user.Deck_id;
        long playerID = player.player_mng_id;
        LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
        bool isDeckMember = deck.CheckDeckMember(deckId, playerID);
        //if partner is an spretermember, then check if is a part of bench
        bool isBenchMember = deck.CheckDeckBench(deckId, playerID);

        if(isDeckMember) {

        }

        return isDeckMember || isBenchMember;
    }

    /// <summary>
    /// Checks membership in the deck selected by the user's Deck_id, falling back to the bench, and
    /// shows dialog 2 on a hit. Callers run it before CheckOtherDeckPlayer, so a current-deck
    /// player gets dialog 2 rather than 3.
    /// </summary>
    bool CheckStartingMemberPartner(long _ply_mng_id) {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
        bool ret = deck.CheckDeckMember(user.Deck_id, _ply_mng_id);
        if (!ret) {
            ret = deck.CheckDeckBench(user.Deck_id, _ply_mng_id);
        }
        if (ret) {
            ShowDialogBox(2);
        }
        return ret;
    }

    /// <summary>
    /// Same test as the id overload below, starting from an icon's GameObject.
    /// </summary>
    bool CheckOtherDeckPlayer(GameObject player) {
        IKB_IconPlayer iconPlayer = player.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer p = iconPlayer.GetMyPlayer();
        LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
        bool isDeckMember = deck.CheckDeckMember(p.player_mng_id);
        //if partner is an spretermember, then check if is a part of bench
        if(!isDeckMember) {
            isDeckMember = deck.CheckDeckBench(p.player_mng_id);
        }
        if(isDeckMember) {
            ShowDialogBox(3);
        }
        return isDeckMember;
    }

    /// <summary>
    /// Uses the deck queries that take only a management id, member first and then bench, and shows
    /// dialog 3 on a hit.
    /// </summary>
    bool CheckOtherDeckPlayer(long _ply_mng_id) {
        LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
        bool ret = deck.CheckDeckMember(_ply_mng_id);
        if (!ret) {
            ret = deck.CheckDeckBench(_ply_mng_id);
        }
        if (ret) {
            ShowDialogBox(3);
        }
        return ret;
    }

    /// <summary>
    /// Compares management ids, so dialog 8 fires only when the exact same owned player is both
    /// base and partner, not merely the same master player.
    /// </summary>
    bool CheckBaseAndPartnerIsSame() {
        if(null != basePlayer) {
            IKB_IconPlayer base_ply = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer base_ply_data = base_ply.GetMyPlayer();
            long base_ply_mng_id = base_ply_data.player_mng_id;

            IKB_IconPlayer[] partner_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            if (partner_list != null) {
                foreach (IKB_IconPlayer partner in partner_list) {
                    LdbMyPlayer.MyPlayer player = partner.GetMyPlayer();
                    if (base_ply_mng_id == player.player_mng_id) {
                        ShowDialogBox(8);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps at least 11 owned players outside the selection. The selection counts the partners
    /// plus the new id when it is above 0. Example: owning 14 with 3 partners placed, adding one
    /// more gives 14 - 4 = 10, which is below 11, so dialog 9 opens. TrainPlayer passes -1, giving
    /// 14 - 3 = 11, which passes.
    /// </summary>
    bool CheckFewRemainPlayer(long _ply_mng_id) {
        int player_num = (0 < _ply_mng_id)?1:0;

        IKB_IconPlayer[] p_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        if(p_list != null) {
            player_num += p_list.Length;
        }
        LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();
        int own_num = ldb_my.Players.Length;
        if((own_num - player_num) < 11) {
            ShowDialogBox(9);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Informational dialog; the only action is to close it.
    /// </summary>
    void OnClickButtonGKPartnerDialog(int buttonId) {
        ikuseiDialog.Dismiss();
    }

    void OnClickButtonOtherDeckPartnerDialog(int buttonId) {
        ikuseiDialog.Dismiss();
    }

    /// <summary>
    /// Shared by the rare, misanga and misanga-plus-rare dialogs. Button 0 goes straight to
    /// TrainPlayer without dismissing; OnIkuseiFinish dismisses the dialog later, and any other
    /// button closes it.
    /// </summary>
    void OnClickButtonRarePartnerDialog(int buttonId) {
        print("OnClickRarePartnerDialogButton");
        if(buttonId == 0) {
            TrainPlayer();
        } else {
            ikuseiDialog.Dismiss();
        }
    }

    void OnClickButtonStartMemberDialog(int buttonId) {
        ikuseiDialog.Dismiss();
    }

    /// <summary>
    /// Button 0 confirms and trains; any other button cancels by closing the dialog.
    /// </summary>
    void OnClickButtonIkuseiConfirmationDialog(int buttonId) {
        if(buttonId == 0) {
            TrainPlayer();
        } else {
            ikuseiDialog.Dismiss();
        }
    }

    void OnClickButtonMoneyInsufficientDialog(int buttonId) {
        ikuseiDialog.Dismiss();
    }

    void OnClickButtonBaseAndPartnerSameDialog(int buttonId) {
        ikuseiDialog.Dismiss();    
    }

    /// <summary>
    /// Dismisses the dialog first. On OK it sets the flag and reruns the whole chain, which now
    /// skips this check.
    /// </summary>
    void OnClickButtonLowerRarityLimitBreakCoachThanBasePlayerDialog(int buttonId) {
        ikuseiDialog.Dismiss();

        if (buttonId == 0) {
            isLowerRarityLimitBreakCoachPartnerOK = true;
            CheckToTrain();
        }
    }

    /// <summary>
    /// Same pattern as the lower-rarity dialog. Once both flags are set, the chain can reach
    /// TrainPlayer without the general confirmation.
    /// </summary>
    void OnClickButtonLimitBreakCountIsMaxDialog(int buttonId) {
        ikuseiDialog.Dismiss();

        if (buttonId == 0) {
            isLimitBreakCountIsMaxOK = true;
            CheckToTrain();
        }
    }

    /// <summary>
    /// Cost is the base level times 100 per partner. Example: level 20 with 3 partners gives 6000,
    /// and no partners gives 0.
    /// </summary>
    int CalculateBasicCost(LdbMyPlayer.MyPlayer basePlayer) {
        int cost = 0;
        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        int numberOfPartners = partners.Length;
        cost = basePlayer.level * 100 * numberOfPartners;
        return cost;
    }

    /// <summary>
    /// The final cost is currently just the basic cost; UpdateCost clamps negatives to 0.
    /// </summary>
    int CalculateCost(LdbMyPlayer.MyPlayer basePlayer) {
        int cost = CalculateBasicCost(basePlayer);
        int retval = cost;
        return retval;
    }

    /// <summary>
    /// Sums base_experience times level over every partner with master data, then scales by the
    /// event boost and rounds. A base at position 6 uses the head-coach boost instead. Example:
    /// partners (100, level 5) and (200, level 1) give 700; with a boost of 1.5 the result is 1050.
    /// It dereferences basePlayer, so a base must be set.
    /// </summary>
    int CalculateExpPlus() {
        int exp = 0;
        if(null != selectTable) {
            IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            foreach(IKB_IconPlayer partnerObj in partners) {
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                if (mItem != null) {
                    exp += mItem.base_experience * partner.level;

                }
            }
        }
        IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
        PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(player.player_id);
        LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();
        // デフォルトはイベントボーナスを取得
        float boost_val = ldb_my.Ikusei_boost_exp;
        // ヘッドコーチならば、その値を取得
        if (mItem_ply.position == 6) {
            // Position 6 takes its own boost value instead of the default one.
            boost_val = ldb_my.Ikusei_boost_exp_hco;
        }

        // Rounded to the nearest integer with Mathf.RoundToInt, which rounds exact halves to the
        // even number.
        return Mathf.RoundToInt(exp * boost_val);
    }

    /// <summary>
    /// Builds the bonus rate from the base's and each partner's explosion_incidence. Each partner
    /// adds 50 when it shares the base's identification_id; otherwise it adds 5 for a shared
    /// nationality, 5 for a shared position and 2 for a shared attribute, each counted
    /// independently. The float total is truncated to int, optionally event-boosted, and capped at
    /// 100.
    /// </summary>
    int CalculateBO(bool calcEventBonus = true) {
        print("Ikusei_Popup - Calculate BO");
        int bonus = 0;

        // Weights per matching partner: 50 for identification, 5 for nationality, 5 for position,
        // 2 for attribute.
        float playerIdentification = 50;
        float nationality = 5;
        float position = 5;
        float attribute = 2;

        float rarityRate = 0f;
        float identificationRate = 0;
        float nationalityRate = 0;
        float positionRate = 0;
        float attributeRate = 0;

        if(null != selectTable) {
            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            PlayerMasterAsset base_playerItem = PlayerMasterManager.Instance.Get(player.player_id);
            IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();

            // The base's own incidence counts once, even with no partners.
            rarityRate += base_playerItem.explosion_incidence;

            foreach(IKB_IconPlayer partnerObj in partners) {
                // Get identif., nation., position, and attribute for 
                // LdbMyPlayer.MyPlayer of partners and basePlayer
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();

                PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                if (mItem == null)  {
                    MonoBehaviour.print("CalculateBO - partner PMA is null");
                    MonoBehaviour.print("Partner : " + partner.name + " Id: " + partner.player_id);
                    continue;
                }
                rarityRate += mItem.explosion_incidence;

                // A shared identification excludes the other three bonuses for that partner.
                if(base_playerItem.identification_id == mItem.identification_id) {
                    identificationRate += playerIdentification;
                } else {
                    // basePlayer and partner do NOT share identification
                    // check for shared nationality
                    
                    if(base_playerItem.nationality == mItem.nationality) {
                        nationalityRate += nationality;
                    }
                    // if no identification, then check for shared position
                    if(base_playerItem.position == mItem.position) {
                        positionRate += position;
                    }
                    // if no identification, then check for shared attribute
                    if(base_playerItem.attribute == mItem.attribute) {
                        attributeRate += attribute;
                    }
                }                
            }
        }

        // Example: base incidence 3; partner A shares identification with incidence 2; partner B
        // differs but shares nationality and attribute with incidence 1. The total is 6 + 50 + 5 +
        // 2 = 63.
        bonus = (int)(rarityRate + identificationRate + nationalityRate + positionRate + attributeRate);



        // TrainPlayer and UpdateStatus both pass false, so the value they use has no event
        // multiplier.
        if (calcEventBonus) {
            // イベントボーナスの計算
            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(player.player_id);
            LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();

            // デフォルトはイベントボーナスを取得
            float boost_val = ldb_my.Ikusei_boost_explosion;
            // ヘッドコーチならば、その値を取得
            if (mItem_ply.position == 6) {
                boost_val = ldb_my.Ikusei_boost_explosion_hco;
            }

            // The boost applies to the already truncated integer and is rounded again.
            bonus = Mathf.RoundToInt(bonus * boost_val);
        }

        // Capped at 100 from above only, so UpdateStatus's division by 100 gives at most a full
        // gauge.
        return Mathf.Min(bonus, 100);
    }

    /// <summary>
    /// Returns a 0 to 1 fill for a skill slot gauge. A missing skill gives 0, and reaching the
    /// level cap shows that slot's max label and returns 1. Otherwise it starts from
    /// skillup_percent times the level factor, doubles per extra partner sharing the skill, and
    /// multiplies by the versatile partners' rate and then by the position-4 partners' rate. The
    /// result is scaled by the skill-up boost, rounded, multiplied by 0.01 and capped at 1.
    /// </summary>
    float CalculateSkill(int skillId, int skillLevel, int skill_index) {
        MonoBehaviour.print("CalculateSkill");
        float skillLevelFinal = 0;
        float skillLvMaxFinal = 1.0f;
        LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();

        // Skill ids below 1 mean an empty slot, which leaves the gauge at 0.
        if(skillId < 1) {
            //player has no skill, return
            return skillLevelFinal;
        }
        
        // The cap comes from the table, not from the skill master.
        int skill_lv_max_value = ldb_my.skill_level_max;

        // At or above the cap, only the slot indexes 1 to 4 switch on a max label; any other index
        // just returns 1.
        if (skillLevel >= skill_lv_max_value) {
            switch (skill_index) {
                case 1:
                    sk01LvMaxLabel.SetActive(true);
                    break;
                case 2:
                    sk02LvMaxLabel.SetActive(true);
                    break;
                case 3:
                    sk03LvMaxLabel.SetActive(true);
                    break;
                case 4:
                    sk04LvMaxLabel.SetActive(true);
                    break;
                default: break;
            }
            return skillLvMaxFinal;
        }

        // Example of the start value: skillup_percent 20 at skill level 2 gives 20 x 0.8 = 16.
        IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
        PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(player.player_id);
        if(null != mItem_ply) {
            //start bible rules for skill probability
            
            //.Level up possible = basePlayer.Probability maximum value (used with Skill UP)
            //.Base number of successes = basePlayer.Same player number
            //  For example, 3 points if 3 people to put a core into the player, the value becomes 3
            //.Bonus player skill = 2 from the first second or the sharing of the ^(Base number of successes-1) power
            //.If you have a player "Specialized Skill sharing", 1 person from "Last" 2nd[Specialized Skill Probability] sumah
            //.If you have a player in "Skill sharing", 1 people from the 2nd and after[Active Probability] summah
            //.After two person, skill inheritance player and material partner's caller, by extracting one by one, set the index 0
            //.After Step3,Set "-1" to be the index q[Specialized Skill Probability],[Active Probability]Multiply times worth
            //.After Step4,The partner is multiplied by [Active Probability] -1

            //.If calculated [Level up possible] was smaller than 100%, multiply by [Skill UP probability] 
            //  In addition、If calculated [Level up possible山 is over 100%, set it to 100% */
            
            //.If there ayer player skills, multiply by the value of the [Skill levels up with probability] 
            
            skillLevelFinal = mItem_ply.skillup_percent * GetSkillLevelUpProbability(skillLevel);

            MonoBehaviour.print("Base Player: Name " + base_player.gameObject.name + " Skill1: " + player.skill_id_1 + " Skill2: " + player.skill_id_2 + " Skill3: " + player.skill_id_3 + " Skill4: " + player.skill_id_4);

            LdbSkillMaster skill_master = LDBManager.Instance.GetTable<LdbSkillMaster>();
            // n counts partners holding the same skill id in any slot. k counts partners without
            // it whose first skill is versatile for this slot, or versatile 9 for any slot.
            int versatile_skill_count = 0;
            int versatile_skill_count_should_store_true = 0;

            float versatileSkillRate = 0;

            // A partner holding the same skill is counted only in n, even if its first skill is
            // also versatile.
            IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            foreach(IKB_IconPlayer partnerObj in partners) {
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                MonoBehaviour.print("Checking Partner: Name " + partnerObj.gameObject.name + " Skill1: " + partner.skill_id_1 + " Skill2: " + partner.skill_id_2 + " Skill3: " + partner.skill_id_3 + " Skill4: " + partner.skill_id_4);
                if(skillId == partner.skill_id_1 || skillId == partner.skill_id_2 || skillId == partner.skill_id_3 || skillId == partner.skill_id_4) {
                    versatile_skill_count++;
                } else {
                    if (partner.skill_id_1 > 0) {
                        SkillMaster.Data tmpSkillMaster = skill_master.GetSkill(partner.skill_id_1);
                        if ((tmpSkillMaster.versatile_skill == 1 && skill_index == 1)
                        || (tmpSkillMaster.versatile_skill == 2 && skill_index == 2)
                        || (tmpSkillMaster.versatile_skill == 3 && skill_index == 3)
                        || (tmpSkillMaster.versatile_skill == 4 && skill_index == 4)
                        || tmpSkillMaster.versatile_skill == 9) {
                            versatile_skill_count_should_store_true++;
                            versatileSkillRate += mItem.skillup_percent;
                        }
                    }
                }
            }

            // With n sharing partners the value is multiplied by 2^(n-1). Continuing the example:
            // with n = 2, 16 becomes 32.
            if(versatile_skill_count > 0) {
                skillLevelFinal = skillLevelFinal * Mathf.Pow(2, versatile_skill_count-1);
            }

            // The versatile partners' skillup_percent values are summed, reduced by k-1 and used
            // as a multiplier. Example: two partners with 10 and 15 give 25 - 1 = 24.
            if (versatile_skill_count_should_store_true > 0) {
                versatileSkillRate -= (versatile_skill_count_should_store_true - 1);
                skillLevelFinal = skillLevelFinal * versatileSkillRate;
            }

            // Without any sharing or versatile partner, the chance is zero regardless of base
            // values or coaches.
            if (versatile_skill_count == 0 && versatile_skill_count_should_store_true == 0) {
                skillLevelFinal = 0;
            } else {
                // A coach multiplier applies only when at least one partner already contributes.
                float supportCoachSkillRate = 0.0f;
                // スキルアップに関わる監督かサポートがいるか判定
                int supportCoachSkillRate_should_store_true = 0;

                foreach(IKB_IconPlayer partnerObj in partners) {
                    LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                    PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                    bool is_skill_support_coach = false;
                    if (partner.skill_id_1 > 0) {
                        // サポートコーチしか、監督と被ることはない
                        SkillMaster.Data skill_master_data = skill_master.GetSkill(partner.skill_id_1);
                        // A partner whose first skill is versatile at all is not treated as a
                        // rate-giving coach.
                        is_skill_support_coach = (0 < skill_master_data.versatile_skill) ? true : false;
                    }
                    // Only position-4 partners without a versatile first skill add their
                    // skillup_percent here.
                    if (mItem != null && mItem.position == 4 && !is_skill_support_coach) {
                        supportCoachSkillRate += mItem.skillup_percent;
                        supportCoachSkillRate_should_store_true++;
                    }
                }

                // Same shape as the versatile rate: the sum minus (m-1) for m coaches. Example
                // with no coaches: 32 stays 32, and a boost of 1 gives round(32) x 0.01 = 0.32.
                if (supportCoachSkillRate_should_store_true > 0) {
                    supportCoachSkillRate -= (supportCoachSkillRate_should_store_true - 1);
                    skillLevelFinal = skillLevelFinal * supportCoachSkillRate;
                }
            }
        }

        //end bible rules

        //shokai ikusei up rates
        skillLevelFinal = Mathf.Min(1, Mathf.Round(skillLevelFinal * ldb_my.Ikusei_boost_skill_up) * 0.01f);
        //end ikusei up rates

        return skillLevelFinal;
    }

    /// <summary>
    /// Level factor table: levels 1 to 9 map to 1, 0.8, 0.5, 0.3, 0.2, 0.15, 0.1, 0.05 and 0.01.
    /// Any other level, such as 0 or 10 and above, gives 0.
    /// </summary>
    float GetSkillLevelUpProbability(int basePlayerSkillLevel) {
        float skillProbability = 0;
        if(basePlayerSkillLevel == 1) {
            skillProbability = 1f;
        }
        if(basePlayerSkillLevel == 2) {
            skillProbability = 0.8f;
        }
        if(basePlayerSkillLevel == 3) {
            skillProbability = 0.5f;
        }
        if(basePlayerSkillLevel == 4) {
            skillProbability = 0.3f;
        }
        if(basePlayerSkillLevel == 5) {
            skillProbability = 0.2f;
        }
        if(basePlayerSkillLevel == 6) {
            skillProbability = 0.15f;
        }
        if(basePlayerSkillLevel == 7) {
            skillProbability = 0.1f;
        }
        if(basePlayerSkillLevel == 8) {
            skillProbability = 0.05f;
        }
        if (basePlayerSkillLevel == 9) {
            skillProbability = 0.01f;
        }
        return skillProbability;
    }
    
    /// <summary>
    /// Counts partners whose first skill id equals the base's and maps 1 to 5 matches onto doubling
    /// factors 1, 2, 4, 8 and 16. No match or more than five gives 0. The comparison is plain int
    /// equality, so a base without a skill also matches partners without one.
    /// </summary>
    float GetSharedSkill1LevelUpProbability(LdbMyPlayer.MyPlayer basePlayer) {
        float skillProbability = 0;
        int sharedSkillCount = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_1.Equals(basePlayer.skill_id_1)) {
                sharedSkillCount++;
            }
        }
        if(sharedSkillCount == 1) {
            skillProbability = 1f;
        }
        if(sharedSkillCount == 2) {
            skillProbability = 2f;
        }
        if(sharedSkillCount == 3) {
            skillProbability = 4f;
        }
        if(sharedSkillCount == 4) {
            skillProbability = 8f;
        }
        if(sharedSkillCount == 5) {
            skillProbability = 16f;
        }
        return skillProbability;
    }

    /// <summary>
    /// Sums the positive values of fifteen bonus fields; zero or negative fields add nothing.
    /// </summary>
    int GetPlayerParamBonusTotal(LdbMyPlayer.MyPlayer player) {
        int bonusTotal = 0;
        if(player.bonus.shoot > 0) {
            bonusTotal += player.bonus.shoot;
        }
        if(player.bonus.dribble > 0) {
            bonusTotal += player.bonus.dribble;
        }
        if(player.bonus.pass > 0) {
            bonusTotal += player.bonus.pass;
        }
        if(player.bonus.tackle > 0) {
            bonusTotal += player.bonus.tackle;
        }
        if(player.bonus.passcut > 0) {
            bonusTotal += player.bonus.passcut;
        }
        if(player.bonus.saving > 0) {
            bonusTotal += player.bonus.saving;
        }
        if(player.bonus.highball > 0) {
            bonusTotal += player.bonus.highball;
        }
        if(player.bonus.pksave > 0) {
            bonusTotal += player.bonus.pksave;
        }
        if(player.bonus.feed > 0) {
            bonusTotal += player.bonus.feed;
        }
        if(player.bonus.response > 0) {
            bonusTotal += player.bonus.response;
        }
        if(player.bonus.stamina > 0) {
            bonusTotal += player.bonus.stamina;
        }
        if(player.bonus.power > 0) {
            bonusTotal += player.bonus.power;
        }
        if(player.bonus.speed > 0) {
            bonusTotal += player.bonus.speed;
        }
        if(player.bonus.offense > 0) {
            bonusTotal += player.bonus.offense;
        }
        if(player.bonus.defence > 0) {
            bonusTotal += player.bonus.defence;
        }

        return bonusTotal;
    }
    
    /// <summary>
    /// With partners, the result is the base's bonus total plus the partners' totals, or 0 when the
    /// partners' totals are 0. Example: base 10 and partners 5 give 15; base 10 and partners 0 give
    /// 0. Without partners it returns 0.
    /// </summary>
    int CalculatePlayerBonusCost(LdbMyPlayer.MyPlayer basePlayer) {
        int cost = 0;
        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        int numberOfPartners = partners.Length;
        int partnerParamBonusTotal = 0;
        
        if(numberOfPartners > 0) {
            cost += GetPlayerParamBonusTotal(basePlayer);

            foreach(IKB_IconPlayer partnerObj in partners) {
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                partnerParamBonusTotal += GetPlayerParamBonusTotal(partner);
            }

            // The base's own bonuses do not count unless some partner brings bonuses too.
            if(partnerParamBonusTotal == 0) {
                return 0;
            }
        }

        cost += partnerParamBonusTotal;
        return cost;
    }

    /// <summary>
    /// Same doubling table as the slot-1 version, applied to skill_id_2.
    /// </summary>
    float GetSharedSkill2LevelUpProbability(LdbMyPlayer.MyPlayer basePlayer) {
        float skillProbability = 0;
        int sharedSkillCount = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_2.Equals(basePlayer.skill_id_2)) {
                sharedSkillCount++;
            }
        }
        if(sharedSkillCount == 1) {
            skillProbability = 1f;
        }
        if(sharedSkillCount == 2) {
            skillProbability = 2f;
        }
        if(sharedSkillCount == 3) {
            skillProbability = 4f;
        }
        if(sharedSkillCount == 4) {
            skillProbability = 8f;
        }
        if(sharedSkillCount == 5) {
            skillProbability = 16f;
        }
        return skillProbability;
    }

    /// <summary>
    /// Adds the slot-2 levels of partners sharing the base's slot-2 skill id to the base's own
    /// level. Example: base level 3 and a matching partner at level 2 give 5.
    /// </summary>
    int GetSharedSkill2Compensation(LdbMyPlayer.MyPlayer basePlayer) {
        int compensation = basePlayer.skill_level_2;
        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_2.Equals(basePlayer.skill_id_2)) {
                compensation += partner.skill_level_2;
            }
        }
        return compensation;
    }

    /// <summary>
    /// Same doubling table as the slot-1 version, applied to skill_id_3.
    /// </summary>
    float GetSharedSkill3LevelUpProbability(LdbMyPlayer.MyPlayer basePlayer) {
        float skillProbability = 0;
        int sharedSkillCount = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_3.Equals(basePlayer.skill_id_3)) {
                sharedSkillCount++;
            }
        }
        if(sharedSkillCount == 1) {
            skillProbability = 1f;
        }
        if(sharedSkillCount == 2) {
            skillProbability = 2f;
        }
        if(sharedSkillCount == 3) {
            skillProbability = 4f;
        }
        if(sharedSkillCount == 4) {
            skillProbability = 8f;
        }
        if(sharedSkillCount == 5) {
            skillProbability = 16f;
        }
        return skillProbability;
    }

    /// <summary>
    /// Slot-3 counterpart of GetSharedSkill2Compensation.
    /// </summary>
    int GetSharedSkill3Compensation(LdbMyPlayer.MyPlayer basePlayer) {
        int compensation = basePlayer.skill_level_3;
        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_3.Equals(basePlayer.skill_id_3)) {
                compensation += partner.skill_level_3;
            }
        }
        return compensation;
    }

    /// <summary>
    /// Same doubling table as the slot-1 version, applied to skill_id_4.
    /// </summary>
    float GetSharedSkill4LevelUpProbability(LdbMyPlayer.MyPlayer basePlayer) {
        float skillProbability = 0;
        int sharedSkillCount = 0;

        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_4.Equals(basePlayer.skill_id_4)) {
                sharedSkillCount++;
            }
        }
        if(sharedSkillCount == 1) {
            skillProbability = 1f;
        }
        if(sharedSkillCount == 2) {
            skillProbability = 2f;
        }
        if(sharedSkillCount == 3) {
            skillProbability = 4f;
        }
        if(sharedSkillCount == 4) {
            skillProbability = 8f;
        }
        if(sharedSkillCount == 5) {
            skillProbability = 16f;
        }
        return skillProbability;
    }

    /// <summary>
    /// Slot-4 counterpart of GetSharedSkill2Compensation.
    /// </summary>
    int GetSharedSkill4Compensation(LdbMyPlayer.MyPlayer basePlayer) {
        int compensation = basePlayer.skill_level_4;
        IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        foreach(IKB_IconPlayer partnerObj in partners) {
            LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
            if(partner.skill_id_4.Equals(basePlayer.skill_id_4)) {
                compensation += partner.skill_level_4;
            }
        }
        return compensation;
    }

    /// <summary>
    /// Totals the limit-break steps the selected partners would add for the arrows. A partner
    /// matching the base's identification adds its own limit_break plus 1. A limit-break coach of
    /// the right kind adds its master limitbreak_num only if its rarity is at least the base's.
    /// Partners without master data are skipped.
    /// </summary>
    int CalculatePartnerLimitBreak(LdbMyPlayer.MyPlayer basePlayerData) {
        int limitBreak = 0;
        if(null != selectTable) {
            PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(basePlayerData.player_id);
            IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            foreach(IKB_IconPlayer partnerObj in partners) {
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();

                PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                if (mItem == null)  {
                    MonoBehaviour.print("CalculateBO - partner PMA is null");
                    MonoBehaviour.print("Partner : " + partner.name + " Id: " + partner.player_id);
                    continue;
                }
                
                // A partner also matches when its identification equals the base's
                // limit_serial_id.
                if(mItem_ply.identification_id == mItem.identification_id || 
                    mItem_ply.limit_serial_id == mItem.identification_id) {
                    // player and partner share identification 
                    MonoBehaviour.print("Partner Limit Break: " + partner.limit_break);
                    // Example: two matching partners at limit_break 0 and 2 add 1 + 3 = 4.
                    limitBreak += partner.limit_break + 1;
                } else {
                    // ヘッドコーチならばLB必要素材判定緩和コーチかどうかの判定を行う
                    if (mItem_ply.position == 6 && ModelManager.IsLimitBreakCoachForHeadCoach(partner.player_id)) {
                        // For a position-6 base, only coaches that ModelManager marks for head
                        // coaches count, and only at equal or higher rarity.
                        if (mItem_ply.rarity <= mItem.rarity) {
                            limitBreak += mItem.limitbreak_num;
                        }
                    }
                    // ヘッドコーチ以外ならばLB必要素材判定緩和コーチかどうかの判定を行う
                    else if (mItem_ply.position != 4 &&
                             mItem_ply.position != 5 &&
                             mItem_ply.position != 7 &&
                             mItem_ply.position != 8 &&
                             ModelManager.IsLimitBreakCoachForPlayer(partner.player_id)) {
                        // Bases at positions 4, 5, 7 and 8 take nothing from coaches; other bases
                        // count player coaches under the same rarity rule.
                        if (mItem_ply.rarity <= mItem.rarity) {
                            limitBreak += mItem.limitbreak_num;
                        }
                    }
                }
            }
        }
        return limitBreak;
    }
    
    /// <summary>
    /// Recomputes costIkusei and its label. Without a base the cost is 0. Every caller runs it
    /// before UpdateStatus, because UpdateStatus compares money with costIkusei to enable the
    /// button.
    /// </summary>
    void UpdateCost() {
        int cost = 0;
        
        if(null != basePlayer) {
            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            cost = CalculateCost(player);
            // Negative costs are clamped to 0.
            if(cost < 0) cost = 0;
        }
        costIkusei = cost;
        // The normal colour is [00FFD7] in NGUI markup.
        costLabel.text = "[00FFD7]" + cost.ToString() + "[-]";

        int moneyOwned = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
        // The label turns red only for a positive cost above the displayed money; a cost of 0 is
        // never red.
        if(costIkusei > 0 && moneyOwned < costIkusei) {
            costLabel.text = "[FF0000]" + cost.ToString() + "[-]";
        }
    }

    /// <summary>
    /// Recomputes the whole preview from the current base and partners. It covers the current and
    /// predicted EXP fill, badge prediction, bonus, four slot gauges and limit-break arrows, then
    /// sets the button state and the plus-gauge animation. Without a base, the levels stay at -1
    /// and -2 and all values stay 0.
    /// </summary>
    void UpdateStatus() {
        // With no base these differ, so the max-level branch cannot be taken by accident.
        int normalLevel = -1;
        int maxLevel = -2;

        if(null != basePlayer) {
            basePlayer.UpdateIconData();
            LdbMyPlayer.MyPlayer player = basePlayer.GetMyPlayer();
            normalLevel = player.level;
            maxLevel = PlayerMasterManager.Instance.Get(player.player_id).level_max;
        }


        float exp = 0;
        float expP = 0;
        float bo = 0;
        float sk01 = 0;
        float sk02 = 0;
        float sk03 = 0;
        float sk04 = 0;
 
        int limitBreak = 0;
        int partnerLimitBreak = 0;
        
        // 現在の後付けバッジ予測値を保持 差分判定に使用
        lastBadgeCount = badgeCount;


        // 後付けバッジ計算
        badgeCount = 0;         
        
        // The badge prediction is rebuilt from 0 here; the previous value has already been saved
        // into lastBadgeCount.
        if(null != basePlayer) {




            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(player.player_id);
            if (mItem_ply != null) {
                // A base already at max fills both EXP gauges and shows the level-max label; no
                // badge is predicted.
                if (normalLevel >= maxLevel) {
                    exp = 1;
                    expP = 1;
                    lvMaxLabel.SetActive(true);
                }
                else {
                    // LVアップ必要経験値を取得
                    int next_lv_exp = ExpTableManager.Instance.GetExp(mItem_ply.growth_type, normalLevel + 1);
                    // The current fill is the experience held over what the next level needs, for
                    // example 50 / 100 = 0.5.
                    exp = (float)player.exp / next_lv_exp;
                    
                    // The predicted experience adds the partners' boosted contribution from
                    // CalculateExpPlus.
                    int preEXP = player.exp + CalculateExpPlus();

                    // Example: level 10 with 50 exp, a next cost of 100 and a contribution of 180
                    // gives 230. One loop leaves 130 with expP 1 and badge 1. If level 12 needs
                    // 150, the loop stops and expP becomes 1 + 130/150, about 1.87.
                    if (preEXP >= next_lv_exp) {
                        // 経験値がレベルアップに足りているならば、いくつLVアップするかを計算する
                        int lv = normalLevel;
                        bool isAllMaxLv = false;
                        // Each full level consumed adds one whole bar to expP and one to the badge
                        // prediction.
                        while (preEXP >= next_lv_exp) {
                            preEXP -= next_lv_exp;
                            expP++;

                            // 後付けバッジ増加
                            badgeCount++;

                            lv++;
                            // 最大レベルに達したならば、経験値ゲージを100%にして終了
                            if (lv >= maxLevel) {
                                // At max level the loop stops and one more whole bar is added, so
                                // expP ends on an integer: a full bar for each level gained plus
                                // one.
                                isAllMaxLv = true;
                                break;
                            }

                            // 次のLVアップに必要な経験値計算(残りの経験値と比較する為、...になる)
                            next_lv_exp = ExpTableManager.Instance.GetExp(mItem_ply.growth_type, lv + 1);
                        }

                        // Below max, the leftover experience becomes the fractional part of expP.
                        if (isAllMaxLv) {
                            expP++;
                        }
                        else {
                            expP += (float)preEXP / next_lv_exp;
                        }
                    }
                    else {
                        // レベルアップしないならば、経験値ゲージのみ変更
                        expP = (float)preEXP / next_lv_exp;
                    }
                }
            }
                // The bonus gauge fill is the capped bonus divided by 100.
                bo = CalculateBO(false) / 100f;
                // A position-6 base shows team colours 1 to 3 in the first three gauges and always
                // 0 in the fourth; other bases show their four skills.
                if (mItem_ply.position == 6) {
                    //rate = 0.01×TCの強化度
                    sk01 = CalculateTeamColor(LdbMyPlayer.GetTeamColorArray(player.team_color, 0).id, LdbMyPlayer.GetTeamColorArray(player.team_color, 0).level, 1);
                } else {
                    sk01 = CalculateSkill(player.skill_id_1, player.skill_level_1, 1);
                }

                if (mItem_ply.position == 6) {
                    //rate = 0.01×TCの強化度
                    sk02 = CalculateTeamColor(LdbMyPlayer.GetTeamColorArray(player.team_color, 1).id, LdbMyPlayer.GetTeamColorArray(player.team_color, 1).level, 2);
                } else {
                    sk02 = CalculateSkill(player.skill_id_2, player.skill_level_2, 2);
                }

                if (mItem_ply.position == 6) {
                     sk03 = CalculateTeamColor(LdbMyPlayer.GetTeamColorArray(player.team_color, 2).id, LdbMyPlayer.GetTeamColorArray(player.team_color, 2).level, 3);
                } else {
                     sk03 = CalculateSkill(player.skill_id_3, player.skill_level_3, 3);
                }
                
                // Slot 4 for position 6 is fixed at 0.
                if (mItem_ply.position == 6) {
                    // ヘッドコーチはTC4が未開放
                    sk04 = 0;
                } else {
                    sk04 = CalculateSkill(player.skill_id_4, player.skill_level_4, 4);
                }

                // A limit_break of 4 is treated as the ceiling, so partner limit breaks are not
                // computed and stay 0.
                limitBreak = player.limit_break;
                if (limitBreak != 4) {//Limit Break最大値は4
                partnerLimitBreak = CalculatePartnerLimitBreak(player);
                }
        }

        // Both EXP animations use the same step time, and both receive the new badgeCount as their
        // last argument.
        const float anim_time_exp = 0.03f;
        const float anim_time_exp_plus = 0.03f;
        // The new badge prediction captured here is what both EXP animations receive.
        int preBadgeCount = badgeCount;

        // Log: result
        MonoBehaviour.print("badgeCount : " + badgeCount);
        MonoBehaviour.print("lastBadgeCount : " + lastBadgeCount);

        // The base's arrows are always set; partner arrows are updated only below limit break 4.
        lbam.SetBasePlayerLBArrows(limitBreak);
        if (limitBreak != 4) {//Limit Break最大値は4
        lbam.SetPartnerPlayerLBArrows(partnerLimitBreak,limitBreak);
        }

        // exp gauge
        Ikusei_Gage.GageAnimationType anim_type_exp = Ikusei_Gage.GageAnimationType.None;
        Ikusei_Gage gauge_exp = gaugeEXP.GetComponent<Ikusei_Gage>();
        // The EXP gauge is animated only when the new fill differs from its remainingValue; an
        // equal value leaves it alone.
        if (exp > gauge_exp.animParam.remainingValue) {
            anim_type_exp = Ikusei_Gage.GageAnimationType.Increase;
        }
        if (exp < gauge_exp.animParam.remainingValue) {
            anim_type_exp = Ikusei_Gage.GageAnimationType.Decrease;
        }
        if (anim_type_exp != Ikusei_Gage.GageAnimationType.None) {
            gauge_exp.SetGageAnimation(exp, anim_time_exp, (int)anim_type_exp, preBadgeCount);
        }

        // bonus gauge
        anim_type_exp = Ikusei_Gage.GageAnimationType.None;
        // The bonus and slot gauges jump straight to their values without animation.
        Ikusei_Gage gauge_bo = gaugeBO.GetComponent<Ikusei_Gage>();
        gauge_bo.SetGageValue(bo);

        // skill_01 gauge
        Ikusei_Gage gauge_sk01 = gaugeSK01.GetComponent<Ikusei_Gage>();
        gauge_sk01.SetGageValue(sk01);

        // skill_02 gauge
        Ikusei_Gage gauge_sk02 = gaugeSK02.GetComponent<Ikusei_Gage>();
        gauge_sk02.SetGageValue(sk02);

        // skill_03 gauge
        Ikusei_Gage gauge_sk03 = gaugeSK03.GetComponent<Ikusei_Gage>();
        gauge_sk03.SetGageValue(sk03);

        // skill_04 gauge
        Ikusei_Gage gauge_sk04 = gaugeSK04.GetComponent<Ikusei_Gage>();
        gauge_sk04.SetGageValue(sk04);

        // reset frame to default color
        UISprite iconFrame_sprite = iconFrameBaseBg.GetComponent<UISprite>();
        // Restores the frame colour captured in Init.
        iconFrame_sprite.color = iconFrameColor;

        // The button and plus gauge depend on having both a base and at least one partner.
        IKB_IconPlayer[] x_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
        if(x_list.Length > 0 && null != basePlayer) {
            int moneyOwned = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();

            MonoBehaviour.print("neither a coach nor a sponser" + BasePlayerIsNeitherACoachNorASponser());
            // Enabled only with enough money and an eligible base position; every other
            // combination disables it.
            if(moneyOwned >= costIkusei && BasePlayerIsNeitherACoachNorASponser()) {
                // base player is NOT a coach or a sponsor and has enough money for ikusei
                MonoBehaviour.print("ENABLED IKUSEI BUTTON");                
                button.GetComponent<UIButton>().isEnabled = true;
                buttonText.color = Color.white;
                buttonDisabled.GetComponent<UIButton>().isEnabled = false;
            }
            else {
                if(moneyOwned < costIkusei) {
                    DisableIkuseiButton();
                }
                else if(!BasePlayerIsNeitherACoachNorASponser()) {
                    DisableIkuseiButton();
                }
            }

            // ミサンガ判定
            IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
            LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
            PlayerMasterAsset player_master = PlayerMasterManager.Instance.Get(player.player_id);
            // Position 8 passes the eligibility test, so it is disabled separately here.
            if (player_master.position == 8) {
                DisableIkuseiButton();
            }

            // exp plus gauge
            anim_type_exp = Ikusei_Gage.GageAnimationType.None;
            Ikusei_Gage gauge_exp_plus = gaugeEXP_Plus.GetComponent<Ikusei_Gage>();
            // The plus gauge animates toward expP up or down, which can span several bars and fire
            // the loop callbacks that move the badge.
            if (expP > gauge_exp_plus.animParam.remainingValue) {
                anim_type_exp = Ikusei_Gage.GageAnimationType.Increase;
            }
            if (expP < gauge_exp_plus.animParam.remainingValue) {
                anim_type_exp = Ikusei_Gage.GageAnimationType.Decrease;
            }
            if (anim_type_exp != Ikusei_Gage.GageAnimationType.None) {
                gauge_exp_plus.SetGageAnimation(expP, anim_time_exp_plus, (int)anim_type_exp, preBadgeCount);
            }

            // A non-positive displayed count hides the badge here; otherwise the loop callback
            // keeps it in sync.
            if (currentBadgeCount <= 0) {
                // バッジ0は無条件で非表示
                badge.SetActive(false);
            }
        } else {
            // Without partners or without a base, the button is disabled and the plus gauge is
            // drained.
            MonoBehaviour.print("DISABLED IKUSEI BUTTON");
            button.GetComponent<UIButton>().isEnabled = false;
            buttonText.color = Color.gray;
            buttonDisabled.GetComponent<UIButton>().isEnabled = true;

            Ikusei_Gage gauge_exp_plus = gaugeEXP_Plus.GetComponent<Ikusei_Gage>();
            // A non-empty plus gauge drains through a Loop_Decrease animation to 0; an empty one
            // is just reset.
            if (gauge_exp_plus.animParam.remainingValue > 0.0f) {
                int anim_type_ld = (int)Ikusei_Gage.GageAnimationType.Loop_Decrease;
                gauge_exp_plus.SetGageAnimation(0.0f, anim_time_exp_plus, anim_type_ld, 1);
            }
            else {
                gauge_exp_plus.ResetGage();
            }
            // The badge is cleared only when the base is gone; with a base but no partners, the
            // loop callbacks wind it down during the drain.
            if (null == basePlayer) {
                badge.SetActive(false);
                badgeLabel.GetComponent<UILabel>().text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Eligible positions are those below 4, plus 6 and 8. Positions 4, 5, 7 and anything above 8
    /// return false. The master id is resolved from the management id, and basePlayer must be set.
    /// </summary>
    bool BasePlayerIsNeitherACoachNorASponser() {
        LdbMyPlayer.MyPlayer player = basePlayer.GetMyPlayer();
        long player_mng_id = player.player_mng_id;
        int masterId = UI_get_comm_datas.GetMasterId(player_mng_id);
        PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(masterId);
        int position = mItem.position;
        // Example: position 3 is eligible, 5 is not, and 8 is eligible.
        return position < 4 || position == 6 || position == 8;
    }

    /// <summary>
    /// Enables the button and its text and disables the overlay, mirroring DisableIkuseiButton.
    /// </summary>
    void EnableIkuseiButton() {
        MonoBehaviour.print("ENABLED IKUSEI BUTTON");
        button.GetComponent<UIButton>().isEnabled = true;
        buttonText.color = Color.white;
        buttonDisabled.GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// The opposite state: gray text, and the overlay's UIButton enabled.
    /// </summary>
    void DisableIkuseiButton() {
        MonoBehaviour.print("DISABLED IKUSEI BUTTON");
        button.GetComponent<UIButton>().isEnabled = false;
        buttonText.color = Color.gray;
        buttonDisabled.GetComponent<UIButton>().isEnabled = true;
    }

    void AnimateEXPGage() {
    }

    void AnimateEXPPlusGage() {
    }

    /// <summary>
    /// Returns the screen to its empty look: gauges reset, max labels and badge hidden, button
    /// disabled, arrows reset, slot gauges and labels hidden. SetBasePlayer re-shows the slot
    /// items. It needs gageArray, which Init builds first.
    /// </summary>
    void Disable() {
        foreach(Ikusei_Gage gage in gageArray) {
            gage.ResetGage();
        }

        lvMaxLabel.SetActive(false);
        sk01LvMaxLabel.SetActive(false);
        sk02LvMaxLabel.SetActive(false);
        sk03LvMaxLabel.SetActive(false);
        sk04LvMaxLabel.SetActive(false);
        badge.SetActive(false);
        
        button.GetComponent<UIButton>().isEnabled = false;
        buttonText.color = Color.gray;
        buttonDisabled.GetComponent<UIButton>().isEnabled = true;

        lbam.ResetAllArrows();
        
        gaugeSK01.SetActive(false);
        gaugeSK02.SetActive(false);
        gaugeSK03.SetActive(false);
        gaugeSK04.SetActive(false);
        slot01Label.SetActive(false);
        slot02Label.SetActive(false);
        slot03Label.SetActive(false);
        slot04Label.SetActive(false);
    }
    
    /// <summary>
    /// Without a dialog component the call does nothing, but the check that called it still returns
    /// true and stops the flow.
    /// </summary>
    void ShowDialogBox(int dialogId) {
        if(ikuseiDialog != null) ikuseiDialog.Show(dialogId);
    }

    /// <summary>
    /// Places a player as the base. Creation fails and returns false when the frame is occupied and
    /// _force_cleate is false, or when there is no team panel. On success it resets the gauges,
    /// shows the slot-4 gauge and label only for a player with a fourth skill, recomputes cost and
    /// status, clears the badge counters and enables partner drag-drop.
    /// </summary>
    public bool SetBasePlayer(long _player_manage_id, bool _force_cleate) {
        print("SetBasePlayer");
        // Without force, an occupied frame leaves the current base untouched.
        if (!CleateBasePlayerIcon(_player_manage_id,_force_cleate)){
            return false;
        }
        
        print("BasePlayer Is : " + basePlayer.name);

        // 全ゲージをreset
        foreach(Ikusei_Gage gage in gageArray) {
            gage.ResetGage();
        }

        LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer myp = ldbMyPlayer.GetPlayerByMngId(_player_manage_id);

        // A player with skill_id_4 of 0 or less gets three slots; the fourth is switched on only
        // when present.
        if (myp.skill_id_4 <= 0) {
            gaugeSK01.SetActive(true);
            gaugeSK02.SetActive(true);
            gaugeSK03.SetActive(true);
            slot01Label.SetActive(true);
            slot02Label.SetActive(true);
            slot03Label.SetActive(true);
        } else {
            gaugeSK01.SetActive(true);
            gaugeSK02.SetActive(true);
            gaugeSK03.SetActive(true);
            gaugeSK04.SetActive(true);
            slot01Label.SetActive(true);
            slot02Label.SetActive(true);
            slot03Label.SetActive(true);
            slot04Label.SetActive(true);
        }

        // The grids re-lay their children after the visibility changes.
        guageGrid.repositionNow = true;
        slotLabelGrid.repositionNow = true;

        // baseIconを配置しただけでは、LBが揃っていないのでUpdateCostで費用とLBの両方を計算して表示する。
        UpdateCost();
        // The status must follow the cost, because it reads costIkusei to enable the button.
        UpdateStatus();

        // Cleared after UpdateStatus starts the plus-gauge animation, so the loop callbacks in
        // later frames count from zero.
        currentBadgeCount = 0;
        currentBadgeCountEx = 0;
        ddhBase.HideHighlight();
        if (null != fukidashiBase) {
            fukidashiBase.Hide();
        }

        // Partners can now be dropped, and only players not yet placed are highlighted.
        if(null != ikbSelectPanel){
            ikbSelectPanel.ShowDragDropHighlighting_OnlyNotSetPlayer(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
            ikbSelectPanel.EnableDragDrop(true);
        }
        return true;
    }

    /// <summary>
    /// Clears the base and empties the preview. The cost drops to 0 and the frame highlight comes
    /// back, inviting a new base. UpdateStatus is not run here; Disable has already reset the
    /// gauges.
    /// </summary>
    public void RemoveBasePlayer() {
        DestroyBasePlayerIcon();
        if (null != fukidashiBase) {
            fukidashiBase.Hide();
        }
        basePlayer = null;
        Disable();
        UpdateCost();
        currentBadgeCount = 0;
        currentBadgeCountEx = 0;
        ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
    }

    /// <summary>
    /// Creates the base icon as a child of the frame through the team panel and wires its tap
    /// callbacks. It returns false when the frame is occupied without force, or when no team panel
    /// exists. In the latter case a forced call has already destroyed the old icon.
    /// </summary>
    bool CleateBasePlayerIcon(long _player_manage_id, bool _force_cleate) {
        if(!ddcBase.IsEmpty()){
            if(_force_cleate){
                DestroyBasePlayerIcon();
            }else{
                return false;
            }
        }

        if(null != ikbTeamPanel){
            LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbMyPlayer.MyPlayer myp = table.GetPlayerByMngId(_player_manage_id);
            GameObject goPlayer = ikbTeamPanel.CleatePlayerIcon(_player_manage_id, myp.player_id, iconFrameBase, TeamPanelBase.E_DISP_STATUS.SHOW, false, myp.is_locked);
            IKB_DragDropItem ddi = goPlayer.GetComponent<IKB_DragDropItem>();
            if(null != ddi){
                // Tapping the base icon removes it, while the player-icon tap opens a detail
                // popup.
                ddi.onTapItem = OnTapBaseIcon;
                ddi.onTapPlayerIcon = OnTapPlayer;
            }
            basePlayer = goPlayer.GetComponent<IKB_IconPlayer>();
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Destroys whatever icon the container holds, immediately, so IsEmpty is true right
    /// afterwards. basePlayer is cleared only when an icon was found.
    /// </summary>
    void DestroyBasePlayerIcon(){
        IKB_IconPlayer ply = ddcBase.GetIconPlayer();
        if(null != ply){
            MonoBehaviour.DestroyImmediate(ply.gameObject);
            basePlayer = null;
        }
    }

    /// <summary>
    /// Reads the id from the container's icon; it returns -1 when there is no container or no icon.
    /// </summary>
    public long GetBasePlayerManageId() {
        long manageId = -1;
        if(null != ddcBase){
            IKB_IconPlayer ply = ddcBase.GetIconPlayer();
            if(null != ply){
                manageId = ply.GetMyPlayer().player_mng_id;
            }
        }
        return manageId;
    }

    /// <summary>
    /// Adds a partner. It returns -3 when a check rejects it (its dialog is shown), -1 when no
    /// empty box or panel is available, and 0 on success. The checks run in a fixed order, and the
    /// new id is counted in the remaining-player check.
    /// </summary>
    public int SetPartnerPlayer(long _player_manage_id) {
        print("SetPartnerPlayer");
        
        if(CheckGoalKeeperPartner(_player_manage_id)){
            return -3;
        }
        if(CheckStartingMemberPartner(_player_manage_id)){
            return -3;
        }
        if(CheckOtherDeckPlayer(_player_manage_id)){
            return -3;
        }
        if(CheckLockedPartner(_player_manage_id)){
            return -3;
        }
        // The new id is passed so it counts toward the selection, unlike the -1 used in
        // TrainPlayer.
        if(CheckFewRemainPlayer(_player_manage_id)){
            return -3;
        }
        
        IKB_SelectBox new_box = CleatePartnerPlayerIcon(_player_manage_id);
        
        if(null == new_box){
            return -1;
        }
        
        // Without a base there is no cost or status to recompute.
        if(null != basePlayer) {
            // コスト表示を計算する。
            UpdateCost();
            UpdateStatus();
        }

        // The new box's highlight and speech bubble are hidden once it is filled.
        new_box.HideDragDropHighlight();
        new_box.HideFukidashi();
        return 0;
    }
    
    /// <summary>
    /// Fills the first empty select box with an icon for the player and wires its tap callbacks. It
    /// returns null when either panel is missing or no box is free.
    /// </summary>
    IKB_SelectBox CleatePartnerPlayerIcon(long _player_manage_id){
        IKB_SelectBox box = null;
        if(null != ikbSelectPanel && null != ikbTeamPanel){
            box = ikbSelectPanel.GetEmptySelectBox();
            if(null != box){
                LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
                LdbMyPlayer.MyPlayer myp = table.GetPlayerByMngId(_player_manage_id);
                GameObject goPlayer = ikbTeamPanel.CleatePlayerIcon(_player_manage_id, myp.player_id, box.gameObject, TeamPanelBase.E_DISP_STATUS.SHOW, false, myp.is_locked);
                IKB_DragDropItem ddi = goPlayer.GetComponent<IKB_DragDropItem>();
                if(null != ddi){
                    ddi.onTapItem = OnTapPartnerIcon;
                    ddi.onTapPlayerIcon = OnTapPlayer;
                }
            }
        }
        return box;
    }
    
    /// <summary>
    /// Looks up the same free box CleatePartnerPlayerIcon would use, without creating anything.
    /// </summary>
    public IKB_SelectBox GetEmptySelectBox(){
        IKB_SelectBox box = null;
        if(null != ikbSelectPanel && null != ikbTeamPanel){
            box = ikbSelectPanel.GetEmptySelectBox();
        }
        return box;
    }
    
    /// <summary>
    /// Removal goes through the select panel, which finds the icon by management id.
    /// </summary>
    public void DestroyPartnerPlayerIcon(long _player_manage_id) {
        if(null != ikbSelectPanel){
            ikbSelectPanel.RemovePlayerFromMainTable(_player_manage_id);
        }
    }

    /// <summary>
    /// Returns false when there is no select panel.
    /// </summary>
    public bool IsSetPartnerPlayer(long _player_manage_id) {
        bool set = false;
        if(null != ikbSelectPanel){
            set = ikbSelectPanel.IsSetPartnerPlayer(_player_manage_id);
        }
        return set;
    }

    /// <summary>
    /// Removes the partner, lets the panel compact its boxes, then recomputes the preview if a base
    /// exists.
    /// </summary>
    public void RemovePartnerPlayer(long _player_manage_id) {
        DestroyPartnerPlayerIcon(_player_manage_id);
        if(null != ikbSelectPanel) {
            ikbSelectPanel.ReduceSelectPanel();
        }
        
        if(null != basePlayer) {
            // コスト表示を計算する。
            UpdateCost();
            UpdateStatus();
        }
    }
    
    /// <summary>
    /// Tapping the base icon takes it off and unmasks it in the team panel. In the training screen
    /// mode, the team list is re-sorted when any material-selection sort setting is positive.
    /// </summary>
    void OnTapBaseIcon(GameObject _go_tap_icon){
        IKB_IconPlayer ply = null;
        long plymgid = -1;
        
        if(null != _go_tap_icon){
            ply = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != ply){
                plymgid = ply.GetMyPlayer().player_mng_id;
                
                if(null != ikbTeamPanel && plymgid != -1){
                    // チームパネル上で対象選手のマスクを非表示にする。
                    // マスクを非表示にするだけなので、valaの錬性管理の↓
                    // PlayerLayer.SetPlayerSelect(true)は行わない。
                    RemoveBasePlayer();
                    // Unmasked after RemoveBasePlayer so the team panel shows the player as
                    // available again.
                    ikbTeamPanel.SetIconMask(false,plymgid);
                    
                    // One positive setting is enough to trigger a single re-sort.
                    if (IKB_MainSetting.Instance.screenMode == IKB_MainSetting.ScreenMode.Ikusei)
                    {
                        int[] matSelSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                        foreach(int valueMatSel in matSelSettings)
                        {
                            if(0<valueMatSel)
                            {
                                ikbTeamPanel.RefleshSortTeamMembers();
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Tapping a partner icon removes it, unmasks it in the team panel, and re-sorts under the same
    /// condition as the base tap.
    /// </summary>
    void OnTapPartnerIcon(GameObject _go_tap_icon){
        IKB_IconPlayer ply = null;
        long plymgid = -1;
        
        if(null != _go_tap_icon){
            ply = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != ply){
                plymgid = ply.GetMyPlayer().player_mng_id;
                
                if(null != ikbTeamPanel && plymgid != -1){
                    // The preview is recomputed inside RemovePartnerPlayer before the mask
                    // changes.
                    RemovePartnerPlayer(plymgid);
                    // チームパネル上で対象選手のマスクを非表示にする。
                    // マスクを非表示にするだけなので、valaの錬性管理の↓
                    // PlayerLayer.SetPlayerSelect(true)は行わない。
                    ikbTeamPanel.SetIconMask(false,plymgid);

                    if (IKB_MainSetting.Instance.screenMode == IKB_MainSetting.ScreenMode.Ikusei)
                    {
                        int[] matSelSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                        foreach(int valueMatSel in matSelSettings)
                        {
                            if(0<valueMatSel)
                            {
                                ikbTeamPanel.RefleshSortTeamMembers();
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Opens a detail popup for a tapped icon. Misanga players get the skill-4 popup: ex-misanga by
    /// management id when it owns a first skill, otherwise by master id. Everyone else gets the
    /// player detail popup in two-button mode.
    /// </summary>
    void OnTapPlayer(GameObject player) {
        // A tap during a sequence change is ignored, so repeated taps do not open several popups.
        if(SequenceManager.Instance.IsChanging()) return;//連続タップしたら中断
        MonoBehaviour.print("OnTapPlayer");
        IKB_IconPlayer p = player.GetComponent<IKB_IconPlayer>();
        long plymgid;
        LdbMyPlayer.MyPlayer myp = p.GetMyPlayer();
        plymgid = myp.player_mng_id;

        GameObject tap_to_show_obj;
        seq_skill4_detail_popup seqSkill4Detail;

        // ミサンガのスキル４詳細ポップアップは第三引数が違うので、ここで別けている
        int masterId = UI_get_comm_datas.GetMasterId(plymgid);
        // The master id is resolved from the management id so the misanga tests can use master
        // data.
        PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(masterId);
        if (ModelManager.IsMisanga(mItem_ply)) {
            if (ModelManager.IsExMisanga(masterId)) {
                // The owned player's first skill id is read through a generic accessor and
                // converted to int.
                int ex_misanga_skill_id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(plymgid, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false));
                // With no first skill there is nothing to show, so the tap does nothing.
                if (0 >= ex_misanga_skill_id) {
                    // 習得スキルが無いので、何の反応も起きない
                    return;
                }
                
                tap_to_show_obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);
                seqSkill4Detail = tap_to_show_obj.GetComponent<seq_skill4_detail_popup>();
                seqSkill4Detail.Init(plymgid, -10f, false);
            } else {
                // The non-ex variant is initialised by master id, with the flag set to true.
                tap_to_show_obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);
                seqSkill4Detail = tap_to_show_obj.GetComponent<seq_skill4_detail_popup>();
                seqSkill4Detail.Init(masterId, -10f, true);
            }
            return;
        }

        GameObject popup_player_detail = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);

        if(null != popup_player_detail) {
            print(player.transform.parent.name);
            // Icons inside a select box are partners; their popup hides the favourite-lock
            // control.
            if(player.transform.parent.name.Contains("SelectBox")) {
                popup_player_detail.SendMessage("ShowFavoriteLock", false);
            }
            seq_player_detail_popup detailDetail = popup_player_detail.GetComponent<seq_player_detail_popup>();


            if(null != detailDetail) {
                // Opened in two-button mode for the owned player at z -10, with the tapped icon
                // handed over as the target.
                UI_PDP_ButtonsController.MODE mode = UI_PDP_ButtonsController.MODE.TWO_BUTTON_KAKUSEI;
                detailDetail.Init(plymgid, mode, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10f, null, string.Empty, false, -1, -1, -1);
                detailDetail.target_player_icon = p.playerIconTypeC;
            }
        }
    }

    /// <summary>
    /// Writes the texts of slot labels 1 to 3 for the chosen type, each in [80AAFF] colour markup
    /// with a trailing newline. The label's x scale is set from the matching width value.
    /// </summary>
    void DisplaySlotLabels(DispLabelType type) {
        switch (type) {
            case DispLabelType.DEFAULT:
                SetSlotTypeLabel(slot01Label, "[80AAFF]スロット01[-]\n", slot_type_font_size);
                SetSlotTypeLabel(slot02Label, "[80AAFF]スロット02[-]\n", slot_type_font_size);
                SetSlotTypeLabel(slot03Label, "[80AAFF]スロット03[-]\n", slot_type_font_size);
                break;
            case DispLabelType.PLAYER:
                SetSlotTypeLabel(slot01Label, "[80AAFF]スキル01[-]\n", skill_type_font_size);
                SetSlotTypeLabel(slot02Label, "[80AAFF]スキル02[-]\n", skill_type_font_size);
                SetSlotTypeLabel(slot03Label, "[80AAFF]スキル03[-]\n", skill_type_font_size);
                break;
            case DispLabelType.MANAGER:
                SetSlotTypeLabel(slot01Label, "[80AAFF]T.カラー01[-]\n", team_color_type_font_size);
                SetSlotTypeLabel(slot02Label, "[80AAFF]T.カラー02[-]\n", team_color_type_font_size);
                SetSlotTypeLabel(slot03Label, "[80AAFF]T.カラー03[-]\n", team_color_type_font_size);
                break;
        }
    }

    /// <summary>
    /// Sets the label's x scale before its text, because the label resizes with its content. Only x
    /// is overridden; y and z keep their current values.
    /// </summary>
    void SetSlotTypeLabel(GameObject go_label, string text, float size_x) {
        UILabel ctl_label = go_label.GetComponent<UILabel>();

        // Label 文章を変更すると、それに合わせてサイズ変更してしまう為、サイズをInspectorでの設定時に戻します。
        Vector3 label_scale = ctl_label.transform.localScale;
        label_scale.x = size_x;
        ctl_label.transform.localScale = label_scale;

        // The text is applied after the scale.
        ctl_label.text = text;
    }

    /// <summary>
    /// For a position-6 base, every partner must be at position 6 or 7; the first other partner
    /// shows dialog 10. Example: partners at positions 7 and 2 trigger the dialog on the second.
    /// Other bases pass.
    /// </summary>
    bool CheckPlayerPartner() {
        if (null != basePlayer) {
            IKB_IconPlayer icon = ddcBase.GetIconPlayer();
            if (icon != null) {
                PlayerMasterAsset base_mItem = PlayerMasterManager.Instance.Get(icon.GetMyPlayer().player_id);
                if (base_mItem.position == 6) {
                    IKB_IconPlayer[] partner_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
                    if (partner_list != null) {
                        foreach (IKB_IconPlayer p in partner_list) {
                            PlayerMasterAsset p_mItem = PlayerMasterManager.Instance.Get(p.GetMyPlayer().player_id);
                            // Allowed partner positions for this base are 6 and 7.
                            if (p_mItem.position == 6 || p_mItem.position == 7) {
                                //HCかサポートコーチなので、次のenequey
                                continue;
                            } else {
                                ShowDialogBox(10);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The converse rule: a base not at position 6 may not take partners at position 6 or 7, and
    /// the first such partner shows dialog 11.
    /// </summary>
    bool CheckHeadCoachPartner() {
        if (null != basePlayer) {
            IKB_IconPlayer icon = ddcBase.GetIconPlayer();
            if (icon != null) {
                PlayerMasterAsset base_mItem = PlayerMasterManager.Instance.Get(icon.GetMyPlayer().player_id);
                if (base_mItem.position != 6) {
                    IKB_IconPlayer[] partner_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
                    if (partner_list != null) {
                        foreach (IKB_IconPlayer p in partner_list) {
                            PlayerMasterAsset p_mItem = PlayerMasterManager.Instance.Get(p.GetMyPlayer().player_id);
                            // Partners at other positions are skipped.
                            if (p_mItem.position != 6 && p_mItem.position != 7) {
                                //HCかサポートコーチ以外なので、次のenequey
                                continue;
                            } else {
                                ShowDialogBox(11);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows dialog 12 when a limit-break coach of the base's kind has lower rarity than the base.
    /// Position 6 checks head-coach coaches, and positions other than 4, 5, 7 and 8 check player
    /// coaches. This is the rarity rule under which CalculatePartnerLimitBreak counts nothing for
    /// that partner.
    /// </summary>
    bool CheckLowerRarityLimitBreakCoachPartner() {
        if (null != basePlayer) {
            IKB_IconPlayer icon = ddcBase.GetIconPlayer();
            if (icon != null) {
                PlayerMasterAsset base_mItem = PlayerMasterManager.Instance.Get(icon.GetMyPlayer().player_id);
                IKB_IconPlayer[] partner_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
                if (partner_list != null) {
                    // Position-6 bases only look at coaches marked for head coaches.
                    if (base_mItem.position == 6) {
                        // base player(錬成行う選手)がHCならば、コーチ素材に対して処理を行う
                        foreach (IKB_IconPlayer p in partner_list) {
                            int id = p.GetMyPlayer().player_id;
                            PlayerMasterAsset p_mItem = PlayerMasterManager.Instance.Get(id);
                            if (!ModelManager.IsLimitBreakCoachForHeadCoach(id)) {
                                //HCコーチでないので、次のenequey
                                continue;
                            }
                            // Strictly lower rarity triggers the dialog; equal rarity passes.
                            if (base_mItem.rarity > p_mItem.rarity) {
                                ShowDialogBox(12);
                                return true;
                            }
                        }
                    }
                    else if (base_mItem.position != 4 &&
                             base_mItem.position != 5 &&
                             base_mItem.position != 7 &&
                             base_mItem.position != 8) {
                        // base player(錬成行う選手)がHCでないならば、選手コーチ素材に対して処理を行う
                        foreach (IKB_IconPlayer p in partner_list) {
                            // The player-coach branch runs for bases outside positions 4 to 8.
                            int id = p.GetMyPlayer().player_id;
                            PlayerMasterAsset p_mItem = PlayerMasterManager.Instance.Get(id);
                            if (!ModelManager.IsLimitBreakCoachForPlayer(id)) {
                                //選手コーチでないので、次のenequey
                                continue;
                            }
                            // The same strict comparison as in the head-coach branch.
                            if (base_mItem.rarity > p_mItem.rarity) {
                                ShowDialogBox(12);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows dialog 13 when at least one limit-break coach of the base's kind is selected and the
    /// base's limit_break has already reached the table's limit_break_max. Bases at positions 4, 5,
    /// 7 and 8 never find a coach here.
    /// </summary>
    bool CheckLimitBreakCountIsMax() {
        // 最大Limit Breakの取得
        LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();

        if (null != basePlayer) {
            IKB_IconPlayer icon = ddcBase.GetIconPlayer();
            if (icon != null) {
                PlayerMasterAsset base_mItem = PlayerMasterManager.Instance.Get(icon.GetMyPlayer().player_id);
                IKB_IconPlayer[] partner_list = selectTable.GetComponentsInChildren<IKB_IconPlayer>();

                // Only the presence of one fitting coach matters, so each loop stops at the first
                // one.
                bool isLimitBreakCoach = false;

                if (partner_list != null) {
                    if (base_mItem.position == 6) {
                        // base player(錬成行う選手)がHCならば、コーチ素材に対して処理を行う
                        foreach (IKB_IconPlayer p in partner_list) {
                            int id = p.GetMyPlayer().player_id;
                            if (!ModelManager.IsLimitBreakCoachForHeadCoach(id)) {
                                //HCコーチでないので、次のenequey
                                continue;
                            }
                            isLimitBreakCoach = true;
                            break;
                        }
                    }
                    else if (base_mItem.position != 4 &&
                             base_mItem.position != 5 &&
                             base_mItem.position != 7 &&
                             base_mItem.position != 8) {
                        // base player(錬成行う選手)がHCでないならば、選手コーチ素材に対して処理を行う
                        foreach (IKB_IconPlayer p in partner_list) {
                            int id = p.GetMyPlayer().player_id;
                            if (!ModelManager.IsLimitBreakCoachForPlayer(id)) {
                                //選手コーチでないので、次のenequey
                                continue;
                            }
                            isLimitBreakCoach = true;
                            break;
                        }
                    }
                }

                // Without a fitting coach, a base at the cap passes this check.
                if (isLimitBreakCoach) {
                    if(icon.GetMyPlayer().limit_break >= ldb_my.limit_break_max) {
                        ShowDialogBox(13);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Team-colour counterpart of CalculateSkill, used for position-6 bases. The cap is
    /// teamcolor_level_max. Sharing counts every matching entry in a partner's team_color array.
    /// The versatile test reads only the partner's first colour and covers slots 1 to 3 or 9. The
    /// coach rate comes from position-7 partners, and the last scaling uses the team-colour boost.
    /// </summary>
    float CalculateTeamColor(int skillId, int skillLevel, int skill_index)
    {
        float skillLevelFinal = 0;
        float skillLvMaxFinal = 1.0f;
        LdbMyPlayer ldb_my = LDBManager.Instance.GetTable<LdbMyPlayer>();

        if (skillId < 1)
        {
            //player has no skill, return
            return skillLevelFinal;
        }

        // The cap is the team-colour level maximum.
        int skill_lv_max_value = ldb_my.teamcolor_level_max;

        if (skillLevel >= skill_lv_max_value)
        {
            switch (skill_index)
            {
                case 1:
                    sk01LvMaxLabel.SetActive(true);
                    break;
                case 2:
                    sk02LvMaxLabel.SetActive(true);
                    break;
                case 3:
                    sk03LvMaxLabel.SetActive(true);
                    break;
                case 4:
                    sk04LvMaxLabel.SetActive(true);
                    break;
                default: break;
            }
            return skillLvMaxFinal;
        }

        // Example: skillup_percent 10 at level 1 gives 10.
        IKB_IconPlayer base_player = basePlayer.GetComponent<IKB_IconPlayer>();
        LdbMyPlayer.MyPlayer player = base_player.GetMyPlayer();
        PlayerMasterAsset mItem_ply = PlayerMasterManager.Instance.Get(player.player_id);

        if (null != mItem_ply)
        {
            // The start value uses the same level factor table as skills.
            skillLevelFinal = mItem_ply.skillup_percent * GetSkillLevelUpProbability(skillLevel);

            int versatileSkillCount = 0;
            int versatile_skill_count_should_store_true = 0;
            float versatileSkillRate = 0;

            IKB_IconPlayer[] partners = selectTable.GetComponentsInChildren<IKB_IconPlayer>();
            foreach (IKB_IconPlayer partnerObj in partners)
            {
                LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                // A partner holding the same colour twice counts twice toward the doubling.
                for (int i = 0; i < partner.team_color.Length; i++) {
                if (skillId == LdbMyPlayer.GetTeamColorArray(partner.team_color, i).id)
                {
                    versatileSkillCount++;
                }
                }
                // Unlike CalculateSkill, a partner can count both as sharing and as versatile.
                if (partner.team_color.Length > 0) {
                    int versatileSkillID = LdbMyPlayer.GetTeamColorArray(partner.team_color, 0).id;
                    if (versatileSkillID > 0) {
                        TeamColorData.Data tmpSkillMaster = LoadTeamColor.Instance.GetTeamColorInfo(versatileSkillID);
                        // Slot indexes 1 to 3 match their versatile values; versatile 9 matches
                        // any slot.
                        if ( (tmpSkillMaster.versatile == 1 && skill_index == 1)
                        ||   (tmpSkillMaster.versatile == 2 && skill_index == 2)
                        ||   (tmpSkillMaster.versatile == 3 && skill_index == 3)
                        ||   tmpSkillMaster.versatile == 9) {
                            versatile_skill_count_should_store_true++;
                            versatileSkillRate += mItem.skillup_percent;
                        }
                    }
                }
            }

            // Example: one sharing partner gives 2^0 = 1, so the value stays 10.
            if (versatileSkillCount > 0)
            {
                skillLevelFinal *= Mathf.Pow(2f, versatileSkillCount - 1);
            }

            // If that partner's first colour is versatile 9 with skillup_percent 10, the rate is
            // 10 - 0 = 10 and the value becomes 100.
            if (versatile_skill_count_should_store_true > 0)
            {
                versatileSkillRate -= versatile_skill_count_should_store_true - 1;
                skillLevelFinal *= versatileSkillRate;
            }

            // With neither sharing nor versatile partners the chance is 0.
            if (versatileSkillCount == 0 && versatile_skill_count_should_store_true == 0) {
                skillLevelFinal = 0;
            } else {
                float supportCoachSkillRate = 0.0f;
                // スキルアップに関わる監督かサポートがいるか判定
                int supportCoachSkillRate_should_store_true = 0;

                foreach (IKB_IconPlayer partnerObj in partners) {
                    LdbMyPlayer.MyPlayer partner = partnerObj.GetMyPlayer();
                    PlayerMasterAsset mItem = PlayerMasterManager.Instance.Get(partner.player_id);
                    bool is_skill_support_coach = false;
                    int team_color = LdbMyPlayer.GetTeamColorArray(partner.team_color, 0).id;
                    if (team_color > 0) {
                        TeamColorData.Data skill_master_data = LoadTeamColor.Instance.GetTeamColorInfo(team_color);
                        is_skill_support_coach = (0 < skill_master_data.versatile) ? true : false;
                    }
                    // Position-7 partners whose first colour is not versatile add their
                    // skillup_percent to the coach rate.
                    if (mItem != null && mItem.position == 7 && !is_skill_support_coach) {
                        supportCoachSkillRate += mItem.skillup_percent;
                        supportCoachSkillRate_should_store_true++;
                    }
                }

                if (supportCoachSkillRate_should_store_true > 0) {
                    supportCoachSkillRate -= (supportCoachSkillRate_should_store_true - 1);
                    skillLevelFinal = skillLevelFinal * supportCoachSkillRate;
                }
            }
        }

        // ikusei up rates
        skillLevelFinal = Mathf.Min(1, Mathf.Round(skillLevelFinal * ldb_my.Ikusei_boost_team_color_up) * 0.01f);

        // After the boost (1 in the example), 100 is rounded, multiplied by 0.01 and capped,
        // giving a full gauge of 1.
        return skillLevelFinal;
    }
}
