/*
 * Confirmation popup for spending one golden ball on TP. Awake fills the label with the ball
 * count, TP before and after, and a note when the minimum recovery applies. Yes sends the request,
 * which reports to OnUpdateFinished, and opens the connecting popup.
 */
using UnityEngine;

public class ui_popup_TP_recovery_by_GB : UserDataUpdatePopup
{
	public UILabel contents;
	public GameObject itemShopContents;


	void Awake()
	{
		LdbUser	ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int currentTp	 = ldbUser.GetCurrentTp();
		int maxTp		 = ldbUser.Tp_max;

		string additional = string.Empty ;
		int recoveryTpPoint = maxTp;

		// Below a max of 100 the recovery is raised to 100. For example, max 80 and current 30
		// give 130, which is shown red because it exceeds the max.
		if ( 100 > maxTp ) {
			recoveryTpPoint = 100 ; // 回復保障値
			additional = string.Format("TP上限が{0}未満の場合は{0}回復します。\n", recoveryTpPoint );
		}

		string afterTp;
		if (recoveryTpPoint + currentTp > maxTp)
			afterTp = string.Format("[FF0000]{0:D}[-]", recoveryTpPoint + currentTp);
		else
			afterTp = string.Format("{0:D}", recoveryTpPoint + currentTp);

		int itemCount = LDBManager.Instance.GetTable<LdbUser>().Golden_ball ;
		if (itemCount > 0)
		{
			contents.text = string.Format(contents.text, itemCount, itemCount - 1,
				currentTp, maxTp, afterTp , additional );
		}

		LdbItemShop ldbItemShop = LDBManager.Instance.GetTable<LdbItemShop>();
		if (ldbItemShop.IsShopTimeOk() && itemShopContents != null)
		{
			itemShopContents.SetActive(true);
			GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void TouchYesButton()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		ldbUser.onRecoveryTpFinish = this.OnUpdateFinished;
		ldbUser.RecoveryTp( LdbUser.ItemId.GOLDEN_BALL, 1);
		ShowConnectingPopup();
	}
	
	private void TouchItemShopButton()
	{
		ChangeSequence("ui_item_shop", false);
	}
}
