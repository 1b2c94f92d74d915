using UnityEngine;

/// <summary> 初昇格賞品アイコン </summary>
public class TodaysMatchHatsuShokakuPrize : LeaguePrizeIcon {
	
	/// <summary> 活性／非活性化させる </summary>
	void Start()
	{
		// Day 6 is passed so the weekend reward always shows, whatever day is selected.
		ShowInformation( 6 );
	}

	/// <summary> 報酬の条件を返す関数 </summary>
	protected override int GetCondition( int day ){
		// Always 6, whatever the day; used as this reward's condition.
		return 6;
	}

	/// <summary> 報酬アイコンを作成する </summary>
	protected override void CreateIcon( int winTimes = 1 )
	{
		// Passes 3, which matches PrizeWinTimes' THREE slot (first promotion).
		base.CreateIcon( 3 );
	}
	
}
