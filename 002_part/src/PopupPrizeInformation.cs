/*
 * Base for prize information panels. Subclasses set winTimes and call ShowItemInformation, which
 * adds 3 on day 6. It then shows the matching win sprite through the WinTimes child, sizes that
 * child to the sprite, and fills the ItemName label from GetItemName.
 */
using UnityEngine;

public class PopupPrizeInformation : MonoBehaviour
{
	//--------------------------
	// constant value
	//--------------------------
	public const int YUSHO = 6;
	public const int SHOKAKU = 5;
	public const int ZANRYU = 4;

	public GameObject prizePrefab;
	
	protected int winTimes;
	
	//-------------------------
	// protected method
	//-------------------------
	protected void ShowItemInformation()
	{
		int dayOfWeek = LDBManager.Instance.GetComponent<LdbLeagueInfo>().Dayofweek;
		
		if (dayOfWeek == YUSHO)
		{
			// On day 6 the count moves into the 4–6 range that WinTimes maps to its named sprites;
			// e.g. 1 becomes 4 and 3 becomes 6.
			winTimes += 3;
		}
		
		SetWinTimesSprite();
		SetIcon();
		SetLabel();
	}
	
	
	//-------------------------
	// private method
	//-------------------------
	private void SetWinTimesSprite()
	{
		GameObject winTimesObj = transform.Find("WinTimes").gameObject;
		winTimesObj.SendMessage("ShowWinTimes", winTimes);
		
		float width = winTimesObj.GetComponent<UISprite>().GetAtlasSprite().inner.width;
		float height = winTimesObj.GetComponent<UISprite>().GetAtlasSprite().inner.height;
		
		// Each text sprite keeps its own width and height, taken from the atlas sprite's inner
		// rectangle.
		winTimesObj.transform.localScale = new Vector3(width, height, 1.0f);
	}
	
	
	private void SetIcon()
	{
	}
	
	
	private void SetLabel()
	{
		UILabel itemName = transform.Find("ItemName").GetComponent<UILabel>();
		
		itemName.text = GetItemName();
	}
	
	
	private string GetItemName()
	{
		string itemName = "賞品名";
		
		return itemName;
	}
	
}
