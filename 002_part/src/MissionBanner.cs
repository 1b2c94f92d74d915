/*
 * Fills one mission row in the list with its name, description, deadline or live countdown,
 * progress bar and either a receive or a progress button. Init must run first, because it stores
 * the mission that the countdown coroutine and both touch handlers read. Touches are passed to the
 * nearest ui_mission parent, and that parent does the networking.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionBanner : MonoBehaviour {
	
	public UILabel lbl_name;
	public UILabel lbl_description;
	public UILabel lbl_timelimit;
	public UISlider sld_progress;
	public UILabel lbl_progress;
	
	public GameObject receive_button;
	public GameObject process_button;
	
	LdbMission.Mission mission;
	
	public void Init(LdbMission.Mission mission) {
		this.mission = mission;
		
		lbl_name.text = mission.name;
		// Labels wider than 280 units are narrowed along x only. A label 350 units wide gets its x
		// scale multiplied by 0.8, and its height stays unchanged.
		if ( lbl_name.transform.localScale.x * lbl_name.relativeSize.x > 280f ) {
			float fontSize = 280f / ( lbl_name.transform.localScale.x * lbl_name.relativeSize.x );
			Vector3 font = lbl_name.transform.localScale;
			font.x *= fontSize;
			lbl_name.transform.localScale = font;
		}
		
		lbl_description.text = mission.description;
		float maxWidth = mission.type == 1 ? 280f : 400f;	// 時間制限ミッションはミッション名の後に[残り時間]が表示されるためフォントを調整しておく
		if ( lbl_description.transform.localScale.x * lbl_description.relativeSize.x > maxWidth ) {
			float fontSize = maxWidth / ( lbl_description.transform.localScale.x * lbl_description.relativeSize.x );
			Vector3 font = lbl_description.transform.localScale;
			font.x *= fontSize;
			lbl_description.transform.localScale = font;
		}
		
		// Only type 1 missions that have an end time show a deadline. It is either a countdown
		// refreshed each second or a fixed date and time, with month, day and hour padded to two
		// characters.
		if ( mission.type == 1 && string.IsNullOrEmpty(mission.end_time) == false ) {
			DateTime end = DateTime.Parse(mission.end_time);
			if ( mission.show_remainning_time ) {
				StartCoroutine("_update_remainning_time");
			} else {
				lbl_timelimit.text = string.Format("{0:D}/{1,2}/{2,2}\n{3,2}:{4:D2}まで", end.Year, end.Month, end.Day, end.Hour, end.Minute);
			}
		}
		
		// One of the two buttons is switched on here, and neither is switched off. The receive
		// button appears once progress reaches or passes the maximum.
		if ( mission.progress >= mission.progress_max ) {
			receive_button.SetActive(true);
		} else {
			process_button.SetActive(true);
		}
		
		lbl_progress.text = mission.progress + " / " + mission.progress_max;	// 達成率が100%を超えることもあるので mission.progress か mission.progress_max で%表記にしてはいけない
		if ( lbl_progress.transform.localScale.x * lbl_progress.relativeSize.x > 180f ) {
			float fontSize = 180f / ( lbl_progress.transform.localScale.x * lbl_progress.relativeSize.x );
			Vector3 font = lbl_progress.transform.localScale;
			font.x *= fontSize;
			lbl_progress.transform.localScale = font;
		}
		
		// The bar is clamped to 1, so progress 15 of 10 shows a full bar while the label reads 15
		// / 10. A zero maximum gives an empty bar instead of dividing by zero.
		sld_progress.sliderValue = mission.progress_max > 0 ? Mathf.Min((float)mission.progress / (float)mission.progress_max, 1.0f) : 0f;
	}
	
	IEnumerator _update_remainning_time() {
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		DateTime end = DateTime.Parse(mission.end_time);
		while ( true ) {
			DateTime now = lu.GetNow();
			
			if ( now < end ) {
				TimeSpan ts = end - now;
				// Hours are total hours, so 1 day, 3 hours and 5 minutes left shows 27:05.
				lbl_timelimit.text = string.Format("{0:D}:{1:D2}", (int)ts.TotalHours, ts.Minutes);
				Vector3 font_size = lbl_timelimit.transform.localScale;
				if ( 120f < font_size.x * lbl_timelimit.relativeSize.x ) {
					float fontSize = 120f / ( font_size.x * lbl_timelimit.relativeSize.x );
					font_size.x *= fontSize;
					lbl_timelimit.transform.localScale = font_size;
				}
				yield return new WaitForSeconds(1);
			} else {
				// Once the deadline passes, the loop ends. Mission IDs 1 and 2 show a time-up
				// text, and every other mission shows 0:00.
				if ( mission.mission_id == 1 || mission.mission_id == 2 ) {
					lbl_timelimit.text = "時間切れ";
					break;
				} else {
					lbl_timelimit.text = "0:00";
					break;
				}
			}
		}
	}
	
	void TouchReceiveButton() {
		ui_mission ui = NGUITools.FindInParents<ui_mission>(gameObject);
		if ( ui != null ) {
			ui.TouchReceiveButton(mission);
		}
	}
	
	void TouchProcessButton() {
		ui_mission ui = NGUITools.FindInParents<ui_mission>(gameObject);
		if ( ui != null ) {
			ui.TouchProcessButton(mission);
		}
	}
}
