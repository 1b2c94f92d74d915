/*
 * Shows one skill's name and icon. Awake finds the Label_Skill label. Init sets the label text and
 * shrinks its x scale if the scaled width exceeds NAME_AREA_WIDH. It picks the icon sprite from
 * UI_skill_datas.icon_sp_name, and hides the icon when the id is out of range.
 */
using UnityEngine;

/// <summary>
/// スキル説明を表示するGO
/// </summary>
public class UI_PG_SkillController : MonoBehaviour
{
	//SkillノードName
	private GameObject go_skill = null;
	//SkillのLabel
	private UILabel label_skill = null;
	//SkillのIcon
	public UISprite sp_icon = null;

	//「特殊技：」「体技：」Labelの幅
	private const float NAME_AREA_WIDH = 210f;

	//ピクセルパーフェクト化の判定処理を通すか
	public bool use_make_pix_perfect_for_icon = true;





	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Awake() {
		Transform tr;

		//スキルLabel
		tr = transform.Find( "Label_Skill" );
		if( null != tr ) {
			go_skill = tr.gameObject;
		}
		if( null != go_skill ) {
			label_skill = go_skill.GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Update() {
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( string skill_name, int _icon_id ) {
		if( null != label_skill ) {
			label_skill.text = skill_name;

			//幅がオーバーしている場合は縮める
			Vector3 scale = label_skill.transform.localScale;

			//名前の幅
			float name_width = scale.x * label_skill.relativeSize.x;
			// Only x shrinks and the scale never grows. For example, with scale.x 1 and
			// relativeSize.x 300, the width is 300; rate is 210/300 = 0.7, so scale.x becomes 0.7
			// and the width becomes 210.
			if( NAME_AREA_WIDH < name_width ) {
				//幅調整
				//割合
				float rate = NAME_AREA_WIDH / name_width;

				//幅調整
				scale.x = scale.x * rate;
				//再設定
				label_skill.transform.localScale = scale;
			}
		}

		//アイコン
		if( null != sp_icon ) {
			//取得に成功しているか
			if( 0 <= _icon_id &&
				UI_skill_datas.icon_sp_name.Length > _icon_id ) {

				// The id was checked against both ends of the array, so this index is in range.
				sp_icon.spriteName = UI_skill_datas.icon_sp_name[ _icon_id ];

				if( use_make_pix_perfect_for_icon ) {
					sp_icon.MakePixelPerfect();
				}
			}
			else {
				sp_icon.gameObject.SetActive( false );
			}
		}
	}
}
