/*
 * Sets up a panel's action buttons for one of the MODE layouts. Init runs two switches. The first
 * activates the root of the chosen layout and deactivates the other three. The second rewrites
 * that layout's click handler names, label sprites, base colours and, for some modes, hover and
 * pressed colours. ONE_BUTTON and YES_NO_BUTTON only toggle roots. Anything a mode does not set
 * keeps its value from the Inspector or an earlier Init call, so the order of calls decides what a
 * reused panel shows. RESULT only lists outcomes for callers, since nothing in this class reads
 * it.
 */
using UnityEngine;

public class UI_PDP_ButtonsController : MonoBehaviour {
    
    public GameObject go_one_btn_root; //１ボタン用のオブジェクトをまとめたルート
    
    public GameObject go_two_btn_root; //２ボタン用のオブジェクトをまとめたルート
    /// <summary>
    /// The button message's functionName is the method NGUI sends to the button's target on a
    /// click, and only the two-button modes rewrite it.
    /// </summary>
    public UIButtonMessage uibm_two_btn;
    public UISprite uisp_two_btn;
    public UISprite uisp_two_btn_base;

    /// <summary>
    /// Only YES_NO_BUTTON activates this root, and Init edits no button under it.
    /// </summary>
    public GameObject go_yes_no_btn_root; //YES/NO用のオブジェクトをまとめたルート

    public GameObject go_three_btn_root; //３ボタン用のオブジェクトをまとめたルート
    /// <summary>
    /// Set by every three-button mode; a caller of the panel must offer a method with each name
    /// assigned here.
    /// </summary>
    public UIButtonMessage uibm_three_btn;
    public UISprite uisp_three_btn;
    /// <summary>
    /// Only TWO_BUTTON_TOUROKU changes its hover and pressed colours, and other two-button modes
    /// leave whatever was last set.
    /// </summary>
    public UIButton uibtn_two_btn; //２ボタンのボタン
    /// <summary>
    /// Every three-button mode except THREE_BUTTON and THREE_BUTTON_BENCH_OUT configures the left
    /// button; those two leave it untouched.
    /// </summary>
    public UIButtonMessage uibm_three_btn_left; // 左にあるボタン
    public UISprite uisp_three_btn_left; //左にあるボタンのテクスチャ
    public UISprite uisp_three_btn_base; //右端のボタンのベース
    public UISprite uisp_three_btn_left_base; //左端のボタンのベース
    public UIButton uibtn_three_btn; //右端にあるボタン
    public UIButton uibtn_three_btn_left; //左端にあるボタン

    /// <summary>
    /// Indexed in step with buttn_hover_colors and buttn_pressed_colors. Init picks index 1 for the
    /// touroku label and for the right button of THREE_BUTTON and THREE_BUTTON_BENCH_OUT, and index
    /// 0 for the rest.
    /// </summary>
    private Color[] base_colors = new Color[]
    {
        new Color(  0.0f,          1.0f,        1.0f,          1.0f    ), //扇０
        new Color(  1.0f,          0.5882353f,  0.0f,          1.0f    ), //扇１
        new Color(  1.0f,          0.0f,        0.0f,          1.0f    ), //扇２
    };
    
    /// <summary>
    /// Holds the same values as base_colors, so hovering keeps the base tint.
    /// </summary>
    private Color[] buttn_hover_colors = new Color[]
    {
        new Color(  0.0f,          1.0f,        1.0f,          1.0f    ), //扇０
        new Color(  1.0f,          0.5882353f,  0.0f,          1.0f    ), //扇１
        new Color(  1.0f,          0.0f,        0.0f,          1.0f    ), //扇２
    };

    /// <summary>
    /// Each channel is about half the hover value, e.g. 0.5882353 (150/255) becomes 0.29411766
    /// (75/255), so a pressed button looks darker than its base.
    /// </summary>
    private Color[] buttn_pressed_colors = new Color[]
    {
        new Color(  0.0f,          0.5019608f,        0.5019608f,          1.0f    ), //扇０
        new Color(  0.5019608f,          0.29411766f,        0.0f,          1.0f    ), //扇１
        new Color(  0.5019608f,          0.0f,        0.0f,          1.0f    ), //扇２
    };
    
