/*
 * Fills one event banner on Start from fixed values: the PrizeIcon gets ShowInformation(1, 1,
 * empty, -1), the Condition label shows 9999 with its suffix, and PrizeName gets a fixed name;
 * each child is found by name, so the prefab must contain them.
 */
using UnityEngine;

public class EventTopBanner : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		SetIcon();
		SetCondition();
		SetItemName();
	}
	
	private void SetIcon(){
		GameObject item = transform.FindChild("PrizeIcon").gameObject;
		item.GetComponent<PrizeIcon>().ShowInformation(1, 1, string.Empty, -1);
	}
	
	private void SetCondition(){
		int num = 9999;
		UILabel conditionLabel = transform.FindChild("Condition").GetComponent<UILabel>();
		conditionLabel.text = num.ToString() + "個集めてGET!";
	}
	
	private void SetItemName(){
		UILabel itemNameLabel = transform.FindChild("PrizeName").GetComponent<UILabel>();
		itemNameLabel.text = "ゴールデンボール 1個";
	}
}
