/*
 * Shows a bonus increase. Init queues the title, then shows and queues a label for each cause flag
 * that is true. It writes the before and after bonus percentages, queues the values row and the
 * close button, and sizes the popup to fit.
 */
using UnityEngine;

public class ui_popup_tokkou_bonus_up : OneButtonPopup
{
	public GameObject title;
	
	public GameObject BonusUpByLevelLabel;
	public GameObject BonusUpByLimitBreakLabel;
	public GameObject BonusUpByWakeupLabel;
	
	public GameObject BonusUpRoot;
	public UILabel BonusBeforeLabel;
	public UILabel BonusAfterLabel;
	
	
	public GameObject closeButton;

	public void Init(bool bonusUpByLevel, bool bonusUpByLimitBreak, bool bonusUpByWakeup, int tokkouBonusBefore, int tokkouBonusAfter)
	{
		ResizePopup resize = GetComponent<ResizePopup>();
		resize.contents.Add(title.transform);
		
		if (bonusUpByLevel)
		{
			BonusUpByLevelLabel.SetActive(true);
			resize.contents.Add(BonusUpByLevelLabel.transform);
		}
		if (bonusUpByLimitBreak)
		{
			BonusUpByLimitBreakLabel.SetActive(true);
			resize.contents.Add(BonusUpByLimitBreakLabel.transform);
		}
		if (bonusUpByWakeup)
		{
			BonusUpByWakeupLabel.SetActive(true);
			resize.contents.Add(BonusUpByWakeupLabel.transform);
		}
		
		BonusBeforeLabel.text = "ボーナス値(%): " + tokkouBonusBefore.ToString ();
		// [ffff00] is NGUI color markup, so the after value is drawn in yellow.
		BonusAfterLabel.text = "ボーナス値(%): [ffff00]" + tokkouBonusAfter.ToString();
		resize.contents.Add(BonusUpRoot.transform);
		
		resize.contents.Add(closeButton.transform);
		resize.SizeToFit();
	}
}
