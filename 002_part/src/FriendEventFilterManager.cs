/*
 * Builds the label sets for three filter selectors (rule, weather and key number) from the
 * friend-event filter stored in the LdbFriendEvent table. Refresh runs at Start and can be called
 * again to rebuild them. Each selector is re-initialized with a fresh array. Values that are set
 * carry the NGUI colour tag, while defaults such as "ALL" and "指定なし" are left plain.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendEventFilterManager : MonoBehaviour
{

	[SerializeField]	UI_HPL_SelectionViewController	filter_rule;
	[SerializeField]	UI_HPL_SelectionViewController	filter_weather;
	[SerializeField]	UI_HPL_SelectionViewController	filter_key_number;
	// Use this for initialization
	void Start ()
	{
		Refresh();
	}
	
	void Update () 
	{

	}

	public void Refresh()
	{
		LdbFriendEvent ldbFriendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
		List<string> ruleList = new List<string>();
		List<string> weatherList = new List<string>();
		List<string> key_number_list = new List<string>();

		filter_rule.auto_blink_interval	= 1.6f;
		filter_weather.auto_blink_interval	= 1.6f;
		filter_key_number.auto_blink_interval	= 1.6f;

		// A weather_id of -1 shows ALL; any other id is looked up for its type name.
		if(ldbFriendEvent.event_filter.weather_id == -1) {
			weatherList.Add("ALL");
		}
		else {
			LdbWeather	ldbWeather	= LDBManager.Instance.GetTable<LdbWeather>();
			weatherList.Add(string.Format("[FFFF00]{0}", ldbWeather.GetWeatherInfo(ldbFriendEvent.event_filter.weather_id).type_name));
		}
		filter_weather.Init(weatherList.ToArray());


		if(string.IsNullOrEmpty(ldbFriendEvent.event_filter.key_number)) {
			key_number_list.Add("指定なし");
		}
		else {
			key_number_list.Add(string.Format("[FFFF00]{0}", ldbFriendEvent.event_filter.key_number));
		}
		filter_key_number.Init(key_number_list.ToArray());


		// rule_type picks a heading. Nationality, club and attribute rules add a second entry
		// holding the parameter, while star and cost rules put the parameter into a single entry.
		// Example: rule_type 4 with rule_param 30 gives "コスト30以下". An attribute parameter outside
		// 0 to 2 gives an empty second entry, and any unlisted type gives ALL.
		if(ldbFriendEvent.event_filter.rule_type == 1) {
			ruleList.Add(string.Format("[FFFF00]国籍"));
			ruleList.Add(string.Format("[FFFF00]{0}", LdbNationality.country_name[ldbFriendEvent.event_filter.rule_param].iso));
		} else if(ldbFriendEvent.event_filter.rule_type == 9) {
			ruleList.Add(string.Format("[FFFF00]クラブ"));
			// Club names are cut to their first five characters; a shorter name is shown
			// whole.
			ruleList.Add(string.Format("[FFFF00]{0}", SkillData.clubTable[ldbFriendEvent.event_filter.rule_param].Substring(0, Mathf.Min(5, SkillData.clubTable[ldbFriendEvent.event_filter.rule_param].Length))));
		} else if(ldbFriendEvent.event_filter.rule_type == 3) {
			ruleList.Add(string.Format("[FFFF00]属性"));
			ruleList.Add(string.Format("[FFFF00]{0}", ldbFriendEvent.event_filter.rule_param == 0 ? "POW" : ldbFriendEvent.event_filter.rule_param == 1 ? "SPE" : ldbFriendEvent.event_filter.rule_param == 2 ? "TCH" : ""));
		} else if(ldbFriendEvent.event_filter.rule_type == 2) {
			ruleList.Add(string.Format("[FFFF00]★{0}以下", ldbFriendEvent.event_filter.rule_param));
		} else if(ldbFriendEvent.event_filter.rule_type == 4) {
			ruleList.Add(string.Format("[FFFF00]コスト{0}以下", ldbFriendEvent.event_filter.rule_param));
		} else if(ldbFriendEvent.event_filter.rule_type == 0) {
			ruleList.Add(string.Format("[FFFF00]無制限"));
		} else {
			ruleList.Add("ALL");
		}
		filter_rule.Init(ruleList.ToArray());
	}
}
