using UnityEngine;

public class PopupWeekend : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	void OnClick()
	{
		GameObject obj = null;
		
		// Both lookups match objects by their clone names, and either may be missing.
		obj = GameObject.Find("ui_mypage(Clone)");
		if(obj != null)
		{
			obj.SendMessage("ShowRentalPlayerBonus");
		}
		
		// This destroys the league ranking popup that contains this button.
		obj = GameObject.Find("ui_popup_table_league_ranking(Clone)");
		if(obj != null)
		{
			Destroy(obj);
		}
	}
}
