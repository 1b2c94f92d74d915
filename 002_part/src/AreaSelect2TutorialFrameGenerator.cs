/*
 * Spawns the tutorial frame at the world position of the banner from
 * WorldtourAreaSelect2.GetFrameTargetBanner. It then parents the frame under the area select
 * panel, which keeps that world position, and stretches its Sprite child to 590 by 200.
 */
using UnityEngine;

public class AreaSelect2TutorialFrameGenerator : ObjectGenerator
{
	protected override void InstantiatePrefab()
	{		
		base.InstantiatePrefab();

		//AreaSelect2クラスだったらこの位置
		GameObject target_object = GetComponent<WorldtourAreaSelect2>().GetFrameTargetBanner();
		
		instance.transform.position = target_object.transform.position;
		instance.transform.parent = GameObject.Find ("ui_worldtour_area_select2(Clone)").transform.Find ("Anchor(Center)").Find("Panel");
		instance.transform.Find("Sprite").localScale = new Vector3(590,200,1);
		
	}
}
