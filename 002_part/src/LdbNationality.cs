/// <summary>
/// Nationality names by nationality id (PlayerMasterAsset.nationality, the match engine's LANTEBEX.NATION): iso is the
/// short name shown on cards and filters, name the full name. Entry 0 (NATION.DUMMY) is "no nationality"; lists offered
/// to the user start at 1.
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

	public static Country[] country_name = MakeCountryName();

	// One entry for each nation the game knows, by its id; the names are the nation's names in LANTEBEX.NATION.
	private static Country[] MakeCountryName()
	{
		// every nation but NONE (-1): the ids run from 0 (DUMMY) on
		Country[] ret = new Country[System.Enum.GetValues(typeof(LANTEBEX.NATION)).Length - 1];
		for (int i = 1; i < ret.Length; i++) {
			string iso = ((LANTEBEX.NATION)i).ToString();
			ret[i] = new Country(iso, iso.Trim('_').Replace('_', ' '));
		}
		ret[0] = new Country(string.Empty, string.Empty);
		return ret;
	}
}
