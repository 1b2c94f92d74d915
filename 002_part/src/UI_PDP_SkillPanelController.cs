/*
 * Fills one skill row of a player profile panel. Awake looks up the child widgets by name once,
 * and Init then sets the title sprite, name, description, colored base, level label, icon and
 * buttons from a KIND value and the given strings and numbers. The KIND value indexes five
 * parallel 13-entry tables (title sprite, level visibility, title color, left and right base
 * colors), so enum values 0 to 12 line up with those rows. A click reaches the panel through
 * OnClickDelete or OnClickDetale. Both send the stored kind as a SendMessage to the receiver given
 * to Init, and also pass it to the callback set by SetClickedCallBack.
 */
using UnityEngine;

public class UI_PDP_SkillPanelController : MonoBehaviour
{
	/// <summary>
	/// Each non-negative value is used directly as a row index into the per-kind tables below. NONE
	/// (-1) has no row, so Init must receive a kind from KEYMAN to SKILL_04, or the array lookups
	/// throw IndexOutOfRangeException.
	/// </summary>
	public enum KIND{
		NONE = -1,
		KEYMAN = 0,
		SKILL_01 = 1,
		SKILL_02 = 2,
		FRIEND = 3,
		KEYMAN_HENSEI = 4,
		SKILL_INHERITANCE = 5,
		SKILL = 6,
		SKILL_03 = 7,
        BENCH_KEYMAN = 8,
		COACH_SKILL = 9,
		TEAM_SKILL = 10,
		TEAM_INHERITANCE = 11,
        SKILL_04 = 12,
	}

    private GameObject go_title;
    private UISprite sp_title;

    private GameObject go_name;
    private UILabel label_name;

    private GameObject go_text;
    private UILabel label_text;

    private GameObject go_level_root;
    private GameObject go_level;
    private UI_PDP_DisplayNumber_e level_value;
    private GameObject go_label_level;
    private UILabel label_level;

    private GameObject go_delete_button;
    private GameObject go_detale_button;

    private UISprite sp_base_l;
    private UISprite sp_base_r;

    public UISprite sp_icon;
    private GameObject go_bench_eff_mark;

    /// <summary>
    /// Object that receives the SendMessage calls on button clicks. It is replaced on every Init,
    /// and when it is null only the callback is used.
    /// </summary>
    private GameObject message_receiver;

    /// <summary>
    /// Stays NONE until Init runs; the click handlers forward whatever value it holds at that
    /// moment.
    /// </summary>
    private KIND kind = KIND.NONE;

    /// <summary>
    /// Title sprite per KIND in enum order. Several kinds share a sprite, such as KEYMAN and
    /// KEYMAN_HENSEI, or SKILL_INHERITANCE and SKILL.
    /// </summary>
    private string[] title_base_sp_name = new string[]{
                                                        "PL_profile_skill_text_keyman",
														"PL_profile_skill_text_skill01",
														"PL_profile_skill_text_skill02",
														"PL_profile_skill_text_friend",
														"PL_profile_skill_text_keyman",
														"PL_profile_skill_text_skill",
														"PL_profile_skill_text_skill",
														"PL_profile_skill_text_skill03",
                                                        "PL_profile_skill_text_bench",
                                                        "PL_profile_skill_text_kantoku",
														"PL_profile_skill_text_teamcolor",
                                                        "PL_profile_skill_text_teamcolor",
                                                        "PL_profile_skill_text_skillex"
													  };

    /// <summary>
    /// Whether the Level group is shown, per KIND. It is true for SKILL_01, SKILL_02,
    /// SKILL_INHERITANCE, SKILL, SKILL_03, TEAM_SKILL, TEAM_INHERITANCE and SKILL_04, and false for
    /// the other five.
    /// </summary>
    private bool[] disp_level = new bool[]{
                                                        false,
														true,
														true,
														false,
														false,
														true,
														true,
														true,
														false,
                                                        false,
														true,
														true,
														true
													  };
    /// <summary>
    /// Widths that Init squeezes labels down to, horizontally, when their scaled size is larger.
    /// The narrower text width leaves room for a delete or detail button.
    /// </summary>
    private const float NAME_AREA_WIDH = 240;
    private const float TEXT_AREA_WIDH = 580;
    private const float TEXT_AREA_WIDH_WITH_DELETE_BUTTON = 460;
    private GameObject go_mask;

