/*
 * Fills one ranking-table banner from an Adversary entry. Initialize stores the entry, then sets
 * background, rank, emblem, keyman icon, win/lose text, team name and points. A row whose user_id
 * matches the logged-in user is marked differently. Labels carry NGUI color tags, and users with
 * League_class 1 see neither losses nor goal difference. Icon touches are passed on to
 * targetObject.
 */
using UnityEngine;

public class WeekdayRankingTableBanner : Banner
{
	public	GameObject	emblemPrefab;
	
	private	LdbLeagueInfo.Adversary	adversaryInformation;
	
	// UIPanelが付いていれば削除する
	void Update()
	{

		// The check runs every frame, so a panel added at any time is gone by the next Update.
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Destroy(panel as UnityEngine.Object);
		}
	}
	
	// バナー固有のイベントを受け取る。親クラスに送る情報はオーバーライドして実装する
	protected override void Initialize(object information)
	{
		adversaryInformation = (LdbLeagueInfo.Adversary)information;
		SetBackGround();
		SetRanking();
		SetEmblemId();
		SetKeymanId();
		SetWinLoseNum();
		SetTeamName();
		SetWinLosePoint();
	}
	
	void SetBackGround()
	{
		LdbLogin lLogin = LDBManager.Instance.GetTable<LdbLogin>();
		// Only the user's own row gets the alternate background; other rows keep the prefab's
		// sprite.
		if(lLogin.User_id != adversaryInformation.user_id) return;

		var backGround = transform.Find("BackGround").GetComponent<UISprite>();
		backGround.spriteName = "common_banner_base_lb";
	}
	
	void SetRanking()
	{
		int rank = adversaryInformation.league_order;
		var ranking = transform.Find("Rank").gameObject;
		ranking.SendMessage("SetRanking", rank);
		LdbLogin lLogin = LDBManager.Instance.GetTable<LdbLogin>();
		if(lLogin.User_id == adversaryInformation.user_id)
		{
			ranking.SendMessage("SetUserColor");
		}
	}
	
	void SetEmblemId()
	{
		int id = adversaryInformation.emblem;
		var emblemIcon = transform.Find("Icons").Find("Emblem").gameObject;
		NGUITools.AddChild(emblemIcon, emblemPrefab);
		// The lookup expects the child added above to be named DisplayEmblem(Clone). With another
		// prefab name, Find returns null here.
		GameObject obj = emblemIcon.transform.Find("DisplayEmblem(Clone)").gameObject;
		obj.SendMessage("SetEmblemId", id);
	}
	
	void SetKeymanId()
	{
		long mngId = adversaryInformation.keyman_player_mng_id;

		{
			var playerIconSet = transform.Find("Icons").Find("Player").Find("PlayerIconSettings").GetComponent<PlayerIconSettings>();
			playerIconSet.player_id = mngId;
			if(adversaryInformation.user_id == LDBManager.Instance.GetComponent<LdbLogin>().User_id)
			{
				// The user's own row clears is_master_id; other rows leave the component's
				// existing value.
				playerIconSet.is_master_id = false;
			}
		}
	}
	
	void SetWinLoseNum()
	{
		// Negative counts show as "--". Text is appended to whatever the label already holds.
		string winNum  = (adversaryInformation.win_num  < 0) ? "--" : adversaryInformation.win_num .ToString("");
		UILabel winLoseLabel = transform.Find("Information").Find("WinLose").GetComponent<UILabel>();
		winLoseLabel.text = winLoseLabel.text + "[ff0000]" + winNum + "勝";
		
		if(!UserIsLeague1())
		{
			string loseNum = (adversaryInformation.lose_num < 0) ? "--" : adversaryInformation.lose_num.ToString("");
			winLoseLabel.text = winLoseLabel.text + loseNum + "敗";
		}
		
		int drawNum = adversaryInformation.draw_num;
		// Draws appear only when positive, so a zero or negative count adds nothing.
		if(drawNum > 0)
		{
			winLoseLabel.text = winLoseLabel.text + drawNum.ToString("") + "引分";
		}
	}
	
	void SetTeamName()
	{
		UILabel teamName = transform.Find("Name").GetComponent<UILabel>();
		teamName.text = "[001580]" + adversaryInformation.team_name;
		teamName.maxLineCount = 1;
		teamName.lineWidth = 350;
	}
	
	void SetWinLosePoint()
	{
		int winPoint = adversaryInformation.win_points;
		UILabel winPointLabel = transform.Find("Information").Find("WinPoint").GetComponent<UILabel>();
		// Format "00" pads to two digits, so 7 becomes 07 and -3 becomes -03. Larger values print
		// in full.
		winPointLabel.text = "[001580]勝ち点" + winPoint.ToString("00");

		if(UserIsLeague1())
		{
			return;
		}
		
		int differencePoint = adversaryInformation.goal_defference;
		winPointLabel.text = winPointLabel.text + "/ 得失点" + differencePoint.ToString("00");
	}
	
	void TouchIcon()
	{
		print("Touch Icon");
		long mngId = adversaryInformation.keyman_player_mng_id;
		// Passes the keyman id, not the banner number, to the receiver.
		targetObject.SendMessage("TouchPlayerIcon", mngId);
	}
	
	//リーグ1に所属しているか
	private bool UserIsLeague1()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser> ();
		int userLevel = lu.League_class;
		return (userLevel == 1);	
	}	
}
