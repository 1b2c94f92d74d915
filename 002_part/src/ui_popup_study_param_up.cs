/*
 * Shows a one-button popup with its touch-guard mask turned off at Start.
 */
using UnityEngine;

public class ui_popup_study_param_up : OneButtonPopup
{
	protected override void Start()
	{
		base.Start();

		//タッチガードなし
		go_collision_mask.SetActive(false);
	}
}
