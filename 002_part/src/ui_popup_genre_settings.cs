/*
 * Popup for setting the first or second genre priority. Init titles it, fills the button manager
 * with GENRE_1 when type is 0 and GENRE_2 otherwise, and stores the receiver. The button sends the
 * manager's Stats to the receiver's named method before the base button handling runs.
 */
using UnityEngine;

public class ui_popup_genre_settings : OneButtonPopup
{
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	
	public UI_PSS_Genre_ButtonManager genre_button_mng;
	
	private GameObject go_receiver = null;
	private string receiver_func_name = string.Empty;
	
	private int genreType = 0;
	
	public void SetTitle(string title)
	{
		titleLabel.text = title;
		
		// The label's x is read once with a Left pivot and once with a Right pivot, and each arrow
		// is placed 30 units beyond it; the label ends with a Right pivot. The title row is
		// inserted first in the resize list, so it tops the popup.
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
	
	public void Init(int type, GameObject _go_receiver, string _func_name, int[] _stats, int[] _other_stats)
	{
		genreType = type;
		if (genreType == 0)
		{
			SetTitle("第一優先");
			genre_button_mng.Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1, _stats, _other_stats);
		}
		else
		{
			SetTitle("第二優先");
			genre_button_mng.Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2, _stats, _other_stats);
		}
		
		go_receiver = _go_receiver;
		receiver_func_name = _func_name;
	}
	
	public void SetMessageReceiver()
	{
	}
	
	private void TouchButton()
	{
		// Init must have run first, or there is no receiver.
		go_receiver.SendMessage(receiver_func_name, genre_button_mng.Stats);
		base.TouchButton();
	}
}
