/*
 * Shows the stage name and match progress. Init writes the name and sets its height depending on
 * whether a count is shown or the match is an intrusion match. It then writes or clears the
 * counter, which arrives zero-based.
 */
using UnityEngine;

//VSステージ情報
public class UI_PG_VS_StageInfoManager : MonoBehaviour {

  //ステージ名
  private GameObject go_stage_name	= null;
  private UILabel label_stage_name	= null;
  //試合数
  private GameObject go_game_count	= null;
  private UILabel label_game_count	= null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//ステージ名
	Transform child_name = this.transform.Find( "Label_Name" );
	if( null != child_name ){
		this.go_stage_name	= child_name.gameObject;
	}
	if( null != this.go_stage_name ){
		this.label_stage_name= this.go_stage_name.GetComponent<UILabel>();
	}

	//試合数
	Transform child_count = this.transform.Find( "Label_Count" );
	if( null != child_count ){
		this.go_game_count	= child_count.gameObject;
	}
	if( null != this.go_game_count ){
		this.label_game_count= this.go_game_count.GetComponent<UILabel>();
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
  public void Init( string stage_name, int game_count, int game_count_total ) {

	//ステージ名
	if( null != this.label_stage_name ){
		this.label_stage_name.text = stage_name;

		// No count will be shown (index below 0, or at most one match), so the name is lowered to
		// y = -23.
		if( ( 0 > game_count ||
			1 >= game_count_total )
		){
			Vector3 sn_lpos = this.label_stage_name.transform.localPosition;
			sn_lpos.y = -23;
			this.label_stage_name.transform.localPosition = sn_lpos;
		}

		//乱入戦
		if( true == UI_get_comm_datas.IsWtPenetrateMatch() ){
			// Adds a second line to the name and sets y = -3, which wins over the -23 above when
			// both apply.
			this.label_stage_name.text += "\n乱入戦";
			Vector3 sn_lpos = this.label_stage_name.transform.localPosition;
			sn_lpos.y = -3;
			this.label_stage_name.transform.localPosition = sn_lpos;
		}
	}

	//試合数
	if( null != this.label_game_count ){
		//0始まりで現在の試合数が渡されてくるため、表示時はインクリメントする
		if( ( 0 <= game_count &&
			  1 <  game_count_total ) &&
			  ( false == UI_get_comm_datas.IsWtPenetrateMatch() )
		){
			// Shown only with an index of 0 or more, more than one match, and no intrusion match;
			// e.g. game_count 0 and total 3 give "1/3試合". "D1" only sets a minimum of one digit,
			// so 10 prints as "10".
			this.label_game_count.text = (game_count+1).ToString("D1")+"/"+game_count_total.ToString("D1")+"試合";
		}else{
			// Every other case clears the counter, and these are exactly the cases in which the
			// name was moved above.
			this.label_game_count.text = string.Empty;
		}
	}

  }

}
