/*
 * Drives the area-clear bonus screen on top of BonusEffectManager. It tags SNS posts as area clear
 * and tells the target when the screen closes. It also lets the player jump straight to the final
 * state of the title, prize and sparkle animations.
 */
using UnityEngine;

public class AreaClearEffect : BonusEffectManager {

	protected override void Awake() {
		postType = LdbReward.PostType.AreaClear;
		base.Awake();
	}

	protected override void TouchNextButton() {
		// The base cleanup runs first, so the header camera is already re-enabled when the target
		// is told the screen is gone.
		base.TouchNextButton();
		target.SendMessage("ReturnFromAreaClearBonusScreen");
	}
	
	public void EffectSkip() {
		
		transform.Find("Grayout").GetComponent<UIButtonMessage>().enabled = false;
		title.GetComponent<TweenPosition>().enabled = false;
		// This is where BonusTitle.GoOut would leave the title, so skipping matches the normal end
		// state.
		title.transform.localPosition = new Vector3(0, 700, 0);
		ShowComment();
		
		if (effectCamera == null) {
			effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		
		// A skip before ShowPrize leaves prize null, so the prize is spawned here. Otherwise the
		// field holds the spawned root, and its inner Prize is looked up by instance name. Either
		// way the field ends up pointing at the inner Prize object.
		if (prize == null) {
			GameObject tmp = Instantiate(prizePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			prize = tmp.transform.Find( "UICamera" ).Find( "Prize" ).gameObject;
		} else {
			prize = GameObject.Find( "UI Root (AreaClear)(Clone)" ).transform.Find( "UICamera" ).Find( "Prize" ).gameObject;
		}
		prize.GetComponent<TweenPosition>().enabled = false;
		prize.GetComponent<TweenScale>().enabled = false;
		prize.transform.localPosition = new Vector3(0, 270, -1);
		prize.transform.localScale = Vector3.one;
		prize.SendMessage("SkipEffect");
		GameObject.Find( "EffectCamera(AreaClear)(Clone)" ).SendMessage("SkipEffect");
		
	}

}
