/*
 * Fills one deck window with the deck's name, total stats, cost and type, or shows a create button
 * when the slot is empty. Init looks up every child part on each call, so it can be called again
 * to refresh the window. It takes the slot number from the parent object's name and hands the
 * click receiver and the zero-based slot index to the inner player panel. A press on the create
 * button sends that same zero-based index to the receiver under the function name given to Init.
 */
using UnityEngine;

public class UI_DP_PlayerWindowManager : MonoBehaviour {

	// 名前
	private GameObject go_name;
	private UILabel label_name;

	// 使用中
	private GameObject go_using;

	// PoSPeTCh＋コスト
	private GameObject go_status_root;
	
	private GameObject go_offence;
	private UILabel label_offence;

	private GameObject go_defence;
	private UILabel label_defence;

	private GameObject go_cost_root;
	
	private GameObject go_cost;
	private UILabel label_cost;

	private GameObject go_type;
	private UISprite sp_type;

	// 作成ボタン
	private GameObject go_button_create;
	private BoxCollider bc_button_create;

	// プレイヤーパネル
	private UI_PRP_PlayerPanelController ctrl_panel;

	// メッセージレシーバ
	private GameObject message_receiver;
	private string new_create_func_name;

	// タイプ名
	private string[] type_name = {
		"text_POW",
		"text_SPE",
		"text_TCH",
	};