    /// <summary>
    /// Every entry is opaque white, so all kinds currently get the same title tint; each row keeps
    /// the order of title_base_sp_name.
    /// </summary>
    private Color[] title_text_color = new Color[]{
                                                        new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_keyman",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_skill01",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_skill02",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_friend",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_keyman",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_skill",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_skill",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_skill03",
                                                        new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_bench",
                                                        new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_kantoku",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_teamcolor",
														new Color(1.0f, 1.0f, 1.0f, 1.0f),//"PL_profile_skill_text_teamcolor",
                                                        new Color(1.0f, 1.0f, 1.0f, 1.0f)//"PL_profile_skill_text_skillex"
                                                     };

    /// <summary>
    /// Left base tint per KIND. Its RGB is also turned into the color tag in front of the level
    /// text, and the SKILL_INHERITANCE row doubles as the tint for any inherited skill.
    /// </summary>
    private Color[] base_color_l = new Color[]{
                                                        new Color(68.0f / 255.0f, 204.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_keyman",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_skill01",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_skill02",
														new Color(0.0f / 255.0f, 85.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_friend",
														new Color(68.0f / 255.0f, 204.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_keyman",
														new Color(131.0f / 255.0f, 89.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_skill",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_skill",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_skill03",
                                                        new Color(138.0f / 255.0f, 0.0f / 255.0f, 25.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_bench",
                                                        new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_kantoku",
														new Color(255.0f / 255.0f, 255.0f / 255.0f,   0.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_teamcolor",
														new Color(255.0f / 255.0f,   0.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),//"PL_profile_skill_text_teamcolor",
                                                        new Color(131.0f / 255.0f,  89.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f)//"PL_profile_skill_text_skillex"
                                                   };

	/// <summary>
	/// Same hues as base_color_l but with alpha 128/255, so the right base is drawn half
	/// transparent.
	/// </summary>
	private Color[] base_color_r = new Color[]{
                                                        new Color(68.0f / 255.0f, 204.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_keyman",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_skill01",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_skill02",
														new Color(0.0f / 255.0f, 85.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_friend",
														new Color(68.0f / 255.0f, 204.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_keyman",
														new Color(131.0f / 255.0f, 89.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_skill",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_skill",
														new Color(255.0f / 255.0f, 150.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_skill03",
                                                        new Color(138.0f / 255.0f, 0.0f / 255.0f, 25.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_bench",
                                                        new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_kantoku",
														new Color(255.0f / 255.0f, 255.0f / 255.0f,   0.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_teamcolor",
														new Color(255.0f / 255.0f,   0.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f),//"PL_profile_skill_text_teamcolor",
                                                        new Color(131.0f / 255.0f,  89.0f / 255.0f, 255.0f / 255.0f, 128.0f / 255.0f)//"PL_profile_skill_text_skillex"
                                                  };

    /// <summary>
    /// Width limit for the description when neither button is shown. It is public, so it can be
    /// changed per instance; the button case always uses the 460 constant.
    /// </summary>
    public float text_area_width = 580f;

    /// <summary>
    /// Optional click listener, called with the panel's kind and clicked_cb_param.
    /// </summary>
    System.Action<KIND, int> clicked_cb;
    int clicked_cb_param = -1;

    /// <summary>
    /// Replaces any earlier callback. _param is handed back unchanged on every click, which lets
    /// one handler tell panels apart.
    /// </summary>
    public void SetClickedCallBack(System.Action<KIND, int> _cb, int _param = -1)
    {
        clicked_cb = _cb;
        clicked_cb_param = _param;
    }

    void CallBackOnClicked()
    {
        if(clicked_cb != null)
        {
            clicked_cb(kind, clicked_cb_param);
        }
    }

    // Use this for initialization
    void Awake()
	{
		GameObject go = null;
		Transform t;

		// Each child is found by a fixed name directly under this transform. A missing child
		// leaves its field null, and Init then skips that section.
		t = transform.Find("Sprite_Title");
		if(null != t)
		{
			go_title = t.gameObject;
		}
		if(null != go_title)
		{
            sp_title = go_title.GetComponent<UISprite>();
		}

		t = transform.Find("Label_Name");
		if(null != t)
		{
			go_name = t.gameObject;
		}
		if(null != go_name)
		{
			label_name = go_name.GetComponent<UILabel>();
		}

		t = transform.Find("Label_Text");
		if(null != t)
		{
			go_text = t.gameObject;
		}
		if(null != go_text)
		{
            label_text = go_text.GetComponent<UILabel>();
		}

		t = transform.Find("Level");
		if(null != t)
		{
			go_level_root = t.gameObject;
		}
		if(null != go_level_root)
		{
			// The number display and the text label are searched under the Level group, not under
			// the panel root.
			t = go_level_root.transform.Find("DisplayNumber_e");
			if(null != t)
			{
				go_level = t.gameObject;
			}
			if(null != go_level)
			{
                level_value = go_level.GetComponent<UI_PDP_DisplayNumber_e>();
			}
	
			t = go_level_root.transform.Find("Label_Text");
			if(null != t)
			{
				go_label_level = t.gameObject;
			}
			if(null != go_label_level)
			{
				label_level = go_label_level.GetComponent<UILabel>();
			}

			// The level group starts hidden; Init shows it again only for kinds marked true in
			// disp_level.
			go_level_root.SetActive(false);
		}

		t = transform.Find("Button_Delete");
		if(null != t)
		{
			go_delete_button = t.gameObject;
		}

		t = transform.Find("Button_Detale");
		if(null != t)
		{
			go_detale_button = t.gameObject;
		}

		t = transform.Find("Sprite_Base_L");
		if(null != t)
		{
			go = t.gameObject;
		}
		if(null != go)
		{
            sp_base_l = go.GetComponent<UISprite>();
        }

		t = transform.Find("Sprite_Base_R");
		if(null != t)
		{
			go = t.gameObject;
		}
		if(null != go)
		{
            sp_base_r = go.GetComponent<UISprite>();
        }

		t = transform.Find("bench_eff_mark");
		if(null != t)
		{
			go_bench_eff_mark = t.gameObject;
		}

		t = transform.Find("Sprite_Mask");
		if(null != t)
		{
			go_mask = t.gameObject;
		}
	}

    /// <summary>
    /// Call this after Awake so that the widget fields are filled. Each section checks its widget
    /// for null first, so a prefab without some children simply skips those steps.
    /// </summary>
    public void Init(KIND _kind, string _name, string _text, int _level, int _level_max, int _icon_id, bool _use_delete_button, bool _is_inherited, GameObject _message_receiver, bool _use_detale_button = false, LabelTicker.PARAMETERS _ticker_params = null)
    {
		kind = _kind;
        message_receiver = _message_receiver;

		// タイトル
		if(null != sp_title)
		{
			// Convert.ToInt32 gives the enum's numeric value, which picks the row.
			// MakePixelPerfect then resizes the sprite to the new image.
			sp_title.spriteName = title_base_sp_name[System.Convert.ToInt32(kind)];
			sp_title.MakePixelPerfect();
			sp_title.color = title_text_color[System.Convert.ToInt32(kind)];
		}

		// 名前
		if(null != label_name)
		{
			label_name.text = _name;

			// Only the x scale is reduced. For example, with scale.x 1 and relativeSize.x 300, the
			// width 300 exceeds 240, so the rate is 0.8 and scale.x becomes 0.8. Names narrower
			// than the area are never enlarged.
			Vector3 tmp_scale = label_name.gameObject.transform.localScale;
			if(NAME_AREA_WIDH < tmp_scale.x * label_name.relativeSize.x)
			{
				float tmp_rate = NAME_AREA_WIDH / (tmp_scale.x * label_name.relativeSize.x);
				tmp_scale.x *= tmp_rate;
				label_name.gameObject.transform.localScale = tmp_scale;
			}
		}

		// テキスト
		if(null != label_text)
		{
			label_text.text = _text;

            LabelTicker ticker = label_text.gameObject.GetComponent<LabelTicker>();
            // With ticker parameters and a LabelTicker on the label, the text scrolls instead of
            // being shrunk to fit.
            if (_ticker_params != null && null != ticker)
            {
                ticker.StartScroll(_ticker_params);
            }
            else
            {
                // The limit is 580 by default (text_area_width), or 460 if either the delete or
                // the detail button is shown.
                float text_width = (!_use_delete_button && !_use_detale_button) ? text_area_width : TEXT_AREA_WIDH_WITH_DELETE_BUTTON;
                Vector3 tmp_scale = label_text.gameObject.transform.localScale;
                if (text_width < tmp_scale.x * label_text.relativeSize.x)
                {
                    float tmp_rate = text_width / (tmp_scale.x * label_text.relativeSize.x);
                    tmp_scale.x *= tmp_rate;
                    label_text.gameObject.transform.localScale = tmp_scale;
                }
            }
        }

		// White tag used as the level prefix when there is no left base sprite to take a color
		// from.
		string bracketColor = "[FFFFFF]";

		// 背景１
		if(null != sp_base_l)
		{
            // Inherited skills use the SKILL_INHERITANCE row. The exception is TEAM_INHERITANCE,
            // which keeps its own row even when inherited.
            sp_base_l.color = (_is_inherited && kind != KIND.TEAM_INHERITANCE) ? base_color_l[System.Convert.ToInt32(KIND.SKILL_INHERITANCE)] : base_color_l[System.Convert.ToInt32(kind)];

            // Each channel is scaled to 0-255, truncated to int and written as two hex digits. For
            // TEAM_SKILL (255, 255, 0) the tag becomes [FFFF00].
            string rStr = ((int)(sp_base_l.color.r * 255)).ToString("X2");
            string gStr = ((int)(sp_base_l.color.g * 255)).ToString("X2");
            string bStr = ((int)(sp_base_l.color.b * 255)).ToString("X2");
			
            bracketColor = string.Format("[{0}{1}{2}]", rStr,gStr,bStr);
        }
		// 背景２
		if(null != sp_base_r)
		{
            sp_base_r.color = (_is_inherited && kind != KIND.TEAM_INHERITANCE) ? base_color_r[System.Convert.ToInt32(KIND.SKILL_INHERITANCE)] : base_color_r[System.Convert.ToInt32(kind)] ;
        }

		// レベル
		if(null != go_level_root)
		{
			if(disp_level[System.Convert.ToInt32(kind)])
			{
				if(null != level_value)
				{
					// The number widget gets _level exactly as passed, even when it is negative.
					level_value.SetNum(_level);
				}
				if(null != label_level)
				{
					label_level.gameObject.SetActive(true);
		            // With a level of 0 or more, reaching _level_max prints Lv. in the base color
		            // followed by a red MAX; otherwise level 5 gives Lv.5. A level of -2 hides
		            // only the text label, and any other negative value shows a gray Lv.-.
		            if(0 <= _level)
					{
						if(_level_max <= _level)
						{
							label_level.text = bracketColor + "Lv.[FF0000]MAX";
						}
						else
						{
							label_level.text = bracketColor + "Lv." + _level.ToString("D");
						}
					}
					else if(-2 == _level)
					{
						label_level.gameObject.SetActive(false);
					}
					else
					{	// やり込み前(-1)
                        label_level.text = "Lv.-";
						label_level.color = Color.gray;
					}
				}

				go_level_root.SetActive(true);
			}
			else
			{
				go_level_root.SetActive(false);
			}
		}

		if(null != sp_icon)
		{
			// The icon is hidden when the id is negative or beyond the end of
			// UI_skill_datas.icon_sp_name.
			if(0 <= _icon_id && UI_skill_datas.icon_sp_name.Length > _icon_id)
			{
				sp_icon.gameObject.SetActive(true);
				sp_icon.spriteName = UI_skill_datas.icon_sp_name[_icon_id];
				sp_icon.MakePixelPerfect();
			}
			else
			{
				sp_icon.gameObject.SetActive(false);
			}
		}

		// Button visibility follows the flags on every call, so a reused panel can switch either
		// button on or off.
		if(null != go_delete_button)
		{
			go_delete_button.SetActive(_use_delete_button);
		}
		if (null != go_detale_button)
		{
			go_detale_button.SetActive(_use_detale_button);
		}
		// The bench mark is only ever switched on here; Init does not switch it off for other
		// kinds.
		if (null != go_bench_eff_mark && _kind == KIND.BENCH_KEYMAN)
		{
			go_bench_eff_mark.SetActive(true);
		}


		if(null != go_bench_eff_mark && _kind == KIND.BENCH_KEYMAN)
        {
            go_bench_eff_mark.SetActive(true);
        }
	}

    /// <summary>
    /// Forwards kind to the receiver's OnClickDeleteSkill. DontRequireReceiver means nothing is
    /// raised when no handler exists, and the callback runs afterwards either way.
    /// </summary>
    void OnClickDelete()
    {
        if (null != message_receiver)
        {
            message_receiver.SendMessage("OnClickDeleteSkill", kind, SendMessageOptions.DontRequireReceiver);
        }

        CallBackOnClicked();
    }

    /// <summary>
    /// Follows the same pattern as OnClickDelete, but sends OnClickDetale to the receiver.
    /// </summary>
    void OnClickDetale()
    {
        if (null != message_receiver)
        {
            message_receiver.SendMessage("OnClickDetale", kind, SendMessageOptions.DontRequireReceiver);
        }

        CallBackOnClicked();
    }

	/// <summary>
	/// Masking sets the brightness to 0.5 through LabelBrightController and shows the mask sprite.
	/// Unmasking sets the brightness back to 1.0 and hides the mask.
	/// </summary>
	public void SetMask(bool _set_mask)
	{
		LabelBrightController label_bright = gameObject.GetComponent<LabelBrightController>();
		if(null != label_bright)
		{
			label_bright.SetBright(!_set_mask ? 1.0f : 0.5f);
		}
		if(null != go_mask)
		{
			go_mask.SetActive(_set_mask);
		}
	}

    public void SetInsightIcon(bool set_icon)
    {
    }

    public void SetInsightVariationProbability(float probability)
    {
    }

}
