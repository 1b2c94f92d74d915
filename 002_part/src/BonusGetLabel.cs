/*
 * Writes a bonus message into the attached UILabel; since Start sets bonusId to 0 the first ticket
 * name is used, while any other id falls to the shared default branch.
 */
using UnityEngine;
using System;

public class BonusGetLabel: MonoBehaviour
{	
	int bonusId;
	int bonusNumber;
	UILabel label;
	
	void Start(){
		label = this.gameObject.GetComponent<UILabel>();
		bonusId = 0;
		bonusNumber = 1;
		
		String labelText = "SNSへ投稿して<";
		switch(bonusId){
		case 0:
			labelText += "レアガチャチケット";
			break;
		default:
		case 1:
			labelText += "ノーマルチケット";
			break;
		}
		labelText = labelText + "×" + bonusNumber.ToString() + ">をゲット!";
		label.text = labelText;
	}
	
	void Update(){}
}
