/*
 * Builds a label as preText, then a bracketed ticket name chosen by itemId (0 gives the first,
 * anything else the second), then postText. Subclasses set the three fields in Awake, which Unity
 * runs before this Start.
 */
using UnityEngine;
using System;

public class ItemName: MonoBehaviour
{	
	protected int itemId;
	protected string preText;
	protected string postText;
	private UILabel label;
	
	
	void Start(){
		label = this.gameObject.GetComponent<UILabel>();
		
		String labelText = preText;
		switch(itemId){
		case 0:
			labelText += "<レアガチャチケット>";
			break;
		default:
		case 1:
			labelText += "<ノーマルチケット>";
			break;
		}
		labelText += postText;
		label.text = labelText;
	}
	
	void Update(){}
}
