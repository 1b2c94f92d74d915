/*
 * Builds the banner list for the selected day's adversaries and switches the status messages shown
 * instead of or beside it. CreateBannerInformation ends in one of three states: a no-opponent
 * comment (weekend or weekday version), a server-tallying notice, or the adversaries added in
 * reverse order. After the banners are generated, PostGenerateBanner unloads the emblem asset
 * bundle and resets the scroll panel. ShiftPanel is overridden to do nothing.
 */
using UnityEngine;

/// <summary> 昇格圏内対戦予定チーム選手名バナー </summary>
public class TodaysMatchAdversaryBannerGenerator : SeqShowingBanners {

	private LdbLeagueInfo leagueInfo; //< 保存したleagueInfo.xml
	private GameObject comment;
	private GameObject commentForWeekday;
	private GameObject waitingForServer;

	void Awake()
	{
		leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		comment = transform.Find("Anchor(Center)").Find("Panel").Find("Comments").gameObject;
		commentForWeekday = transform.Find("Anchor(Center)").Find("Panel").Find("CommentsForWeekday").gameObject;
		waitingForServer  = transform.Find("Anchor(Center)").Find("Panel").Find("WaitingForServer").gameObject;		
	}

	/// <summary> バナーの情報を作る </summary>
	protected override void CreateBannerInformation()
	{
		int currentDay = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;
		bannerInformationArray.Clear();

		// 対戦相手がいない場合
		if( leagueInfo.League_week[ selectedDay ].adversary[ 0 ].user_id == -1 ) {
			// For example, selectedDay 6 shows "Comments" and selectedDay 2 shows
			// "CommentsForWeekday".
			bool isWeekend = ( selectedDay > 4 );
			comment.SetActive( isWeekend );
			commentForWeekday.SetActive( !isWeekend );
			waitingForServer.SetActive( false );
			return;
		}
		comment.SetActive( false );
		commentForWeekday.SetActive( false );

		// 0日目もしくは5日目でサーバー集計中ならサーバー集計中のメッセージを表示
		bool isCaluculating = ( ( currentDay == 0 || currentDay == 5 ) && TodaysMatchUIController.IsCaluculatingRecordsOnServer() );
		if( isCaluculating ) {
			waitingForServer.SetActive( true );
			return;
		}
		waitingForServer.SetActive( false );
		
		// Adding from the last index down reverses the order, so adversaries [A, B, C] are added
		// as C, B, A.
		for( int i = leagueInfo.League_week[ selectedDay ].adversary.Length - 1; i >= 0 ; i-- ) {
			bannerInformationArray.Add( leagueInfo.League_week[selectedDay].adversary[i] );
		}
	}

	/// <summary> バナー生成後に呼ぶ関数 </summary>
	protected override void PostGenerateBanner()
	{
		LoadABEmblem.Instance.UnloadAssetBundle();
		scrollPanel.SendMessage( "ResetPosition" );
	}

	/// <summary> パネルを移動を行う </summary>
	protected override void ShiftPanel()
	{
	}

	/// <summary> 勝利数を返す </summary>
	private int GetWinNum()
	{
		int currentDay = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		LdbLeagueInfo.Adversary[] adversary = LDBManager.Instance.GetTable<LdbLeagueInfo>().League_week[ currentDay ].adversary;
		int winTimes = 0;
		// The counting happens in the loop's iterator clause and the body is empty; the result
		// matches TodaysMatch.GetWinNum.
		for( int i = 0; i < adversary.Length; winTimes += ( adversary[ i ].my_score > adversary[ i ].adversary_score ) ? 1 : 0, i++ ) {}
		return winTimes;
	}

	/// <summary> 今の日付の対戦相手バナーを取得 </summary>	
	public GameObject GetFrameTargetBanner()
	{
		// Returns the first entry of the base class's banner collection, cast to GameObject.
		return (GameObject)bannerArray[ 0 ];
	}

}
