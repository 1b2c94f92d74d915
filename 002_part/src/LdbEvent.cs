using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// What every announced event has: its kind.
/// </summary>
public class EventBase
{
	public LdbEvent.Event_Type type = LdbEvent.Event_Type.No;
}

/// <summary>
/// The events the server announced last (kind, id, name, period, parameters), searched by kind.
/// </summary>
public class LdbEvent : LDBTableBase
{
	public enum Event_Type
	{
		No = 0,
		Daihyo,
		Raid,
		Collection,
		Competition,
		TimeAttack,
		GoalRush,
		CrownMatch,
	}

	/// <summary>
	/// Kinds of event prizes, the same numbers as LdbUser.BonusType.
	/// </summary>
	public static class PRIZE_TYPE
	{
		public const int PLAYER = (int)LdbUser.BonusType.PLAYER;
	}

	public class EventInfo : EventBase
	{
		public int event_id = -1;
		public string event_name = string.Empty;
		public string start_time = string.Empty;
		public string end_time = string.Empty;
		public int param;
		public int param_3;
	}

	/// <summary>
	/// The events whose ranking can be shown, by kind.
	/// </summary>
	public class EventRankingTermInfo
	{
		public class TermInfo
		{
			public Event_Type type = Event_Type.No;
			public int event_id = -1;
		}

		public List<TermInfo> infos = new List<TermInfo>();

		/// <summary>
		/// The term of the given kind, or null when there is none.
		/// </summary>
		public TermInfo GetInfo(Event_Type _type)
		{
			return infos.Find((TermInfo t) => t.type == _type);
		}
	}

	private List<EventInfo> events = new List<EventInfo>();

	public EventRankingTermInfo RankinTermInfo = new EventRankingTermInfo();

	/// <summary>
	/// Replaces the event list from the reply: a list keyed "00","01",... of events, each with "00" kind
	/// (Event_Type), "01" event id, "02" name, "03" start and "04" end time, "05" param, "06" param_3.
	/// </summary>
	public void UpdateEventList(JsonData j)
	{
		events.Clear();
		RankinTermInfo.infos.Clear();
		for (int i = 0; i < j.Count; i++) {
			JsonData e = j[string.Format("{0:D2}", i)];
			EventInfo info = new EventInfo();
			info.type = (Event_Type)(int)e["00"];
			info.event_id = (int)e["01"];
			info.event_name = e["02"].ToString();
			info.start_time = e["03"].ToString();
			info.end_time = e["04"].ToString();
			info.param = (int)e["05"];
			info.param_3 = (int)e["06"];
			events.Add(info);
			if (info.type == Event_Type.TimeAttack || info.type == Event_Type.GoalRush) {
				EventRankingTermInfo.TermInfo term = new EventRankingTermInfo.TermInfo();
				term.type = info.type;
				term.event_id = info.event_id;
				RankinTermInfo.infos.Add(term);
			}
		}
	}

	/// <summary>
	/// The first event of the kind; when there is none, an EventInfo of kind No.
	/// </summary>
	public EventInfo SearchEvent(Event_Type _type)
	{
		EventInfo info = events.Find((EventInfo e) => e.type == _type);
		return info ?? new EventInfo();
	}

	public List<EventInfo> SearchEvents(Event_Type _type)
	{
		return events.FindAll((EventInfo e) => e.type == _type);
	}

	/// <summary>
	/// True when an event of the kind is listed and has started; with _in_period, it must also not have ended.
	/// </summary>
	public bool IsActiveEvent(Event_Type _type, bool _in_period = false)
	{
		EventInfo info = SearchEvent(_type);
		if (info.type != _type) {
			return false;
		}
		DateTime start;
		if (DateTime.TryParse(info.start_time, out start) && LDBManager.Instance.GetTable<LdbUser>().GetNow() < start) {
			return false;
		}
		return !_in_period || !IsEventFinished(_type);
	}

	/// <summary>
	/// True when the event of the kind has passed its end time (an unlisted kind counts as finished).
	/// </summary>
	public bool IsEventFinished(Event_Type _type)
	{
		EventInfo info = SearchEvent(_type);
		if (info.type != _type) {
			return true;
		}
		DateTime end;
		return DateTime.TryParse(info.end_time, out end) && end <= LDBManager.Instance.GetTable<LdbUser>().GetNow();
	}

	/// <summary>
	/// Each representative (Daihyo) event listed is one grade.
	/// </summary>
	public int GetRepresentGradeCount()
	{
		return SearchEvents(Event_Type.Daihyo).Count;
	}
}
