/*
 * Fills the fever-time explanation popup. It loads the competition event's banner in a separate
 * coroutine, then writes the fever window and one bonus line per fever parameter into the message
 * label. Init is itself a coroutine and must be started by the caller; it yields once after each
 * parameter.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_feverexplain : OneButtonPopup {

	public UILabel titleText;
	public UISprite headerLineL;
	public UISprite headerLineC;
	public UISprite headerLineR;
	public GameObject scrollRoot;
	public UILabel messageText;
	public GameObject banner_parent;

	LdbCompetition lc;

	public IEnumerator Init(LdbCompetition.CONSTANT_DATA.FEVER_TIME fever)
	{
		// lc must be set first, because StartCoroutine runs _load_banner up to its first yield at
		// once, and that reads lc.event_data.
		lc = LDBManager.Instance.GetTable<LdbCompetition>();

		StartCoroutine(_load_banner());

		LdbCompetition.CONSTANT_DATA.FEVER_TIME.PARAMETER[] param = fever.parameters;						
		LdbCompetition.CONSTANT_DATA.FEVER_TIME.PARAMETER param_data = new LdbCompetition.CONSTANT_DATA.FEVER_TIME.PARAMETER();

		string _open_time_hour = "" + fever.open_time.Hour;
		string _open_time_min = "" + fever.open_time.Minute;
		string _close_time_hour = "" + fever.close_time.Hour;
		string _close_time_min = "" + fever.close_time.Minute;

		// Pads single-digit values, so a window of 9:05 to 21:00 reads 09:05 and 21:00.
		if (fever.open_time.Hour < 10)
			_open_time_hour = "0" + _open_time_hour;
		if (fever.open_time.Minute < 10)
			_open_time_min = "0" + _open_time_min;
		if (fever.close_time.Hour < 10)
			_close_time_hour = "0" + _close_time_hour;
		if (fever.close_time.Minute < 10)
			_close_time_min = "0" + _close_time_min;

		messageText.text = "" + _open_time_hour + ":" + _open_time_min + "〜" + _close_time_hour + ":" + _close_time_min + "\n上記時間中に対抗戦の試合を行うと、獲得するポイントに\nボーナスが付与されます。\n[ffff00]";
		for (int i=0; i<param.Length; i++)
		{
			param_data = param[i];

			int match_num0 = param_data.match_num;

			if (param_data.match_num > 0)
			{
				messageText.text += "\n" + param_data.match_num + "連戦することで、獲得ポイントが" + param_data.point_rate + "倍!\n";
			}
			if (param_data.win_num > 0)
			{
				// When a match count is also set, an extra newline separates the win line from the
				// match line above it.
				if (match_num0 > 0)
				messageText.text += "\n";
				messageText.text += "\n" + param_data.win_num + "連勝以降から、獲得ポイントが" + param_data.point_rate + "倍!\n";
			}
			// A parameter with no match or win count gives one rate for the whole window.
			if (param_data.match_num == 0 && param_data.win_num == 0)
			{
				messageText.text += "\nこの時間の間、獲得ポイントが" + param_data.point_rate + "倍!\n";
			}
			yield return null;
		}	
	}

	IEnumerator _load_banner()
	{
		int banner_id = -1;
		{
			banner_id = lc.event_data.banner_id;
		}

		BannerManager.Instance.StartDownload(new int[]{banner_id});

		// Polls each frame until the banner manager stops loading, then creates the sprite under
		// banner_parent.
		while(BannerManager.Instance.isLoading())
		{
			yield return null;
		}

		BannerManager.Instance.CreateBannerSprite(banner_id, banner_parent, Vector3.zero, Vector3.zero);
	}
}
