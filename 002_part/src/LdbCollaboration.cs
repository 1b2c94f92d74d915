/*
 * Holds the announced collaboration event and answers whether it is running now.
 * ResponseCollaboInfo parses the server reply, stores the event's dates and asset version, passes
 * that version to AssetBundleManager and sets the static DoCollaboration flag. GetCollaboInfo then
 * returns the stored event only while LdbUser's current time lies inside its window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbCollaboration : LDBTableBase {

	/// <summary>
	/// Set only by ResponseCollaboInfo and never checks dates, so unlike GetCollaboInfo it can be
	/// true outside the event window.
	/// </summary>
	public static bool DoCollaboration
	{
		get
		{
			return do_collaboration;
		}
	}

	private static bool do_collaboration = false;

	private COLLABO_INFO collabo_info;

	public class COLLABO_INFO
	{
		public int id;
		public DateTime day_of_start;
		public DateTime day_of_end;
		public int ab_ver;
	}

	public bool is_boot_finished = false;

	public COLLABO_INFO GetCollaboInfo()
	{
		COLLABO_INFO ret = null;
		// collabo_info is null before any reply, and an id of -1 means no event; both give null.
		// The window includes its start and excludes its end: with start 10:00 and end 12:00,
		// 11:59 returns the info and 12:00 returns null.
		if( collabo_info != null && collabo_info.id != -1 )
		{
			LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
			
			DateTime now = ldb_user.GetNow();
			if( now >= collabo_info.day_of_start && now < collabo_info.day_of_end )
			{
				ret = collabo_info;
			}
		}

		return ret;
	}

	public void ResponseCollaboInfo( JsonData j )
	{
		if( j.IsObject )
		{
			try
			{
				if( ((IDictionary)j).Contains("00") && ((IDictionary)j["00"]).Contains("00") && (int)j["00"]["00"] != -1 )
				{
					int id		= (int)j["00"]["00"];
					// 開始日
					string str_day_start = j["00"]["01"].ToString();
					DateTime day_start = new DateTime();
					bool parse_success = true;
					if( String.IsNullOrEmpty(str_day_start) || !DateTime.TryParse(str_day_start, out day_start) )
					{
						parse_success = false;
					}
					
                    // 終了日
					string str_day_end = j["00"]["02"].ToString();
					DateTime day_end = new DateTime();
					if( String.IsNullOrEmpty(str_day_end) || !DateTime.TryParse(str_day_end, out day_end) )
					{
						parse_success = false;
					}
					
					int ab_ver	= (int)j["00"]["03"];

					// If either date is missing or fails to parse, the flag goes false but
					// collabo_info keeps whatever it held before.
					if( parse_success )
					{
                        collabo_info = new COLLABO_INFO();
                        collabo_info.id = id;
                        collabo_info.day_of_start = day_start;
                        collabo_info.day_of_end = day_end;
                        collabo_info.ab_ver = ab_ver;

                        AssetBundleManager.Instance.version_collabo_texture = collabo_info.ab_ver;
						do_collaboration = true;
					}
                    else
                    {
                        do_collaboration = false;
                    }
				}
				else
				{
					// 開催してなければIDを-1に
					do_collaboration = false;

					collabo_info = new COLLABO_INFO();
					collabo_info.id = -1;
                    collabo_info.day_of_start = DateTime.MinValue;
                    collabo_info.day_of_end = DateTime.MinValue;
					collabo_info.ab_ver = -1;
				}
			}
			catch( Exception )
			{
			}
		}

		// Set in every case, including a non-object reply and an exception inside the try, which
		// is caught and dropped.
		is_boot_finished = true;
	}
}
