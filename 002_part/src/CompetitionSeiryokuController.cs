/*
 * Builds a horizontally paged carousel that wraps around, with one CompetitionAllSeiryokuPanel per
 * daily info record. init finds the grid, the FittingScrollPanel and the page UI by child path,
 * then creates a numbered root for each record under the grid. After one frame it clones the last
 * page in front of the first and the first page after the last, so scrolling past either end shows
 * the neighbouring page; OnFinishPageChange then snaps back to the real page. Update polls the
 * scroll panel's page index every frame, and OnPageChange handles arrow requests. Both feed the
 * page UI and send "OnChangePage" to the receiver, and _on_ready fires once init completes.
 */
using UnityEngine;
using System.Collections;
using System;

public class CompetitionSeiryokuController : MonoBehaviour {

	/// <summary>
	/// Receives "OnChangePage" with the new page index through SendMessage whenever the page UI
	/// reports a change.
	/// </summary>
	private GameObject message_receiver;

	private GameObject go_grid;
	private UIGrid grid;
	private FittingScrollPanel page_changer;
	private UIPanel scroll_panel;
	private GameObject go_page_ui;
	private CompetitionSeiryokuPageUiManager page_ui;
	/// <summary>
	/// Holds one root per info record. Index i is named with i+1 in three digits, for example
	/// "001".
	/// </summary>
	private GameObject[] gos_contents_root;

	private bool is_init;

	private LdbCompetition.DAILY_CLAN_INFO[] infos;

	// Update is called once per frame
	private void Update() {
		// is_init stays false until the init coroutine has finished, because the fields it reads
		// are filled across a yielded frame.
		if( this.is_init && null != this.page_changer ) {
			int tmp_page_index = this.page_changer.GetPageIndex();
			// PageSet returns true only when the index really changed, so the receiver is told
			// once per change and not every frame.
			if( null != this.page_ui &&
				this.page_ui.PageSet( tmp_page_index ) ) {

				// ページが変わったら通知
				if( null != this.message_receiver ){
					this.message_receiver.SendMessage( "OnChangePage", this.page_ui.now_page_index );
				}
			}
		}
	}


	public void Init( 
		LdbCompetition.DAILY_CLAN_INFO[] _infos, 
		GameObject _message_receiver,
		int _default_page = 0,
		Action _on_ready = null,
		string _count_date = null
	){
		
		StartCoroutine( init( _infos, _message_receiver, _default_page, _on_ready, _count_date ) );
	}

	
	private IEnumerator init( 
		LdbCompetition.DAILY_CLAN_INFO[] _infos, 
		GameObject _message_receiver,
		int _default_page = 0,
		Action _on_ready = null,
		string _count_date = null
	){
		
		this.infos = _infos;
		
		// メッセージ送信先
		this.message_receiver = _message_receiver;
		
		GameObject go = null;

		Transform tr = this.transform.Find( "InfoPanel/ScrollPanel/Grid" );
		if( null != tr ) this.go_grid = tr.gameObject;
		if( null != this.go_grid ) this.grid = this.go_grid.GetComponent<UIGrid>();

		tr = this.transform.Find( "InfoPanel/ScrollPanel" );
		if( null != tr ) go = tr.gameObject;
		if( null != go ){
			this.page_changer = go.GetComponent<FittingScrollPanel>();
			this.page_changer.onFinishSpring = OnFinishPageChange;
			// Wrap-around scrolling on the panel works together with the cloned end pages added
			// later in init.
			this.page_changer.is_rotate = true;
			this.scroll_panel = go.GetComponent<UIPanel>();
		}

		tr = this.transform.Find( "Page_UI" );
		if( null != tr ) this.go_page_ui = tr.gameObject;
		if( null != this.go_page_ui ) this.page_ui = this.go_page_ui.GetComponent<CompetitionSeiryokuPageUiManager>();



		// 描画データ用の箱を作る
		gos_contents_root = new GameObject[_infos.Length];

		go = null;
		for( int i = 0; i < _infos.Length; i++ ) {
			if( null != this.go_grid ){
				gos_contents_root[i] = new GameObject( ( i + 1 ).ToString( "D3" ) );
				gos_contents_root[i].transform.parent = go_grid.transform;
				gos_contents_root[i].transform.localScale = new Vector3( 1f, 1f, 1f );
				gos_contents_root[i].transform.localPosition = Vector3.zero;
				gos_contents_root[i].layer = 8;
				// 描画用のデータを作る
				go = NGUITools.AddChild( gos_contents_root[i], Resources.Load( "Prefabs/UI_Parts/League/Competition/CompetitionAllSeiryokuPanel" ) as GameObject );
				if( null != go ){
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;

					//値を入れる
					var allSeiryokuPanel = go.GetComponent<CompetitionAllSeiryokuPanel>();
					// The panel's Init starts its own coroutine, so its layout completes at least
					// a frame after this call.
					allSeiryokuPanel.Init( _infos[i], _count_date );
				}
			}
		}
		if( null != this.grid ) this.grid.Reposition();
		
		// Waiting a frame lets the grid reposition and the child panels build before their roots
		// are cloned.
		yield return null;
		
		// 無限スクロールによるつながりを実現させるために
		// コンテンツの最初と最後に頭尾のものをコピーしておく
		go = NGUITools.AddChild( go_grid, gos_contents_root[_infos.Length-1] );
		go.name = "000";
		go.transform.localPosition = new Vector3( -1f * grid.cellWidth,go.transform.localPosition.y,go.transform.localPosition.z );
		
		go = NGUITools.AddChild( go_grid, gos_contents_root[0] );
		go.name = ( _infos.Length + 1 ).ToString( "D3" );
		go.transform.localPosition = new Vector3( _infos.Length * grid.cellWidth,go.transform.localPosition.y,go.transform.localPosition.z );
		
		// Page_UIの初期化
		if( null != this.page_ui ) this.page_ui.Init( this.gameObject, _infos.Length, _default_page, true );
		
		// 初期表示位置に移動
		if( null != grid && null != scroll_panel ) {
			// The panel position and the clip offset move in opposite directions so the window
			// stays on the same content. Page 2 with cellWidth 600 gives position x -1200 and clip
			// x 1200.
			float cell_width = grid.cellWidth;
			
			Vector3 tmp_pos = this.scroll_panel.transform.localPosition;
			tmp_pos.x = -1f * ( cell_width * _default_page );
			this.scroll_panel.transform.localPosition = tmp_pos;
			
			Vector4 tmp_clip = this.scroll_panel.clipRange;
			tmp_clip.x = cell_width * _default_page;
			this.scroll_panel.clipRange = tmp_clip;
		}

		// This is set before the callback, so code run by _on_ready already sees an initialised
		// controller.
		this.is_init = true;
		if( _on_ready != null )
		{
			_on_ready();
		}
	}
	
