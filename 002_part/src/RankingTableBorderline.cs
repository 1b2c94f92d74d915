/*
 * Places a border-rank number between two guide sprites. Awake caches the Guide1, Guide2 and Order
 * children, which Start then uses. Start hides the whole object when Updown_border is below 1.
 * Otherwise it sets the number, picks Guide2's sprite from Updown_status, and spreads the three
 * pieces apart by the number's extra digits.
 */
using UnityEngine;

public class RankingTableBorderline : MonoBehaviour {
	private	GameObject	irekaesenGuide;
	private GameObject	shokakukakuteiGuide;
	private	GameObject	order;
	private	const int SHIFT_AMOUNT_PER_DIGIT = 18;
	
	void Awake()
	{
		irekaesenGuide = transform.Find("Guide1").gameObject;
		shokakukakuteiGuide = transform.Find("Guide2").gameObject;
		order = transform.Find("Order").gameObject;
	}

	// Use this for initialization
	void Start()
	{
		int borderOrder = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_border;
		if(borderOrder < 1)
		{
			gameObject.SetActive(false);
			return;
		}
		
		shokakukakuteiGuide.GetComponent<UISprite>().spriteName = IsUpgradeLeague() ? "league_text_rank_guide_02" : "league_text_rank_guide_03";
		order.SendMessage("SetNumber", borderOrder);
		
		int digit = 0;
		while(borderOrder >= 10)
		{
			borderOrder /= 10;
			digit++;
		}
		// 18/2 is integer division giving 9. A border of 123 has two extra digits, so it shifts by
		// 18.
		float shiftPosition = SHIFT_AMOUNT_PER_DIGIT / 2 * digit;
		order.transform.localPosition += new Vector3(shiftPosition, 0, 0);
		irekaesenGuide.transform.localPosition -= new Vector3(shiftPosition, 0, 0);
		shokakukakuteiGuide.transform.localPosition += new Vector3(shiftPosition, 0, 0);
	}
	
	private bool IsUpgradeLeague()
	{
		int updown = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_status;
		return updown == 1;
	}
}
