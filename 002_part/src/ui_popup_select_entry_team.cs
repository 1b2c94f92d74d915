/*
 * Lets the user pick one team from a list and reports the choice through a callback. Init fills
 * the names and a starting selection. The pulldown button opens a PulldownWindow whose callback
 * stores the picked index. Decide invokes the callback with DECIDE and the team id, and cancel
 * with CANCEL and 0, before closing. While the pulldown is open, all three buttons are disabled.
 */
using System;
using UnityEngine;

public class ui_popup_select_entry_team : SeqPopup {

	public enum E_RESULT
	{
		NONE = 0,
		CANCEL,
		DECIDE,
	}

	public struct TEAM_DATA
	{
		public int id;
		public string name;
	}

	public GameObject pulldownWindowPrefab;
	GameObject pulldownWindow;

	public UILabel label_information;
	public UILabel label_selected_team_name;

	public SwitchableButton button_pull_down;
	public SwitchableButton button_cancel;
	public SwitchableButton button_decide;

	Action<E_RESULT, int> on_selected;
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public UILabel label_additive_text;
	public Transform tr_buttons_root;
	public Transform tr_base_sprite;
	public Transform tr_contents_root;

	float pulldown_offset_y;

	TEAM_DATA[] team_data;

	string[] team_names;
    int selected_index;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickCancel;
	}

	public void Init(Action<E_RESULT, int> _on_selected, TEAM_DATA[] _team_data, float pos_z = -10.0f, string _additive_text = "", bool isRandom = true)
	{
		on_selected = _on_selected;
		team_data = _team_data;

		team_names = new string[team_data.Length];
		for (int i = 0; i < team_data.Length; i++)
		{
			team_names[i] = team_data[i].name;
		}

		// Random.Range with ints excludes the upper bound, giving an index from 0 to Length-1, and
		// isRandom false resets it to 0. team_data needs at least one entry, since
		// team_names[selected_index] is read next.
		selected_index = UnityEngine.Random.Range(0, team_data.Length);

		if (!isRandom)
		{
			selected_index = 0;
		}

		if (null != label_selected_team_name)
		{
			label_selected_team_name.text = team_names[selected_index];
		}

		// Extra text grows the base sprite by the text height, moves the contents up by half of it
		// and the buttons down by all of it. Example: text 40 high adds 40 to the base scale,
		// moves the contents up 20 and the buttons down 40, and places the pulldown window at y
		// -80 instead of -100.
		if (!string.IsNullOrEmpty(_additive_text))
		{
			label_additive_text.text = _additive_text;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				label_additive_text.transform.parent,
				label_additive_text.transform
			);
			tr_base_sprite.localScale = new Vector3(
				tr_base_sprite.localScale.x,
				tr_base_sprite.localScale.y + b.size.y,
				tr_base_sprite.localScale.z
			);
			tr_contents_root.localPosition = new Vector3(
				tr_contents_root.localPosition.x,
				tr_contents_root.localPosition.y + b.size.y / 2f,
				tr_contents_root.localPosition.z
			);
			tr_buttons_root.localPosition = new Vector3(
				tr_buttons_root.localPosition.x,
				tr_buttons_root.localPosition.y - b.size.y,
				tr_buttons_root.localPosition.z
			);
			pulldown_offset_y = b.size.y / 2f;
		}

		{
			Vector3 pos = transform.localPosition;
			// Only z changes, set to the caller's depth value.
			pos.z = pos_z;
			transform.localPosition = pos;
		}
	}

	public void SetInformationText( string _text )
	{
		if(null != label_information)
			label_information.text = _text;
	}

	public void SetTitle(string title)
	{
		titleLabel.text = title;
		// NGUI keeps a widget in place when its pivot changes by moving its transform. With a Left
		// pivot the position reads the label's left edge, and the left arrow goes 30 units beyond
		// it. The Right pivot then gives the right edge for the other arrow, and the label keeps
		// the Right pivot.
		titleLabel.pivot = UIWidget.Pivot.Left;
		Vector3 pos = titleLabel.transform.localPosition;
		float pos_x = pos.x - 30f;
		titleArrowL.localPosition = new Vector3(pos_x, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		pos = titleLabel.transform.localPosition;
		pos_x = pos.x + 30f;
		titleArrowR.localPosition = new Vector3(pos_x, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		titleLabel.transform.parent.gameObject.SetActive(true);
	}

	void OnClickDecide()
	{
		if (!is_closing)
		{
			if (null != on_selected)
			{
				// Reports the id stored in team_data, not the list index.
				on_selected(E_RESULT.DECIDE, team_data[selected_index].id);
			}

			Close();
		}
	}

	void OnClickCancel()
	{
		if (!is_closing)
		{
			if (null != on_selected)
			{
				on_selected(E_RESULT.CANCEL, 0);
			}

			// An open pulldown window is destroyed here so it does not remain after this popup
			// closes.
			if (null != pulldownWindow)
			{
				UnityEngine.Object.Destroy(pulldownWindow);
			}

			Close();
		}
	}

	void TouchPulldownButton()
	{
		// Taps during a sequence change are ignored.
		if( SequenceManager.Instance.IsChanging() )
			return;

		showPulldownPanel();
	}

	public void showPulldownPanel()
	{
		button_pull_down.isEnabled = false;
		button_cancel.isEnabled = false;
		button_decide.isEnabled = false;

		pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
		// hidePulldownPanel is passed as the selection callback, and the window's y position
		// includes pulldown_offset_y from Init.
		pulldownWindow.GetComponent<PulldownWindow>().Init(team_names, hidePulldownPanel, new Vector3(0, -100.0f + pulldown_offset_y, -10), 10, 370);
	}

	public void hidePulldownPanel(int _selected_index)
	{
		// The pulldown calls this with the chosen index, which must be within team_names. It
		// updates the label, destroys the window and re-enables the buttons.
		selected_index = _selected_index;

		if (null != label_selected_team_name)
		{
			label_selected_team_name.text = team_names[selected_index];
		}

		UnityEngine.Object.Destroy(pulldownWindow);
		pulldownWindow = null;

		button_pull_down.isEnabled = true;
		button_cancel.isEnabled = true;
		button_decide.isEnabled = true;
	}
}
