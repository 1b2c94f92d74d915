/*
 * Fills one tactical-skill panel row and forwards its button clicks to another object. Init takes
 * every display value and mode flag in one call, sets the number plate, name, description, level
 * and icon, then shows either an experience gauge or at most one action button. Labels that are
 * too wide are squeezed horizontally to fit an area that depends on which button, if any, is
 * shown. The number and ex-slot flag stored by Init are what the click handlers later send to
 * message_receiver, so Init must run before any click.
 */
using UnityEngine;

public class ManagerSkillPanelController : MonoBehaviour
{
	/// <summary>
	/// Width limits for the name label: with a button, with the lock icon, with a button plus a
	/// level, and with no button (NB).
	/// </summary>
	const float NAME_AREA_WIDTH				= 310.0f;
	const float NAME_AREA_WIDTH_LOCK		= 340.0f;
	const float NAME_AREA_WIDTH_LV			= 255.0f;
	const float NAME_AREA_WIDTH_NB			= 360.0f;
	
	const float TEXT_AREA_WIDTH				= 440.0f;
	const float TEXT_AREA_WIDTH_LOCK		= 470.0f;
	const float TEXT_AREA_WIDTH_NB			= 580.0f;
	
	const float LEVEL_AREA_WIDTH			= 60.0f;

	/// <summary>
	/// X positions for the level label in the same three layouts.
	/// </summary>
	const float LEVEL_POS					= 425.0f;
	const float LEVEL_POS_LOCK				= 455.0f;
	const float LEVEL_POS_NB				= 560.0f;
	
	/// <summary>
	/// Slot number, used for the number sprite and passed as the argument of every click message.
	/// </summary>
	int number;
	
	public	UISprite	sp_number;
	public	UISprite	sp_icon;
	public	UILabel		label_name;
	public	UILabel		label_level;
	public	UILabel		label_text;
	public	UILabel		label_get_exp;
	public	UILabel		label_need_level_up;
	public	GameObject	go_change_button;
	public	GameObject	go_add_button;
	public	GameObject	go_lock;
	public	GameObject	go_remove_button;	// 専用スロットのスキル外し用ボタン
	public GameObject   go_enable_panel;    // 有効状態用のパネル
	public GameObject   go_disable_panel;   // 無効状態用のパネル

	public UI_MP_ExpGaugeController	exp_gauge;
	public Transform	bottom_base;
	public GameObject	go_black_base;
	
	GameObject			message_receiver;	// 各ボタンイベントの送り先

	bool				is_ex_slot;			// 専用スロットのパネルか？
	
