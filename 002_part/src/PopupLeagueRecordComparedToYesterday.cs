/*
 * Hides this object at start whenever the PopupLeague base's DontShowYesterdayRank returns true.
 */
using UnityEngine;

/// <summary>
/// 昨日との成績比較の表示
/// </summary>
public class PopupLeagueRecordComparedToYesterday : PopupLeague
{
	private void Start()
	{
		if (DontShowYesterdayRank()) gameObject.SetActive(false);
	}
}
