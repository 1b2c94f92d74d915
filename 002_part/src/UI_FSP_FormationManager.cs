/*
 * Shows one of four formation pickers at a time, one per category, and reports the formation
 * picked in the visible one. Awake finds the four child objects, keeps their
 * UI_FSP_FormationController components and hides them all. Init then takes a formation ID and
 * looks it up in UI_formation_datas to get its category and its index within that category. It
 * passes each controller its category number, 1 to 4, and starts on that index only in the
 * matching category, then shows that picker. GetNowFormationId asks whichever picker now_category
 * points at.
 */
using UnityEngine;

public class UI_FSP_FormationManager : MonoBehaviour {
	GameObject message_receiver;

	GameObject go_ctrl_formation_1top;
	UI_FSP_FormationController ctrl_formation_1top;

	GameObject go_ctrl_formation_2top;
	UI_FSP_FormationController ctrl_formation_2top;

	GameObject go_ctrl_formation_3top;
	UI_FSP_FormationController ctrl_formation_3top;

	GameObject go_ctrl_formation_free;
	UI_FSP_FormationController ctrl_formation_free;

	/// <summary>
	/// Category whose picker is shown, set by ChangeCategory; a value outside 1 to 4 makes
	/// GetNowFormationId return -1.
	/// </summary>
	int now_category = 1;	

	// Use this for initialization
	void Awake () {
		Transform trans = null;
		
		// Each child is looked up by name; if one is missing, its GameObject and controller stay
		// null and every later use of them is skipped, so the manager still works with fewer
		// categories.
		trans = this.transform.Find("Formations_1Top");
		if(null != trans) {
			this.go_ctrl_formation_1top = trans.gameObject;
		}
		if(null != this.go_ctrl_formation_1top) {
			this.ctrl_formation_1top = this.go_ctrl_formation_1top.GetComponent<UI_FSP_FormationController>();
			this.go_ctrl_formation_1top.SetActive(false);
		}

		trans = this.transform.Find("Formations_2Top");
		if(null != trans) {
			this.go_ctrl_formation_2top = trans.gameObject;
		}
		if(null != this.go_ctrl_formation_2top) {
			this.ctrl_formation_2top = this.go_ctrl_formation_2top.GetComponent<UI_FSP_FormationController>();
			this.go_ctrl_formation_2top.SetActive(false);
		}

		trans = this.transform.Find("Formations_3Top");
		if(null != trans) {
			this.go_ctrl_formation_3top = trans.gameObject;
		}
		if(null != this.go_ctrl_formation_3top) {
			this.ctrl_formation_3top = this.go_ctrl_formation_3top.GetComponent<UI_FSP_FormationController>();
			this.go_ctrl_formation_3top.SetActive(false);
		}

		trans = this.transform.Find("Formations_Free");
		if(null != trans) {
			this.go_ctrl_formation_free = trans.gameObject;
		}
		if(null != this.go_ctrl_formation_free) {
			this.ctrl_formation_free = this.go_ctrl_formation_free.GetComponent<UI_FSP_FormationController>();
			this.go_ctrl_formation_free.SetActive(false);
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

		// The data lookup returns an object, so Convert.ToInt32 turns it into an int; category is
		// then matched against 1 to 4 below.
		int category = System.Convert.ToInt32( UI_formation_datas.get_formation_data(_default_formation_id, UI_formation_datas.FORMATION_DATA_INDEX.CATEGORY) );
		int index_in = System.Convert.ToInt32( UI_formation_datas.get_formation_data(_default_formation_id, UI_formation_datas.FORMATION_DATA_INDEX.INDEX_IN_CATEGORY) );

		// Example: a default formation with category 2 and index 5 starts the 2top picker on index
		// 5 and the other three on index 0.
		if(null != this.ctrl_formation_1top) {
			this.ctrl_formation_1top.Init(_message_receiver, 1, (category == 1) ? index_in : 0);
		}
		if(null != this.ctrl_formation_2top) {
			this.ctrl_formation_2top.Init(_message_receiver, 2, (category == 2) ? index_in : 0);
		}
		if(null != this.ctrl_formation_3top) {
			this.ctrl_formation_3top.Init(_message_receiver, 3, (category == 3) ? index_in : 0);
		}
		if(null != this.ctrl_formation_free) {
			this.ctrl_formation_free.Init(_message_receiver, 4, (category == 4) ? index_in : 0);
		}

		// Runs after the controllers' Init, so the picker made visible is already set up.
		this.ChangeCategory(category);
	}


	/// <summary>
	/// Shows the picker for the given category and hides the other three, with 4 being the free
	/// one. A value outside 1 to 4 is still stored in now_category but changes no visibility.
	/// </summary>
	public void ChangeCategory(int category = 1) {
		this.now_category = category;
		switch(category) {
		case 1:
			if(null != this.go_ctrl_formation_1top) {
				this.go_ctrl_formation_1top.SetActive(true);
			}
			if(null != this.go_ctrl_formation_2top) {
				this.go_ctrl_formation_2top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_3top) {
				this.go_ctrl_formation_3top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_free) {
				this.go_ctrl_formation_free.SetActive(false);
			}
			break;
		case 2:
			if(null != this.go_ctrl_formation_1top) {
				this.go_ctrl_formation_1top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_2top) {
				this.go_ctrl_formation_2top.SetActive(true);
			}
			if(null != this.go_ctrl_formation_3top) {
				this.go_ctrl_formation_3top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_free) {
				this.go_ctrl_formation_free.SetActive(false);
			}
			break;
		case 3:
			if(null != this.go_ctrl_formation_1top) {
				this.go_ctrl_formation_1top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_2top) {
				this.go_ctrl_formation_2top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_3top) {
				this.go_ctrl_formation_3top.SetActive(true);
			}
			if(null != this.go_ctrl_formation_free) {
				this.go_ctrl_formation_free.SetActive(false);
			}
			break;
		case 4:
			if(null != this.go_ctrl_formation_1top) {
				this.go_ctrl_formation_1top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_2top) {
				this.go_ctrl_formation_2top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_3top) {
				this.go_ctrl_formation_3top.SetActive(false);
			}
			if(null != this.go_ctrl_formation_free) {
				this.go_ctrl_formation_free.SetActive(true);
			}
			break;
		}
	}


	/// <summary>
	/// Returns -1 when now_category is not 1 to 4 or the matching controller was not found.
	/// </summary>
	public int GetNowFormationId() {
		int ret = -1;

		switch(this.now_category) {
		case 1:
			if(null != this.ctrl_formation_1top) {
				ret = this.ctrl_formation_1top.GetNowFormationId();
			}
			break;
		case 2:
			if(null != this.ctrl_formation_2top) {
				ret = this.ctrl_formation_2top.GetNowFormationId();
			}
			break;
		case 3:
			if(null != this.ctrl_formation_3top) {
				ret = this.ctrl_formation_3top.GetNowFormationId();
			}
			break;
		case 4:
			if(null != this.ctrl_formation_free) {
				ret = this.ctrl_formation_free.GetNowFormationId();
			}
			break;
		}

		return ret;
	}
}
