/*
 * Displays one formation preview. On wake it reads the pitch size and creates eleven position
 * marks. Init places and colours the marks from position data. A click on the field reports the
 * formation id to a receiver by message name.
 */
using UnityEngine;


/// <summary>
/// This is a Formation screen class.
/// </summary>
public class UI_FSP_Formation : MonoBehaviour
{
	//--------------------------------------------------------------
	GameObject		go_marks_root;

	// 通知先.
	GameObject		message_receiver;
	string			receiver_func_name	= string.Empty;

	int				formation_id;

	// field size obtained by "Sprite_Base".
	Vector3			field_size	= Vector3.zero;

	// 配置物参照用配列
	GameObject[]	go_marks = new GameObject[11];
	/// <summary>
	/// Both arrays are fixed at eleven slots, so Init expects no more than eleven position entries.
	/// </summary>
	UISprite[]		sp_marks = new UISprite[11];

	// mark color list.
	public	Color[]	col_role_color	= new Color[1];
	//--------------------------------------------------------------

	void Awake()
	{
		// Field size obtain
		Transform		tr;
		GameObject		go		= null;

		tr				= this.transform.Find("Field/Sprite_Base");
		if (null != tr)
		{
			go			= tr.gameObject;
		}

		if (null != go)
		{
			// The base sprite's local scale serves as the pitch size; it stays zero when
			// Field/Sprite_Base is missing, which puts every mark at the origin.
			field_size	= go.transform.localScale;
		}

		// 配置物を格納
		tr				= this.transform.Find("PositionMarks");
		if ( null != tr)
		{
			go_marks_root	= tr.gameObject;
		}

		if ( null != go_marks_root)
		{
			for ( int i = 0; i < 11; ++i)
			{
				// Instantiate
				go_marks[i] = NGUITools.AddChild(go_marks_root, Resources.Load("Prefabs/UI_Parts/FormationSelectPopup/Mark") as GameObject);
				go_marks[i].transform.localPosition	= Vector3.zero;
				// Each mark starts at the root's origin at unit scale; Init moves it into place
				// later.
				go_marks[i].transform.localScale	= Vector3.one;
				go_marks[i].layer	= 8;

				// Get prefab object
				tr	= go_marks[i].transform.Find("Sprite_Mark");
				if (null != tr)
				{
					go = tr.gameObject;
				}
	
				// Get prefab object components
				if(null != go)
				{
					sp_marks[i]	= go.GetComponent<UISprite>();
				}
			}
		}

	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	// 初期化:フォーメーション情報.
	public void Init(int _formation_id, GameObject _message_receiver, string _receiver_func_name, UI_formation_datas.s_position_data[] _pos_dat)
	{
		formation_id		= _formation_id;
		message_receiver	= _message_receiver;
		receiver_func_name	= _receiver_func_name;

		for (int i = 0; i < _pos_dat.Length; ++i)
		{
			UI_formation_datas.E_ROLE	role		= (UI_formation_datas.E_ROLE)		_pos_dat[i].role;
			UI_formation_datas.E_AREA	area		= (UI_formation_datas.E_AREA)		_pos_dat[i].area;
			UI_formation_datas.E_AREA_D	area_detail	= (UI_formation_datas.E_AREA_D)	_pos_dat[i].area_detail;
			
			// 表示座標設定.
			Vector3	pos	= Vector3.zero;

			// Position values are scaled by half the pitch size; e.g. a pitch width of 400 and
			// position_x 0.5 give x=100 before AdjustGrid.
			pos.x	= _pos_dat[i].position_x * (field_size.x / 2);
			pos.y	= _pos_dat[i].position_y * (field_size.y / 2);

			// 重複チェックを行って補正する.
			pos	= UI_formation_datas.AdjustGrid(pos);

			if(null != go_marks[i])
			{
				go_marks[i].transform.localPosition	= pos;
				UI_FSP_MarkController	controller	= go_marks[i].GetComponent<UI_FSP_MarkController>();
				if (null != controller)
				{
					controller.SetAreaName(area, area_detail);
				}
			}
			// The role value indexes col_role_color, so the Inspector array needs an entry for
			// every role value in use.
			if (null != sp_marks[i])
			{
				// 色.
				sp_marks[i].color	= col_role_color[((int)role)];
			}
		}
	}

	void OnClickField()
	{
		if (null != message_receiver)
		{
			// Sends formation_id to the method named at Init; UI_FSP_FormationController registers
			// its own OnClickField here.
			message_receiver.SendMessage(receiver_func_name, formation_id);
		}
	}
}
