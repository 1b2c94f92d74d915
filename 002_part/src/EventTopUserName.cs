/*
 * On Start, writes the name from GetUserName into the attached UILabel, wrapped in angle brackets
 * and followed by a suffix.
 */
using UnityEngine;

public class EventTopUserName : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UILabel label = GetComponent<UILabel>();
		label.text = "<" + GetUserName() + ">さんの現在の記録";
	}
	
	private string GetUserName(){
		return "UserName";
	}
}
