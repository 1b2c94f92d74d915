/*
 * Fills a player window with one player's name, level, offence and defence totals, speciality
 * areas and up to four skill icons, all read by player id through UI_get_comm_datas. Init first
 * gathers every value and then writes each one only to UI references that are assigned, so a
 * prefab can leave any of them empty. It then passes the click receiver to the panel controller.
 * Last, it starts a coroutine that waits until the area control has finished resetting before the
 * child button colours are re-initialised.
 */
using System;

using UnityEngine;

public class UI_PRP_PlayerWindowManager : MonoBehaviour
{
	public GameObject go_name;
	public UILabel label_name;
	/// <summary>
	/// Widest the name may appear, measured as the label's x scale times its relative width; longer
	/// names are squeezed horizontally to fit.
	/// </summary>
	private const float NAME_AREA_WIDH = 280.0f;

	public GameObject go_area;
	public UI_PDP_AreaManager ctrl_area;

	public GameObject go_status;
	public UILabel label_level;
	public GameObject go_offence;
	public UILabel label_offence;
	public GameObject go_defence;
	public UILabel label_defence;

	public UISprite sp_skill_keyman;
	public UISprite sp_skill_01;
	public UISprite sp_skill_02;
	public UISprite sp_skill_03;
	public UI_PRP_PlayerPanelController ctrl_panel;
	
	void Awake()
	{
	}

	public void Init(long _player_id, GameObject _click_message_receiver, string _receiver_func_name)
	{
		//ステータス
		int level = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL));
		int offence = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.OFFENCE_TOTAL));
		int defence = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.DEFENCE_TOTAL));
		
		// 選手の名前
		string player_name = UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L) as string;
					
		// 選手の得意エリア
		int[] areas = UI_get_comm_datas.GetPlayerSpecialityArea(_player_id);
		
		// 選手の持つスキルのアイコン番号を取得
		int skill_keyman = -1;
		// -1 means "no icon" and survives when the stored skill id is negative, which later hides
		// the matching sprite.
		int skill_01 = -1;
		int skill_02 = -1;
		int skill_03 = -1;
		int skill_id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_KEYMAN));
		if (0 <= skill_id)
		{
			// The skill id is turned into an icon number, which is an index into
			// UI_skill_datas.icon_sp_name and not a sprite name.
			skill_keyman = (int)UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID);
		}
		skill_id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01));
		if (0 <= skill_id)
		{
			skill_01 = (int)UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID);
		}
		skill_id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_02));
		if (0 <= skill_id)
		{
			skill_02 = (int)UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID);
		}
		skill_id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_03));
		if (0 <= skill_id)
		{
			skill_03 = (int)UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID);
		}

		// 名前
		if (null != label_name)
		{
			label_name.text = player_name;
			// サイズの調整
			Vector3 scale = label_name.gameObject.transform.localScale;
			// The label is only ever shrunk, never widened; e.g. scale.x 1.0 with relativeSize.x
			// 350 gives 350 > 280, so rate is 0.8 and scale.x becomes 0.8, for a drawn width of
			// 280.
			if (NAME_AREA_WIDH < scale.x * label_name.relativeSize.x)
			{
				float rate = NAME_AREA_WIDH / (scale.x * label_name.relativeSize.x);
				scale.x = scale.x * rate;
				label_name.gameObject.transform.localScale = scale;
			}
		}
		// レベル
		if (null != label_level)
		{
			label_level.text = level.ToString("D");
		}
		// OF
		if (null != label_offence)
		{
			label_offence.text = offence.ToString("D");
		}
		// DF
		if (null != label_defence)
		{
			label_defence.text = defence.ToString("D");
		}
		// エリア
		if (null != ctrl_area)
		{
			// GetPlayerSpecialityArea must return at least 11 entries, which are passed in order
			// as the eleven area values.
			ctrl_area.Init(
				areas[0], 
				areas[1], 
				areas[2], 
				areas[3], 
				areas[4],
				areas[5], 
				areas[6], 
				areas[7], 
				areas[8], 
				areas[9], 
				areas[10]
			);
		}

		if (null != sp_skill_keyman)
		{
			// A negative icon number, or one past the end of icon_sp_name, hides this sprite
			// instead of indexing out of range.
			if (0 <= skill_keyman && UI_skill_datas.icon_sp_name.Length > skill_keyman)
			{
				sp_skill_keyman.spriteName = UI_skill_datas.icon_sp_name[skill_keyman];
				sp_skill_keyman.gameObject.SetActive(true);
			}
			else
			{
				sp_skill_keyman.gameObject.SetActive(false);
			}
		}
		if (null != sp_skill_01)
		{
			if (0 <= skill_01 && UI_skill_datas.icon_sp_name.Length > skill_01)
			{
				sp_skill_01.spriteName = UI_skill_datas.icon_sp_name[skill_01];
				sp_skill_01.gameObject.SetActive(true);
			}
			else
			{
				sp_skill_01.gameObject.SetActive(false);
			}
		}
		if (null != sp_skill_02)
		{
			if (0 <= skill_02 && UI_skill_datas.icon_sp_name.Length > skill_02)
			{
				sp_skill_02.spriteName = UI_skill_datas.icon_sp_name[skill_02];
				sp_skill_02.gameObject.SetActive(true);
			}
			else
			{
				sp_skill_02.gameObject.SetActive(false);
			}
		}
		if (null != sp_skill_03)
		{
			if (0 <= skill_03 && UI_skill_datas.icon_sp_name.Length > skill_03)
			{
				sp_skill_03.spriteName = UI_skill_datas.icon_sp_name[skill_03];
				sp_skill_03.gameObject.SetActive(true);
			}
			else
			{
				sp_skill_03.gameObject.SetActive(false);
			}
		}

		if (null != ctrl_panel)
		{
			ctrl_panel.Init(_click_message_receiver, _receiver_func_name, _player_id);
		}
		
		// Started by name, so the coroutine method name must stay in step with this string.
		StartCoroutine("_init_button_color");
	}
	
	System.Collections.IEnumerator _init_button_color()
	{
		if (ctrl_area != null){
			// Yields one frame at a time for as long as the area control reports it is resetting;
			// with no area control the wait is skipped.
			while(ctrl_area.IsReset){
				yield return null;
			}
		}
		
		// Re-initialising after the area reset lets the colour helper take in widgets the area
		// control may have just changed.
		UIButtonColorInChildren bc = GetComponentInChildren<UIButtonColorInChildren>();
        if (bc != null)
        {
			bc.ReInit();
        }
	}
}
