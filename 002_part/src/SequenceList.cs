/// <summary>
/// 画面(シーケンス)のプレハブ名
/// </summary>
public static class SequenceList
{
	/// <summary>
	/// Each constant's value is the same as its name, so it can be passed wherever a prefab name
	/// string is expected.
	/// </summary>
	public const string ui_gacha					= "ui_gacha";
	public const string ui_todays_match				= "ui_todays_match";
	public const string ui_rental_player_select		= "ui_rental_player_select";
	public const string ui_cup_area_select			= "ui_cup_area_select";
	public const string ui_worldtour_area_select	= "ui_worldtour_area_select";
}
