/*
 * Weekend ranking screen that fills the banner's Information block with the user's emblem, keyman
 * icon, record, team name and points. Awake sets the back sequence, caches the block and shows the
 * header and footer. Start loads LdbUser into lu, which the emblem and team name steps need, so it
 * must come first. The emblem asset bundle is unloaded only after every field is set.
 */
using UnityEngine;

public class RankingTableWeekend : SeqBase {
	
	GameObject information;
	int dayNumber;
	LdbUser lu;
	
	void Awake () {
		back_sequence = "back";
		information = transform.FindChild("Anchor(Center)").FindChild("Panel").FindChild("Banner").FindChild("Information").gameObject;
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	void Start () {
		lu = LDBManager.Instance.GetTable<LdbUser>();
		SetEmblemId();
		SetKeymanId();
		SetWinLoseNum();
		SetTeamName();
		SetWinLosePoint();
		
		LoadABEmblem.Instance.UnloadAssetBundle();
	}

	void SetEmblemId() {
		int emblemID = lu.Emblem;
		GameObject emblemObj = information.transform.FindChild("Icons").FindChild("Emblem").gameObject;
		emblemObj.SendMessage("SetEmblemId", emblemID);
	}

	void SetKeymanId() {
		long keymanID = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck().keyman_player_mng_id;
		PlayerIconA keymanObj = information.transform.FindChild("Icons").FindChild("Player").FindChild("PlayerIconTypeA").GetComponent<PlayerIconA>();
		keymanObj.Init(keymanID, false, false, 0);
	}

	void SetWinLoseNum() {
		LdbLeagueInfo info = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		// Negative counts show "--", and other counts use at least two digits, so 3 shows "03".
		// The label reads wins then 勝 and losses then 敗, and draws with 引分 are added only when
		// above zero.
		string WinNum = info.My_win_num >= 0 ? info.My_win_num.ToString("00") : "--";
		string LoseNum = info.My_lose_num >= 0 ? info.My_lose_num.ToString("00") : "--";
		string DrawNum = info.My_draw_num >= 0 ? info.My_draw_num.ToString("00") : "--";
		UILabel label = information.transform.FindChild("WinLose").GetComponent<UILabel>();
		label.text = "[ff0000]" + WinNum + "勝" + LoseNum + "敗";
        if (info.My_draw_num > 0) {
            label.text += DrawNum + "引分";
        }
	}

	void SetTeamName() {
		UILabel label = information.transform.FindChild("Name").GetComponent<UILabel>();
		label.text = "[001580]" + lu.Team_name;
	}

	void SetWinLosePoint() {
		LdbLeagueInfo info = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		string WinPoint = info.My_win_points >= 0 ? info.My_win_points.ToString("00") : "--";
		// Goal difference has no "--" case, so -3 shows "-03". 勝ち点 labels the points and 得失点 the
		// goal difference.
		string Goaldiff = info.My_goal_defference.ToString("00");
		
		UILabel label = information.transform.FindChild("WinPoint").GetComponent<UILabel>();
		label.text = "[001580]勝ち点" + WinPoint + " / 得失点" + Goaldiff;
	}
}
