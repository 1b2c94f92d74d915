/*
 * Confirmation popup for using one CP recovery bottle. Awake fills the label's format text with
 * the bottle count before and after, and with CP before and after. It also shows the item-shop
 * section and resizes the popup when the shop is open. Yes sends the recovery, which reports to
 * OnUpdateFinished.
 */
using UnityEngine;

public class ui_popup_CP_recovery_by_item_in_own_item : UserDataUpdatePopup
{
	public UILabel contents;
	public GameObject itemShopContents;

	void Awake()
	{
		int itemCount = LDBManager.Instance.GetTable<LdbUser>().Cp_Recovery_bottle;
		int currentCp = LDBManager.Instance.GetTable<LdbUser>().GetCurrentCp();
		int maxCp = LDBManager.Instance.GetTable<LdbUser>().Cp_max;
		// The after-use CP adds a full max with no cap, for example 40 + 100 shows 140.
		int afterCp = currentCp + maxCp;
		
		// With no bottles, the label keeps its unformatted text.
		if (itemCount > 0)
		{
			contents.text = string.Format(contents.text, itemCount, itemCount - 1,
				currentCp, maxCp, afterCp, maxCp);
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
		 ldbUser.onRecoveryCpFinish = this.OnUpdateFinished;
		 ldbUser.RecoveryCp(LdbUser.ItemId.CP_RECOVER_BOTTLE, 1,NwCmdCpRecovery.MATCH_TYPE.REPRESENT);
		 
		 ShowConnectingPopup();
	}

	private void TouchItemShopButton()
	{
		ChangeSequence("ui_item_shop", false);
	}
}
