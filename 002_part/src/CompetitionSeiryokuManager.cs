/*
 * Entry point of the team-strength pager. Awake finds the "Seiryoku" child controller and
 * deactivates it. Init activates it and starts the carousel only when there are infos, then runs
 * reposition. reposition waits for the controller's ready callback before placing the fixed
 * indicator dots and arrows below the content and resizing the scroll clip. team_count, taken from
 * the first record's clan count, drives the clip offset.
 */
using UnityEngine;
using System.Collections;
using System;

public class CompetitionSeiryokuManager : MonoBehaviour {
	
	
	// 情報用の格納ルート
	public Transform ui_arrow;
	public Transform ui_indicator;
	public Transform info_root;
	public UIPanel scroll_panel;


	private GameObject message_receiver;

	private GameObject go_controller;
	private CompetitionSeiryokuController controller;


	public Transform contents_reposition_panel;


	private const float INFO_OFFSET_POS_Y = 295f;
	private const float ONE_INFO_HEIGHT = 60f;

	/// <summary>
	/// Also used by CompetitionAllSeiryokuPanel to offset pages that hold fewer clans than this.
	/// </summary>
	public const int MAX_CLAN_NUM = 8;


	private int team_count;
	/// <summary>
	/// Set to true by the controller's ready callback and polled by reposition.
	/// </summary>
	private bool child_is_ready;
	// ************************************
	private void Awake() {
		Transform tr = this.transform.Find( "Seiryoku" );
		if( null != tr ) this.go_controller = tr.gameObject;
		if( null != this.go_controller ) {
			this.controller = this.go_controller.GetComponent<CompetitionSeiryokuController>();
			this.go_controller.SetActive( false );
		}
		
		
		
	}
	
	public void Init( LdbCompetition.DAILY_CLAN_INFO[] _infos, GameObject _message_receiver , Action _on_ready ,string _count_date )
	{
		this.message_receiver = _message_receiver;
		if( 0 < _infos.Length ) {
			this.child_is_ready = false;
			if( null != this.go_controller ){
				this.go_controller.SetActive( true );
			}


			if( null != controller ) {
				controller.Init( _infos, this.message_receiver ,0,()=>{
					this.child_is_ready = true;
				},_count_date);
			}


			//一番情報持ってる班の人数で決める
			this.team_count = _infos[0].clan_infos.Length;


		}
		else{
			// With no infos there is nothing to wait for, and team_count keeps its earlier value.
			this.child_is_ready = true;
		}
		
		StartCoroutine( reposition(_on_ready) );
	}


	/// <summary>
	/// With a content height of 400, the dots go to y 295 - 400 - 40 = -145 and the arrows to 295 -
	/// 200 = 95. With 6 clans, the clip gets a y offset of (8 - 6) × 30 = 60 and a height of 440.
	/// </summary>
	private IEnumerator reposition(Action _on_ready){
		// Yields one frame at a time until the carousel has finished its own setup.
		while( this.child_is_ready == false ){
			yield return null;
		}

		//カーソルの位置を引っ張ってくる
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds( this.info_root.parent.transform, info_root );
		
		//表示固定されているドットの位置調整
		this.ui_indicator.localPosition = new Vector3( ui_indicator.localPosition.x, ( CompetitionSeiryokuManager.INFO_OFFSET_POS_Y - bound.size.y - ( ( 60f - 20f ) ) ), ui_indicator.localPosition.z );
		
		//表示固定されている矢印の位置調整
		this.ui_arrow.localPosition = new Vector3( ui_arrow.localPosition.x, ( CompetitionSeiryokuManager.INFO_OFFSET_POS_Y - ( bound.size.y / 2f ) ), ui_arrow.localPosition.z );
		
		//スクロールパネルのクリップ範囲を再調整
		this.scroll_panel.clipRange = new Vector4( this.scroll_panel.clipRange.x,
		                                           ( CompetitionSeiryokuManager.MAX_CLAN_NUM - this.team_count ) * 30f,
		                                           this.scroll_panel.clipRange.z,
		                                           bound.size.y + 40f );



		//完了したらコールバック返す
		if( _on_ready != null )
		{
			_on_ready();
		}
	}

	/// <summary>
	/// Returns -1 when the controller was not found.
	/// </summary>
	public int GetNowPageIndex(){
		int now_page_index = -1;
		
		if( null != this.controller ) now_page_index = this.controller.GetNowPageIndex();
		
		return now_page_index;
	}
		
}
