/*
 * Moves the banner 140 units via PopupLeague. It then fills in the team name, emblem, keyman
 * player icons, win-loss record and points from the user, deck and league tables.
 */
using UnityEngine;

/// <summary>
/// 現在の順位、現在の勝敗、現在の勝ち点を表示
/// </summary>
public class PopupWeekdayBanner : PopupLeague
{
    private LdbUser userInformation;   // ユーザー情報
	

	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	private void Start()
	{
		shiftAmount = new Vector3(0, 140, 0);//popupTitle  =120;
		SetPosition();
		
		// Must come before SetTeamName and SetEmblem, which read this field.
		userInformation = LDBManager.Instance.GetTable<LdbUser>();
		SetTeamName();
        SetEmblem();
        SetPlayerIcon();
		SetWinLoseNum();
		SetWinLosePoint();
	}

	/// <summary>
	/// チーム名の表示
	/// </summary>
	private void SetTeamName()
	{
		UILabel text = transform.Find("Name").GetComponent<UILabel>();
		text.text = "[001580]" + userInformation.Team_name;
	}

    private void SetEmblem()
    {
        int emblemNo = userInformation.Emblem;
        GameObject obj = transform.Find("Icons").Find("Emblem").gameObject;
        obj.SendMessage("SetEmblemId", emblemNo);
    }

    private void SetPlayerIcon()
    {
        LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
        long keyman_player = deck.GetCurDeck().keyman_player_mng_id;
        PlayerIconA[] icons = gameObject.GetComponentsInChildren<PlayerIconA>();
        foreach(PlayerIconA icon in icons ){
            // Every PlayerIconA under this banner shows the current deck's keyman player.
            icon.Init(keyman_player, false, false, 0f, false, true, false, false, -1, -1, true);
        }
    }

	/// <summary>
	/// 今シーズンの勝ち負けの表示
	/// </summary>
	private void SetWinLoseNum()
	{
        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();

        // Negative counts show as "--"; other counts are padded to two digits, e.g. 3 → "03".
        string win  = (leagueInfo.My_win_num  >= 0) ?  leagueInfo.My_win_num.ToString("00")  : "--";
		string lose = (leagueInfo.My_lose_num >= 0) ? leagueInfo.My_lose_num.ToString("00")  : "--";
		string draw = (leagueInfo.My_draw_num >= 0) ? leagueInfo.My_draw_num.ToString("00") : "--";

		UILabel text = transform.Find("WinLose").GetComponent<UILabel>();
		
		// League 1 leaves out losses. Draws are added only when the raw count is above 0.
		if (UserIsLeague1()){
			text.text = "[ff0000]"+ win + "勝";
		}else{
			text.text = "[ff0000]"+ win + "勝" + lose + "敗";
		}
		
		if(leagueInfo.My_draw_num > 0){
			text.text += draw + "引分";
		}
	}

	/// <summary>
	/// ユーザーの勝ち点と得失点差の表示
	/// </summary>
	private void SetWinLosePoint()
	{
        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		
		string win  = leagueInfo.My_win_points      >= 0 ? leagueInfo.My_win_points.ToString("00") : "--";
		// Goal difference has no "--" fallback; a value of -3 formats as "-03".
		string goal = leagueInfo.My_goal_defference.ToString("00");

		UILabel text = transform.Find("WinPoint").GetComponent<UILabel>();
		// League 1 shows only the points.
		if (UserIsLeague1()){
			text.text = "[001580]勝ち点" + win;
		}else{
			text.text = "[001580]勝ち点" + win + " / 得失点" + goal;
		}
		
	}

	/// <summary>
	/// ユーザーはリーグ１であるかどうか
	/// </summary>
	/// <returns> ユーザーがリーグ1： true / ユーザーがリーグ以外： false </returns>
	private bool UserIsLeague1()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int leagueClass = user.League_class;
		return leagueClass == 1;
	}
}
