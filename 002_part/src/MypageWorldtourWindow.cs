/*
 * On Start, shows the current world tour area number in the MyPage window, centered horizontally.
 * A second path shows the top rival's emblem and keyman, or hides them along with Next once the
 * last area is cleared.
 */
using UnityEngine;

public class MypageWorldtourWindow : MyPageWindow
{
	public static bool comeToMypageFirstTime = false;

	public DisplayNumber area_number;

	private void Start()
	{
		DisplayCurrentArea();
	}

	private void DisplayCurrentArea()
	{
		LdbMyPage.WTArea[] wt_area = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area;
		int i = 0;
		// Stops at the first area with status 3. If no area has it, i ends at the array length,
		// and that value is shown.
		while (wt_area[i].status != 3)
		{
			i++;
			if (i == wt_area.Length)
			{
				break;
			}
		}
		area_number.SendMessage("SetNumber", i);
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(area_number.transform);
		Vector3 lp = area_number.transform.localPosition;
		// The bounds are relative to the number itself, so moving by minus their center x centers
		// it; a center at 20 gives x = -20.
		lp.x = 0f - b.center.x;
		area_number.transform.localPosition = lp;
	}

	private void SetPosition(int currentArea)
	{
	}

	private void DisplayCurrentRivalInformation()
	{
		GameObject gameObject = base.transform.Find("Panel").Find("Information").Find("DisplayEmblem")
			.gameObject;
		GameObject gameObject2 = base.transform.Find("Panel").Find("Information").Find("RivalKeyman")
			.gameObject;
		if (UserClearedAllArea())
		{
			gameObject.SetActive(false);
			gameObject2.SetActive(false);
			base.transform.Find("Panel").Find("Information").Find("Next")
				.gameObject.SetActive(false);
		}
		else
		{
			int wt_top_emblem_id = LDBManager.Instance.GetTable<LdbMyPage>().wt_top_emblem_id;
			gameObject.SendMessage("SetEmblemId", wt_top_emblem_id);
			int wt_top_keyman_id = LDBManager.Instance.GetTable<LdbMyPage>().wt_top_keyman_id;
			gameObject2.SendMessage("SetRivalKeyman", wt_top_keyman_id);
		}
	}

	private bool UserClearedAllArea()
	{
		LdbMyPage.WTArea[] wt_area = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area;
		// Only the last area is checked, and status 2 there counts as every area cleared.
		return wt_area[wt_area.Length - 1].status == 2;
	}
}