    /// <summary>
    /// Each value picks a root in the first switch of Init and, except ONE_BUTTON and
    /// YES_NO_BUTTON, a button setup in the second.
    /// </summary>
    public enum MODE{
        ONE_BUTTON,
        TWO_BUTTON_GROWTH,
        TWO_BUTTON_BASE_SET,
        TWO_BUTTON_BASE_CHANGE,
        THREE_BUTTON,
        YES_NO_BUTTON,
        THREE_BUTTON_BENCH_OUT,
        TWO_BUTTON_KAKUSEI,
        TWO_BUTTON_TOUROKU,
        THREE_BUTTON_IKUSEI_SYUUTOKU,
        THREE_BUTTON_BASESET_KAKUSEI,
        THREE_BUTTON_IKUSEI_KAKUSEI,
        THREE_BUTTON_TOUROKU_ReABROAD,
        THREE_BUTTON_IKUSEI_TOUROKU,
        THREE_BUTTON_BASECHANGE_KAKUSEI,
        THREE_BUTTON_IKUSEI_HCOSENTAKU,
        TWO_BUTTON_REGISTCANCEL, //2ボタン 登録 or 戻る
    }
    
    /// <summary>
    /// NONE and BACK share CLOSE's value 0 and CHANGE_BASE shares BASE_CHANGE's, so they compare
    /// equal and cannot be separate labels in one switch; the other members count up from 0 in
    /// declaration order.
    /// </summary>
    public enum RESULT{
        CLOSE=0,
        REPLACE,
        YES,
        NO,
        GROWTH,
        BASE_SET,
        BASE_CHANGE,
        BENCH_OUT,
        SYUUTOKU,
        KAKUSEI,
        RE_ABROAD,
        TOUROKU,
        HCO_SENTAKU,
        REGIST_CANCEL,
        NONE = CLOSE,           // 何も選ばずに閉じた
        BACK = CLOSE,
        CHANGE_BASE = BASE_CHANGE,
    }
    
