/*
 * Fills in one skill banner. Awake looks up the banner's named child objects once and caches their
 * sprites and labels, and Init later writes a skill's title, name, description, icon, level and
 * formation into them. The KIND passed to Init is stored, and its integer value indexes the title
 * sprite table and both base color tables, so entries at the same index belong to the same banner
 * kind. Most cached references are checked for null before use, so a prefab lacking some child
 * simply skips that part. Init relies on Awake having already run on the object.
 */
using UnityEngine;

public class SkillPanelBanner_ShowController : MonoBehaviour
{
    private GameObject go_title;		// 表示名タイトル
    private UISprite sp_title;
    private GameObject go_name;			// スキル名
    private UILabel label_name;
    private GameObject go_text;			// 説明文
    private UILabel label_text;
    private UISprite sp_base_l;			// ベース左
    private UISprite sp_base_r;			// ベース右

    public UISprite sp_icon;			// アイコン
    
    private GameObject go_bench_eff_mark;           // ベンチスキル効果表示マーク

    private GameObject go_level_root;	// レベル
    private GameObject go_level;
    private UI_PDP_DisplayNumber_e level_value;
    private GameObject go_label_level;
    private UILabel label_level;
    
    private GameObject go_formation_name;	// フォーメーション名
    private UILabel label_formation_name;
    private GameObject go_formation;           // フォーメーションのラベル

    /// <summary>
    /// Set by Init. NONE (-1) has no entry in the tables below, so it is only the state before Init
    /// is called.
    /// </summary>
    private KIND kind = KIND.NONE;		// 何のループ演出か

    /// <summary>
    /// Six sprite names ordered like the KIND values 0 to 5, read at index (int)kind.
    /// </summary>
    private string[] title_base_sp_name = new string[] {
        "PL_profile_skill_text_keyman",
        "PL_profile_skill_text_friend",
        "PL_profile_skill_text_bench",
		"PL_profile_skill_text_kantoku",
		"PL_profile_skill_text_teamcolor",
		"PL_profile_skill_text_teamcolor"
    };

    /// <summary>
    /// Left base color per kind, fully opaque. Init also builds the level label's color tag from
    /// whichever of these was applied.
    /// </summary>
    private Color[] base_color_l = new Color[] {
        new Color (0.266666681f, 0.800000012f, 0f, 1f),
        new Color (0f, 0.333333343f, 1f, 1f),
        new Color (0.541176498f, 0f, 0.09803922f, 1f),
        new Color (1f, 1f, 1f, 1f),
        new Color (1f, 1f, 0f, 1f),
        new Color (1f, 0f, 1f, 1f)
    };
    
    /// <summary>
    /// Same RGB values as base_color_l at each index, but with alpha at about one half.
    /// </summary>
    private Color[] base_color_r = new Color[] {
        new Color (0.266666681f, 0.800000012f, 0f, 0.5019608f),
        new Color (0.0f, 0.333333343f, 1f, 0.5019608f),
        new Color (0.541176498f, 0f, 0.09803922f, 0.5019608f),
        new Color (1f, 1f, 1f, 0.5019608f),
        new Color (1f, 1f, 0f, 0.5019608f),
        new Color (1f, 0f, 1f, 0.5019608f)
    };

    /// <summary>
    /// Widest the skill name may be drawn. Init squeezes wider names horizontally to fit.
    /// </summary>
    private const float NAME_AREA_WIDH = 240f; // スキル名表示エリアのサイズ
    /// <summary>
    /// Width limit that Init applies to the description; Init reads this field rather than the
    /// constant below.
    /// </summary>
    public float text_area_width = 550f; // 説明文表示エリアのサイズ
    private const float TEXT_AREA_WIDH = 550f; // 説明文表示エリアのサイズ

    /// <summary>
    /// Values 0 to 5 are used directly as indices into the three tables above.
    /// </summary>
    public enum KIND : int
    {
        NONE = -1,
        KEYMAN = 0,
        FRIEND,
        BENCH_KEYMAN,
        COACH,
        TEAMCOLOR,
		TEAMCOLOR_INHERITANCE,
    };

