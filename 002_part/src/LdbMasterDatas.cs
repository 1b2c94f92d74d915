/*
 * Builds lookup tables from LitJson server responses: uniform and emblem names keyed by id, title
 * entries grouped by group id with their group descriptions, and nation and club filter entries.
 * Each Response method returns early unless the payload is an object, walks entries keyed by
 * zero-padded index strings, and swallows any exception, so whatever was built before the failure
 * stays in place. The Get and isFiltered methods only read these tables. Before a response has
 * filled them, name lookups give an empty string and filter checks give false. Filter visibility
 * is fixed when the response is parsed, using LdbUser's current time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LdbMasterDatas : LDBTableBase
{
	public class TITLE_MASTER
	{
		public class INFO
		{
			public int id;

			public string name;
		}

		public int group_id;

		public List<INFO> infos;
	}

	public class TITLE_GROUP_MASTER
	{
		public int group_id;

		public string short_name;

		public string pull_down_name;

		public int order;
	}

	public class NATION_FILTER_MASTER
	{
		public int nation_id;

		public bool is_displayable;

		public DateTime date_of_displayable;
	}

	public class CLUB_FILTER_MASTER
	{
		public int club_id;

		public bool is_displayable;

		public DateTime date_of_displayable;
	}

	public const int MEDAL_NUM_FOR_SELLING_UNIFORM = 3000;

	private Dictionary<int, string> table_uniform_master;

	public const int MEDAL_NUM_FOR_SELLING_EMBLEM = 3000;

	private Dictionary<int, string> table_emblem_master;

	public List<TITLE_MASTER> table_title_master = new List<TITLE_MASTER>();

	public List<TITLE_GROUP_MASTER> table_title_group_master = new List<TITLE_GROUP_MASTER>();

	public List<NATION_FILTER_MASTER> table_nation_filter_master = new List<NATION_FILTER_MASTER>();

	public List<CLUB_FILTER_MASTER> table_club_filter_master = new List<CLUB_FILTER_MASTER>();

	public void ResponseApplstartForUniformMaster(JsonData j)
	{
		if (!j.IsObject)
		{
			return;
		}
		try
		{
			// The table is replaced only when the "01" section is present; otherwise the earlier
			// table, or null, is kept.
			if (!((IDictionary)j["138"]).Contains("01"))
			{
				return;
			}
			// A new dictionary is assigned before the loop, so an exception mid-loop leaves a
			// partly filled table rather than the old one.
			table_uniform_master = new Dictionary<int, string>();
			int count = j["138"]["01"].Count;
			for (int i = 0; i < count; i++)
			{
				// Entry keys are the loop index padded to two digits: i = 3 gives "03", i = 12
				// gives "12", and i = 100 gives "100".
				string key = $"{i:D2}";
				int uniform_id = (int)j["138"]["01"][key]["00"];
				// Negative ids are dropped, and for a repeated id the first entry wins.
				if (0 <= uniform_id && !table_uniform_master.ContainsKey(uniform_id))
				{
					string value = j["138"]["01"][key]["01"].ToString();
					table_uniform_master.Add(uniform_id, value);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	public string GetUniformName(int uniform_id)
	{
		string result = string.Empty;
		// The null check covers calls made before ResponseApplstartForUniformMaster has built the
		// table.
		if (0 <= uniform_id && table_uniform_master != null && table_uniform_master.ContainsKey(uniform_id))
		{
			result = table_uniform_master[uniform_id];
		}
		return result;
	}

	/// <summary>
	/// Same parsing as the uniform table, but it reads section "02" and fills the emblem table.
	/// </summary>
	public void ResponseApplstartForEmblemMaster(JsonData j)
	{
		if (!j.IsObject)
		{
			return;
		}
		try
		{
			if (!((IDictionary)j["138"]).Contains("02"))
			{
				return;
			}
			table_emblem_master = new Dictionary<int, string>();
			int count = j["138"]["02"].Count;
			for (int i = 0; i < count; i++)
			{
				string key = $"{i:D2}";
				int emblem_id = (int)j["138"]["02"][key]["00"];
				if (0 <= emblem_id && !table_emblem_master.ContainsKey(emblem_id))
				{
					string value = j["138"]["02"][key]["01"].ToString();
					table_emblem_master.Add(emblem_id, value);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	public string GetEmblemName(int emblem_id)
	{
		string result = string.Empty;
		if (0 <= emblem_id && table_emblem_master != null && table_emblem_master.ContainsKey(emblem_id))
		{
			result = table_emblem_master[emblem_id];
		}
		return result;
	}

	public void ResponseMasterForTitleMaster(JsonData j)
	{
		if (!j.IsObject)
		{
			return;
		}
		try
		{
			// The title list is cleared before parsing, so a failure partway through leaves it
			// partly rebuilt.
			table_title_master.Clear();
			int count = j["00"].Count;
			for (int i = 0; i < count; i++)
			{
				string key = $"{i:D2}";
				string text = j["00"][key]["01"].ToString();
				// Entries with an empty name are skipped before their id is read, so such an entry
				// never ends the loop even if its id is -1.
				if (string.IsNullOrEmpty(text))
				{
					continue;
				}
				int title_id = (int)j["00"][key]["00"];
				// An id of -1 marks the end of the entries; later ones are ignored.
				if (title_id == -1)
				{
					break;
				}
				int group_id = (int)j["00"][key]["02"];
				// Groups collect their titles in input order. For example, titles a, b and c in
				// groups 2, 1 and 2 give group 2 holding {a, c} and group 1 holding {b}, and the
				// sort below then puts group 1 first.
				int index = table_title_master.FindIndex((TITLE_MASTER t) => group_id == t.group_id);
				if (0 <= index)
				{
					TITLE_MASTER.INFO item = new TITLE_MASTER.INFO
					{
						id = title_id,
						name = text
					};
					table_title_master[index].infos.Add(item);
					continue;
				}
				TITLE_MASTER title = new TITLE_MASTER();
				title.group_id = group_id;
				TITLE_MASTER.INFO item2 = new TITLE_MASTER.INFO
				{
					id = title_id,
					name = text
				};
				title.infos = new List<TITLE_MASTER.INFO>();
				title.infos.Add(item2);
				table_title_master.Add(title);
			}
			// Groups are ordered by ascending group id.
			table_title_master.Sort((TITLE_MASTER _a, TITLE_MASTER _b) => _a.group_id - _b.group_id);
			table_title_group_master.Clear();
			count = j["01"].Count;
			for (int k = 0; k < count; k++)
			{
				string key2 = $"{k:D2}";
				TITLE_GROUP_MASTER group = new TITLE_GROUP_MASTER();
				// Group entries also end at the first id of -1.
				int group_no = (int)j["01"][key2]["00"];
				if (group_no == -1)
				{
					break;
				}
				string short_name = j["01"][key2]["01"].ToString();
				string pull_down_name = j["01"][key2]["02"].ToString();
				int order = (int)j["01"][key2]["03"];
				group.group_id = group_no;
				group.short_name = short_name;
				group.pull_down_name = pull_down_name;
				group.order = order;
				table_title_group_master.Add(group);
			}
			// Groups are ordered by their order field, ascending, not by group id.
			table_title_group_master.Sort((TITLE_GROUP_MASTER _a, TITLE_GROUP_MASTER _b) => _a.order - _b.order);
		}
		catch (Exception)
		{
		}
	}

	public bool isFilteredNation(int _nation_id)
	{
		// Returns true only for a listed nation that is not yet displayable; nations missing from
		// the table are never filtered.
		return 0 <= table_nation_filter_master.FindIndex((NATION_FILTER_MASTER d) => _nation_id == d.nation_id && !d.is_displayable);
	}

	public bool isFilteredClub(int _club_id)
	{
		return 0 <= table_club_filter_master.FindIndex((CLUB_FILTER_MASTER d) => _club_id == d.club_id && !d.is_displayable);
	}

	public void ResponseMasterForFilterMaster(JsonData j)
	{
		if (!j.IsObject)
		{
			return;
		}
		try
		{
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			// One time value is taken and used for every entry, so all entries are judged against
			// the same moment.
			DateTime now = table.GetNow();
			// If the response has no "02" section, both filter lists are emptied, so no nation or
			// club is filtered.
			if (((IDictionary)j).Contains("02"))
			{
				table_nation_filter_master.Clear();
				int count = j["02"]["00"].Count;
				for (int i = 0; i < count; i++)
				{
					string key = $"{i:D2}";
					int id = (int)j["02"]["00"][key]["00"];
					if (id == -1)
					{
						break;
					}
					// A date that DateTime.Parse cannot read throws, which ends the parse with the
					// lists partly filled.
					DateTime dateTime = DateTime.Parse(j["02"]["00"][key]["01"].ToString());
					NATION_FILTER_MASTER nation = new NATION_FILTER_MASTER();
					nation.nation_id = id;
					nation.date_of_displayable = dateTime;
					// Displayable from the stated moment onward: with a date of 10:00 and now at
					// 10:00, the entry is displayable.
					nation.is_displayable = now >= dateTime;
					// Because the list was cleared above, a match here can only be an earlier
					// entry in this same payload, so for a repeated id the last entry wins.
					int index = table_nation_filter_master.FindIndex((NATION_FILTER_MASTER t) => id == t.nation_id);
					if (0 <= index)
					{
						table_nation_filter_master[index] = nation;
					}
					else
					{
						table_nation_filter_master.Add(nation);
					}
				}
				// Clubs follow the nation pattern, reading sub-section "01".
				table_club_filter_master.Clear();
				count = j["02"]["01"].Count;
				for (int k = 0; k < count; k++)
				{
					string key2 = $"{k:D2}";
					int id = (int)j["02"]["01"][key2]["00"];
					if (id == -1)
					{
						break;
					}
					DateTime dateTime2 = DateTime.Parse(j["02"]["01"][key2]["01"].ToString());
					CLUB_FILTER_MASTER club = new CLUB_FILTER_MASTER();
					club.club_id = id;
					club.date_of_displayable = dateTime2;
					club.is_displayable = now >= dateTime2;
					int index2 = table_club_filter_master.FindIndex((CLUB_FILTER_MASTER t) => id == t.club_id);
					if (0 <= index2)
					{
						table_club_filter_master[index2] = club;
					}
					else
					{
						table_club_filter_master.Add(club);
					}
				}
			}
			else
			{
				table_nation_filter_master.Clear();
				table_club_filter_master.Clear();
			}
		}
		catch (Exception)
		{
		}
	}
}
