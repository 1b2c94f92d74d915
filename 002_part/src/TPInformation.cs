/*
 * Fills a TP label and gauge once at Start from the user table, with no later refresh. Unlike the
 * header, the countdown shows hours and minutes of the whole time to full TP: 3720 seconds gives
 * 01:02, and a negative span gives 00:00.
 */
using UnityEngine;
using System;

public class TPInformation : MonoBehaviour
{
	void Start ()
	{
		Initialize();
	}
	
	void Initialize ()
	{
		//use gauge
		Gauge             tp_gauge       = transform.Find ("ProgressBar").GetComponent<Gauge>  ();
		UILabel           tp_information = transform.Find ("Information").GetComponent<UILabel>();
		LdbUser           user           = LDBManager.Instance.GetTable<LdbUser>();
		int               tp             = user.GetCurrentTp();
		int               tp_max         = user.Tp_max;
		TimeSpan          ts             = user.GetTimeSpanToFull();
		int rest_nextup_sec = (int)ts.TotalSeconds;
		string rest_time;
		
        const int MINUTES         = 60;
        const int FRM_HOUR_MINUTES=3600;

        if (rest_nextup_sec < 0f)
		{
			rest_time = "00:00";
		}
		else
		{
			int     rest_hour   = rest_nextup_sec / FRM_HOUR_MINUTES;
			int rest_minute = (rest_nextup_sec % FRM_HOUR_MINUTES) / MINUTES;
			
			rest_time = rest_hour.ToString("00") + ":" + rest_minute.ToString("00");
		}
		tp_information.text = tp.ToString() + "/" + tp_max.ToString("00") + " あと" + rest_time;
		// GetComponent on tp_gauge returns that same Gauge component.
		tp_gauge.GetComponent<Gauge>().UpdateGauge(tp,tp_max);
	}
}
