using UnityEngine;

/// <summary>
/// プレイヤー情報を表示する
/// </summary>
/// <see cref="LdbUser.position_league"/>
/// <see cref="LdbUser.league_class"/>
/// <see cref="LdbLeagueInfo.dayofweek"/>
public class WeekdayRankingLeagueInformation : MonoBehaviour
{
	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// 初期化を行う
	/// </remarks>
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// スクリプト変数の初期化
	/// </summary>
	/// <remarks>
	/// リーグＮｏ、リーグ内の位置、現在の日付（現シーズン７日間の中）
	/// （例）リーグ3-0000021 3日目
	/// </remarks>
	private void Initialize()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();

		// Only the last 7 digits are shown, zero-padded. A value of 0 or less shows dashes.
		string userId = (user.Position_league > 0) ? (user.Position_league % 10000000).ToString("0000000") : "-------";
        string leagueClass = (user.League_class > 0) ? (user.League_class).ToString() : "-";
        // Dayofweek is zero-based, so day 0 is shown as day 1.
        string dayOfWeek = (LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek + 1).ToString();

		UILabel text = GetComponent<UILabel>();
		text.text = "リーグ:" + leagueClass + "-" + userId + " " + dayOfWeek + "日目";
	}
}
