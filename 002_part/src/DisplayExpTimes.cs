/*
 * Displays a rate with one decimal place: the rate times ten is drawn as a number, and a dot
 * sprite is created once beside the first digit.
 */
using UnityEngine;

public class DisplayExpTimes : DisplayNumber
{
	protected UISprite spr_point;

	public void SetRate(float _rate)
	{
		// Rounds to the nearest whole number, so a rate of 1.5 shows as 15.
		SetNumber(System.Convert.ToInt32(_rate * 10.0f));

		if(spr_point == null)
		{
			GameObject obj_point = (GameObject)Object.Instantiate(prefab_spr_num, Vector3.zero, Quaternion.identity);
			spr_point = obj_point.GetComponent<UISprite>();
			spr_point.depth = spr_depth;
			spr_point.enabled = true;

			spr_point.spriteName = "text_event_num_dot";
			obj_point.transform.parent = gameObject.transform;
			Vector3 pos = spr_num[0].transform.localPosition;
			pos.x -= 12;
			pos.y =-14;
			obj_point.transform.localPosition = pos;
			obj_point.transform.localScale = new Vector3(7,7,1);
		}
	}

	public float GetWidth()
	{
		return size.x * 2 + digit_interval;
	}
}
