using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	/// <summary>
	/// None is zero, so a default-initialised audience is None.
	/// </summary>
	None,
	OnlyMe,
	Friends,
	Everyone // Must always be last for proper range enforcement
}
