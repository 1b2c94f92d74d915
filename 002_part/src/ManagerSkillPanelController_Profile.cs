/*
 * Fills a read-only skill panel for a profile view, with the same number plate, name, description,
 * level and icon as the skill panel controller but without buttons, gauge, colours or click
 * handling. Init sets every part in one call, always using the no-button layout widths and the
 * no-button level column. Labels that are too wide are squeezed horizontally to fit their areas,
 * and SetLevel can later update the level text alone.
 */
using UnityEngine;

public class ManagerSkillPanelController_Profile : MonoBehaviour
{
	/// <summary>
	/// Only NAME_AREA_WIDTH_NB, TEXT_AREA_WIDTH_NB, LEVEL_AREA_WIDTH and LEVEL_POS_NB are read in
	/// this class.
	/// </summary>
	const float NAME_AREA_WIDTH				= 310.0f;
	const float NAME_AREA_WIDTH_LOCK		= 340.0f;
	const float NAME_AREA_WIDTH_LV			= 255.0f;
	const float NAME_AREA_WIDTH_NB			= 360.0f;
	
	const float TEXT_AREA_WIDTH				= 440.0f;
	const float TEXT_AREA_WIDTH_LOCK		= 470.0f;
	const float TEXT_AREA_WIDTH_NB			= 580.0f;
	
	const float LEVEL_AREA_WIDTH			= 60.0f;
	
	const float LEVEL_POS					= 425.0f;
	const float LEVEL_POS_LOCK				= 455.0f;
	const float LEVEL_POS_NB				= 560.0f;
	
	int number;
	
	public	UISprite	sp_number;
	public	UISprite	sp_icon;
	public	UILabel		label_name;
	public	UILabel		label_level;
	public	UILabel		label_text;
	
	public	Transform	bottom_base;
	public	GameObject	go_black_base;
	
	//-------------------------------------------------------------------------------
	// 初期化
	//-------------------------------------------------------------------------------
	public void Init(int _number, string _name, string _text,
					 int _level, int _icon_id, float _exp_gauge_val,
					 bool _is_match,
					 GameObject _message_receiver = null,
					 bool _is_ex_slot = false)
	{
		// Only the slot number is kept; the receiver argument is not stored, so this panel sends
		// no messages.
		number					= _number;
		
		// ナンバーパネル
		if (null != sp_number)
		{
			// In match state the number plate is hidden; otherwise ex slots get their own sprite
			// and other slots their number.
			if (_is_match == false)
			{
				if (_is_ex_slot)
				{
					sp_number.spriteName = "text_senjutsu-skill_num_ex";
				}
				else
				{
					sp_number.spriteName = "text_senjutsu-skill_num_" + number.ToString("d");
				}
				sp_number.MakePixelPerfect ();
			}
			else
			{
				sp_number.gameObject.SetActive(false);
			}
		}
		
		// 名前
		if (null != label_name)
		{
			label_name.text					= _name;
			
			float _area_width				= NAME_AREA_WIDTH_NB;
			
			Vector3		_local_scale		= label_name.transform.localScale;
			
			// Rendered width is scale.x times relativeSize.x; above 360 the x scale is cut by 360
			// divided by that width, so 400 becomes exactly 360.
			if (_area_width < _local_scale.x * label_name.relativeSize.x)
			{
				float		_scale_pow_val		= _area_width / (_local_scale.x * label_name.relativeSize.x);
				_local_scale.x					*= _scale_pow_val;
				label_name.transform.localScale	= _local_scale;
			}
		}
		
		// 説明文
		if (null != label_text)
		{
			// A negative gauge value shows the description; zero or above hides it, even though
			// this panel has no gauge.
			if (0.0f > _exp_gauge_val)
			{
				label_text.text					= _text;
				
				float _area_width				= TEXT_AREA_WIDTH_NB;

				Vector3		_local_scale		= label_text.transform.localScale;
				
				if (_area_width < _local_scale.x * label_text.relativeSize.x)
				{
					float		_scale_pow_val		= _area_width / (_local_scale.x * label_text.relativeSize.x);
					_local_scale.x					*= _scale_pow_val;
					label_text.transform.localScale	= _local_scale;
				}
				
				if (_is_match == true)
				{
					// 一致状態であれば、ラベルを中央に寄せる
					Vector3		_local_pos			= label_text.transform.localPosition;
					_local_pos.x					= 115.0f;
					label_text.transform.localPosition	= _local_pos;
				}
			}
			else
			{
				label_text.gameObject.SetActive(false);
			}
		}
		
		// レベル
		if (null != label_level)
		{
			SetLevel(_level);
			
			Vector3		_level_pos			= label_level.transform.localPosition;
			// The level always sits in the no-button column.
			_level_pos.x					    = LEVEL_POS_NB;
			label_level.transform.localPosition		= _level_pos;
		}
		
		// 戦術スキルアイコン
		if (null != sp_icon)
		{
			int		_max_icon_id		= LoadTacticalSkill.Instance.tactical.table.Length;
			
			// Ids from 0 to one less than the tactical skill table length are shown, with 0 as the
			// empty icon; others hide the icon.
			if (0 <= _icon_id && _max_icon_id > _icon_id)
			{
				if (_icon_id == 0)
				{
					sp_icon.spriteName		= "s-skill_icon_none";
				}
				else
				{
					sp_icon.spriteName		= "s_skill_icon_" + _icon_id.ToString("d2");
				}
				sp_icon.MakePixelPerfect();
				
				// In match state the icon is moved and made square at twice the bottom base's
				// height; otherwise its scale is not restored after MakePixelPerfect.
				if (_is_match == true)
				{
					// 一致状態であれば、アイコンを補正して、それに合わせてサイズを調整
					Vector3		_local_pos			= sp_icon.transform.localPosition;
					_local_pos.x					= 20.0f;
					_local_pos.y					= 2.0f;
					sp_icon.transform.localPosition	= _local_pos;
					
					Vector3		_local_scale_new	= sp_icon.transform.localScale;
					_local_scale_new.x				= _local_scale_new.y = bottom_base.localScale.y * 2.0f;
					sp_icon.transform.localScale	= _local_scale_new;
				}
			}
			else
			{
				sp_icon.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A level above 0 shows as "Lv." plus the number, squeezed to a 60-unit width; 0 or below
	/// clears the text.
	/// </summary>
	public void SetLevel(int _level)
	{
		if (null != label_level)
		{
			if (0 < _level)
			{
				label_level.text			= "Lv." + _level.ToString("D");
				Vector3		_local_scale		= label_level.transform.localScale;
				
				if (LEVEL_AREA_WIDTH < _local_scale.x * label_level.relativeSize.x)
				{
					float		_scale_pow_val		= LEVEL_AREA_WIDTH / (_local_scale.x * label_level.relativeSize.x);
					_local_scale.x					*= _scale_pow_val;
					label_level.transform.localScale	= _local_scale;
				}
			}
			else
			{
				label_level.text			= string.Empty;
			}
		}
	}
}