    public void Init ( MODE _mode ){
        // Roots are switched before any button is edited, and each root is checked for null so a
        // panel may lack some layouts.
        switch(_mode){
        case MODE.ONE_BUTTON:
            if (null != go_one_btn_root) { go_one_btn_root.SetActive(true); }
            if (null != go_two_btn_root) { go_two_btn_root.SetActive(false); }
            if (null != go_three_btn_root) { go_three_btn_root.SetActive(false); }
            if (null != go_yes_no_btn_root) { go_yes_no_btn_root.SetActive(false); }
            break;
        case MODE.TWO_BUTTON_GROWTH:
        case MODE.TWO_BUTTON_BASE_SET:
        case MODE.TWO_BUTTON_BASE_CHANGE:
        case MODE.TWO_BUTTON_KAKUSEI:
        case MODE.TWO_BUTTON_TOUROKU:
        case MODE.TWO_BUTTON_REGISTCANCEL:
            if (null != go_one_btn_root) { go_one_btn_root.SetActive(false); }
            if (null != go_two_btn_root) { go_two_btn_root.SetActive(true); }
            if (null != go_three_btn_root) { go_three_btn_root.SetActive(false); }
            if (null != go_yes_no_btn_root) { go_yes_no_btn_root.SetActive(false); }
            break;
        case MODE.THREE_BUTTON:
        case MODE.THREE_BUTTON_BENCH_OUT:
        case MODE.THREE_BUTTON_IKUSEI_SYUUTOKU:
        case MODE.THREE_BUTTON_BASESET_KAKUSEI:
        case MODE.THREE_BUTTON_IKUSEI_KAKUSEI:
        case MODE.THREE_BUTTON_TOUROKU_ReABROAD:
        case MODE.THREE_BUTTON_IKUSEI_TOUROKU:
        case MODE.THREE_BUTTON_BASECHANGE_KAKUSEI:
        case MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU:
            if (null != go_one_btn_root) { go_one_btn_root.SetActive(false); }
            if (null != go_two_btn_root) { go_two_btn_root.SetActive(false); }
            if (null != go_three_btn_root) { go_three_btn_root.SetActive(true); }
            if (null != go_yes_no_btn_root) { go_yes_no_btn_root.SetActive(false); }
            break;
        case MODE.YES_NO_BUTTON:
            if (null != go_one_btn_root) { go_one_btn_root.SetActive(false); }
            if (null != go_two_btn_root) { go_two_btn_root.SetActive(false); }
            if (null != go_three_btn_root) { go_three_btn_root.SetActive(false); }
            if (null != go_yes_no_btn_root) { go_yes_no_btn_root.SetActive(true); }
            break;
            
        }
        
        // Only buttons under the active root are edited here; buttons of the other roots keep
        // their settings for a later Init.
        switch(_mode){
        case MODE.TWO_BUTTON_GROWTH:
            // After the label sprite changes, MakePixelPerfect resizes the label to the new
            // sprite's native size, so a longer or shorter label keeps its proportions.
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickGrowth";}
            if (uisp_two_btn != null){ uisp_two_btn.spriteName = "PL_profile_btn_text_ikusei"; uisp_two_btn_base.color = base_colors[0]; uisp_two_btn.MakePixelPerfect(); }

            break;
        case MODE.TWO_BUTTON_BASE_SET:
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickBaseSet";}
            if (uisp_two_btn != null){ uisp_two_btn.spriteName = "PL_profile_btn_text_base-set"; uisp_two_btn_base.color = base_colors[0]; uisp_two_btn.MakePixelPerfect(); }
            break;
        case MODE.TWO_BUTTON_BASE_CHANGE:
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickBaseChange";}
            if (uisp_two_btn != null){ uisp_two_btn.spriteName = "PL_profile_btn_text_base-change"; uisp_two_btn_base.color = base_colors[0]; uisp_two_btn.MakePixelPerfect(); }
            break;
            
        // THREE_BUTTON and THREE_BUTTON_BENCH_OUT set only the right button's handler, label and
        // base, leaving its hover and pressed colours as they were.
        case MODE.THREE_BUTTON:
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickTouroku";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base){ uisp_three_btn.spriteName = "common_btn_txt_touroku"; uisp_three_btn_base.color = base_colors[1]; uisp_three_btn.MakePixelPerfect(); }
            break;
        case MODE.THREE_BUTTON_BENCH_OUT:
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickBenchOut";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base){ uisp_three_btn.spriteName = "common_btn_txt_off"; uisp_three_btn_base.color = base_colors[1]; uisp_three_btn.MakePixelPerfect(); }
            break;

        case MODE.TWO_BUTTON_KAKUSEI:
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickKakusei";}
            if (uisp_two_btn != null){ uisp_two_btn.spriteName = "popup_btn_text_kakusei"; uisp_two_btn_base.color = base_colors[0]; uisp_two_btn.MakePixelPerfect(); }
            break;
        case MODE.TWO_BUTTON_TOUROKU:
            // Uses the same label sprite as THREE_BUTTON but a different handler name,
            // OnClickTourokuB.
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickTourokuB";}
            if (uisp_two_btn != null){ 
                uisp_two_btn.spriteName = "common_btn_txt_touroku"; 
                uisp_two_btn_base.color = base_colors[1]; 
                // Unlike the other two-button modes this one also sets hover and pressed, to index
                // 1 in line with the base; a later switch to e.g. TWO_BUTTON_GROWTH resets the
                // base to index 0 but keeps these colours.
                uibtn_two_btn.hover     = buttn_hover_colors[1];
                uibtn_two_btn.pressed   = buttn_pressed_colors[1];
                uisp_two_btn.MakePixelPerfect(); 
            }
            break;

        case MODE.THREE_BUTTON_IKUSEI_SYUUTOKU:
            // From here each three-button mode configures the left and right buttons separately. A
            // block of visual changes runs only when its label, base and button references are all
            // assigned, while the handler name has its own null check.
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickGrowth";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_ikusei"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickSkillSyuutoku";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "btn_text_shutoku3"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        // Shares its right button setup with THREE_BUTTON_IKUSEI_KAKUSEI and
        // THREE_BUTTON_BASECHANGE_KAKUSEI; only the left handler and label differ between the
        // three.
        case MODE.THREE_BUTTON_BASESET_KAKUSEI:
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickBaseSet";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_base-set"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickKakusei";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "popup_btn_text_kakusei"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        case MODE.THREE_BUTTON_IKUSEI_KAKUSEI:
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickGrowth";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_ikusei"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickKakusei";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "popup_btn_text_kakusei"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;

        // Here the left button takes index 1 colours and the right index 0;
        // THREE_BUTTON_IKUSEI_TOUROKU below has the sides swapped.
        case MODE.THREE_BUTTON_TOUROKU_ReABROAD:
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickTourokuC";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "common_btn_txt_touroku"; 
                uisp_three_btn_left_base.color = base_colors[1]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[1];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[1];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickReAbroad";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "text_btn_sairyugaku"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        case MODE.THREE_BUTTON_IKUSEI_TOUROKU:
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickGrowth";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_ikusei"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            // The right button gets the same handler as TWO_BUTTON_TOUROKU, so both layouts call
            // one method.
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickTourokuB";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "common_btn_txt_touroku"; 
                uisp_three_btn_base.color = base_colors[1]; 
                uibtn_three_btn.hover     = buttn_hover_colors[1];
                uibtn_three_btn.pressed   = buttn_pressed_colors[1];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        case MODE.THREE_BUTTON_BASECHANGE_KAKUSEI: //コーチ編成
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickBaseChange";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_base-change"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickKakusei";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "popup_btn_text_kakusei"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        case MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU:
            if (uibm_three_btn_left != null){ uibm_three_btn_left.functionName = "OnClickGrowth";}
            if ( null != uisp_three_btn_left && null != uisp_three_btn_left_base && null != uibtn_three_btn_left){ 
                uisp_three_btn_left.spriteName = "PL_profile_btn_text_ikusei"; 
                uisp_three_btn_left_base.color = base_colors[0]; 
                uibtn_three_btn_left.hover     = buttn_hover_colors[0];
                uibtn_three_btn_left.pressed   = buttn_pressed_colors[0];
                uisp_three_btn_left.MakePixelPerfect(); 
            }
            if (uibm_three_btn != null){ uibm_three_btn.functionName = "OnClickHcoSelect";}
            if ( null != uisp_three_btn && null != uisp_three_btn_base && null != uibtn_three_btn){ 
                uisp_three_btn.spriteName = "btn_text_kantokusentaku"; 
                uisp_three_btn_base.color = base_colors[0]; 
                uibtn_three_btn.hover     = buttn_hover_colors[0];
                uibtn_three_btn.pressed   = buttn_pressed_colors[0];
                uisp_three_btn.MakePixelPerfect(); 
            }
            break;
        case MODE.TWO_BUTTON_REGISTCANCEL: //登録 or 戻る
            // Pairs the OnClickRegistCancel handler with the label sprite also used by
            // THREE_BUTTON_BENCH_OUT, tinted with base index 0.
            if (uibm_two_btn != null){ uibm_two_btn.functionName = "OnClickRegistCancel";}
            if (uisp_two_btn != null){ uisp_two_btn.spriteName = "common_btn_txt_off"; uisp_two_btn_base.color = base_colors[0]; uisp_two_btn.MakePixelPerfect(); }
            break;
        }
    }
    
}
