/*
 * Hosts the popups of the skill-learning screen: 42 DialogBox objects, of which at most one is
 * shown at a time, chosen by integer id. Awake puts a skill panel under each panel root and hides
 * the host. Init runs from Start, or earlier from Show. It maps each DialogId slot to its
 * Inspector-assigned box and points the button of the plain notice boxes at Dismiss. Show closes
 * every box, opens the chosen one and turns off the device back button; Dismiss closes it, hides
 * the host and turns the back button on again, so the two calls come in pairs. SetSkill and
 * SetTeamcolor fill the panels under the root arrays with a skill's or team colour's name, text
 * and icon.
 */
using UnityEngine;

public class SkillSyuutoku_Dialog : MonoBehaviour {

	/// <summary>
	/// Init copies each box into dialogBoxArray at the slot of its DialogId. Field order does not
	/// match enum order, so a new box needs a field, an enum member and an Init line.
	/// </summary>
	public DialogBox gkPartnerDialogBox;
	public DialogBox startMemberPartnerDialogBox;
	public DialogBox otherDeckPartnerDialogBox;
	public DialogBox syuutokuConfirmationDialogBox;
	public DialogBox moneyInsufficientDialogBox;
	public DialogBox lockedPartnerDialogBox;
	public DialogBox coachSponserDialog;
	public DialogBox baseAndPartnerSameDialog;
	public DialogBox syuutokuConfirmWithRarePartnerDialog;
	public DialogBox syuutokuBaseIsNotApplicableDialog;
	public DialogBox syuutokuWarning1Dialog;
	public DialogBox syuutokuWarning2Dialog;
	public DialogBox syuutokuWarning3Dialog;
	public DialogBox syuutokuWarning4Dialog;
	public DialogBox syuutokuWarning5Dialog;
	public DialogBox syuutokuWarning6Dialog;
	public DialogBox versatileSkillWarning1Dialog;
	public DialogBox versatileSkillWarning2Dialog;
	public DialogBox versatileSkillWarning3Dialog;
	public DialogBox versatileSkillWarning4Dialog;
	public DialogBox fewPlayersDialog;
	public DialogBox haveSkillMaxDialog;
	public DialogBox partnerStudyAbroadDialog;
	public DialogBox baseStudyAbroadDialog;

	public DialogBox teamcolorSyuutokuConfirmationDialog;
	public DialogBox teamcolorSyuutokuConfirmWithRarePartnerDialog;
	public DialogBox teamcolorSyuutokuBaseIsNotApplicableDialog;
	public DialogBox haveTeamcolorMaxDialog;
	public DialogBox teamcolorSyuutokuWarning1Dialog;
	public DialogBox teamcolorSyuutokuWarning2Dialog;
	public DialogBox teamcolorSyuutokuWarning3Dialog;
	public DialogBox teamcolorSyuutokuWarning4Dialog;
	public DialogBox teamcolorSyuutokuWarning5Dialog;
	public DialogBox teamcolorSyuutokuWarning6Dialog;
	public DialogBox versatileColorWarning1Dialog;
	public DialogBox versatileColorWarning2Dialog;
	public DialogBox versatileColorWarning3Dialog;
	public DialogBox versatileColorWarning4Dialog;
	public DialogBox MisangaSyuutokuConfirmationDialog;
	public DialogBox MisangaAlreadySetWarningDialog;
	public DialogBox PlayerAlreadySetWarningDialog;
	public DialogBox AlreadyHaveSkill4WarningDialog;


