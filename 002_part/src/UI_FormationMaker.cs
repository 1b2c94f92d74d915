/*
 * Lays out a formation by hand and saves it as one C# constructor call for UI_formation_datas.
 * Awake reads the field sprite's scale as the field size and collects each UI_FormationMaker_Mark
 * under this object. Start fills the ID, name and category inputs from default_data and places the
 * marks from its eleven positions, which are stored as fractions of the half-field size. The input
 * callbacks update id, formation_name and category. OnClickSave turns each mark's local position
 * back into those fractions and writes an s_formation_data call to a file named after the
 * formation.
 */
using UnityEngine;

using System.IO;

public class UI_FormationMaker : MonoBehaviour {
	public string output_pas = "C:\\Projects\\Unity\\LH141\\soft\\output\\";
	public int id = 0;	//この数字のボタンを生成する
	
	public UIInput input_id;
	public UIInput input_name;
	public UIPopupList popup_category;
	public string formation_name = "formation_";
	public UI_formation_datas.E_CATEGORY category = UI_formation_datas.E_CATEGORY.ONE_TOP;

	//4-3-3 トップ
	public UI_formation_datas.s_formation_data default_data = new UI_formation_datas.s_formation_data(
		32,		//4-3-3
		3,		//トップ３人

		"４－３－３　ｔｖ＿１",

		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.FW, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF, -0.58f,	 0.62f ),	//左FW
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.FW, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0f,		 0.71f ),	//中FW
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.FW, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0.58f,	 0.62f ),	//右FW
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.MF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF, -0.35f, 0f ),	//左MF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.MF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0f,	 0f ),	//中MF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.MF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0.35f, 0f ),	//右MF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.DF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF, -0.58f,-0.55f ),	//左DF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.DF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF, -0.17f,-0.55f ),	//左中央DF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.DF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0.17f,-0.55f ),	//右中央DF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.DF, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0.58f,-0.55f ),	//右DF
		new UI_formation_datas.s_position_data( UI_formation_datas.E_ROLE.FW, UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA_D.OMF,  0f, 	-0.85f )	//GK
	);	//フォーメーションボタン配置情報

	/// <summary>
	/// Marks in hierarchy order; that order pairs them with position_01 to position_11 in Start and
	/// sets their order in the saved output.
	/// </summary>
	UI_FormationMaker_Mark[] marks;
	/// <summary>
	/// Scale of the field's base sprite, taken as the field's full width and height; it stays zero
	/// if that sprite is not found.
	/// </summary>
	Vector3 field_size;

	// Use this for initialization
	void Awake () {
		GameObject base_sprite = null;

		Transform trans = this.transform.Find("Anchor_Center/Field/Sprite_Base");
		if(null != trans) {
			base_sprite = trans.gameObject;
		}
		if(null != base_sprite) {
			UISprite base_sprite_ui = base_sprite.GetComponent<UISprite>();
			if(null != base_sprite_ui) {
				this.field_size = base_sprite_ui.transform.localScale;
			}
		}

		this.marks = this.GetComponentsInChildren<UI_FormationMaker_Mark>();
	}

	// Use this for initialization
	void Start () {
		//idの反映
		this.id = this.default_data.formation_id;
		if(null != this.input_id) {
			this.input_id.text = this.id.ToString("D");
			this.input_id.defaultText = this.id.ToString("D");
		}

		//フォーメーション名の反映
		this.formation_name = this.default_data.name;
		if(null != this.input_name) {
			this.input_name.text = this.formation_name;
			this.input_name.defaultText = this.formation_name;
		}

		//フォーメーションカテゴリの反映
		string category_str;
		// Categories 1 and 2 map to their own members, and any other value falls back to
		// THREE_TOP. The popup is selected by the enum member name, which OnChangeCategory later
		// parses back.
		switch(this.default_data.category) {
		case 1:
				this.category = UI_formation_datas.E_CATEGORY.ONE_TOP;
				category_str = "ONE_TOP";
			break;
		case 2:
				this.category = UI_formation_datas.E_CATEGORY.TWO_TOP;
				category_str = "TWO_TOP";
			break;
		default:
				this.category = UI_formation_datas.E_CATEGORY.THREE_TOP;
				category_str = "THREE_TOP";
			break;
		}
		if(null != this.popup_category) {
			this.popup_category.selection = category_str;
		}

		//各マーク位置初期化
		int i = 1;
		foreach(UI_FormationMaker_Mark mark in this.marks) {
			UI_formation_datas.s_position_data default_position_data;
			switch(i) {
			case 1: default_position_data = this.default_data.position_01; break;
			case 2: default_position_data = this.default_data.position_02; break;
			case 3: default_position_data = this.default_data.position_03; break;
			case 4: default_position_data = this.default_data.position_04; break;
			case 5: default_position_data = this.default_data.position_05; break;
			case 6: default_position_data = this.default_data.position_06; break;
			case 7: default_position_data = this.default_data.position_07; break;
			case 8: default_position_data = this.default_data.position_08; break;
			case 9: default_position_data = this.default_data.position_09; break;
			case 10: default_position_data = this.default_data.position_10; break;
			case 11: default_position_data = this.default_data.position_11; break;
			// Marks beyond the eleventh start at the field centre with role FW.
			default: default_position_data = new UI_formation_datas.s_position_data(UI_formation_datas.E_ROLE.FW, UI_formation_datas.E_AREA.FW, UI_formation_datas.E_AREA_D.FW, 0f, 0f);	break;
			}
			Vector2 mark_pos = Vector2.zero;
			// Example: position_x -0.58 on a field 600 wide gives x = -0.58 * 300 = -174 before
			// AdjustGrid.
			mark_pos.x = default_position_data.position_x * (this.field_size.x / 2f);
			mark_pos.y = default_position_data.position_y * (this.field_size.y / 2f);

			mark_pos = UI_formation_datas.AdjustGrid(mark_pos);	//位置の調整。

			mark.Init(this.field_size, mark_pos, default_position_data.role);

			i++;
		}
	}

	// Update is called once per frame
	void Update () {
	    
	}

	void OnSubmitId(string _input_id) {
		// Convert.ToInt32 throws a FormatException on text that is not an integer, and id keeps
		// its old value.
		this.id = System.Convert.ToInt32(_input_id);
	}

	void OnSubmitName(string _input_name) {
		this.formation_name = _input_name;
	}

	void OnChangeCategory(string _selected_category) {
		// Enum.Parse throws an ArgumentException if the text matches no E_CATEGORY member name.
		this.category = (UI_formation_datas.E_CATEGORY)System.Enum.Parse(typeof(UI_formation_datas.E_CATEGORY), _selected_category);
	}

	void OnClickSave() {
		// With append set to false, any existing file of this name is overwritten; the name has no
		// extension.
		StreamWriter sw = new StreamWriter(this.output_pas + this.formation_name, false);

		sw.Write("\tnew UI_formation_datas.s_formation_data(");
		//id
		sw.Write(this.id.ToString("D") + ",\t");
		//category
		sw.Write(((int)this.category).ToString ("D") + ",\t");

		//follmation_name
		sw.Write("\"" + this.formation_name + "\",\t");

		int index = 0;
		foreach(UI_FormationMaker_Mark mark in this.marks) {
			sw.Write("new UI_formation_datas.s_position_data(");

			//role
			sw.Write("UI_formation_datas.E_ROLE." + System.Enum.GetName(typeof(UI_formation_datas.E_ROLE), mark.selected_position) + ",\t");
			//pos-x
			sw.Write((mark.transform.localPosition.x/(this.field_size.x / 2f)).ToString("f") + "f,\t");
			//pos-y
			sw.Write((mark.transform.localPosition.y/(this.field_size.y / 2f)).ToString("f") + "f");

			// The last mark gets no trailing comma, so the argument list stays valid C#.
			if(index== this.marks.Length -1) {
				sw.Write(")\t");
			} else {
				sw.Write("),\t");
			}
			index++;
		}
		// Closes the s_formation_data call and ends the entry with a comma and a newline.
		sw.Write("),\n");

		sw.Close();
	}
}
