/*
 * Shows or hides the left and right page arrows, found by the child names "Button_Left" and
 * "Button_Right" in Init. In rotate mode both stay visible. Otherwise the left arrow hides on the
 * first page and the right arrow hides on the last.
 */
using UnityEngine;

public class CompetitionSeiryokuArrowController : MonoBehaviour {

	private int total_page_count;
	private GameObject go_button_left;
	private GameObject go_button_right;

	private bool is_rotate;

	public void Init( int _total_page_count, int _default_page_index = 0, bool _is_rotate = false ){
		this.total_page_count = _total_page_count;
		this.is_rotate = _is_rotate;

		Transform tr = this.transform.Find( "Button_Left" );
		if( null != tr ) this.go_button_left = tr.gameObject;

		tr = this.transform.Find( "Button_Right" );
		if( null != tr ) this.go_button_right = tr.gameObject;

		this.PageChange( _default_page_index );
	}

	public void PageChange( int _now_page_index ){

		if (is_rotate == true) {
			if (null != this.go_button_left) this.go_button_left.SetActive (true);
			if (null != this.go_button_right) this.go_button_right.SetActive (true);
		} else {
			if (0 == _now_page_index) {
				if (null != this.go_button_left) this.go_button_left.SetActive (false);
			} else {
				if (null != this.go_button_left) this.go_button_left.SetActive (true);
			}

			// With 3 pages the right arrow hides at index 2 or above. With 0 pages the left side
			// is -1, so the right arrow is always hidden.
			if (total_page_count - 1 <= _now_page_index) {
				if (null != this.go_button_right) this.go_button_right.SetActive (false);
			} else {
				if (null != this.go_button_right) this.go_button_right.SetActive (true);
			}
		}
	}
}
