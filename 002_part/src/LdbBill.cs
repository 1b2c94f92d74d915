/// <summary>
/// Billing kinds; a reward row whose type is MonthlyPass is the GB pass reward (LdbUser.BonusType.GB_PASS).
/// </summary>
public class LdbBill : LDBTableBase
{
	public enum Entitle
	{
		MonthlyPass = LdbUser.BonusType.GB_PASS,
	}
}
