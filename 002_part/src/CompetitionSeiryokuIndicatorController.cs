/*
 * Creates one indicator dot per page from a prefab, each wrapped in a root named by page number.
 * It centres the row horizontally and colours the dot for the current page with on_color and every
 * other dot with off_color. Init first deletes any existing children, so calling it again rebuilds
 * the row.
 */
using UnityEngine;

public class CompetitionSeiryokuIndicatorController : MonoBehaviour {
	
	public Color on_color = new Color(1f,1f,1f,1f);
	public Color off_color = new Color(0f,0f,0f,1f);
	
	private int total_page_count;
	private GameObject[] gos_indicator;
	private UIGrid grid;
	
	public void Init( int _total_page_count, int _default_page_index = 0 ){
		this.total_page_count = _total_page_count;
		
		this.grid = this.gameObject.GetComponent<UIGrid>();
		
		// すでについていたら消す
		UI_PDP_Utils.DeleteAllChildren( this.gameObject, false );
		
		gos_indicator = new GameObject[this.total_page_count];
		
		GameObject go = null;
		for( int i = 0; i < this.total_page_count; i++ ) {
			go = new GameObject( ( i + 1 ).ToString( "D3" ) );
			go.transform.parent = this.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.layer = 8;
			
			this.gos_indicator[i] = NGUITools.AddChild( go, Resources.Load( "Prefabs/UI_Parts/FormationSelectPopup/UI_FSP_PageIndicator" ) as GameObject );
			if( null != this.gos_indicator[i] ) {
				this.gos_indicator[i].transform.localPosition = Vector3.zero;
				this.gos_indicator[i].transform.localScale = Vector3.one;
			}
		}
		
		
		
		// センタリング
		if( null != this.grid ) {
			// The row is shifted left by half its span. With 5 pages and cellWidth 40, x is -(4 /
			// 2 × 40) = -80, which centres the dots on the parent.
			this.grid.repositionNow = true;
			
			Vector3 tmp_pos = this.transform.localPosition;
			if( 1 >= this.total_page_count ) {	// 一個以下の時はリポジショニングの必要なし
				tmp_pos.x = 0f;
			}
			else {
				tmp_pos.x = -1f * ( ( this.total_page_count - 1f ) / 2f * this.grid.cellWidth );
			}
			
			this.transform.localPosition = tmp_pos;
		}
		
		PageChange( _default_page_index );
	}
	
	
	public void PageChange( int _now_page_index ){
		GameObject go = null;
		for( int i = 0; i < this.total_page_count; i++ ) {
			if( null != this.gos_indicator[i] ) {
				// Each dot's sprite is the child "Sprite_Indicator". An index outside 0 to
				// total_page_count - 1 leaves every dot in off_color.
				Transform tr = this.gos_indicator[i].transform.Find( "Sprite_Indicator" );
				if( null != tr ) go = tr.gameObject;
				
				if( null != go ) {
					UISprite sprite = go.GetComponent<UISprite>();
					
					if( null != sprite ) {
						if( i == _now_page_index ) {
							sprite.color = this.on_color;
						}
						else {
							sprite.color = this.off_color;
						}
					}
				}
			}
		}
	}
	
}
