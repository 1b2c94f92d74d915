/*
 * On Start, sends a fixed top league number of 6 to one indicator and the user's League_class to
 * the other indicator's Initialize.
 */
using UnityEngine;

//リーグUIの中身管理
public class MyPageLeagueUI : MonoBehaviour 
{
	public GameObject leagueTopIndicator;
	public GameObject leagueOrderIndicator;

	int leagueTopOrder;
	int userOrder;

	void Start()
	{
		Initialize();
	}

	void Initialize()
	{
		SetTopLeagueNumber();
		SetIndicator();
	}

	void SetTopLeagueNumber()
	{
		// The value 6 matches the top order that MyPageLeagueUIIndicator marks with crowns.
		leagueTopOrder = 6;
		leagueTopIndicator.SendMessage("SetNumber", leagueTopOrder);
	}

	void SetIndicator()
	{
		LdbUser ldb = LDBManager.Instance.GetComponent<LdbUser>();
		int leagueOrder = ldb.League_class;
		leagueOrderIndicator.SendMessage("Initialize", leagueOrder);
	}
}
