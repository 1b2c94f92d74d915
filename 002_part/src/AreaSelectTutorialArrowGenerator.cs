/*
 * Spawns the tutorial arrow through ObjectGenerator and turns it 180 degrees about Z. It then
 * parents the arrow under the area select panel and sets its local position there.
 */
using UnityEngine;

public class AreaSelectTutorialArrowGenerator : ObjectGenerator
{
	protected override void InstantiatePrefab()
	{		
		base.InstantiatePrefab();

		instance.transform.rotation = Quaternion.Euler(0, 0, 180);
		
		instance.transform.parent = GameObject.Find ("ui_worldtour_area_select2(Clone)").transform.Find ("Anchor(Center)").Find ("Panel");
		//親を決めてしまうので、初期位置も親のローカル調整で行うのが良い
		instance.transform.localPosition = new Vector3(0, 160, -5);
		
	}
}
