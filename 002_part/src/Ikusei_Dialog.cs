/*
 * Shows one of sixteen confirmation or warning dialogs, chosen by a numeric id. Init copies the
 * inspector-assigned boxes into an array indexed by DialogId. Show closes every box, shows the
 * chosen one and turns the hardware back button off. Dismiss closes the current box, hides this
 * object and turns the back button on again. Init runs from Start or from the first Show,
 * whichever comes first.
 */
using UnityEngine;


public class Ikusei_Dialog : MonoBehaviour
{
	public DialogBox		gkPartnerDialogBox;								///< GKが選択された場合
	public DialogBox		rarePartnerDialogBox;							///< レアが選択された場合
	public DialogBox		startMemberPartnerDialogBox;					///< スタメンが選択された場合
	public DialogBox		otherDeckPartnerDialogBox;						///< 他のデッキ固有が選択された場合
	public DialogBox		ikuseiConfirmationDialogBox;					///< 「育成する」ボタンを押した場合
	public DialogBox		moneyInsufficientDialogBox;						///< お金不足が発生した場合
	public DialogBox		lockedPartnerDialogBox;							///< ロック中のカードが選択された場合
	public DialogBox		coachSponserDialog;								///< スポンサー監督のカードが選択された場合
	public DialogBox		baseAndPartnerSameDialog;						///< ベースと素材が同じ場合
	public DialogBox		fewPlayersDialog;								///< 少ない場合
	public DialogBox		playerPartnerDialog;							///< 選手経験値
	public DialogBox		headCoachPartnerDialog;							///< 監督固有
	public DialogBox		lowerRarityLimitBreakCoachThanBasePlayer;		///< ベースの選手より低いレアリティ、限界突破数の監督が表示される場合
	public DialogBox		limitBreakCountIsMax;							///< 限界突破が既に限界に達している場合
	public DialogBox		misangaPartnerDialog;							///< ミサンガが選択された場合
	public DialogBox		misangaAndRarePartnerDialog;					///< ミサンガとレアリティのダイアログ
	public UILabel 			misangaRareLabel;								///< ミサンガレアリティ
	public UILabel 			rareLabel;
	/// <summary>
	/// Values double as array indices, so their order must match the assignments in Init;
	/// DialogIdMax sets the array length (16) and is not a dialog itself.
	/// </summary>
	public enum DialogId
	{
		GoalKeeperPartnerDialog = 0,
		RarePartnerDialog,						///< レアリティとか。文字で強調して表示している
		StartingMemberPartnerDialog,			///< スタメン
		OtherDeckPartnerDialog,					///< 他のデッキ固有
		IkuseiConfirmationDialog,				///< 「育成する」ボタンを押したときに表示される
		MoneyInsufficientDialog,				///< お金不足が発生した場合のダイアログ
		LockedPartnerDialog,
		CoachSponserDialog,
		BaseAndPartnerSameDialog,				///< ベースと素材のカードが同じ
		FewPlayersDialog,						///< 選手が少ないダイアログ
		PlayerPartnerDialog,						///< 選手選択時
		HeadCoachPartnerDialog,					///< 自分のデッキの監督固有
		LowerRarityLimitBreakCoachThanBasePlayer,///< ベースの選手より低いレアリティ、限界突破数の監督が表示される場合
		LimitBreakCountIsMax,					///< 限界突破が既に限界に達している場合
		MisangaPartnerDialog,					///< ミサンガが選択された場合
		MisangaAndRarePartnerDialog,			///< ミサンガとレアリティのダイアログ
		DialogIdMax,
	};

	/// <summary>
	/// Filled once by Init; null means Init has not run yet, which is what Show checks.
	/// </summary>
	DialogBox[] 		dialogBoxArray;
	/// <summary>
	/// The box opened by the last successful Show, cleared to null by Dismiss and by Init.
	/// </summary>
	DialogBox			currentDialogBox;


