/*
 * Sets item 0 with no prefix and a present suffix after the bracketed name.
 */
using UnityEngine;

public class PresentItemName : ItemName
{
	void Awake(){
		itemId = 0;
		preText = string.Empty;
		postText = "をプレゼント";
	}
	
	void Update(){}
}