	/// <summary>
	/// Show takes a plain int, so these numbers are what matters: GoalKeeperPartnerDialog is 0,
	/// SyuutokuConfirmWithRarePartnerDialog 1, StartingMemberPartnerDialog 2, and so on up to
	/// AlreadyHaveSkill4WarningDialog at 41. Inserting a member in the middle shifts every later
	/// value.
	/// </summary>
	public enum DialogId : int {
		GoalKeeperPartnerDialog = 0,
		SyuutokuConfirmWithRarePartnerDialog,
		StartingMemberPartnerDialog,
		OtherDeckPartnerDialog,
		SyuutokuConfirmationDialog,
		MoneyInsufficientDialog,
		LockedPartnerDialog,
		CoachSponserDialog,
		BaseAndPartnerSameDialog,
		SyuutokuBaseIsNotApplicableDialog,
		SyuutokuWarning1Dialog,
		SyuutokuWarning2Dialog,
		SyuutokuWarning3Dialog,
		SyuutokuWarning4Dialog,
		SyuutokuWarning5Dialog,
		SyuutokuWarning6Dialog,
		VersatileSkillWarning1Dialog,
		VersatileSkillWarning2Dialog,
		VersatileSkillWarning3Dialog,
		VersatileSkillWarning4Dialog,
		FewPlayersDialog,
		HaveSkillMaxDialog,
		PartnerStudyAbroadDialog,
		BaseStudyAbroadDialog,
		TeamcolorSyuutokuConfirmationDialog,
		TeamcolorSyuutokuConfirmWithRarePartnerDialog,
		TeamcolorSyuutokuBaseIsNotApplicableDialog,
		HaveTeamcolorMaxDialog,
		TeamcolorSyuutokuWarning1Dialog,
		TeamcolorSyuutokuWarning2Dialog,
		TeamcolorSyuutokuWarning3Dialog,
		TeamcolorSyuutokuWarning4Dialog,
		TeamcolorSyuutokuWarning5Dialog,
		TeamcolorSyuutokuWarning6Dialog,
		VersatileColorWarning1Dialog,
		VersatileColorWarning2Dialog,
		VersatileColorWarning3Dialog,
		VersatileColorWarning4Dialog,
		MisangaSyuutokuConfirmationDialog,
		MisangaAlreadySetWarningDialog,
		PlayerAlreadySetWarningDialog,
        AlreadyHaveSkill4WarningDialog,

        /// <summary>
        /// Not a dialog. Its value, 42, is the length of dialogBoxArray and the exclusive upper
        /// bound that Show checks ids against.
        /// </summary>
        DialogIdMax

	};


	// Use this for initialization
	void Awake() {
        // Instantiates the SkillPanelN prefab from Resources under each non-null root; these are
        // the panels that SetSkill later searches with GetComponentsInChildren. A null array or a
        // null entry is skipped.
        if (skill_panel_roots != null) {
            foreach (var skill_panel_root in skill_panel_roots) {
                if (null != skill_panel_root) {
                    NGUITools.AddChild(skill_panel_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject);
                }
            }
        }

        // Team colour roots get the same prefab as the skill roots; only the kind and data passed
        // later by SetTeamcolor set them apart.
        if (teamcolor_panel_roots != null) {
            foreach (var team_color_panel_root in teamcolor_panel_roots) {
                if (team_color_panel_root != null)
                {
                    NGUITools.AddChild(team_color_panel_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject);
                }
            }
        }


		// Because the object is deactivated here, Start, and with it Init, does not run until the
		// object is first activated. For that reason Show checks for a missing array itself.
		gameObject.SetActive(false);
	}
	void Start () {
		Init();
	}

	void Update () {
		
	}

