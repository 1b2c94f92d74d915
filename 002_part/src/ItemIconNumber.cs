/*
 * Shows an item count as a × mark plus digits. SetNumber initialises and sets the number object by
 * message, moves the × sprite left of the digits and scales the group down when it is too wide.
 */
using UnityEngine;

public class ItemIconNumber : MonoBehaviour {
	public UISprite spr_x;
	public GameObject number;
	
	void SetNumber(int num){
		
		number.SendMessage("Init");
		number.SendMessage("SetNumber",num);
		
		DisplayNumber display_number =  number.GetComponent<DisplayNumber>();
		//"×"作成
		spr_x.enabled = true;
		//キャラクターのセッティングを変更
		Vector3 spr_pos = spr_x.transform.localPosition;
		// The × moves left by the digit count times the digit spacing, so 3 digits at spacing 20
		// put it at x = -60.
		spr_pos.x = -(display_number.digit_interval * display_number.KetaCount);
		spr_x.transform.localPosition = spr_pos;
		
		Bounds icon_bound = NGUIMath.CalculateRelativeWidgetBounds (transform);
		if(icon_bound.size.x > 76f){
			
			// Only x is scaled, so the width fits 76: a group 95 wide gets 76 / 95 = 0.8.
			transform.localScale = new Vector3(76f/icon_bound.size.x,1f,1f);
		}
	}
	
	
}
