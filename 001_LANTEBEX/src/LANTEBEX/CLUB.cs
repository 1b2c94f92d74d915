/*
 * Club identifiers; only NONE is defined, with value -1 meaning no club.
 */
namespace LANTEBEX {
	public enum CLUB
	{
		NONE = -1,
	}

}
