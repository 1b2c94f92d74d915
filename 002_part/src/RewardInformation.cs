/*
 * Slides an information panel 640 units to the left with its TweenPosition and refreshes the
 * panel's children for the selected day. Awake records the starting position and starts the first
 * slide. UpdateInformation passes the day to the Label and Items children, waits one frame, puts
 * the panel back at its start and re-arms the tween, leaving it running only on weekdays.
 */
using UnityEngine;
using System.Collections;

public class RewardInformation : MonoBehaviour {

	/// <summary>
	/// Move uses shiftInterval as the tween delay and shiftDuration as the tween duration.
	/// </summary>
	public float shiftInterval;
	public float shiftDuration;
	private Vector3 defaultPosition; // 初期位置
	public bool isWeekend;

	// Use this for initialization
	void Awake () {
		defaultPosition = transform.localPosition;
		Move();
	}
	
	void SetDefaultPosition()
	{
		transform.localPosition = defaultPosition;
	}

	public IEnumerator UpdateInformation()
	{
		int selectedDay = TodaysMatchUIController.selectedDay;
		SetLabel( selectedDay );
		SetIcons( selectedDay );
		SetStamp( selectedDay );
		yield return 0;

		// The tween is stopped before the position is restored, so Move starts the slide from the
		// recorded start and not from wherever the last slide stopped.
		GetComponent<TweenPosition>().enabled = false;
		transform.localPosition = defaultPosition;
		Move();
		// Move has just enabled the tween, and this line turns it off again for days 5 and above,
		// leaving the panel at its start position.
		GetComponent<TweenPosition>().enabled = ( selectedDay < 5 ) ;
	}

	/// <summary> ラベルをセットする </summary>
	void SetLabel( int selectedDay )
	{
		// 週末なら何もしない
		if( isWeekend ) {
			return;
		}
		// サーバー集計中なら何もしない
		if( TodaysMatchUIController.IsCaluculatingRecordsOnServer() ) {
			return;
		}
		GameObject label = transform.Find( "Label" ).gameObject;
		if( label != null ){
			label.SendMessage( "UpdateLabel", selectedDay );

		}
	}

	/// <summary> アイコンをセットする </summary>
	void SetIcons( int day )
	{
		// Days above 4, the object named "WeekendInformation", and the server-tallying state all
		// skip the icon update.
		if( day > 4 || gameObject.name == "WeekendInformation" ){
			return;
		}

		if( TodaysMatchUIController.IsCaluculatingRecordsOnServer() ) {
			return;
		}

		GameObject items = transform.Find( "Items" ).gameObject;
		if( items != null ){
			items.SendMessage( "ShowInformationOn", day );
		}
	}

	/// <summary> スタンプをセットする </summary>
	void SetStamp( int day )
	{
		if( day > 4 || gameObject.name == "WeekendInformation" ){
			return;
		}

		if( TodaysMatchUIController.IsCaluculatingRecordsOnServer() ) {
			return;
		}

		transform.Find( "Items" ).gameObject.SendMessage( "SetStamp", day );
	}



	/// <summary> 移動させる </summary>
	void Move()
	{
		Vector3 pos = transform.localPosition;

		// X座標が-639より左なら640の位置にもどす
		if( pos.x < -639 ) {
			transform.localPosition = new Vector3( 640, defaultPosition.y, defaultPosition.z );
		}
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.delay = shiftInterval;
		tp.duration = shiftDuration;
		tp.from = transform.localPosition; 
		tp.to = transform.localPosition - new Vector3( 640, 0, 0 );
		tp.Reset();
		tp.enabled = true;
	}
}