	// Use this for initialization
	void Start () {
		Init ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void Init()
	{
		// The null check makes Init run its body only once, since both Start and Show may call it.
		if (dialogBoxArray == null)
		{
			dialogBoxArray = new DialogBox[(int)DialogId.DialogIdMax];
			dialogBoxArray[(int)DialogId.GoalKeeperPartnerDialog] 					= gkPartnerDialogBox;
			dialogBoxArray[(int)DialogId.RarePartnerDialog]							= rarePartnerDialogBox;
			dialogBoxArray[(int)DialogId.StartingMemberPartnerDialog]				= startMemberPartnerDialogBox;
			dialogBoxArray[(int)DialogId.OtherDeckPartnerDialog]					= otherDeckPartnerDialogBox;
			dialogBoxArray[(int)DialogId.IkuseiConfirmationDialog]					= ikuseiConfirmationDialogBox;
			dialogBoxArray[(int)DialogId.MoneyInsufficientDialog]					= moneyInsufficientDialogBox;
			dialogBoxArray[(int)DialogId.LockedPartnerDialog]						= lockedPartnerDialogBox;
			dialogBoxArray[(int)DialogId.CoachSponserDialog]						= coachSponserDialog;
			dialogBoxArray[(int)DialogId.BaseAndPartnerSameDialog]					= baseAndPartnerSameDialog;
			dialogBoxArray[(int)DialogId.FewPlayersDialog]							= fewPlayersDialog;
			dialogBoxArray[(int)DialogId.PlayerPartnerDialog]						= playerPartnerDialog;
			dialogBoxArray[(int)DialogId.HeadCoachPartnerDialog]					= headCoachPartnerDialog;
			dialogBoxArray[(int)DialogId.LowerRarityLimitBreakCoachThanBasePlayer]	= lowerRarityLimitBreakCoachThanBasePlayer;
			dialogBoxArray[(int)DialogId.LimitBreakCountIsMax]						= limitBreakCountIsMax;
			dialogBoxArray[(int)DialogId.MisangaPartnerDialog]						= misangaPartnerDialog;
			dialogBoxArray[(int)DialogId.MisangaAndRarePartnerDialog]				= misangaAndRarePartnerDialog;

			// Only these six boxes get OnClickButton, so any button on them closes the whole
			// dialog; the other ten are not wired here. Each of these six fields must be assigned,
			// or this assignment throws.
			dialogBoxArray[(int)DialogId.LockedPartnerDialog].onClickButton 	= OnClickButton;
			dialogBoxArray[(int)DialogId.StartingMemberPartnerDialog].onClickButton = OnClickButton;
			dialogBoxArray[(int)DialogId.CoachSponserDialog].onClickButton 		= OnClickButton;
			dialogBoxArray[(int)DialogId.FewPlayersDialog].onClickButton 		= OnClickButton;
			dialogBoxArray[(int)DialogId.PlayerPartnerDialog].onClickButton 	= OnClickButton;
			dialogBoxArray[(int)DialogId.HeadCoachPartnerDialog].onClickButton 	= OnClickButton;

			currentDialogBox 	= null;
		}
	}

	/// <summary>
	/// 表示する
	/// </summary>
	/// <param name="dialogId">表示するダイアログのID</param>
	public void Show( int dialogId)
	{
		if (dialogBoxArray == null) 
		{
			Init ();
		}

		// Closing every box first keeps at most one visible; this loop needs all sixteen slots
		// assigned.
		foreach( DialogBox a in dialogBoxArray)
		{
			a.Dismiss();	
		}

		// An id outside 0..15 leaves currentDialogBox unchanged: after a Dismiss it is null and
		// the failure message prints, but after an earlier Show with no Dismiss that previous box
		// is shown again.
		if (dialogId >= 0 && dialogId < (int)DialogId.DialogIdMax) 
		{
			currentDialogBox = dialogBoxArray[dialogId];
		}

		if (currentDialogBox != null) 
		{
			// The host object is activated before the box is shown, and the back button stays
			// disabled while a dialog is up until Dismiss enables it again.
			gameObject.SetActive(true);
			currentDialogBox.Show();
			//ホワイト・グリーンスクリーンの防止処理
			IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
		}
		else
		{
			print ("Ikusei Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}

	/// <summary>
	/// 表示を終了し、非表示にする
	/// </summary>
	public void Dismiss()
	{
		// Hiding and clearing happen even when no box is current, so Dismiss can be called at any
		// time and always enables the back button again.
		if( currentDialogBox)
		{
			currentDialogBox.Dismiss();
		}
		gameObject.SetActive(false);
		currentDialogBox = null;
		IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
	}

	/// <summary>
	/// buttonId is ignored: any button on the six wired boxes closes the dialog.
	/// </summary>
	private void OnClickButton( int buttonId )
	{
		Dismiss ();
	}
}
