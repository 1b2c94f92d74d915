/*
 * On Start, finds the GradeButtons object and sends it GenerateButtons with false; the button
 * handlers only print, and Grade numbers the four classes 0 to 3.
 */
using UnityEngine;

public class EventTop : SeqBase {
	public enum Grade{
		PRIMARY = 0,
		INTERMEDIATE = 1,
		HIGHER = 2,
		SUPER = 3
	}
	
	// Use this for initialization
	void Start ()
	{
		Initialize();
	}
	
	void Initialize(){
		GameObject gradeButtons = GameObject.Find("GradeButtons");
		gradeButtons.SendMessage("GenerateButtons", false);
	}
	
	private void OnClickClassSelectButton(Grade grade){
		print("Grade = " + grade);
	}
	
	private void OnClickEventExplanationButton(){
		print("Explanation Button");
	}
	
	private void OnClickRewardButton(){
		print("Reward Button");
	}
}
