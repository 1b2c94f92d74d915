/*
 * Keeps the top header in step with the user table. Refresh rewrites every section once (golden
 * balls, money, team name, experience, TP, CP, premium pass and emblem) and then unloads the
 * emblem asset bundle. Update rewrites only TP and CP each frame so their countdowns tick. Awake
 * caches the user table and the TP and CP widgets that those per-frame calls use.
 */
using UnityEngine;
using System;

public class Header : Singleton<Header>
{
	LdbUser lu;
	private UILabel tpIndicator;
	private Gauge   tpGauge;
	private UILabel cpIndicator;
	private Gauge   cpGauge;

	void Awake()
	{
		lu = LDBManager.Instance.GetTable<LdbUser>();
		tpIndicator = transform.Find("Anchor(Top)/Panel/Gauges/TourPoint/Information").GetComponent<UILabel>();
		tpGauge     = transform.Find("Anchor(Top)/Panel/Gauges/TourPoint/Progress Bar").GetComponent<Gauge>();
        cpIndicator = transform.Find("Anchor(Top)/Panel/Gauges/CP/Information").GetComponent<UILabel>();
		cpGauge     = transform.Find("Anchor(Top)/Panel/Gauges/CP/Progress Bar").GetComponent<Gauge>();
    }

	private void	RefreshPremium	()
	{
		UILabel premiumLimit = transform.Find("Anchor(TopRight)/Panel/LeagueInfoUIPlate/PlatinumLabel/PlatinumInformation").GetComponent<UILabel>();
		LdbUser.PremiumMemberType pmType = lu.GetUserPremiumMemberType( true );	// 時間ベース更新をしてチェック 
		if( LdbUser.PremiumMemberType.NONE == pmType || LdbUser.PremiumMemberType.EXPIRED == pmType )
		{
			premiumLimit.transform.parent.gameObject.SetActive( false );
		}
		else
		{
			premiumLimit.transform.parent.gameObject.SetActive( true );
			// 画像読み込み 
			if( LdbUser.PremiumMemberType.GOLD == pmType )
			{
				premiumLimit.transform.parent.Find( "PlatinumBackground" ).GetComponent<UISprite>().spriteName = "header_gold_pass";
			}
			else if( LdbUser.PremiumMemberType.SILVER == pmType )
			{
				premiumLimit.transform.parent.Find( "PlatinumBackground" ).GetComponent<UISprite>().spriteName = "header_regular_pass";
			}
			else
			{
				// A type that is neither GOLD nor SILVER hides the pass again, though the expiry
				// text below is still written.
				premiumLimit.transform.parent.gameObject.SetActive( false );
			}

			DateTime time = lu.PremiumMemberLimit;
			// Year, month and day are joined without zero padding, so a single-digit month or day
			// shows as one digit.
			premiumLimit.text = "[ffff00]" + time.Year + "/" + time.Month + "/" + time.Day + "まで ";
		}
	}

	void Update()
	{
		SetTp();
		SetCp();
	}

	public void Refresh()
	{
		SetGoldenBallNum();
		SetMoneyNumber();
		SetTeamName();
		SetExp();
		SetTp();
		SetCp();

		RefreshPremium();

		SetEmblem();
		
		// Refresh終了時、prefab参照を開放したいのでここで作る 
		LoadABEmblem.Instance.UnloadAssetBundle();
	}
	void SetGoldenBallNum ()
	{
		int num = lu.Golden_ball;
		GameObject go_number = transform.Find("Anchor(TopRight)/Panel/LeagueInfoUIPlate/GoldenBallUI/DisplayGoldenBallNumber").gameObject;
		go_number.SendMessage("SetNumber",num);
	}
	void SetMoneyNumber ()
	{
		int num = lu.GetDispMoney();
		GameObject go_number = transform.Find("Anchor(TopRight)/Panel/LeagueInfoUIPlate/MoneyUI/DisplayMoneyNumber").gameObject;
		go_number.SendMessage("SetNumber",num);
	}
	void SetTeamName ()
	{
		string		teamName	= lu.Team_name;
		UILabel		go_number	= transform.Find("Anchor(Top)/Panel/TeamName/PlayerTeamName").GetComponent<UILabel>();

		go_number.text = "[000000]" + teamName;
	}

	void SetExp ()
	{
		int exp     = lu.Exp;
		int exp_max = lu.Exp_max;

		Gauge exp_gauge  = transform.Find("Anchor(Top)/Panel/Gauges/ExperiencePoint/Progress Bar").GetComponent<Gauge>();
		exp_gauge.UpdateGauge(exp,exp_max);
	}

	void SetTp()
	{
		int      tp              = lu.GetCurrentTp();
		int      tp_max          = lu.Tp_max;
		TimeSpan ts              = lu.GetTimeSpanToFull();
		// The span is truncated to whole seconds, and a negative span shows 00:00.
		int      rest_nextup_sec = (int)ts.TotalSeconds;
		string rest_time;

		if(rest_nextup_sec < 0f)
		{
			rest_time = "00:00";
		}
		else
		{
		    int operand    = (int)lu.Tp_recover_second;
		    // Time to full modulo the recovery interval is the wait for the next single point: 700
		    // seconds to full with a 300-second interval leaves 100, shown as 01:40.
		    int rip_value  = rest_nextup_sec % operand;
			int rest_minute = rip_value / 60;
			int rest_second = rip_value % 60;

			rest_time = rest_minute.ToString("00") + ":" + rest_second.ToString("00");
		}
		// TP above the maximum is wrapped in red then white color tags; the maximum is padded to
		// two digits, so 5 shows as 05.
		tpIndicator.text = (tp <= tp_max ? tp.ToString() : "[FF0000]" + tp.ToString() + "[FFFFFF]") + "/" + tp_max.ToString("00") + " あと" + rest_time;
		tpGauge.UpdateGauge(tp,tp_max);
	}

	void SetCp()
	{
		int      cp = lu.GetCurrentCp();
		int      cp_max = lu.Cp_max;
		TimeSpan ts = lu.GetTimeSpanToNextCP();

		if(cp > cp_max)
		{
        	// Only the minute and second components of the span are shown, each raised to zero if
        	// negative, so a span of one hour and two minutes shows 02:00.
        	cpIndicator.text = string.Format("[FF0000]{0:D}[FFFFFF]/{1:D} あと{2:D2}:{3:D2}", cp, cp_max, Mathf.Max(0,ts.Minutes), Mathf.Max(0,ts.Seconds));
		}
		else
		{
        	cpIndicator.text = string.Format("{0:D}/{1:D} あと{2:D2}:{3:D2}", cp, cp_max, Mathf.Max(0,ts.Minutes), Mathf.Max(0,ts.Seconds));
		}

        cpGauge.UpdateGauge(cp,cp_max);
    }

	void SetEmblem()
	{
		GameObject emblem = transform.Find("Anchor(TopLeft)").Find("Panel").Find("EmblemUIUnit").gameObject;
		emblem.SendMessage("Refresh");
	}
}
