/*
 * Drives the header of the formation picker: a label with the current formation's name, two arrows
 * kept beside it, and four category buttons. Awake finds these children by path. Init stores the
 * object that receives messages, sets the name and focuses the button for the default formation's
 * category. Clicking a category button moves the focus to it and sends OnClickCategoryButton with
 * its category number, 1 to 4, to the receiver, which decides what else changes. SetFormationName
 * is public so the label can be updated whenever another formation is chosen.
 */
using UnityEngine;

public class UI_FSP_HeaderManager : MonoBehaviour {
	GameObject message_receiver;

	GameObject go_formation_name;
	UILabel label_formation_name;

	UI_FSP_ButtonController button_1top;
	UI_FSP_ButtonController button_2top;
	UI_FSP_ButtonController button_3top;
	UI_FSP_ButtonController button_Free;

	GameObject go_name_arrow_L;
	GameObject go_name_arrow_R;

	int selected_formation_id;

	/// <summary>
	/// Button index, 0-based, in the order 1 top, 2 top, 3 top, free; each category number is this
	/// value plus 1.
	/// </summary>
	enum E_BUTTON {
		TOP1 = 0,
		TOP2,
		TOP3,
		FREE,
	}
	
	// Use this for initialization
	void Awake () {
		GameObject go_btn = null;
		Transform trans = null;

		trans = this.transform.Find ("FormationName/Label_Name");
		if (null != trans) {
			this.go_formation_name = trans.gameObject;
		}
		if (null != this.go_formation_name) {
			this.label_formation_name = this.go_formation_name.GetComponent<UILabel> ();
		}

		trans = this.transform.Find ("FormationName/Sprite_Arrow_L");
		if (null != trans) {
			this.go_name_arrow_L = trans.gameObject;
		}
		trans = this.transform.Find ("FormationName/Sprite_Arrow_R");
		if (null != trans) {
			this.go_name_arrow_R = trans.gameObject;
		}

		//ボタン達取得
		trans = this.transform.Find ("Grid/03_Button_1Top");
		if (null != trans) {
			go_btn = trans.gameObject;
		}
		if (null != go_btn) {
			this.button_1top = go_btn.GetComponent<UI_FSP_ButtonController> ();
		}
		// The grid children carry numeric prefixes in reverse order, 03 for the 1 top button down
		// to 00 for the free button.
		trans = this.transform.Find ("Grid/02_Button_2Top");
		if (null != trans) {
			go_btn = trans.gameObject;
		}
		if (null != go_btn) {
			this.button_2top = go_btn.GetComponent<UI_FSP_ButtonController> ();
		}
		trans = this.transform.Find ("Grid/01_Button_3Top");
		if (null != trans) {
			go_btn = trans.gameObject;
		}
		if (null != go_btn) {
			this.button_3top = go_btn.GetComponent<UI_FSP_ButtonController> ();
		}
		trans = this.transform.Find ("Grid/00_Button_Free");
		if (null != trans) {
			go_btn = trans.gameObject;
		}
		if (null != go_btn) {
			this.button_Free = go_btn.GetComponent<UI_FSP_ButtonController> ();
		}
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void Init(GameObject _message_receiver, int _default_formation_id) {
		this.message_receiver = _message_receiver;
		this.selected_formation_id = _default_formation_id;

		this.SetFormationName (_default_formation_id);

		int category = System.Convert.ToInt32(UI_formation_datas.get_formation_data (_default_formation_id, UI_formation_datas.FORMATION_DATA_INDEX.CATEGORY));
		// Example: a formation in category 3 gives TOP3, so the 3 top button gets Activate(false)
		// and the other three get Activate(true).
		this.SetButtonFocus ((E_BUTTON)(category - 1));	//categoryは1start、E_BUTTONは0start
	}

	public void SetFormationName(int _formation_id) {
		if(null != this.label_formation_name) {
			//フォーメーション名をラベルにセット
			this.label_formation_name.text = UI_formation_datas.get_formation_data(_formation_id, UI_formation_datas.FORMATION_DATA_INDEX.NAME) as string;

			if(null != this.go_name_arrow_L && null != this.go_name_arrow_R) {
				// The label's width in its parent's units is its x scale times its relative x
				// size.
				float name_size_x = this.label_formation_name.transform.localScale.x * this.label_formation_name.relativeSize.x;
				//矢印の位置をずらす
				Vector3 arrow_pos = this.go_name_arrow_L.transform.localPosition;
				// Each arrow sits 40 units beyond its edge of the centred name, and only x
				// changes. Example: a name 200 wide puts the left arrow at x = -140 and the right
				// one at x = 140.
				arrow_pos.x = ((name_size_x /2f)+ 40f) * -1f;
				this.go_name_arrow_L.transform.localPosition = arrow_pos;
				arrow_pos = this.go_name_arrow_R.transform.localPosition;
				arrow_pos.x = (name_size_x /2f) + 40f;
				this.go_name_arrow_R.transform.localPosition = arrow_pos;
			}
		}
	}

	/// <summary>
	/// The chosen button gets Activate(false) and the other three get Activate(true); a value
	/// outside the four members changes nothing.
	/// </summary>
	void SetButtonFocus(E_BUTTON _un_activate_button) {
		switch (_un_activate_button) {
		case E_BUTTON.TOP1:
			if(null != this.button_1top) {
				this.button_1top.Activate(false);
			}

			if(null != this.button_2top) {
				this.button_2top.Activate(true);
			}
			if(null != this.button_3top) {
				this.button_3top.Activate(true);
			}
			if(null != this.button_Free) {
				this.button_Free.Activate(true);
			}

			break;
		case E_BUTTON.TOP2:
			if(null != this.button_1top) {
				this.button_1top.Activate(true);
			}

			if(null != this.button_2top) {
				this.button_2top.Activate(false);
			}
			if(null != this.button_3top) {
				this.button_3top.Activate(true);
			}
			if(null != this.button_Free) {
				this.button_Free.Activate(true);
			}

			break;
		case E_BUTTON.TOP3:
			if(null != this.button_1top) {
				this.button_1top.Activate(true);
			}
			if(null != this.button_2top) {
				this.button_2top.Activate(true);
			}

			if(null != this.button_3top) {
				this.button_3top.Activate(false);
			}
			if(null != this.button_Free) {
				this.button_Free.Activate(true);
			}

			break;
		case E_BUTTON.FREE:
			if(null != this.button_1top) {
				this.button_1top.Activate(true);
			}
			if(null != this.button_2top) {
				this.button_2top.Activate(true);
			}
			if(null != this.button_3top) {
				this.button_3top.Activate(true);
			}

			if(null != this.button_Free) {
				this.button_Free.Activate(false);
			}

			break;
		}
	}

	/// <summary>
	/// Each click handler updates the focus before sending OnClickCategoryButton with its number: 1
	/// here, then 2, 3 and 4 below. If Init has set no receiver, only the focus changes.
	/// </summary>
	void OnClick1TopButton() {
		this.SetButtonFocus (E_BUTTON.TOP1);

		if(null != this.message_receiver) {
			this.message_receiver.SendMessage("OnClickCategoryButton", 1);
		}
	}
	void OnClick2TopButton() {
		this.SetButtonFocus (E_BUTTON.TOP2);

		if(null != this.message_receiver) {
			this.message_receiver.SendMessage("OnClickCategoryButton", 2);
		}
	}
	void OnClick3TopButton() {
		this.SetButtonFocus (E_BUTTON.TOP3);

		if(null != this.message_receiver) {
			this.message_receiver.SendMessage("OnClickCategoryButton", 3);
		}
	}
	void OnClickFreeButton() {
		this.SetButtonFocus (E_BUTTON.FREE);

		if(null != this.message_receiver) {
			this.message_receiver.SendMessage("OnClickCategoryButton", 4);
		}
	}

}