	//-------------------------------------------------------------------------------	
	// 初期化
	//-------------------------------------------------------------------------------
	public void Init(int _number, string _name, string _text,
					 int _level, int _icon_id, float _exp_gauge_val,
					 bool _is_match, bool _use_change_button = false,
					 bool _use_add_button = false, bool _use_lock_icon = false,
					 bool _use_remove_button = false, GameObject _message_receiver = null,
					 bool _is_ex_slot = false)
	{
		number					= _number;
		message_receiver		= _message_receiver;
		is_ex_slot				= _is_ex_slot;

		// ナンバーパネル
		if (null != sp_number)
		{
			// In match state the number plate is hidden; otherwise an ex slot uses its own sprite,
			// and other slots use the number in plain decimal.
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
				// A panel in remove-button mode greys out each of its parts the same way.
				sp_number.color = (_use_remove_button == true) ? Color.gray : Color.white;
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
			
			float _area_width;
			// Without any button the widest area is used; with a lock icon 340; otherwise 255 when
			// a level is shown (level > 0) and 310 when not.
			if (_use_change_button == true || _use_add_button == true  || _use_lock_icon == true)
			{
				_area_width				= (_use_lock_icon == false) ? ((0 >= _level) ? NAME_AREA_WIDTH : NAME_AREA_WIDTH_LV) : NAME_AREA_WIDTH_LOCK;
			}
			else
			{
				_area_width				= NAME_AREA_WIDTH_NB;
			}
			
			Vector3		_local_scale		= label_name.transform.localScale;
			
			// Rendered width is scale.x times relativeSize.x. Example: scale 24 and relativeSize
			// 15 give 360; over a 310 area the factor is 310/360, so scale.x becomes about 20.67
			// and the name fits exactly; narrower text keeps its scale.
			if (_area_width < _local_scale.x * label_name.relativeSize.x)
			{
				float		_scale_pow_val		= _area_width / (_local_scale.x * label_name.relativeSize.x);
				_local_scale.x					*= _scale_pow_val;
				label_name.transform.localScale	= _local_scale;
			}

			label_name.color = (_use_remove_button == true) ? Color.gray : Color.white;
		}
		
		// 説明文
		if (null != label_text)
		{
			// A negative gauge value means no experience gauge, and only then is the description
			// shown; the same sign test later picks gauge or buttons.
			if (0.0f > _exp_gauge_val)
			{
				label_text.text					= _text;

				float _area_width;
				// Unlike the name, the remove button also counts here as a button layout.
				if (_use_change_button == true || _use_add_button == true  || _use_lock_icon == true  || _use_remove_button == true)
				{
					_area_width				= (_use_lock_icon == false) ? TEXT_AREA_WIDTH : TEXT_AREA_WIDTH_LOCK;
				}
				else
				{
					_area_width				= TEXT_AREA_WIDTH_NB;
				}
				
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

				label_text.color = (_use_remove_button == true) ? Color.gray : Color.white;
			}
			else
			{
				label_text.gameObject.SetActive(false);
			}
		}
		
		// レベル
		if (null != label_level)
		{
			// SetLevel runs first so any shrink is based on the new text, then the label is moved
			// into the column for the current layout.
			SetLevel(_level);
			
			Vector3		_level_pos			= label_level.transform.localPosition;
			_level_pos.x		= (_use_change_button == true || _use_add_button == true  || _use_lock_icon == true || _use_remove_button == true) ? ((_use_lock_icon == false) ? LEVEL_POS : LEVEL_POS_LOCK) : LEVEL_POS_NB;
			label_level.transform.localPosition		= _level_pos;

			label_level.color = (_use_remove_button == true) ? Color.gray : Color.white;
		}
		
		// 戦術スキルアイコン
		if (null != sp_icon)
		{
			// Valid icon ids run from 0 to one less than the tactical skill table length; any
			// other id hides the icon.
			int		_max_icon_id		= LoadTacticalSkill.Instance.tactical.table.Length;
			
			if (0 <= _icon_id && _max_icon_id > _icon_id)
			{
				Vector3		_local_scale		= sp_icon.transform.localScale;
				
				if (_icon_id == 0)
				{
					sp_icon.spriteName		= "s-skill_icon_none";
				}
				else
				{
					// Ids above 0 are zero-padded to two digits, e.g. 7 gives "s_skill_icon_07".
					sp_icon.spriteName		= "s_skill_icon_" + _icon_id.ToString("d2");
				}
				// MakePixelPerfect resets the sprite's size to its image, so the scale read before
				// it is written back in the non-match case.
				sp_icon.MakePixelPerfect();
				
				if (_is_match == true)
				{
					// 一致状態であれば、アイコンを補正して、それに合わせてサイズを調整
					Vector3		_local_pos			= sp_icon.transform.localPosition;
					_local_pos.x					= 20.0f;
					_local_pos.y					= 2.0f;
					sp_icon.transform.localPosition	= _local_pos;
					
					Vector3		_local_scale_new	= sp_icon.transform.localScale;
					// In match state the icon becomes square, twice the bottom base's current
					// height.
					_local_scale_new.x				= _local_scale_new.y = bottom_base.localScale.y * 2.0f;
					sp_icon.transform.localScale	= _local_scale_new;
				}
				else
				{
					sp_icon.transform.localScale	= _local_scale;
				}

				sp_icon.color = (_use_remove_button == true) ? Color.gray : Color.white;
			}
			else
			{
				sp_icon.gameObject.SetActive(false);
			}
		}

		// 使用可能かどうかのパネル表示切り替え
		if (null != go_enable_panel)
		{
			go_enable_panel.SetActive(_use_remove_button == false);
		}

		if (null != go_disable_panel)
		{
			go_disable_panel.SetActive(_use_remove_button == true);
		}
		
		// Gauge mode: the gauge is shown, the bottom base is set to a height of 34, and every
		// action button and the lock are hidden.
		if (0.0f <= _exp_gauge_val)
		{
			if (null != exp_gauge)
			{
				exp_gauge.gameObject.SetActive(true);
				exp_gauge.Init(_exp_gauge_val);
			}
			
			if (null != bottom_base)
			{
				Vector3		_bottom_scale			= bottom_base.localScale;
				_bottom_scale.y						= 34.0f;
				bottom_base.localScale				= _bottom_scale;
			}
			
			if (null != go_add_button)
			{
				go_add_button.SetActive(false);
			}
			
			if (null != go_change_button)
			{
				go_change_button.SetActive(false);
			}
			
			if (null != go_lock)
			{
				go_lock.SetActive(false);
			}

			if (null != go_remove_button)
			{
				go_remove_button.SetActive(false);
			}
		}
		else
		{
			if (null != exp_gauge)
			{
				exp_gauge.gameObject.SetActive(false);
			}
			
			// Button mode: the flags are checked in the order change, add, lock, remove, so only
			// the first true one is shown and the rest are hidden.
			if (_use_change_button == true)
			{
				if (null != go_change_button)
				{
					go_change_button.SetActive(true);
				}
				
				if (null != go_add_button)
				{
					go_add_button.SetActive(false);
				}
				
				if (null != go_lock)
				{
					go_lock.SetActive(false);
				}

				if (null != go_remove_button)
				{
					go_remove_button.SetActive(false);
				}
			}
			else if (_use_add_button == true)
			{
				if (null != go_change_button)
				{
					go_change_button.SetActive(false);
				}
				
				if (null != go_add_button)
				{
					go_add_button.SetActive(true);

					LdbTacticalSkill	_ldb_tactical_skill	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
					// When the table reports no free unlocked skill, the add button stays visible
					// but is drawn in its disabled colour, including on hover.
					if (_ldb_tactical_skill.hasFreeUnlockedSkill() == false)
					{
						UIButton[]		_all_buttons	= go_add_button.GetComponents<UIButton>();
						foreach (UIButton _button in _all_buttons)
						{
							// 押せないので少し暗くする
							_button.tweenTarget.GetComponent<UIWidget>().color = _button.disabledColor;
							_button.hover = _button.disabledColor;
						}
					}
				}
				
				if (null != go_lock)
				{
					go_lock.SetActive(false);
				}
				
				if (null != go_remove_button)
				{
					go_remove_button.SetActive(false);
				}
			}
			else if (_use_lock_icon == true)
			{
				if (null != go_change_button)
				{
					go_change_button.SetActive(false);
				}
				
				if (null != go_add_button)
				{
					go_add_button.SetActive(false);
				}
				
				if (null != go_lock)
				{
					go_lock.SetActive(true);
				}

				if (null != go_remove_button)
				{
					go_remove_button.SetActive(false);
				}
			}
			// 専用スロットに装備してるスキルなら外すボタンを表示する
			else if (_use_remove_button == true)
			{
				if (null != go_change_button)
				{
					go_change_button.SetActive(false);
				}
				
				if (null != go_add_button)
				{
					go_add_button.SetActive(false);
				}
				
				if (null != go_lock)
				{
					go_lock.SetActive(false);
				}

				if (null != go_remove_button)
				{
					go_remove_button.SetActive(true);
				}
			}
			else
			{
				if (null != go_add_button)
				{
					go_add_button.SetActive(false);
				}
				
				if (null != go_change_button)
				{
					go_change_button.SetActive(false);
				}
				
				if (null != go_lock)
				{
					go_lock.SetActive(false);
				}

				if (null != go_remove_button)
				{
					go_remove_button.SetActive(false);
				}
			}
		}

		// The black base is shown exactly when the panel is in match state.
		go_black_base.SetActive(_is_match);
	}