	private void Init() {
		// The null check makes the table build only once, whichever of Start or Show reaches it
		// first.
		if(dialogBoxArray == null) {
			// Sized from DialogIdMax, so every enum member has a slot; a slot whose field was left
			// empty in the Inspector stays null.
			dialogBoxArray = new DialogBox[(int)DialogId.DialogIdMax];
			dialogBoxArray[(int)DialogId.GoalKeeperPartnerDialog]         				= gkPartnerDialogBox;
			dialogBoxArray[(int)DialogId.SyuutokuConfirmationDialog]      				= syuutokuConfirmationDialogBox;
			dialogBoxArray[(int)DialogId.StartingMemberPartnerDialog]     				= startMemberPartnerDialogBox;
			dialogBoxArray[(int)DialogId.OtherDeckPartnerDialog]          				= otherDeckPartnerDialogBox;
			dialogBoxArray[(int)DialogId.SyuutokuConfirmWithRarePartnerDialog] 			= syuutokuConfirmWithRarePartnerDialog;
			dialogBoxArray[(int)DialogId.MoneyInsufficientDialog]         				= moneyInsufficientDialogBox;
			dialogBoxArray[(int)DialogId.LockedPartnerDialog]             				= lockedPartnerDialogBox;
			dialogBoxArray[(int)DialogId.CoachSponserDialog]              				= coachSponserDialog;
			dialogBoxArray[(int)DialogId.BaseAndPartnerSameDialog]        				= baseAndPartnerSameDialog;
			dialogBoxArray[(int)DialogId.SyuutokuBaseIsNotApplicableDialog] 			= syuutokuBaseIsNotApplicableDialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning1Dialog]          				= syuutokuWarning1Dialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning2Dialog]          				= syuutokuWarning2Dialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning3Dialog]          				= syuutokuWarning3Dialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning4Dialog]          				= syuutokuWarning4Dialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning5Dialog]          				= syuutokuWarning5Dialog;
			dialogBoxArray[(int)DialogId.SyuutokuWarning6Dialog]       					= syuutokuWarning6Dialog;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning1Dialog]    				= versatileSkillWarning1Dialog;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning2Dialog]    				= versatileSkillWarning2Dialog;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning3Dialog]    				= versatileSkillWarning3Dialog;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning4Dialog]    				= versatileSkillWarning4Dialog;
			dialogBoxArray[(int)DialogId.FewPlayersDialog]								= fewPlayersDialog;
			dialogBoxArray[(int)DialogId.HaveSkillMaxDialog]	 		                = haveSkillMaxDialog;
            dialogBoxArray[(int)DialogId.PartnerStudyAbroadDialog]                      = partnerStudyAbroadDialog;
            dialogBoxArray[(int)DialogId.BaseStudyAbroadDialog]                         = baseStudyAbroadDialog;

            // チームカラーダイアログ------------------------------------------------
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuConfirmationDialog]           = teamcolorSyuutokuConfirmationDialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuConfirmWithRarePartnerDialog] = teamcolorSyuutokuConfirmWithRarePartnerDialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuBaseIsNotApplicableDialog] = teamcolorSyuutokuBaseIsNotApplicableDialog;
            dialogBoxArray[(int)DialogId.HaveTeamcolorMaxDialog]                    = haveTeamcolorMaxDialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning1Dialog]               = teamcolorSyuutokuWarning1Dialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning2Dialog]               = teamcolorSyuutokuWarning2Dialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning3Dialog]               = teamcolorSyuutokuWarning3Dialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning4Dialog]               = teamcolorSyuutokuWarning4Dialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning5Dialog]               = teamcolorSyuutokuWarning5Dialog;
            dialogBoxArray[(int)DialogId.TeamcolorSyuutokuWarning6Dialog]               = teamcolorSyuutokuWarning6Dialog;
            dialogBoxArray[(int)DialogId.VersatileColorWarning1Dialog]                  = versatileColorWarning1Dialog;
            dialogBoxArray[(int)DialogId.VersatileColorWarning2Dialog]                  = versatileColorWarning2Dialog;
            dialogBoxArray[(int)DialogId.VersatileColorWarning3Dialog]                  = versatileColorWarning3Dialog;
            dialogBoxArray[(int)DialogId.VersatileColorWarning4Dialog]                  = versatileColorWarning4Dialog;
            // The versatile colour warnings get the same Dismiss-only handler as the main block
            // below. These lines dereference the slot, so each of these four boxes must be
            // assigned or Init throws.
            dialogBoxArray[(int)DialogId.VersatileColorWarning1Dialog].onClickButton    = OnClickButton;
            dialogBoxArray[(int)DialogId.VersatileColorWarning2Dialog].onClickButton    = OnClickButton;
            dialogBoxArray[(int)DialogId.VersatileColorWarning3Dialog].onClickButton    = OnClickButton;
            dialogBoxArray[(int)DialogId.VersatileColorWarning4Dialog].onClickButton    = OnClickButton;
            // ミサンガダイアログ
            dialogBoxArray[(int)DialogId.MisangaSyuutokuConfirmationDialog] = MisangaSyuutokuConfirmationDialog;
            dialogBoxArray[(int)DialogId.MisangaAlreadySetWarningDialog] = MisangaAlreadySetWarningDialog;
            dialogBoxArray[(int)DialogId.PlayerAlreadySetWarningDialog] = PlayerAlreadySetWarningDialog;
			dialogBoxArray[(int)DialogId.AlreadyHaveSkill4WarningDialog] = AlreadyHaveSkill4WarningDialog;

            // ------------------------------------------------

			dialogBoxArray[(int)DialogId.LockedPartnerDialog].onClickButton 			= OnClickButton;
			dialogBoxArray[(int)DialogId.StartingMemberPartnerDialog].onClickButton 	= OnClickButton;
			dialogBoxArray[(int)DialogId.CoachSponserDialog].onClickButton          	= OnClickButton;
			dialogBoxArray[(int)DialogId.FewPlayersDialog].onClickButton            	= OnClickButton;
			dialogBoxArray[(int)DialogId.HaveSkillMaxDialog].onClickButton          	= OnClickButton;
			dialogBoxArray[(int)DialogId.PartnerStudyAbroadDialog].onClickButton    	= OnClickButton;
			dialogBoxArray[(int)DialogId.BaseStudyAbroadDialog].onClickButton       	= OnClickButton;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning1Dialog].onClickButton	= OnClickButton;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning2Dialog].onClickButton	= OnClickButton;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning3Dialog].onClickButton	= OnClickButton;
			dialogBoxArray[(int)DialogId.VersatileSkillWarning4Dialog].onClickButton	= OnClickButton;

            dialogBoxArray[(int)DialogId.HaveTeamcolorMaxDialog].onClickButton          = OnClickButton;
            dialogBoxArray[(int)DialogId.MisangaAlreadySetWarningDialog].onClickButton  = OnClickButton;
            dialogBoxArray[(int)DialogId.PlayerAlreadySetWarningDialog].onClickButton   = OnClickButton;
			dialogBoxArray[(int)DialogId.AlreadyHaveSkill4WarningDialog].onClickButton  = OnClickButton;

			// Starts with no box open; Show sets this field and Dismiss clears it.
			currentDialogBox = null;
        }
	}

	public void Show(int dialogId) {
		// Show can run before Start because Awake deactivated the object, so the array is built
		// here on demand.
		if(dialogBoxArray == null) {
			Init();
		}

		// Closes every box first, so that only the requested one is visible afterwards, even if no
		// Dismiss followed the last Show.
		foreach(DialogBox dialogBox in dialogBoxArray) {
			dialogBox.Dismiss();
		}

		// An id outside 0 to 41 is ignored. currentDialogBox then keeps its earlier value, and the
		// log below is reached only when that value is null.
		if(dialogId >= 0 && dialogId < (int)DialogId.DialogIdMax) {
			currentDialogBox = dialogBoxArray[dialogId];
		} 

		// The host object is activated before the box is shown, since a box under an inactive
		// parent would not appear.
		if(currentDialogBox != null) {
			gameObject.SetActive(true);
			currentDialogBox.Show();
			IKB_MainSetting.Instance.enable_hw_back_button_from_dialog( false );	// トレパ版 ケータイ端末の「戻る」ボタン 無効
		} else {
			Debug.Log("Skill Syuutoku Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}

	}

	/// <summary>
	/// Works with no box open: it skips the inner Dismiss but still hides the host, clears the
	/// current box and turns the back button on again.
	/// </summary>
	public void Dismiss() {
		if(currentDialogBox) {
			currentDialogBox.Dismiss();
		}
		gameObject.SetActive(false);
		currentDialogBox = null;

		// Undoes the disable done in Show; a Show with no matching Dismiss leaves the back button
		// off.
		IKB_MainSetting.Instance.enable_hw_back_button_from_dialog( true);	// トレパ版 ケータイ端末の「戻る」ボタン 有効
	}

	/// <summary>
	/// Indexed by (int)DialogId; null until Init runs.
	/// </summary>
	private DialogBox[] dialogBoxArray;
	/// <summary>
	/// The box that Show last opened, or null after Dismiss.
	/// </summary>
	private DialogBox currentDialogBox;


	/// <summary>
	/// Looks up the skill once, then re-initialises every UI_PDP_SkillPanelController under each
	/// skill root with its name, description and icon. The player's skill level cap from the
	/// LdbMyPlayer table is passed as the maximum. When skill_panel_roots is null nothing is
	/// updated, but the table lookup still runs first.
	/// </summary>
	public void SetSkill(int _skill_id){
		LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int player_skill_max = ldb_player.skill_level_max;
		if(skill_panel_roots != null){
			SkillMaster.Data skill_data = UI_skill_datas.get_skill_data(_skill_id);
			foreach(GameObject skill_panel_root in skill_panel_roots){
				if(null != skill_panel_root){
					// Finds the controller of the panel that Awake instantiated under this root,
					// along with any other controllers nested there.
					UI_PDP_SkillPanelController[] scripts = skill_panel_root.GetComponentsInChildren<UI_PDP_SkillPanelController>();
					foreach(UI_PDP_SkillPanelController skill_panel_controller in scripts){
						// Every controller receives the same values, so each root shows the same
						// skill; for example, an icon_type of 3 becomes icon index 2.
						skill_panel_controller.Init(
							UI_PDP_SkillPanelController.KIND.SKILL,
							skill_data.name,
							skill_data.description,
							-2,
							player_skill_max,
							skill_data.icon_type-1,	// 0からスタートするため都合上-1で調整
							false,
							false,
							null,
							false,
							null);
					}
				}
			}
		}
	}

    /// <summary>
    /// Fills every panel under teamcolor_panel_roots with the team colour's name, effect text and
    /// icon. It uses kind TEAM_SKILL and passes the player's team colour level cap as the maximum.
    /// </summary>
    public void SetTeamcolor(int id, int partner_team_color_level )
    {
		// Ids of zero or below return before any lookup, leaving the panels as they were.
		if (id <= 0){
			return;
		}

        UI_PDP_SkillPanelController.KIND kind = UI_PDP_SkillPanelController.KIND.TEAM_SKILL;
		string name = UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
		string effect = UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
		// get_skill_data returns an object here. The name and effect are read with as string,
		// which gives null for a value that is not a string, while the icon is unboxed with a cast
		// that throws unless the stored value is an int.
		int icon = (int)UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
		
		// Passed as the panel level in the same way that SetSkill passes -2.
		int	partnerLevel = -2;
		LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int player_teamcolor_max = ldb_player.teamcolor_level_max;

		// A null roots array leaves the panels untouched, but the data and table lookups above
		// have already run.
		if(teamcolor_panel_roots != null){
			foreach(GameObject parentController in teamcolor_panel_roots){
				if(parentController != null){
					UI_PDP_SkillPanelController[] scripts = parentController.GetComponentsInChildren<UI_PDP_SkillPanelController>();
					foreach(UI_PDP_SkillPanelController skillPanelController in scripts){
						skillPanelController.Init(kind, name, effect, partnerLevel, player_teamcolor_max, icon, false, false, null, false, null);
					}
				}
			}
		}

	}

    // 基本チームカラー＆インサイトカラー(パートナー)
    public void SetTeamcolorWithInsightColor(int id, LdbMyPlayer.TeamColor []base_team_color, int partner_team_color_level, bool rarity_check = false )
    {
    }

    /// <summary>
    /// ダイアログボタンコールバック
    /// </summary>
    /// <param name="buttonId">Button identifier.</param>
    void OnClickButton(int buttonId) { Dismiss(); }



	/// <summary>
	/// Roots that Awake fills with a skill panel and SetSkill updates.
	/// </summary>
	public GameObject[] skill_panel_roots;
	public GameObject skill_panel_prefab;

	/// <summary>
	/// Roots that Awake fills with the same panel prefab and SetTeamcolor updates.
	/// </summary>
	public GameObject[] teamcolor_panel_roots;
	public GameObject[] insightcolor_panel_roots;

	// ダイアログでレアリティ入れ替えが行われるときに、メッセージを表示するラベル
	public UILabel rareLabel;
	public UILabel rareLabelHco;
}
