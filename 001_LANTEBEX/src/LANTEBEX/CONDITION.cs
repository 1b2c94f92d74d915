/*
 * Five condition grades, ordered from VERYGOOD (0) down to VERYBAD (4).
 */
namespace LANTEBEX {
	public enum CONDITION
	{
		VERYGOOD,
		GOOD,
		NORMAL,
		BAD,
		VERYBAD,
	}

}
