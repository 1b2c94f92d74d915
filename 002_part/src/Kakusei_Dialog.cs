/*
 * Shows one of ten DialogBox panels at a time, chosen by a DialogId value. Init fills an array
 * indexed by DialogId from the inspector fields and routes button clicks on the last five boxes to
 * Dismiss. Show hides every box, records the chosen one in currentDialogBox, activates this
 * GameObject and turns off the hardware back button. Dismiss reverses all three steps and clears
 * currentDialogBox. Show calls Init itself when needed, so it works before Start has run.
 */
using UnityEngine;

public class Kakusei_Dialog : MonoBehaviour
{
	public enum DialogId
	{
		PlayerUnqualifiedDialog,					// 該当選手が選択されていません。
		CoachInDeckDialog,							// パートナーに選ばれたコーチが、いずれかのデッキに入っているので、覚醒できません。
		KakuseiConfirmationDialog,					// 覚醒を申し上げます。よろしいですか
		MoneyInsufficientDialog,					// 資金が足りないので覚醒できません。
		DeckCostOverDialog,							// 該当選手を覚醒すると、デッキ5のコストがオーバーになるので覚醒できません。
		CostWillExceedAfterKakusei,					// 覚醒すると、デッキ4のコストがオーバーになるので実行できません。 デッキを変更しますか
		basePlayerIsNotLevelMax,					// レベルはMax(35)でないと覚醒できない
		ThereAreNoPlayerToChange,					// 入れ替え対象が無い
		LockedPartnerDialog,							// リタイア済みの選手がパートナーになっているので覚醒できません。
		FewPlayersDialog,								// 選手が1人も選択されていません。

		/// <summary>
		/// Counts the ids above and sizes dialogBoxArray, so a new id must be added before it along
		/// with a matching array entry in Init.
		/// </summary>
		DialogIdMax
	}
	
	public DialogBox playerUnqualifiedDialogBox;
	public DialogBox coachInDeckDialogBox;
	public DialogBox kakuseiConfirmationDialogBox;
	public DialogBox moneyInsufficientDialogBox;
	public DialogBox deckCostOverDialogBox;
	public DialogBox costWillExceedAfterKakuseiDialogBox;
	public DialogBox basePlayerIsNotLevelMax;
	public DialogBox thereAreNoPlayerToChangeDialogBox;
	public DialogBox lockedPartnerDialogBox;
	public DialogBox fewPlayersDialog;

	private DialogBox[] dialogBoxArray;
	private DialogBox currentDialogBox;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void Init()
	{
		if (dialogBoxArray == null)
		{
			dialogBoxArray = new DialogBox[(int)DialogId.DialogIdMax];
			
			// Add Particular Dialog Box
			dialogBoxArray[(int)DialogId.PlayerUnqualifiedDialog] = playerUnqualifiedDialogBox;
			dialogBoxArray[(int)DialogId.CoachInDeckDialog] = coachInDeckDialogBox;
			dialogBoxArray[(int)DialogId.KakuseiConfirmationDialog] = kakuseiConfirmationDialogBox;
			dialogBoxArray[(int)DialogId.MoneyInsufficientDialog] = moneyInsufficientDialogBox;
			dialogBoxArray[(int)DialogId.DeckCostOverDialog] = deckCostOverDialogBox;
			dialogBoxArray[(int)DialogId.CostWillExceedAfterKakusei] = costWillExceedAfterKakuseiDialogBox;
			dialogBoxArray[(int)DialogId.basePlayerIsNotLevelMax] = basePlayerIsNotLevelMax;
			dialogBoxArray[(int)DialogId.ThereAreNoPlayerToChange] = thereAreNoPlayerToChangeDialogBox;
			dialogBoxArray[(int)DialogId.LockedPartnerDialog] = lockedPartnerDialogBox;
			dialogBoxArray[(int)DialogId.FewPlayersDialog] = fewPlayersDialog;

			// Only these five boxes close the dialog from their buttons; clicks on the first five
			// are not handled in this class.
			dialogBoxArray[(int)DialogId.CostWillExceedAfterKakusei].onClickButton = OnClickButton;
			dialogBoxArray[(int)DialogId.basePlayerIsNotLevelMax].onClickButton = OnClickButton;
			dialogBoxArray[(int)DialogId.ThereAreNoPlayerToChange].onClickButton = OnClickButton;
			dialogBoxArray[(int)DialogId.LockedPartnerDialog].onClickButton = OnClickButton;
			dialogBoxArray[(int)DialogId.FewPlayersDialog].onClickButton = OnClickButton;

			// Cleared only with the first build, so Start after Show keeps the dialog Show picked.
			currentDialogBox = null;
			}
	}
	
	public void Show(int dialogId)
	{
		if (dialogBoxArray == null)
		{
			Init();
		}
		
		// Hide Other Dialog Box
		foreach (DialogBox dialogBox in dialogBoxArray)
		{
			dialogBox.Dismiss();
		}
		
		// Show Dialog And Record The Current One
		if (dialogId >= 0 && dialogId < (int)DialogId.DialogIdMax)
		{
			currentDialogBox = dialogBoxArray[dialogId];
		}
		
		if (currentDialogBox != null)
		{
			this.gameObject.SetActive(true);
			currentDialogBox.Show();
			// The back button stays off until Dismiss turns it back on.
			IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
		}
		else
		{
			print ("Kakusei Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}

	public void Dismiss()
	{
		// Hide Current Dialog Box
		if (currentDialogBox)
		{
			currentDialogBox.Dismiss();
		}

		this.gameObject.SetActive(false);
		currentDialogBox = null;
		IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
	}
	
	/// <summary>
	/// buttonId is ignored, so every button on a wired box closes the dialog.
	/// </summary>
	private void OnClickButton(int buttonId)
	{
		Dismiss();
	}
}
