/*
 * Shows the two emblems of a versus screen: Awake finds one emblem controller under
 * MyEmblem/Emblem_L and another under RivalEmblem/Emblem_L, and Init gives each its emblem ID.
 */
using UnityEngine;

//vs
public class UI_PG_VS_VersusManager : MonoBehaviour {

  //自チーム
  private GameObject go_my_team = null;
  private UI_PG_EmblemControllerBase emblem_my_team= null;

  //相手チーム
  private GameObject go_rival_team = null;
  private UI_PG_EmblemControllerBase emblem_rival_team = null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//自チーム
	Transform child_my_team = this.transform.Find( "MyEmblem/Emblem_L" );
	// Both sides use the same two-step lookup; a missing path or component leaves only that side's
	// reference null.
	if( null != child_my_team ){
		this.go_my_team = child_my_team.gameObject;
	}
	if( null != this.go_my_team ){
		this.emblem_my_team = this.go_my_team.GetComponent<UI_PG_EmblemControllerBase>();
	}

	//相手チーム
	Transform child_rival_team = this.transform.Find( "RivalEmblem/Emblem_L" );
	if( null != child_rival_team ){
		this.go_rival_team = child_rival_team.gameObject;
	}
	if( null != this.go_rival_team ){
		this.emblem_rival_team = this.go_rival_team.GetComponent<UI_PG_EmblemControllerBase>();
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
  public void Init( int my_emblem_id, int rival_emblem_id ) {

	//エンブレムの画像をセット
	if( null != this.emblem_my_team ){
		// The first ID goes to the own team's emblem and the second to the rival's; each side is
		// skipped on its own when its controller is missing.
		this.emblem_my_team.Init( my_emblem_id );
	}

	//エンブレムの画像をセット
	if( null != this.emblem_rival_team ){
		this.emblem_rival_team.Init( rival_emblem_id );
	}

  }

}
