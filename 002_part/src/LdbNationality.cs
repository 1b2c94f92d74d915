/// <summary>
/// Nationality names by nationality id (PlayerMasterAsset.nationality): iso is the short name shown on cards and
/// filters, name the full name. Entry 0 is "no nationality"; lists offered to the user start at 1.
/// </summary>
public class LdbNationality : LDBTableBase
{
	public struct Country
	{
		public string iso;
		public string name;

		public Country(string _iso, string _name)
		{
			iso = _iso;
			name = _name;
		}
	}

	public static Country[] country_name = {
		new Country(string.Empty, string.Empty),
	};
}
