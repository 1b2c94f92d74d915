/*
 * Logs each part of a fixed deadline, then the current time, then how many days, hours and minutes
 * remain until the deadline.
 */
using UnityEngine;
using System;

public class DayTimeTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int year = 2013;	
		Debug.Log("year = " + year);
		int month = 9;
		Debug.Log("month = " + month);
		int day = 30;
		Debug.Log("day = " + day);
		int hour = 23;
		Debug.Log("hour = " + hour);
		int minute = 59;
		Debug.Log("minute = " + minute);
		int second = 59;
		Debug.Log("second = " + second);
		DateTime limitDate = new DateTime(year, month, day, hour, minute, second);
		Debug.Log(DateTime.Now);
		// Days, Hours and Minutes are parts of the span, not totals: 1 day 2 hours 30 minutes left
		// logs 1, 2 and 30. A deadline already passed gives negative parts.
		TimeSpan span = (limitDate - DateTime.Now);
		int differenceInDays = span.Days;
		Debug.Log("differenceInDays = " + differenceInDays);
		int differenceInHours = span.Hours;
		Debug.Log("differenceInHours = " + differenceInHours);
		int differenceInMinutes = span.Minutes;
		Debug.Log("differenceInMinutes = " + differenceInMinutes);
	}
}
