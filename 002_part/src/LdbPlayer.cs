/// <summary>
/// Master positions of a player (PlayerMasterAsset.position); PlayerSorter.AddInfo reads 6 as HCO and 7 as SCO.
/// </summary>
public class LdbPlayer : LDBTableBase
{
	public enum Position
	{
		HCO = 6,
		SCO = 7,
	}
}
