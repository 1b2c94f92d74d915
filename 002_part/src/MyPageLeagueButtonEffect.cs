/*
 * Shows the league button effect only when LdbMyPage reports it.
 */
using UnityEngine;

public class MyPageLeagueButtonEffect : MyPageButtonEffect
{
	public override bool isEffectEnable() 
	{
		LdbMyPage ldb = LDBManager.Instance.GetTable< LdbMyPage >();
		return ldb.IsLeagueButtonEffect();
    }
}
