using UnityEngine;

/// <summary>
/// 現在のリーグ表示
/// 平日では現在のリーグのみ，休日では現在のリーグと昨日までのリーグを表示する
/// </summary>
/// <remarks>
/// 休日は過去リーグと現在のリーグを表示する．
/// </remarks>
public class PopupLeagueCurrentLeague : MonoBehaviour
{
	/// <summary>
	/// <see cref="LdbUser.league_class"/>
	/// </summary>
	private int league;
	/// <summary>
	/// 休日リーグが入った親オブジェクト
	/// </summary>
	private GameObject forWeekendObject;

	/// <summary>
	/// スクリプトが有効になった時の処理
	/// </summary>
	/// <remarks>
	/// 最初にForWeekendを探す
	/// </remarks>
	private void Awake()
	{
		// Searched in Awake so that SetFirstLeague, called from Start, can already hide it.
		forWeekendObject = transform.Find("ForWeekend").gameObject;
	}

	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// 初期化
	/// </remarks>
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// スクリプト変数の初期化
	/// </summary>
	/// <see cref="SetFirstLeague"/>
	/// <see cref="SetSecondLeague"/>
	/// <see cref="TodayIsWeekend"/>
	private void Initialize()
	{
		SetFirstLeague();
		if (TodayIsWeekend()) SetSecondLeague();
	}

	/// <summary>
	/// リーグNoの表示
	/// </summary>
	private void SetFirstLeague()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		league = user.League_class;
		transform.Find("Number").gameObject.SendMessage("SetNumber", league);
		// Shrinks the number by a factor of 1.5 each time this runs.
		transform.Find("Number").localScale /= 1.5f;

		forWeekendObject.SetActive(false);
	}

	/// <summary>
	/// 昨日のリーグNoの表示
	/// </summary>
	/// <remarks>
	/// 過去リーグの計算ができない場合は過去リーグを表示しない
	/// </remarks>
	private void SetSecondLeague()
	{
		// Updown_status 1 means the previous league number is one higher than the current one,
		// otherwise one lower.
		bool upStatus = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_status == 1;
		int forWeekendLeague = upStatus ? league + 1 : league - 1;
		// A league of 0 or above the top league does not exist, so the weekend panel stays hidden.
		if (forWeekendLeague == 0) return;
		if (forWeekendLeague > PopupLeague.TopLeague()) return;

		forWeekendObject.SetActive(true);
		GameObject set = forWeekendObject.transform.Find("Number").gameObject;
		set.SendMessage("SetNumber", forWeekendLeague);
		set.transform.localScale /= 1.5f;

		// Moves the whole panel 70 units left to make room for the second number.
		transform.localPosition -= new Vector3(70, 0, 0);
	}

	/// <summary>
	/// 今日が休日
	/// </summary>
	/// <returns> 休日：true / 平日：false </returns>
	/// <value> <see cref="LdbLeagueInfo.dayofweek"/> </value>
	private bool TodayIsWeekend()
	{
		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		// Dayofweek values 5 and 6 are the weekend.
		return dayOfWeek > 4;
	}
}
