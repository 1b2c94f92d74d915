using UnityEngine;

/// <summary> 昇格確定賞品アイコン </summary>
public class TodaysMatchShokakuPrize : LeaguePrizeIcon {

	/// <summary> 活性／非活性化させる </summary>
	void Start()
	{
		ShowInformation( 6 );
	}

	/// <summary> 報酬の条件を返す関数 </summary>
	protected override int GetCondition( int day ){
		// Always 5, one step below the first-promotion reward's 6.
		return 5;
	}

	/// <summary> 報酬アイコンを作成する </summary>
	protected override void CreateIcon( int winTimes = 1 )
	{
		// Passes 2, which matches PrizeWinTimes' TWO slot (promotion).
		base.CreateIcon( 2 );

	}
}
