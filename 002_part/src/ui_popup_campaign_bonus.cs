/*
 * Shows one purchase-campaign bonus from an array, chosen by a countdown read from the end of the
 * array, with its items, its period and a message. The button calls reInitFunction while more
 * entries remain and finishFunction on the last one, so a caller can step through the array by
 * calling Init again with a smaller countdown. Fewer than three items are laid out in the
 * resizable contents area. Three or more items are stacked in a scroll panel, and the popup is not
 * resized.
 */
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_campaign_bonus : OneButtonPopup
{
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public UILabel dateLabel;
	public UILabel messageLabel;
	public GameObject contents;
	public UIDraggablePanel scrollPanel;
	public GameObject scrollBar;
	public GameObject scrollPanelOffset;
	public GameObject CloseButton;
	public GameObject BGWindow;
	public OneButtonPopup.OnTouchButton finishFunction;
	public OneButtonPopup.OnTouchButton reInitFunction;

	public string campaignName = "課金キャンペーン";
	
	public void Init(int countDown,LdbPayment.CAMPAIGN_ITEM_INFO[]infos)
	{
		// A countDown of 1 marks the last entry; any other value hooks the button to re-initialise
		// for the next entry.
		if(countDown!=1)
		{
			gameObject.GetComponent<OneButtonPopup>().onTouchButton = reInitFunction;
		}
		else
		{
			gameObject.GetComponent<OneButtonPopup>().onTouchButton = finishFunction;
		}
		// Counts back from the end: with 3 entries, countDown 3 picks index 0 and countDown 1
		// picks index 2. countDown must therefore be from 1 to Length.
		LdbPayment.CAMPAIGN_ITEM_INFO info = infos[infos.Length - countDown];
		
		List<Transform>contentsList = new List<Transform>();
		
		titleLabel.text = campaignName;
		contentsList.Add (titleLabel.transform.parent.transform);
		titleLabel.pivot = UIWidget.Pivot.Left;
		float left = titleLabel.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3 (left, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		float right = titleLabel.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3 (right, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		
		// Each scrolled item takes height plus pad, which is 120 units.
		float height = 90;
		float pad = 30;
		float offset_title = 75;

		for (int i = 0; i < info.items.Length; i++)
		{
			// The item count, not i, selects the layout, so every item of one entry uses the same
			// branch.
			if(info.items.Length<3)
			{
				GameObject obj = NGUITools.AddChild(contents, Resources.Load("Prefabs/UI_Parts/Campaign/CampaignBonus" ) as GameObject);
				obj.GetComponent<CampaignBonus>().Init(
					new LdbUser.BonusData(info.items[i].type,info.items[i].param,info.items[i].name,info.items[i].num));
				// Subtracting a negative x shifts the item 75 units to the right.
				obj.transform.localPosition -= new Vector3 (-offset_title, 0, 0);
				obj.GetComponent<UIDragPanelContents>().draggablePanel = scrollPanel;
				contentsList.Add(obj.transform);
			}
			else
			{
				GameObject obj = NGUITools.AddChild(scrollPanelOffset, Resources.Load("Prefabs/UI_Parts/Campaign/CampaignBonus" ) as GameObject);
				obj.GetComponent<CampaignBonus>().Init(
					new LdbUser.BonusData(info.items[i].type,info.items[i].param,info.items[i].name,info.items[i].num));
				// Stacks downward: item i moves right by 75 and down by 120 times i, so item 2
				// sits 240 below item 0.
				obj.transform.localPosition -= new Vector3 (-offset_title, (height + pad) * i, 0);
				obj.GetComponent<UIDragPanelContents>().draggablePanel = scrollPanel;
			}
		}
		// Shows the period as start and end in year/month/day hour:minute form, joined by a wave
		// dash.
		dateLabel.text = info.start_time.ToString("yyyy/MM/dd HH:mm") + "〜" + info.end_time.ToString("yyyy/MM/dd HH:mm");
		contentsList.Add(dateLabel.gameObject.transform);
		// Inserts the campaign's minimum purchase amount into the message.
		messageLabel.text = "上記の期間に" + info.money + "円以上のGBを\nご購入いただきましたので、\n上記の特典が付与されました。\n特典はプレゼントBOXに送られました。";
		contentsList.Add(messageLabel.gameObject.transform);
		contentsList.Add(CloseButton.transform);
		
		gameObject.GetComponent<ResizePopup>().contents = contentsList;
		// With three or more items, the contents list is still set, but SizeToFit is not called.
		if(info.items.Length<3)
		{
			gameObject.GetComponent<ResizePopup>().SizeToFit();
		}
	}
}