    // Use this for initialization
    void Awake () {
        // メンバー覚えとく
        // 表示名タイトル
        GameObject go_temp;
        go_temp = null;
        // Each block below does the same thing: it finds a direct child by exact name, then caches
        // the object and its component. A missing child leaves those fields null, and Init then
        // skips that element.
        Transform src_t = transform.Find("Sprite_Title");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_title = go_temp;
            this.sp_title = go_title.GetComponent<UISprite>();
        }
        // スキル名
        go_temp = null;
        src_t = transform.Find("Label_Name");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_name = go_temp;
            this.label_name = go_name.GetComponent<UILabel>();
        }
        // 説明文
        go_temp = null;
        src_t = transform.Find("Label_Text");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_text = go_temp;
            this.label_text = go_text.GetComponent<UILabel>();
        }
        // ベース左
        go_temp = null;
        src_t = transform.Find("Sprite_Base_L");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.sp_base_l = go_temp.GetComponent<UISprite>();
        }
        // ベース右
        src_t = transform.Find("Sprite_Base_R");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.sp_base_r = go_temp.GetComponent<UISprite>();
        }
        
        // ベンチスキル効果時表示マークのアイコン
        go_temp = null;
        src_t = transform.Find("bench_eff_mark");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_bench_eff_mark = go_temp;
        }
		
		
		// フォーメーション名
		go_temp = null;
        src_t = transform.Find("Label_Formation");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_formation = go_temp;
        }
		
		// フォーメーション名
        go_temp = null;
        src_t = transform.Find("Label_Formation_Name");
        if(null != src_t) {
            go_temp = src_t.gameObject;
        }
        if(null != go_temp) {
            this.go_formation_name = go_temp;
            this.label_formation_name = go_formation_name.GetComponent<UILabel>();
        }

        // レベル
        go_temp = null;
		src_t = transform.Find("Level");
        if(null != src_t) {
            go_temp = src_t.gameObject;
			
            this.go_level_root = go_temp;
            {
                // ベースレベル
                go_temp = null;
                // These children are searched under the Level object, so this "Label_Text" is a
                // different object from the description label found directly under the banner.
                src_t = go_level_root.transform.Find("DisplayNumber_e");
                if(null != src_t) {
                    go_temp = src_t.gameObject;
                }
                if(null != go_temp) {
                    this.go_level = go_temp;
                    this.level_value = go_level.GetComponent<UI_PDP_DisplayNumber_e>();
                }
                // ラベルのレベル部分
                go_temp = null;
                src_t = go_level_root.transform.Find("Label_Text");
                if(null != src_t) {
                    go_temp = src_t.gameObject;
                }
                if(null != go_temp) {
                    this.go_label_level = go_temp;
                    this.label_level = go_label_level.GetComponent<UILabel>();
                }
            }
        }
    }
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	// 初期化
	public void Init(KIND _kind, string _name, string _text, int _icon_id, int _level = -1, int _level_max = -1, bool _is_inherited = false, string _formation=null) {
		// The kind must not be NONE, because its integer value indexes the six-entry tables below.
		kind = _kind;
		
		// 表示名タイトル
		if(null != sp_title) {
            sp_title.spriteName = title_base_sp_name[System.Convert.ToInt32(kind)];
            sp_title.MakePixelPerfect();
		}
		// スキル名
		if(null != label_name) {
            label_name.text = _name;
            
            // スケール処理
            Vector3 scale = label_name.transform.localScale;
            // The drawn width is the x scale times the label's relative size. For example, scale 1
            // with relative size 300 gives 300, which is over 240, so the magnification is 0.8 and
            // the new x scale is 0.8.
            float disp_width = scale.x * label_name.relativeSize.x;
            if(disp_width > NAME_AREA_WIDH) {
                float magnification = NAME_AREA_WIDH / disp_width;
                // Only x is shrunk, so the text keeps its height and becomes narrower.
                scale.x = scale.x * magnification;
                label_name.transform.localScale = scale;
            }
		}
		// 説明文
		if(null != label_text) {
            label_text.text = _text;
            
            // スケール処理
            float area_width = text_area_width;
            Vector3 scale = label_text.transform.localScale;
            float disp_width = scale.x * label_text.relativeSize.x;
            // Same squeeze as for the name, but the limit here is the public text_area_width.
            if(disp_width > area_width) {
                float magnification = area_width / disp_width;
                scale.x = scale.x * magnification;
                label_text.transform.localScale = scale;
            }
		}
		// ベース左
		if(null != sp_base_l) {
            sp_base_l.color = base_color_l[System.Convert.ToInt32(kind)];
		}
		// ベース右
		if(null != sp_base_r) {
            sp_base_r.color = base_color_r[System.Convert.ToInt32(kind)];
		}
		
		
		// アイコン
		if(null != sp_icon) {
            // An id outside the icon_sp_name range hides the icon object instead of setting a
            // sprite.
            if((0 <= _icon_id) && (_icon_id < UI_skill_datas.icon_sp_name.Length)) {
                sp_icon.spriteName = UI_skill_datas.icon_sp_name[_icon_id];
                sp_icon.MakePixelPerfect();
            }else {
                sp_icon.gameObject.SetActive(false);
            }
		}
		
		// ベンチスキル効果時表示マークの表示/非表示
		if(null != go_bench_eff_mark) {
            // The mark is shown only for BENCH_KEYMAN and hidden for every other kind.
            if(kind == KIND.BENCH_KEYMAN) {
                go_bench_eff_mark.SetActive(true);
            }else {
                go_bench_eff_mark.SetActive(false);
            }
		}
		
		// レベル
		if(0 < _level) {
            if(null != go_level_root) {
                go_level_root.SetActive(true);
                {
                    // レベルの数値設定
                    if(null != level_value) {
                        level_value.SetNum(_level);
                    }
                    
                    // This NGUI color tag stays white when there is no left base sprite to copy
                    // from.
                    string col = "[FFFFFF]";
                    if(null != sp_base_l) {
                        // Each channel is scaled from 0–1 to 0–255 and written as two hex digits.
                        // For KEYMAN, 0.2667·255 gives 68, "44"; 0.8·255 gives 204, "CC"; 0 gives
                        // "00"; so the tag is "[44CC00]".
                        string base_r = ((int)(sp_base_l.color.r * 255)).ToString("X2");
                        string base_g = ((int)(sp_base_l.color.g * 255)).ToString("X2");
                        string base_b = ((int)(sp_base_l.color.b * 255)).ToString("X2");
                        col = string.Format("[{0}{1}{2}]", base_r, base_g, base_b);
                    }
                    
                    // Lvのかき方はキャラクターセレクト等と同様
                    if(null != label_level) {
                        // A level at or above the max shows a red MAX. For example, level 10 of 10
                        // gives "[44CC00]Lv.[FF0000]MAX", while level 3 of 10 gives
                        // "[44CC00]Lv.3".
                        if(_level_max <= _level) {
                            label_level.text = col + "Lv.[FF0000]MAX";
                        }else {
                            label_level.text = col + "Lv." + _level.ToString("D");
                        }
                    }
                }
            }
        }else {
            if(null != go_level_root) {
                go_level_root.SetActive(false);
            }
        }
		
		// A non-null formation is shown wrapped as "<name>"; a null one hides both the formation
		// label and the formation name.
		if(_formation != null) {
			// フォーメーション名
			label_formation_name.text = "<" +  _formation + ">";
		}else {
			if(null != go_formation) {
                go_formation.SetActive(false);
            }
			if(null != go_formation_name) {
                go_formation_name.SetActive(false);
            }
		}
	}
}
