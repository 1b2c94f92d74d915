/*
 * Shows one team's emblem and name: Awake finds the emblem controller and name label by child
 * path, and Init passes the emblem ID on, writes the name, then repositions and sizes the label.
 */
using UnityEngine;

//チーム名
public class UI_PG_RV_TeamNameManager : MonoBehaviour {

  //エンブレム
  private GameObject go_emblem = null;
  private UI_PG_EmblemControllerBase emblem = null;

  //チーム名
  private GameObject go_name = null;
  private UILabel label_name = null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//エンブレム取得
	Transform child_emblem = this.transform.Find( "Emblem/Emblem_M" );
	if( null != child_emblem ){
		this.go_emblem = child_emblem.gameObject;
	}
	if( null != this.go_emblem ){
		this.emblem = this.go_emblem.GetComponent<UI_PG_EmblemControllerBase>();
	}

	//チーム名取得
	Transform child_name = this.transform.Find( "Name/Label_Name" );
	if( null != child_name ){
		this.go_name = child_name.gameObject;
	}
	if( null != this.go_name ){
		this.label_name= this.go_name.GetComponent<UILabel>();
	}

  }

  //--------------------------------------------------
  // Use this for initialization
  //--------------------------------------------------
  void Start () {

  }

  //--------------------------------------------------
  // Update is called once per frame
  //--------------------------------------------------
  void Update () {

  }

  //--------------------------------------------------
  // 初期化
  //--------------------------------------------------
  public void Init( string name, int emblem_id ) {

	//エンブレムの画像をセット
	if( null != this.emblem ){
		// Skipped when Emblem/Emblem_M or its controller was not found in Awake, while the name is
		// still written.
		this.emblem.Init( emblem_id );
	}

	if( null != this.label_name ){
		//テキスト位置調整
		this.label_name.lineWidth = 0;
		// lineWidth is cleared to 0 before the new text goes in; afterwards the label is placed at
		// x = 24, keeping its y and z, and SetUILabelWidth is called with 400 on the final text.
		this.label_name.text = name;
		this.label_name.transform.localPosition = new Vector3( 24, this.label_name.transform.localPosition.y, this.label_name.transform.localPosition.z );
		UI_PDP_Utils.SetUILabelWidth( this.label_name, 400 );
	}

  }

}
