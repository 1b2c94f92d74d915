/*
 * Builds a row of page dots, one per page, and colours the dot for the current page with on_color
 * and the rest with off_color. Init clears this object's children, creates a holder per page with
 * an indicator prefab inside it, asks the UIGrid to lay them out and shifts the row so it is
 * centred. PageChange then recolours the dots.
 */
using UnityEngine;

public class UI_FSP_IndicatorController : MonoBehaviour {
	int total_page_count;

	GameObject[] gos_indicator;
	UIGrid grid;

	public Color on_color = new Color(1f, 1f, 1f, 1f);
	public Color off_color = new Color(0f, 0f, 0f, 1f);

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	    
	}


	public void Init(int _total_page_count, int _default_page_index = 0) {
		this.total_page_count = _total_page_count;

		this.grid = this.gameObject.GetComponent<UIGrid>();

		UI_PDP_Utils.DeleteChildren(this.gameObject, false);

		this.gos_indicator = new GameObject[this.total_page_count];
		GameObject go_child = null;
		for(int i = 0; i < this.total_page_count; i++) {
			// Holders are named by their 1-based page number with three zero-padded digits: 001,
			// 002 and so on.
			go_child = new GameObject((i+1).ToString("D3"));
			go_child.transform.parent = this.transform;
			go_child.transform.localScale = Vector3.one;
			go_child.transform.localPosition = Vector3.zero;
			go_child.layer = 8;		//UIレイヤー

			this.gos_indicator[i] = NGUITools.AddChild(go_child, Resources.Load("Prefabs/UI_Parts/FormationSelectPopup/UI_FSP_PageIndicator") as GameObject);
			if(null != this.gos_indicator[i]) {
				this.gos_indicator[i].transform.localPosition = Vector3.zero;
				this.gos_indicator[i].transform.localScale = Vector3.one;
			}

		}

		if(null != this.grid) {
			this.grid.repositionNow = true;

			Vector3 now_pos = this.transform.localPosition;
			if(1 >= this.total_page_count) {
				now_pos.x = 0f;
			} else {
				// Moves the row left by half its span so the middle of the dots sits at x = 0.
				// Example: 5 pages with cellWidth 30 give x = -(4 / 2 * 30) = -60.
				now_pos.x = -1f * (((float)this.total_page_count - 1f) / 2f * this.grid.cellWidth);
			}
			this.transform.localPosition = now_pos;
		}

		this.PageChange(_default_page_index);
	}

	/// <summary>
	/// The index is 0-based, and one outside 0 to total_page_count - 1 turns every dot to
	/// off_color. Needs Init first, since Init creates gos_indicator.
	/// </summary>
	public void PageChange(int _now_page_index) {
		GameObject go_indicator = null;
		for(int i = 0; i < this.total_page_count; i++) {
			if(null != this.gos_indicator[i]) {
				Transform trans = this.gos_indicator[i].transform.Find("Sprite_Indicator");
				if(null != trans) {
					go_indicator = trans.gameObject;
				}

				if(null != go_indicator) {
					UISprite indicator_sprite = go_indicator.GetComponent<UISprite>();
					if(null != indicator_sprite) {
						if(i == _now_page_index) {
							indicator_sprite.color = this.on_color;
						} else {
							indicator_sprite.color = this.off_color;
						}
					}
				}
			}
		}
	}
}