	// 実際の経験値を取得
	public int GetCurrentExp(int _exp, int _level, int _skill_id)
	{
		LdbTacticalSkill	_ldb_tactical_skill	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		
		int 				_result				= 0;
		
		for (int i = 1; i < _level; ++i)
		{
			int						_need_exp			= _ldb_tactical_skill.GetExp(_skill_id, i);
			
			_exp -= _need_exp;
		}
		
		_result				= _exp;

		return _result;
	}

	public void SetCurrentExp(int _exp)
	{
		if (null != label_get_exp)
		{
			// The slash is part of this label, so the maximum set by SetLevelMaxNeedExp appears
			// after it.
			label_get_exp.text			= _exp.ToString() + "/";
		}
	}

	public void SetExpGaugeValue(float _val)
	{
		if (null != exp_gauge)
		{
			exp_gauge.SetValue(_val);
		}
	}
	
	/// <summary>
	/// Places the maximum to the right of the current-experience label by shifting it by that
	/// label's rendered width, so SetCurrentExp must set its text first. The shift is added to the
	/// current position, so each call moves it further.
	/// </summary>
	public void SetLevelMaxNeedExp(int _max_exp)
	{
		if (null != label_need_level_up)
		{
			label_need_level_up.text		= _max_exp.ToString();
			
			float		_local_scale		= label_get_exp.transform.localScale.x * label_get_exp.relativeSize.x;
			
			{
				Vector3		_pos				= label_need_level_up.transform.localPosition;
				_pos.x							+= _local_scale;
				label_need_level_up.transform.localPosition	= _pos;
			}
		}
	}
	
	public void SetLevel(int _level)
	{
		if (null != label_level)
		{
			if (0 < _level)
			{
				// A level of 0 or below shows no text; otherwise the text is squeezed to fit the
				// 60-unit level area, in the same way as the name.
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

	/// -------------------------------------------------
	/// --- ウィンクイベント(OnClick～～～)使用メソッド ---
	/// -------------------------------------------------
	
	void OnClickChange()
	{
		// The ex-slot flag chooses which receiver method gets the slot number; with no receiver
		// the click does nothing.
		if (null != message_receiver)
		{
			message_receiver.SendMessage((!is_ex_slot) ? "OnClickChangeSkill" : "OnClickChangeExSlotsSkill" , number);
		}
	}

	void OnClickAdd()
	{
		if (null != message_receiver)
		{
			message_receiver.SendMessage((!is_ex_slot) ? "OnClickAddSkill" : "OnClickAddExSlotsSkill" , number);
		}
	}

	void OnClickRelease()
	{
		if (null != message_receiver)
		{
			// Release always sends the ex-slot message, matching the remove button that only ex
			// slots show.
			message_receiver.SendMessage("OnClickReleaseExSlotsSkill" , number);
		}
	}
}
