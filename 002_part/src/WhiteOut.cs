/*
 * Plays a white flash over a release animation. PlayEffect turns on the white child, whose color
 * tween calls FadeOut by name when it finishes. FadeOut tells the target object to release a new
 * area or stage, removes the effect camera and swaps to the transparent child. Finish re-enables
 * UI input, removes the mask and this object, and then fires on_finish once.
 */
using UnityEngine;

public class WhiteOut : MonoBehaviour
{
    public delegate void OnFinish();
	public GameObject targetObject;
	private GameObject goingToBeTransParent, goingToBeWhite;

    public OnFinish on_finish;

	private void Awake()
	{
		goingToBeTransParent = transform.Find("GoingToBeTransparent").gameObject;
		goingToBeWhite = transform.Find("GoingToBeWhite").gameObject;
	}

	private void SetTarget(GameObject go)
	{
		targetObject = go;
	}

	private void PlayEffect()
	{
		TweenColor tweenColor = goingToBeWhite.GetComponent<TweenColor>();
		tweenColor.eventReceiver = gameObject;
		tweenColor.callWhenFinished = "FadeOut";

		goingToBeWhite.SetActive(true);
	}

	private void FadeOut()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.AreaOpen);

		GameObject srcObject = targetObject;
		// Only these two clone names receive ReleaseNewArea; every other target gets
		// ReleaseNewStage.
		if(srcObject.name == "ui_worldtour_area_select2(Clone)" || srcObject.name == "ui_cup_area_select(Clone)")
		{
			srcObject.SendMessage("ReleaseNewArea");
		}
		else
		{
			srcObject.SendMessage("ReleaseNewStage");
		}

		GameObject camera = GameObject.Find("NewAreaStageReleaseEffectCamera(Clone)");
		Destroy(camera);

		goingToBeTransParent.SetActive(true);
		goingToBeWhite.SetActive(false);
	}

	private void Finish()
	{
		//屏幕触摸有効
		UICamera uicam_2d = GameObject.Find( "UI Root (2D)" ).transform.Find( "UICamera" ).GetComponent<UICamera>();
		uicam_2d.enabled = true;

		Destroy(GameObject.Find("Mask(Clone)"));

		Destroy(gameObject);

        if ( this.on_finish != null )
        {
            this.on_finish();
            // Cleared after the call, so one Finish fires the callback at most once.
            this.on_finish = null;
        }
	}
}
