/*
 * Greys to half brightness every child UISprite of one of two range objects: ShowHigherClass dims
 * the children of ranges[0] and ShowLowerClass those of ranges[1]. LeagueIndicator reaches both by
 * name through SendMessage.
 */
using UnityEngine;

public class LeagueClass : MonoBehaviour
{
	private const int LOW = 0;
	private const int HIGH = 1;
	public	GameObject[]	ranges = new GameObject[2];
	
	void ShowHigherClass()
	{
		for(int i = 0, num = ranges[LOW].transform.childCount; i < num; i++)
		{
			var objColor = ranges[LOW].transform.GetChild(i).GetComponent<UISprite>();
			objColor.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
	
	void ShowLowerClass()
	{
		for(int i = 0, num = ranges[HIGH].transform.childCount; i < num; i++)
		{
			var objColor = ranges[HIGH].transform.GetChild(i).GetComponent<UISprite>();
			objColor.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
