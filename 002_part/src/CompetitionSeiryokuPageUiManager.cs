/*
 * Tracks the current page of a paged view and keeps the indicator dots and arrows under
 * "Indicator" and "Arrow" in step with it. PageSet jumps to a given page, wrapping in rotate mode,
 * and PageChange steps left or right. Both return true only when the page actually changed. The
 * arrow click handlers do not change the page themselves; they send "OnPageChange" with the
 * direction to the receiver.
 */
using UnityEngine;

public class CompetitionSeiryokuPageUiManager : MonoBehaviour {
	
	public enum E_DIRECTION{
		LEFT = 0,
		RIGHT
	}
	
	/// <summary>
	/// This field is read by the controller to report the current page.
	/// </summary>
	public int now_page_index;
	
	private GameObject message_receiver;
	
	private GameObject go_indicator;
	private CompetitionSeiryokuIndicatorController indicator;
	
	private GameObject go_arrow;
	private CompetitionSeiryokuArrowController arrow;
	
	private bool is_rotate;
	
	/// <summary>
	/// Holds 1 until Init sets the real count.
	/// </summary>
	private int total_page_count = 1;

	public void Init( GameObject _message_receiver, int _total_page_count, int _default_page_index = 0, bool _is_rotate = false ){
		this.now_page_index = _default_page_index;
		this.total_page_count = _total_page_count;
		this.is_rotate = _is_rotate;
		
		this.message_receiver = _message_receiver;
		
		Transform tr = this.transform.Find( "Indicator" );
		if( null != tr ) this.go_indicator = tr.gameObject;
		if( null != this.go_indicator ) this.indicator = this.go_indicator.GetComponent<CompetitionSeiryokuIndicatorController>();
		
		tr = this.transform.Find( "Arrow" );
		if( null != tr ) this.go_arrow = tr.gameObject;
		if( null != this.go_arrow ) this.arrow = this.go_arrow.GetComponent<CompetitionSeiryokuArrowController>();
		
		if( null != this.indicator ) this.indicator.Init( _total_page_count, _default_page_index );
		if( null != this.arrow ) this.arrow.Init( _total_page_count, _default_page_index, _is_rotate );
	}
	
	
	// 外部から指定してページを切り替えを行う
	public bool PageSet(int _page) {
		// In rotate mode with 4 pages, -1 becomes 3 and 4 becomes 0. Without rotate, out-of-range
		// values fail the check below. Both they and a repeat of the current page return false and
		// leave the dots and arrows unchanged.
		if( this.is_rotate ) {
			if( 0 > _page ) {
				_page = total_page_count-1;
			}
			else if( this.total_page_count <= _page ) {
				_page = 0;
			}
		}

		if( 0 <= _page && this.total_page_count > _page ) {
			if( this.now_page_index != _page ) {
				this.now_page_index = _page;
				if( null != this.indicator ) this.indicator.PageChange( this.now_page_index );
				if( null != this.arrow ) this.arrow.PageChange( this.now_page_index );
				return true;
			}
		}
		
		return false;
	}
	
	
	public bool PageChange( E_DIRECTION _direction ) {
		bool successed = false;
		
		if( false == this.CheckMovable( _direction ) ) {
			return false;
		}
		
		switch( _direction ) {
		case E_DIRECTION.LEFT:
			// Moving left from page 0 targets the last page, and moving right from the last page
			// targets 0. Without rotate, CheckMovable has already rejected both cases.
			successed = this.PageSet( ( ( 0 <= ( this.now_page_index - 1 ) ) ? ( this.now_page_index - 1 ) : ( this.total_page_count - 1 ) ) );
			break;
		case E_DIRECTION.RIGHT:
			successed = this.PageSet( ( ( ( this.total_page_count - 1 ) >= ( this.now_page_index + 1 ) ) ? ( this.now_page_index + 1 ) : 0 ) );
			break;
		}
		
		return successed;
	}
	
	/// <summary>
	/// Moves are allowed at the ends only in rotate mode.
	/// </summary>
	private bool CheckMovable( E_DIRECTION _direction ) {
		bool ret = false;
		switch( _direction ) {
		case E_DIRECTION.LEFT:
			if( 0 < this.now_page_index || this.is_rotate ) {
				ret = true;
			}
			break;
		case E_DIRECTION.RIGHT:
			if( this.total_page_count - 1 > this.now_page_index || this.is_rotate ) {
				ret = true;
			}
			break;
		}
		return ret;
	}
	
	
	/// <summary>
	/// Does not touch now_page_index. It only asks the receiver to move, provided the move is
	/// allowed.
	/// </summary>
	private void OnCrickLeftArrow(){
		if( CheckMovable( E_DIRECTION.LEFT ) ) {
			if( null != this.message_receiver ) this.message_receiver.SendMessage( "OnPageChange", E_DIRECTION.LEFT );
		}
		
		
	}
	
	private void OnCrickRightArrow(){
		if( CheckMovable( E_DIRECTION.RIGHT ) ) {
			if( null != this.message_receiver ) this.message_receiver.SendMessage( "OnPageChange", E_DIRECTION.RIGHT );
		}
	}
	
	
}
