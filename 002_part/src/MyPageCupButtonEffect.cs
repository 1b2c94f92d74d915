/*
 * Shows the button effect only when the page table's cup-button check passes.
 */
using UnityEngine;

public class MyPageCupButtonEffect : MyPageButtonEffect {
	public override bool isEffectEnable()
	{
		LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage> ();
		return table.IsCupButtonEffect();
	}
}
