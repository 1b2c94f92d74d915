using UnityEngine;

public enum FacebookSessionLoginBehavior
{
	/// <summary>
	/// Numbered from zero in declaration order, so reordering changes any stored values.
	/// </summary>
	SSO_ONLY,
	SSO_WITH_FALLBACK,
	SUPPRESS_SSO, // Always pops up the webpage, useful when trying to log in another user
}
