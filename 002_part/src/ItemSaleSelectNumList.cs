/*
 * Shows one selectable quantity and, on button click, passes the count stored by Init to its
 * callback when one was given.
 */
using UnityEngine;
using static LdbPresent;

public class ItemSaleSelectNumList : MonoBehaviour
{
	public UILabel itemNum;

	private int itemCount;
	private System.Action<int> callbackOnClick;

	// Use this for initialization
	public void Init(int num, System.Action<int> callback)
	{
		this.itemCount = num;
		this.callbackOnClick = callback;

		itemNum.text = itemCount.ToString();
	}

	public void OnClickButton()
	{
		if (callbackOnClick != null)
		{
			callbackOnClick(itemCount);
		}
	}

}
