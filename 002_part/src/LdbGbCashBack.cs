/// <summary>
/// A table class whose only member is an empty constructor.
/// </summary>
public class LdbGbCashBack : LDBTableBase
{
	public LdbGbCashBack ()
	{
		
	}
}