	/// <summary>
	/// Arrives through SendMessage from the page UI's arrow handlers. The scroll panel moves first,
	/// and the page UI advances only if the panel accepted the move.
	/// </summary>
	private void OnPageChange( CompetitionSeiryokuPageUiManager.E_DIRECTION _direction ) {
		if( null != this.page_changer ) {
			if( this.page_changer.ChangePage(
				((_direction == CompetitionSeiryokuPageUiManager.E_DIRECTION.LEFT ) ? FittingScrollPanel.E_DIRECTION.LEFT : FittingScrollPanel.E_DIRECTION.RIGHT )
			) ) {
				if( null != this.page_ui &&
				   this.page_ui.PageChange( _direction ) ) {
					// ページが変わったら通知
					if( null != this.message_receiver ){
						this.message_receiver.SendMessage( "OnChangePage", this.page_ui.now_page_index );
					}
				}
			}
		}
	}
	
	
	// ページのチェンジが終了したタイミングでのハンドラー
	private void OnFinishPageChange( int _new_page_index ) {
		// Index infos.Length is the clone of page 0, so resetting both position and clip x to 0
		// shows the real first page with no visible jump. Index -1 is the clone of the last page;
		// with 3 pages at width 600 it snaps to position -1200 and clip 1200.
		if( _new_page_index == infos.Length ) {
			this.scroll_panel.transform.localPosition = new Vector3( 0, this.scroll_panel.transform.localPosition.y, this.scroll_panel.transform.localPosition.z );
			this.scroll_panel.clipRange = new Vector4( 0, this.scroll_panel.clipRange.y, this.scroll_panel.clipRange.z, this.scroll_panel.clipRange.w );
		} else if( _new_page_index < 0 ) {
			this.scroll_panel.transform.localPosition = new Vector3( -1f * ( ( infos.Length - 1 ) * this.grid.cellWidth ), this.scroll_panel.transform.localPosition.y, this.scroll_panel.transform.localPosition.z );
			this.scroll_panel.clipRange = new Vector4( ( infos.Length - 1 ) * this.grid.cellWidth, this.scroll_panel.clipRange.y, this.scroll_panel.clipRange.z, this.scroll_panel.clipRange.w );
		}
	}
	
	
	/// <summary>
	/// Returns -1 when no page UI was found.
	/// </summary>
	public int GetNowPageIndex(){
		int now_page_index = -1;

		if( null != this.page_ui ) now_page_index = this.page_ui.now_page_index;

		return now_page_index;
	}
}
