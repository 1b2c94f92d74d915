using UnityEngine;

/// <summary>
/// リーグTop[Pop up_リーグ順位情報] -> [昇格ボーダー表示]
/// </summary>
public class PopupLeagueGuide : MonoBehaviour 
{
    private const int WEEK_DAY = 0;
    private const int WEEK_END = 1;

    private GameObject[] guide = new GameObject[2];
	
	/// <summary>
	/// スクリプトが有効になったとき
	/// </summary>
	private void Awake()
	{
		guide[WEEK_DAY] = transform.Find("WeekDay").gameObject;
		guide[WEEK_END] = transform.Find("WeekEnd").gameObject;
	}

	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// スクリプト変数の初期化
	/// </summary>
	private void Initialize()
	{
		if (TodayIsWeekday()) SetWeekdayBorderline();
		else SetWeekendBorderline();
	}

	/// <summary>
	/// 平日の場合のレイアウトを設定する
	/// </summary>
	private void SetWeekdayBorderline()
	{
		guide[WEEK_END].SetActive(false);
		guide[WEEK_DAY].SetActive(true);
	}

	/// <summary>
	/// 休日の場合のレイアウトを設定する
	/// </summary>
	private void SetWeekendBorderline()
	{
		// The weekday guide is always hidden here, while the weekend guide appears only for a
		// decided promotion candidate ranked at or above the border.
		guide[WEEK_DAY].SetActive(false);

		int upStatus = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_status;
		bool upIsDecided = upStatus == 1;
		
		int borderline = GetBorderline();
		int rank = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank;
		
		guide[WEEK_END].SetActive(upIsDecided && (rank <= borderline));

		UILabel borderlineLabel = guide[WEEK_END].transform.Find("borderline").GetComponent<UILabel>();
		// The border text is set even when the guide stays hidden.
		borderlineLabel.text = "(" + borderline + "位以上)";
	}

	/// <summary>
	/// リーグ毎の昇格増減ボーダーを取得
	/// </summary>
	/// <returns> 昇格増減ボーダー </returns>
	private int GetBorderline()
	{
		int up_border = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_border;
		return up_border;
	}

	/// <summary>
	/// 今日が平日
	/// </summary>
	/// <returns> 平日：true / 休日：false </returns>
	/// <value> <see cref="LdbLeagueInfo.dayofweek"/> </value>
	private bool TodayIsWeekday()
	{
		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		return dayOfWeek < 5;
	}
}
