/*
 * Drives the league ladder. Initialize reads the user's league class, shows 6 as the top league
 * and places the Indicator child at the user's league. RankUp and RankDown redo that reset before
 * they forward the matching animation message to the indicator.
 */
using UnityEngine;

public class LeagueUI : MonoBehaviour
{
	private GameObject leagueOrderIndicator;

	private int leagueTopOrder;
	private int userOrder;

	void Awake ()
	{
		leagueOrderIndicator = transform.Find ("Indicator").gameObject;
	}
	
	private void Initialize ()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		userOrder = user.League_class;

		LeagueTopInitialize ();
		LeagueOrderInitialize ();
	}

	private void LeagueTopInitialize ()
	{
		// Fixed value; LeagueUIIndicator also shows its crowns only at order 6.
		leagueTopOrder = 6;
		GameObject leagueTopNumber = GameObject.Find ("LeagueTopNumber");
		leagueTopNumber.SendMessage ("SetNumber", leagueTopOrder);
	}

	private void LeagueOrderInitialize ()
	{
		leagueOrderIndicator.SendMessage ("Initialize", userOrder);
	}

	private void SetLeagueOrder (int order)
	{
		leagueOrderIndicator.SendMessage ("Initialize", order);
	}

	private void RankUp ()
	{
		Initialize ();
		leagueOrderIndicator.SendMessage ("RankUp");
	}

	private void RankDown ()
	{
		Initialize ();
		leagueOrderIndicator.SendMessage ("RankDown");
	}
}
