/*
 * Builds the bonus message for a special match. Init reads the money rate, the experience rate and
 * the rare-player flag from UI_get_comm_datas. It picks one of eight texts, one of them empty, for
 * the guide label found in Awake.
 */
using UnityEngine;

//
//特別試合ガイド表示
//
public class UI_PG_SplMatchGuidTextManager : MonoBehaviour {

  //ガイドテキスト
  private GameObject			go_guid_text	= null;
  private UILabel				label_guid_text	= null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//ガイドテキスト取得
	Transform child_control = this.transform.Find( "Label_Text" );
	if( null != child_control ){
		this.go_guid_text	= child_control.gameObject;
	}
	if( null != this.go_guid_text ){
		this.label_guid_text= this.go_guid_text.GetComponent<UILabel>();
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
  public void Init() {

	//ラベル初期化
	if( null != this.label_guid_text ){
		float money_rate_val = UI_get_comm_datas.GetSpecialMatchMoneyRate();
		float exp_rate_val = UI_get_comm_datas.GetSpecialMatchExpRate();
		bool rare_get = UI_get_comm_datas.IsSpecialMatchRarePlayerGet();
		string str_label = string.Empty;

		// A rate counts only when strictly above 1.00, so exactly 1.0 is left out; {0:f1} prints
		// one decimal, e.g. money 1.5 and exp 2.0 print as "1.5" and "2.0".
		if( 1.00f < money_rate_val ){
			if( 1.00f < exp_rate_val ){
				if( rare_get ){
					str_label	= string.Format( "獲得賞金{0:f1}倍 & 経験値{1:f1}倍!!\n\nレア選手出現率ＵＰ!!", money_rate_val, exp_rate_val );
				}else{
					// Texts without the rare line begin with a newline; with the rare line, it
					// follows the rates after an empty line.
					str_label	= string.Format( "\n獲得賞金{0:f1}倍 & 経験値{1:f1}倍!!", money_rate_val, exp_rate_val );
				}
			}else{
				if( rare_get ){
					str_label	= string.Format( "獲得賞金{0:f1}倍!!\n\nレア選手出現率ＵＰ!!", money_rate_val );
				}else{
					str_label	= string.Format( "\n獲得賞金{0:f1}倍!!", money_rate_val );
				}
			}
		}else{
			if( 1.00f < exp_rate_val ){
				if( rare_get ){
					str_label	= string.Format( "経験値{0:f1}倍!!\n\nレア選手出現率ＵＰ!!", exp_rate_val );
				}else{
					str_label	= string.Format( "\n経験値{0:f1}倍!!", exp_rate_val );
				}
			}else{
				if( rare_get ){
					// With no rate above 1.00 and no rare flag, str_label stays empty and the
					// label is cleared.
					str_label	= "\nレア選手出現率ＵＰ!!";
				}
			}
		}

		this.label_guid_text.text	= str_label;
	}

  }

}
