/*
 * Reward-count popup. Init writes the count into the title, frames the title with two arrows, and
 * sets the info line from the mode. It then refits the popup's size.
 */
using UnityEngine;

public class ui_popup_reward : OneButtonPopup
{
	public enum Mode
	{
		Jizen,
		Campaign,
		Invitation,
		NoahReward,
	}
	
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public UILabel rewardInfoLabel;

	public string TEXT_PRE_REGISTRATION;

	public string TEXT_SERIAL_CODE;

	public string TEXT_INVITATION;

	public void Init(int rewardNum, Mode mode)
	{
		// The title label's text is a format string, and {0} gets rewardNum.
		titleLabel.text = string.Format(titleLabel.text, rewardNum);
		
		titleLabel.pivot = UIWidget.Pivot.Left;

		// The label's x is read once with a left pivot and once with a right pivot. Each arrow
		// sits 30 units outside its reading. The pivot stays Right afterwards.
		float offsetPosX;
		offsetPosX = titleLabel.transform.localPosition.x - 30.0f;
		titleArrowL.localPosition = new Vector3(offsetPosX,
			titleArrowL.localPosition.y, 
			titleArrowL.localPosition.z);
		
		titleLabel.pivot = UIWidget.Pivot.Right;
		offsetPosX = titleLabel.transform.localPosition.x + 30.0f;
		titleArrowR.localPosition = new Vector3(offsetPosX,
			titleArrowR.localPosition.y, 
			titleArrowR.localPosition.z);
		
		switch (mode)
		{
			case Mode.Jizen :
				rewardInfoLabel.text = TEXT_PRE_REGISTRATION;
			break;
			
			case Mode.Campaign :
				rewardInfoLabel.text = TEXT_SERIAL_CODE;
			break;
			
		case Mode.Invitation :
			rewardInfoLabel.text = TEXT_INVITATION;
			break;
			
		case Mode.NoahReward :
			var resizePopup = GetComponent<ResizePopup>();
			// Removes the first "RewardInfo" entry from the resize list and stops there, so
			// SizeToFit leaves no room for the info line.
			foreach(Transform t in resizePopup.contents)
			{
				if (t.name.Equals("RewardInfo"))
				{
					resizePopup.contents.Remove(t);
					break;
				}
			}
			break;
		}

		GetComponent<ResizePopup>().SizeToFit();
	}
}
