/*
 * Shows one of twelve inspector-assigned DialogBox objects at a time, looked up by DialogId
 * through an array built once in Init. Show dismisses every box, selects the requested one,
 * activates this GameObject and disables the hardware back button through IKB_MainSetting. Dismiss
 * hides the box and this GameObject, then re-enables the back button. Init runs from Start, or
 * from Show when Show is called first.
 */
using UnityEngine;

public class Baikyaku_Dialog : MonoBehaviour
{
    //Dialogs
    public DialogBox sellGKPlayerDialogBox;
    public DialogBox sellRarePlayerDialogBox;
    public DialogBox sellDeckPlayerDialogBox;
    public DialogBox sellStartingMemberDialogBox;
    public DialogBox baikyakuConfirmationDialogBox;
    public DialogBox profitsEarnedDialogBox;
    public DialogBox lockedPlayerDialogBox;
    public DialogBox fewPlayersDialog;
    public DialogBox medalGetDialogBox;
    public DialogBox afterMoneyStockOverDialogBox;
    public DialogBox afterMedalStockOverDialogBox;
    public DialogBox afterBothStockOverDialogBox;
    public UILabel rareLabel;
    public UILabel profitLabel;
    public UILabel medalLabel;
    
    /// <summary>
    /// The values double as indexes into dialogBoxArray, so their order must match the assignments
    /// in Init. DialogIdMax (12) is the array length and is not a dialog.
    /// </summary>
    public enum DialogId {
        SellGoalKeeperDialog,               // 0
        SellRarePlayerDialog,               // 1
        SellDeckPlayerDialog,               // 2
        SellStartingMemberDialog,           // 3
        BaikyakuConfirmationDialogBox,      // 4
        ProfitsEarnedDialogBox,             // 5
        LockedPlayerDialog,                 // 6
        FewPlayersDialog,                   // 7
        MedalGetDialogBox,                  // 8
        AfterMoneyStockOverDialog,          // 9
        AfterMedalStockOverDialog,          // 10
        AfterBothStockOverDialog,           // 11
        DialogIdMax                         // 12
    }

    private DialogBox[] dialogBoxArray = null;

    /// <summary>
    /// Holds the box last selected by Show; it is null before any Show and after Dismiss.
    /// </summary>
    private DialogBox currentDialogBox = null;

    void Start()
    {
        Init();
    }


    void Update()
    {
		
    }


    private void Init() {
        // The null check means Init does its work only once, so the extra call from Show after
        // Start rebuilds nothing.
        if ( dialogBoxArray == null ) {
            dialogBoxArray = new DialogBox[(int)DialogId.DialogIdMax];

            dialogBoxArray[(int)DialogId.SellGoalKeeperDialog] = sellGKPlayerDialogBox;
            dialogBoxArray[(int)DialogId.SellRarePlayerDialog] = sellRarePlayerDialogBox;
            dialogBoxArray[(int)DialogId.SellDeckPlayerDialog] = sellDeckPlayerDialogBox;
            dialogBoxArray[(int)DialogId.SellStartingMemberDialog] = sellStartingMemberDialogBox;
            dialogBoxArray[(int)DialogId.BaikyakuConfirmationDialogBox] = baikyakuConfirmationDialogBox;
            dialogBoxArray[(int)DialogId.ProfitsEarnedDialogBox] = profitsEarnedDialogBox;
            dialogBoxArray[(int)DialogId.LockedPlayerDialog] = lockedPlayerDialogBox;
            dialogBoxArray[(int)DialogId.FewPlayersDialog] = fewPlayersDialog;
            dialogBoxArray[(int)DialogId.MedalGetDialogBox] = medalGetDialogBox;
            dialogBoxArray[(int)DialogId.AfterMoneyStockOverDialog] = afterMoneyStockOverDialogBox;
            dialogBoxArray[(int)DialogId.AfterMedalStockOverDialog] = afterMedalStockOverDialogBox;
            dialogBoxArray[(int)DialogId.AfterBothStockOverDialog] = afterBothStockOverDialogBox;

            // Only these two boxes get a button callback here. It ignores which button was pressed
            // and closes the whole dialog.
            dialogBoxArray[(int)DialogId.LockedPlayerDialog].onClickButton = OnClickButton;
            dialogBoxArray[(int)DialogId.FewPlayersDialog].onClickButton = OnClickButton;
        
            currentDialogBox = null;
        }
    }


    public void Show(int dialogId) {
        if ( dialogBoxArray == null ) {
            Init();
        }

        foreach ( DialogBox dialogBox in dialogBoxArray ) {
            dialogBox.Dismiss();
        }

        // An out-of-range id leaves currentDialogBox as it was, so a box selected earlier and not
        // dismissed is shown again; with none selected, the failure message is printed. For
        // example, Show(7) selects the few-players box, while Show(12) falls through.
        if ( dialogId >= 0 && dialogId < (int)DialogId.DialogIdMax ) {
            currentDialogBox = dialogBoxArray[dialogId];
        }

        if ( currentDialogBox != null ) {
            gameObject.SetActive(true);
            currentDialogBox.Show();

            IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
        } else {
            print("Baikyaku Dialog: Failed To Show. Check Dialog Id Or Source Code");
        }

    }

    public void Dismiss() {
        // Unity's bool conversion treats both a null box and a destroyed box as false.
        if ( currentDialogBox ) {
            currentDialogBox.Dismiss();
        }
        this.gameObject.SetActive(false);

        currentDialogBox = null;
        IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
	}

    void OnClickButton ( int buttonId ) {
        Dismiss();
    }
}