	// Use this for initialization
	private void Awake() {
	}
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	public void Init( LdbDeck.Deck _deck_data, GameObject _click_message_receiver, string _receiver_func_name, string _new_create_func_name ) {

		var transform = this.transform.Find ("DeckName/Label_Name");
		if (null != transform) {
			this.go_name = transform.gameObject;
		}
		
		if (null != this.go_name) {
			this.label_name = this.go_name.GetComponent<UILabel> ();
		}

		transform = this.transform.Find ("Using");
		if (null != transform) {
			this.go_using = transform.gameObject;
		}

		if (null != this.go_using) {
			// The window's own in-use marker is always hidden by Init.
			this.go_using.SetActive (false);
		}

		transform = this.transform.Find ("Status");
		if (null != transform) {
			this.go_status_root = transform.gameObject;
		}
		
		transform = this.transform.Find ("Status/01_Offence/Label_Value");
		if (null != transform) {
			this.go_offence = transform.gameObject;
		}
		
		if (null != this.go_offence) {
			this.label_offence = this.go_offence.GetComponent<UILabel> ();
		}
		
		transform = this.transform.Find ("Status/02_Defence/Label_Value");
		if (null != transform) {
			this.go_defence  = transform.gameObject;
		}
		
		if (null != this.go_defence) {
			this.label_defence  = this.go_defence.GetComponent<UILabel> ();
		}

		transform = this.transform.Find ("Cost");
		if (null != transform) {
			this.go_cost_root  = transform.gameObject;
		}
		
		transform = this.transform.Find ("Cost/02_Value/Label_Value");
		if (null != transform) {
			this.go_cost = transform.gameObject;
		}
		
		if (null != this.go_cost) {
			this.label_cost = this.go_cost.GetComponent<UILabel> ();
		}
		
		transform = this.transform.Find ("Type/Sprite_Type");
		if (null != transform) {
			this.go_type  = transform.gameObject;
		}
		
		if (null != this.go_type) {
			this.sp_type  = this.go_type.GetComponent<UISprite> ();
		}
		
		transform = this.transform.Find ("Button_Create");
		if (null != transform) {
			this.go_button_create = transform.gameObject;
		}
		
		if (null != this.go_button_create) {
			this.bc_button_create = this.go_button_create.GetComponent<BoxCollider> ();
		}

		transform = this.transform.Find ("Window");
		if (null != transform) {
			if (null != transform.gameObject) {
				this.ctrl_panel = transform.gameObject.GetComponent<UI_PRP_PlayerPanelController> ();
			}
		}

		this.message_receiver = _click_message_receiver;
		this.new_create_func_name = _new_create_func_name;


		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// The parent is a slot root with a name like "007", which parses to 7. Subtracting 1 gives
		// the zero-based deck index 6.
		var index = (int)System.Convert.ToInt32(this.transform.parent.gameObject.name);
		
		var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
		// The shown name comes from the deck table at that index, not from _deck_data.
		string name = ldbDeck.decks[index - 1].deck_name;

		if (null != this.label_name) {
			this.label_name.text = name;
		}

		// A deck with a player and a non-negative deck_id counts as filled. Placeholder decks from
		// the panel have deck_id -1 and take the else branch.
		if (_deck_data.player_mng_id != null && 0 <= _deck_data.deck_id) {
			// Totals add the starters and the bench, then the coach's offence and defence and the
			// head coach's cost. The cap is the user's formation maximum plus the deck's bonus
			// cost.
			int offence = UI_get_comm_datas.GetTotalOffenceMyDeck (_deck_data) + UI_get_comm_datas.GetBenchTotalOffenceMyDeck (_deck_data);
			int defence = UI_get_comm_datas.GetTotalDefenceMyDeck (_deck_data) + UI_get_comm_datas.GetBenchTotalDefenceMyDeck (_deck_data);
			int cost = UI_get_comm_datas.GetTotalCostMyDeck(_deck_data) + UI_get_comm_datas.GetBenchTotalCostMyDeck(_deck_data);
			offence += UI_get_comm_datas.GetCoachOffenceMyDeck(_deck_data);
			defence += UI_get_comm_datas.GetCoachDiffenceMyDeck(_deck_data);
			cost += UI_get_comm_datas.GetHeadCoachCostMyDeck(_deck_data);
			int maxCost = ldbUser.Formation_cost_max;
			maxCost += UI_get_comm_datas.GetBonusCostMyDeck(_deck_data);
			int enum_attribute = (int)System.Convert.ToInt32(UI_get_comm_datas.GetMyDeckDefenceAttribute(_deck_data));

			if (null != this.go_status_root) {
				this.go_status_root.SetActive (true);
			}
			if (null != this.label_offence) {
				this.label_offence.text = offence.ToString ("D");
			}
			if (null != this.label_defence) {
				this.label_defence.text = defence.ToString ("D");
			}

			if (null != this.go_cost_root) {
				this.go_cost_root.SetActive (true);
			}
			if (null != this.label_cost) {
				// Shown as "cost／max", so 85 and 100 give "85／100", with the label width set to
				// 90.
				this.label_cost.text = cost.ToString ("D") + "／" + maxCost.ToString ("D");
				UI_PDP_Utils.SetUILabelWidth (this.label_cost, 90.0f);
			}

			if (null != this.sp_type) {
				// type_name is indexed by the attribute's integer value, so that value must be 0,
				// 1 or 2.
				this.sp_type.spriteName = this.type_name [enum_attribute];
			}
			if (null != this.go_type) {
				this.go_type.SetActive (true);
			}

			if (null != this.go_button_create) {
				this.go_button_create.SetActive (false);
			}
		} else {
			if (null != this.go_status_root) {
				this.go_status_root.SetActive (false);
			}

			if (null != this.go_cost_root) {
				this.go_cost_root.SetActive (false);
			}

			if (null != this.go_type) {
				this.go_type.SetActive (false);
			}

			if (null != this.go_button_create) {
				// Empty slots show only the create button, and EnableCreateButton can later switch
				// its collider off.
				this.go_button_create.SetActive (true);
			}
		}

		if (null != this.ctrl_panel) {
			// index - 1 is the same zero-based slot number that OnClickCreateButton sends.
			this.ctrl_panel.Init (_click_message_receiver, _receiver_func_name, index - 1);
		}
	}

	/// <summary>
	/// Only the collider is switched, so the button's visibility is left as Init set it.
	/// </summary>
	public void EnableCreateButton(bool _enable) {
		if (null != this.bc_button_create) {
			this.bc_button_create.enabled = _enable;
		}
	}

	private void OnClickCreateButton() {
		// Nothing is sent unless Init was given a receiver and a non-empty function name.
		if (null != this.message_receiver && !string.IsNullOrEmpty(this.new_create_func_name)) {
			var index = (int)System.Convert.ToInt32(this.transform.parent.gameObject.name);
			this.message_receiver.SendMessage(this.new_create_func_name, index-1);
		}
	}
}
