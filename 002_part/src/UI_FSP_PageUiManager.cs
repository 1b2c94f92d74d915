/*
 * Keeps the current page index of a paged view and keeps its page dots and arrows in step. Init
 * finds the Indicator and Arrow children, then initialises both with the page count and the
 * starting page. The arrow click handlers do not turn the page themselves. They only send
 * OnPageChange with a direction to the receiver when a move that way is possible, and the page
 * moves only when PageChange or PageSet is called.
 */
using UnityEngine;

public class UI_FSP_PageUiManager : MonoBehaviour {
	public enum E_DIRECTION {
		LEFT = 0,
		RIGHT,
	}

	public int now_page_index = 0;
	int total_page_count = 1;

	GameObject message_receiver;

	GameObject go_indicator;
	UI_FSP_IndicatorController indicator;

	GameObject go_arrow;
	UI_FSP_ArrowController arrow;

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Init(GameObject _message_receiver, int _total_page_count, int _default_page_index = 0) {
		this.now_page_index = _default_page_index;
		this.total_page_count = _total_page_count;

		this.message_receiver = _message_receiver;

		Transform trans = null;
		//インジケーター取得
		trans = this.transform.Find("Indicator");
		if(null != trans) {
			this.go_indicator = trans.gameObject;
		}
		if(null != this.go_indicator) {
			this.indicator = this.go_indicator.GetComponent<UI_FSP_IndicatorController>();
		}

		//矢印取得
		trans = this.transform.Find("Arrow");
		if(null != trans) {
			this.go_arrow = trans.gameObject;
		}
		if(null != this.go_arrow) {
			this.arrow= this.go_arrow.GetComponent<UI_FSP_ArrowController>();
		}

		if(null != this.indicator) {
			this.indicator.Init(_total_page_count, _default_page_index);	//インジケーター初期化
		}
		if(null != this.arrow) {
			this.arrow.Init(_total_page_count, _default_page_index);	//アロー初期化
		}
	}

	public bool PageSet(int _page) {
		// Only an index from 0 to total_page_count - 1 that differs from the current one is
		// accepted. Otherwise it returns false with nothing changed, so setting the current page
		// again does not refresh the children.
		if(0 <= _page && this.total_page_count > _page && this.now_page_index != _page) {
			this.now_page_index = _page;

			if(null != this.indicator) {
				this.indicator.PageChange(this.now_page_index);	//有効ページ変更
			}
			if(null != this.arrow) {
				this.arrow.PageChange(this.now_page_index);	//有効ページ変更	
			}

			return true;
		}

		return false;
	}

	public bool PageChange(E_DIRECTION _direction) {
		bool ret = false;

		if(false == this.CheckMovable(_direction)) {
			return false;
		}

		switch(_direction) {
		case E_DIRECTION.LEFT:
			ret = this.PageSet(this.now_page_index - 1);
			break;
		case E_DIRECTION.RIGHT:
			ret = this.PageSet(this.now_page_index + 1);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Example: with 3 pages, index 0 allows only RIGHT and index 2 allows only LEFT.
	/// </summary>
	bool CheckMovable(E_DIRECTION _direction) {
		bool ret = false;

		switch(_direction) {
		case E_DIRECTION.LEFT:
			if(0 < this.now_page_index) {
				ret = true;
			}
			break;
		case E_DIRECTION.RIGHT:
			if(this.now_page_index < (this.total_page_count - 1)) {
				ret = true;
			}
			break;
		}
		return ret;
	}



	//矢印左クリック
	void OnCrickLeftArrow() {
		if(this.CheckMovable(E_DIRECTION.LEFT)) {
			if(null != this.message_receiver) {
				this.message_receiver.SendMessage("OnPageChange", E_DIRECTION.LEFT);
			}
		}
	}
	//矢印右クリック
	void OnCrickRightArrow() {
		if(this.CheckMovable(E_DIRECTION.RIGHT)) {
			if(null != this.message_receiver) {
				this.message_receiver.SendMessage("OnPageChange", E_DIRECTION.RIGHT);
			}
		}
	}
}
