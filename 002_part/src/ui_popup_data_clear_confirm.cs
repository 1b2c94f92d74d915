/*
 * Confirmation popup for wiping local data: on Start it moves the collision mask just behind
 * itself and routes the hardware back button to OnClickNoButton; yes deletes the database, resets
 * login and tutorial tables, changes terminal_id, then restarts from login.
 */
using UnityEngine;

public class ui_popup_data_clear_confirm : SeqPopup {

	private void Start () {
		if(null != go_collision_mask)
		{
			Vector3 new_pos = gameObject.transform.localPosition;
			new_pos.z = new_pos.z-2.0f;
			go_collision_mask.transform.localPosition = new_pos;
		}
		else
		{
			GameObject popup = GameObject.Find("popup_collision_mask_panel(Clone)");
			if(null != popup)
			{
				Vector3 new_pos = gameObject.transform.localPosition;
				new_pos.z = new_pos.z-2.0f;
				popup.transform.localPosition = new_pos;
			}
		}		
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = this.OnClickNoButton;
	}
	
	void OnClickNoButton()
	{
		SequenceManager.Instance.OpenPopupFromPopup ("ui_application_quit_confirm", new Vector3(0, 0, -20), this);
	}

	void OnClickYesButton()
	{
		canReturnByHWButton = false;
		LDBManager.Instance.deleteDatabase ();
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		ll.Reset();

		LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial> ();
		lt.Reset ();

		NetworkManager mana = NetworkManager.Instance;
		// Appends "_" and a number from 0 to 9999, e.g. "abc" becomes "abc_4821"; each clear
		// appends again.
		mana.terminal_id = mana.terminal_id + "_" + UnityEngine.Random.Range (0, 10000).ToString ();

		SequenceManager.Instance.RestartFromLogin ();
	}
}
