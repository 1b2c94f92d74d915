/*
 * A popup for choosing one team from a dropdown, with the choice reported through a callback. Init
 * stores the callback and teams, builds the PullDown items, hides empty optional texts and places
 * the popup at the given z. The dropdown's callbacks update selected_index and disable or
 * re-enable the popup's buttons. OnClickDecide returns the id at selected_index; OnClickCancel,
 * also bound to the hardware back button in Awake, returns CANCEL with 0.
 */
using UnityEngine;

public class ui_popup_select_entry_team_ex : SeqPopup
{
	public enum E_RESULT
	{
		NONE,
		CANCEL,
		DECIDE
	}

	public struct TEAM_DATA 
	{
		public int id;
		public string name;
	}

	public UILabel label_information = null;
	public UILabel label_secondary_information = null;
	private System.Action<E_RESULT, int> on_selected = null;
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public UILabel label_bottom_text = null;

	private TEAM_DATA[] team_data;

	[SerializeField]
	private GameObject dropdown_root = null;
	private int selected_index = 0;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickCancel;
	}

	public void Init(System.Action<E_RESULT, int> _on_selected, TEAM_DATA[] _team_data, float pos_z = -10.0f, string _secondary_text = "", string _bottom_text = "", bool isRandom = true)
	{
		on_selected = _on_selected;
		team_data = _team_data;

		PullDown.CONTENTS_DATA[] datas = new PullDown.CONTENTS_DATA[team_data.Length];
		for (int i = 0; i < team_data.Length; ++i)
		{
			datas[i] = new PullDown.CONTENTS_DATA();
			datas[i].contents_id = team_data[i].id;
			datas[i].contents_name = team_data[i].name;
		}
		// Random.Range with ints excludes the upper bound, so 4 teams give an index from 0 to 3;
		// isRandom false resets it to 0. Init expects at least one team, since OnClickDecide
		// indexes team_data at selected_index.
		selected_index = Random.Range(0, team_data.Length);
		if (!isRandom)
		{
			selected_index = 0;
		}

		// 説明文
		if (!string.IsNullOrEmpty(_secondary_text))
		{
			label_secondary_information.text = _secondary_text;
		}
		else
		{
			label_secondary_information.gameObject.SetActive(false);
			// Hidden labels are also taken out of ResizePopup.contents, so that list holds only
			// the parts that are shown.
			this.GetComponent<ResizePopup>().contents.Remove(label_secondary_information.transform);
		}

		// 下部テキスト
		if (!string.IsNullOrEmpty(_bottom_text))
		{
			label_bottom_text.text = _bottom_text;
		}
		else
		{
			label_bottom_text.gameObject.SetActive(false);
			this.GetComponent<ResizePopup>().contents.Remove(label_bottom_text.transform);
		}
		// Collected before the dropdown is added, so the dropdown's own buttons are not in this
		// list and are untouched by the first and third callbacks.
		SwitchableButton[] sw_buttons = base.gameObject.GetComponentsInChildren<SwitchableButton>();

		GameObject pull_down_component = NGUITools.AddChild(dropdown_root, Resources.Load("Prefabs/UI_Parts/PullDownComponent") as GameObject);
		PullDown pull_down = pull_down_component.GetComponent<PullDown>();
		pull_down.Init(datas, selected_index, 350, 9, () =>
			{
				for (int i = 0; i < sw_buttons.Length; ++i)
				{
					if (sw_buttons[i] != null)
					{
						sw_buttons[i].isEnabled2 = false;
					}
				}
				return;
			},
			(int p) =>
			{
				// Maps the chosen id back to an index by linear search. With duplicate ids the
				// first match wins, and an unknown id leaves selected_index unchanged.
				for (int i = 0; i < team_data.Length; ++i)
				{
					if (team_data[i].id == p)
					{
						selected_index = i;
						break;
					}
				}

				return;
			},
			() =>
			{
				for (int i = 0; i < sw_buttons.Length; ++i)
				{
					if (sw_buttons[i] != null)
					{
						sw_buttons[i].isEnabled2 = true;
					}
				}
				return;
			},
			() =>
			{
				return;
			}
			, true, true, true);

		Vector3 pos = this.transform.localPosition;
		pos.z = pos_z;
		this.transform.localPosition = pos;
	}

	public void SetInformationText(string _text)
	{
		if (null != label_information)
		{
			label_information.text = _text;
		}
	}

	public void SetTitle(string title) {
		titleLabel.text = title;
		titleLabel.pivot = UIWidget.Pivot.Left;
		float Lx = titleLabel.transform.localPosition.x-30f;
		titleArrowL.localPosition = new Vector3(Lx, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		float Rx = titleLabel.transform.localPosition.x+30f;
		titleArrowR.localPosition = new Vector3(Rx, titleArrowR.localPosition.y, titleArrowR.localPosition.z);

		titleLabel.transform.parent.gameObject.SetActive(true);
	}

	private void OnClickDecide()
	{
		// is_closing stops a second tap from firing the callback again while the popup closes.
		if (!is_closing)
		{
			if (on_selected != null)
			{
				on_selected(E_RESULT.DECIDE, team_data[selected_index].id);
			}
			Close();
		}
	}

	private void OnClickCancel()
	{
		if (!is_closing)
		{
			if (on_selected != null)
			{
				on_selected(E_RESULT.CANCEL, 0);
			}
			Close();
		}
	}
}
