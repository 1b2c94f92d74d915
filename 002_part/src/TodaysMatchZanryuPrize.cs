using UnityEngine;

/// <summary> 残留賞品アイコン </summary>
public class TodaysMatchZanryuPrize : LeaguePrizeIcon {

	/// <summary> 活性／非活性化させる </summary>
	void Start()
	{
		ShowInformation( 6 );
	}
	
	/// <summary> 報酬の条件を返す関数 </summary>
	protected override int GetCondition( int day ){
		// Always 4, the lowest weekend condition; CreateIcon keeps the base default.
		return 4;
	}
}
