/*
 * Builds the entry screen for representative events: a label showing the entry window and a slide
 * view with one grade panel per grade event. Awake uses the joined event, or a common event when
 * none is joined. It stops early when neither exists or no grade events are found. Join later
 * updates every panel's state. Update checks the entry window about once a minute and asks the
 * parent dialog to refresh once the window has closed.
 */
using DateTime = System.DateTime;
using System.Collections.Generic;
using UnityEngine;

public class RepresentTopEntry : MonoBehaviour 
{
	public GameObject slide_parts_root;
	public GameObject slide_parts_prefab;
	public GameObject slide_view_prefab;
	public UILabel lbl_entry_time;

	private List<LdbEvent.EventInfo> grades;
	private int joined_event_id;
	private int common_event_id;
	private float delta;

	private void Awake () 
	{
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
		joined_event_id = lr.JoinedEventId;
		// A JoinedEventId of -1 means not joined, so the common event supplies the entry times
		// instead.
		common_event_id = joined_event_id == -1 ? lr.GetCommonEventId() : joined_event_id;
		if (common_event_id == -1) {
			// 今参加できる大会ないよ
			return;
		}
		
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent> ();
		// 学年を示すイベントのみ取得
		grades = le.SearchEvents (LdbEvent.Event_Type.Daihyo);
		if (0 >= grades.Count) {
			// 学年イベントがない
			return;
		}

		DateTime entry_start = DateTime.Parse (lr.represent_datas [common_event_id].entry_start_time);
		DateTime entry_end = DateTime.Parse (lr.represent_datas [common_event_id].entry_end_time);
		// Fields like {0,2} pad to width two and minutes are zero-padded, so March 5 at 9:05 reads
		// ' 3/ 5  9:05'.
		lbl_entry_time.text = string.Format ("{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで",
		                                     entry_start.Month, entry_start.Day, entry_start.Hour, entry_start.Minute,
		                                     entry_end.Month, entry_end.Day, entry_end.Hour, entry_end.Minute);

		GameObject slide_view_obj = NGUITools.AddChild (slide_parts_root, slide_view_prefab);
		SlideView sv = slide_view_obj.GetComponent<SlideView> ();
		// The cursor starts on the joined grade's panel, or on the first panel when not joined or
		// not found.
		int cursor_slot = 0;
		if (joined_event_id != -1) {
			for (int i = 0; i < grades.Count; i++) {
				LdbEvent.EventInfo lee = grades [i];
				if (0 == lee.event_id.CompareTo(joined_event_id)) {
					cursor_slot = i;
					break;
				}
			}
		}

		// Every slot uses the same panel prefab; the panels differ only by the event id set below.
		GameObject[] go_parts = new GameObject[grades.Count];
		for (int i = 0; i < go_parts.Length; i++) {
			go_parts [i] = slide_parts_prefab;
		}
		GameObject[] go_list = sv.Init (go_parts, cursor_slot);
		sv.OffsetCursorPanel (new Vector2 (0f, -215f));
		sv.OffsetCursorCollider (new Vector4 (0f, -40f, 0f, 0f));
		sv.SetClipping (new Vector4(0f, -270f, 640f, 215f));

		// 設定ループで中盤からたまにバグるのでシンプルな方法に変更
		// ここから
		for (int i = 0; i < go_list.Length; i++) {
			RepresentTopEntryGradeParts rtegp = go_list [i].GetComponent<RepresentTopEntryGradeParts>();

			// Each panel gets the event id of the grade at its index, except the last panel, which
			// gets the first grade's id.
			rtegp.Init (grades [i == go_list.Length - 1 ? 0 : i].event_id);
		}
		// ここまで


	}

	public void Join(int joined_event_id)
	{
		SlideView sv = slide_parts_root.GetComponentInChildren<SlideView>();
		if (null != sv) {
			for (int i = 0; i < sv.go_parts.Length; i++) {
				RepresentTopEntryGradeParts rtegp = sv.go_parts [i].GetComponent<RepresentTopEntryGradeParts> ();
				if (null != rtegp) {
					// The panel whose event id equals the argument is marked joined, and every
					// other panel is switched to its rejoin state.
					if (0 == joined_event_id.CompareTo (rtegp.event_id)) {

						rtegp.SetJoined ();
					} else {
						rtegp.SetReJoin ();
					}
				}
			}
		}
	}

	private void Update ()
	{
		// 60秒ごと、エントリー期間が終了したら
		delta += Time.deltaTime;
		if (delta > 60f) {
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent> ();
			if (!lr.IsEntryTime ()) {
				ui_represent_top parent_dialog = 
					NGUITools.FindInParents<ui_represent_top> (gameObject);
				if (null != parent_dialog) {
					parent_dialog.Refresh (false);
				}
			}
			// The timer resets after each check, whether or not the window has closed.
			delta = 0f;
		}
	}

	public int GetCurrentGradeEventId ()
	{
		int grade_event_id = -1;
		SlideView sv = slide_parts_root.GetComponentInChildren<SlideView> ();
		if (null != sv) {
			int curr_index = sv.GetCurrentPageIndex ();
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent> ();
			grade_event_id = lr.GetEventId (curr_index);
		}
		return grade_event_id;
	}
}
