/// <summary>
/// Connection and I/O failure kinds; NoException (3) means no failure.
/// </summary>
public enum LHExceptionType
{
	CanNotConnect,
	CanNotWrite,
	CanNotRead,
	NoException,
}
