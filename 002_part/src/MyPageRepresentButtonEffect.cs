/*
 * Enables the effect when the my-page table's IsRepresentButtonEffect returns true.
 */
using UnityEngine;

public class MyPageRepresentButtonEffect : MyPageButtonEffect {

	public override bool isEffectEnable ()
	{
		LdbMyPage myPage = LDBManager.Instance.GetTable<LdbMyPage>();
		return myPage.IsRepresentButtonEffect();
	}
}
