/*
 * Drives the area-complete bonus screen through BonusEffectManager. It marks SNS posts as area
 * complete and reports back to the target when Next is touched. EffectSkip snaps every animated
 * part to its end pose.
 */
using UnityEngine;

public class AreaCompEffect : BonusEffectManager {
	
	protected override void Awake() {
		postType = LdbReward.PostType.AreaComplete;
		base.Awake();
	}

	protected override void TouchNextButton() {
		// Teardown and header re-enable happen in the base before the target is notified.
		base.TouchNextButton();
		target.SendMessage("ReturnFromAreaCompleteBonusScreen");
	}
	
	public void EffectSkip() {
		
		transform.Find("Grayout").GetComponent<UIButtonMessage>().enabled = false;
		title.GetComponent<TweenPosition>().enabled = false;
		title.transform.localPosition = new Vector3(0, 700, 0);
		ShowComment();
		
		// The effect camera is made here only if the skip comes before ShowPrize created it.
		if (effectCamera == null) {
			effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		
		if (prize == null) {
			GameObject tmp = Instantiate(prizePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			prize = tmp.transform.Find( "UICamera" ).Find( "Prize" ).gameObject;
		} else {
			prize = GameObject.Find( "UI Root (AreaComp)(Clone)" ).transform.Find( "UICamera" ).Find( "Prize" ).gameObject;
		}
		prize.GetComponent<TweenPosition>().enabled = false;
		prize.GetComponent<TweenScale>().enabled = false;
		// These are the resting position and scale the prize tweens would reach, set directly
		// because its tweens are disabled.
		prize.transform.localPosition = new Vector3(0, 270, -1);
		prize.transform.localScale = Vector3.one;
		prize.SendMessage("SkipEffect");
		GameObject.Find( "EffectCamera(AreaClear)(Clone)" ).SendMessage("SkipEffect");
		
	}
}
