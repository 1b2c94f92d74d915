/*
 * Writes a team name into a label; if the label's scaled width exceeds the given area (320 by
 * default), it narrows the label's x scale to fit.
 */
using UnityEngine;

//VSチーム情報
public class UI_PG_VS_TeamInfoManager : MonoBehaviour {

  //チーム名
  private GameObject go_team_name = null;
  private UILabel label_team_name = null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//チーム名取得
	Transform child_team_name = this.transform.Find( "Label_Name" );
	if( null != child_team_name ){
		this.go_team_name = child_team_name.gameObject;
	}
	if( null != this.go_team_name ){
		this.label_team_name = this.go_team_name.GetComponent<UILabel>();
	}

  }

  //--------------------------------------------------
  // 初期化
  //--------------------------------------------------
  public void Init( string team_name, float _area_width = 320 ) {
	//チーム名
	if( null != this.label_team_name ){
		this.label_team_name.text = team_name;

		Vector3 v3_scale = this.label_team_name.transform.localScale;
		// The scaled width is the x scale times relativeSize.x; only a label wider than the area
		// is changed, so short names keep their scale.
		if( _area_width < ( v3_scale.x * this.label_team_name.relativeSize.x ) ){
			float rate_val = ( _area_width/( v3_scale.x * this.label_team_name.relativeSize.x ) );
			// E.g. scale 20 and relativeSize 24 give 480 > 320; the rate 320/480 ≈ 0.667 makes the
			// x scale ≈ 13.3 and the width exactly 320, with y untouched.
			v3_scale.x = v3_scale.x * rate_val;
			this.label_team_name.transform.localScale = v3_scale;
		}
	}
  }

}
