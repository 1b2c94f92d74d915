/*
 * Sets item 0 with empty surrounding text, so the label shows only the bracketed name.
 */
using UnityEngine;

public class ItemNameOnly : ItemName
{
	void Awake(){
		itemId = 0;
		preText = postText = string.Empty;
	}
	
	void Update(){}
}
