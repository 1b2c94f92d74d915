/// <summary>
/// ミサンガを指すマスターID
/// </summary>
public struct Misanga_Identifier
{
	private long master_id;

	/// <summary>
	/// Conversion from long must be written explicitly, while reading the ID back as long is
	/// implicit.
	/// </summary>
	public static explicit operator Misanga_Identifier(long _master_id)
	{
		Misanga_Identifier id;
		id.master_id = _master_id;
		return id;
	}

	public static implicit operator long(Misanga_Identifier _id)
	{
		return _id.master_id;
	}
}
