/*
 * Popup for setting a rarity filter. Init titles it, fills the shared button manager with the RARE
 * kind and the given stats, and stores the receiver. The button sends the manager's Stats to the
 * receiver's named method, then runs the base button handling.
 */
using UnityEngine;

public class ui_popup_rare_settings : OneButtonPopup
{
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	
	public UI_PSS_Genre_ButtonManager genre_button_mng;
	
	private GameObject go_receiver    = null;
	private string     receiver_func_name    = string.Empty;
	
	public void SetTitle(string title)
	{
		titleLabel.text = title;
		
		// The arrows are placed 30 units outside the label's x, read with a Left pivot and then a
		// Right pivot; the title row goes first in the resize list.
		titleLabel.pivot = UIWidget.Pivot.Left;
		float x = titleLabel.transform.localPosition.x - 30f;
		titleArrowL.localPosition =
			new Vector3(x, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		
		titleLabel.pivot = UIWidget.Pivot.Right;
		x = titleLabel.transform.localPosition.x + 30f;
		titleArrowR.localPosition =
			new Vector3(x, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		
		titleLabel.transform.parent.gameObject.SetActive(true);
		GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
	}
	
	// 生成
	public void Init(GameObject _go_receiver, string _func_name ,int[] _stats)
	{
		SetTitle("レアリティ");
		genre_button_mng.Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE, _stats);
		go_receiver   = _go_receiver;
		receiver_func_name   = _func_name;
	}
	
	//ボタン押下処理
	private void TouchButton()
	{
		go_receiver.SendMessage(receiver_func_name, genre_button_mng.Stats);
		base.TouchButton();
	}

}
