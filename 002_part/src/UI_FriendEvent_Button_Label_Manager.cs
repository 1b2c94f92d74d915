/*
 * Sets the text of a UILabel button for a friend championship setting, based on the selection
 * kind. The text can be a weather type name read from the weather table, a formatted player count,
 * or a condition name from PlayerSorter. A non-empty forced title replaces the looked-up text in
 * every branch that sets the label. Fixed default strings are used when the result is empty. The
 * second overload, for condition kinds, shows only the forced title or an empty string.
 */
using UnityEngine;

public class UI_FriendEvent_Button_Label_Manager : MonoBehaviour {
	//========================================================
	public UILabel		ButtonLabel;
	//========================================================

	private const string user_count_num_format = "{0}人";

	/// <summary>
	/// Kinds without a case here (TARGET, NAME, PASSWORD and the others) leave ButtonLabel
	/// unchanged; for these kinds _id is a weather id or a player count, and _stat and _option are
	/// used only by CONDITION.
	/// </summary>
	public void SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _kind, int[] _stat=null, int _option = 0, string _force_set_title=null, int _id = 0 ) {
		string ret = string.Empty;

		switch (_kind ){
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER:
			LdbWeather weather_table = LDBManager.Instance.GetTable<LdbWeather>();
			// With no forced title, the weather id is looked up and its type_name is shown.
			ret = (string.IsNullOrEmpty(_force_set_title)) ? weather_table.GetWeatherInfo(_id).type_name : _force_set_title;
			if (ret == string.Empty && string.IsNullOrEmpty(_force_set_title) == false) {
				ret	= _force_set_title;
			}
			// An empty or null type name falls back to a fixed default weather text.
			if( string.IsNullOrEmpty( ret )) {
				ret = "快晴";
			}
			ButtonLabel.text = ret;
			break;
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM:
			// Without a forced title, the count is formatted, so the result is never empty here.
			ret = (string.IsNullOrEmpty(_force_set_title)) ? string.Format( user_count_num_format, _id) : _force_set_title;
			if (ret == string.Empty && string.IsNullOrEmpty(_force_set_title) == false) {
				ret	= _force_set_title;
			}
			if( string.IsNullOrEmpty( ret ) ) {
				ret = "３人";
			}
			ButtonLabel.text = ret;
			break;
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION:
			// Only _option values 1 and 2 write the label; any other option leaves it as it was.
			if (_option == 1) {
				ret = (string.IsNullOrEmpty(_force_set_title)) ? PlayerSorter.GetConditionName(_stat) : _force_set_title;
				if( ret == string.Empty ) {
					ret = "無制限";
				}
				ButtonLabel.text = ret;
			}
			else if (_option == 2){
				// The detail-name variant is called with its flag set to true, and an empty result
				// is shown as an empty label.
				ret = (string.IsNullOrEmpty(_force_set_title)) ? PlayerSorter.GetConditionDetailName(_stat, true) : _force_set_title;
				if( ret == string.Empty ) {
					ret = string.Empty;
				}
				ButtonLabel.text = ret;
			}
			break;
		}
	}
	/// <summary>
	/// No lookup happens here, since ret starts empty; each listed condition kind shows the forced
	/// title, or an empty label when none is given, and NONE and MAX leave the label untouched.
	/// </summary>
	public void SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND _kind, string _force_set_title=null) {
		string ret = string.Empty;

		switch (_kind ){
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.RARE:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.COST:
			if (ret == string.Empty && string.IsNullOrEmpty(_force_set_title) == false) {
				ret	= _force_set_title;
			}
			ButtonLabel.text = ret;
			break;
		}
	}
}
