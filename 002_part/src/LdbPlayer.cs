/// <summary>
/// Master positions of a player (PlayerMasterAsset.position); PlayerSorter.AddInfo reads 6 as HCO and 7 as SCO.
/// </summary>
public class LdbPlayer : LDBTableBase
{
	public enum Position
	{
		HCO = MstDefine.E_POSITION.MANAGER,
		SCO = MstDefine.E_POSITION.COACH_FOR_MANAGER,
	}
}
