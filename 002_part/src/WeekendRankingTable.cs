/*
 * Fills the user's own banner on a weekend ranking screen. Awake sets the back sequence, caches
 * the Information node under Anchor(Center)/Panel/Banner, and shows header and footer. Start reads
 * the user table once, then writes emblem, keyman icon, win/lose text, team name and points before
 * unloading the emblem asset bundle. The setters rely on information and lu, so none may run
 * before Awake and the first line of Start.
 */
using UnityEngine;

public class WeekendRankingTable : SeqBase
{
	private	GameObject		information;
	private	int				dayNumber;
	
	private LdbUser lu;

	void Awake()
	{
		back_sequence = "back";
		information = transform.Find("Anchor(Center)").Find("Panel").Find("Banner").Find("Information").gameObject;
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	// Use this for initialization
	void Start()
	{
		lu = LDBManager.Instance.GetTable<LdbUser>();
		
		SetEmblemId();
		SetKeymanId();
		SetWinLoseNum();
		SetTeamName();
		SetWinLosePoint();
		LoadABEmblem.Instance.UnloadAssetBundle() ;
	}
	
	void SetEmblemId()
	{
		int id = lu.Emblem;
		var emblemIcon = information.transform.Find("Icons").Find("Emblem").gameObject;
		// The emblem node here already exists and receives the id directly.
		emblemIcon.SendMessage("SetEmblemId", id);
	}
	
	void SetKeymanId()
	{
		long mngId = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck().keyman_player_mng_id;
		{
			var IconTypeA = information.transform.Find("Icons").Find("Player").Find("PlayerIconTypeA").GetComponent<PlayerIconA>();
			IconTypeA.Init(mngId, false);	
		}
	}
	
	void SetWinLoseNum()
	{
		LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		string win  = (leagueInfo.My_win_num  < 0) ? "--" : leagueInfo.My_win_num.ToString("00");
		string lose = (leagueInfo.My_lose_num < 0) ? "--" : leagueInfo.My_lose_num.ToString("00");
		string draw = (leagueInfo.My_draw_num < 0) ? "--" : leagueInfo.My_draw_num.ToString("00");
		UILabel winLoseLabel = information.transform.Find("WinLose").GetComponent<UILabel>();
		
		if(UserIsLeague1())
		{
			winLoseLabel.text = "[ff0000]" + win + "勝";
		}
		else
		{
			winLoseLabel.text = "[ff0000]" + win + "勝" + lose + "敗";
		}
		
		// A zero or negative draw count adds nothing, so the "--" form of draw never shows.
		if(leagueInfo.My_draw_num > 0)
			winLoseLabel.text = winLoseLabel.text + draw + "引分";
	}
	
	void SetTeamName()
	{		
		UILabel teamNameLabel = information.transform.Find("Name").GetComponent<UILabel>();
		teamNameLabel.text = "[001580]" + lu.Team_name;
	}
	
	void SetWinLosePoint()
	{
		LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		string winPoint  = (leagueInfo.My_win_points  < 0) ? "--" : leagueInfo.My_win_points.ToString("00");
		// Goal difference has no "--" case, so -5 prints as -05.
		string totalPoint = leagueInfo.My_goal_defference.ToString("00");
		UILabel winPointLabel = information.transform.Find("WinPoint").GetComponent<UILabel>();
		
		// Users with League_class 1 see only win points.
		if(UserIsLeague1())
		{
			winPointLabel.text = "[001580]勝ち点" + winPoint;	
		}
		else
		{
			winPointLabel.text = "[001580]勝ち点" + winPoint + " / 得失点" + totalPoint;
		}
	}
	
	//リーグ1に所属しているか
	private bool UserIsLeague1()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser> ();
		int userLevel = lu.League_class;
		return (userLevel == 1);	
	}
}
