/*
 * Fills the two banner controllers for one head coach management id: coach skills go into
 * skill_banner_ctrl and team colors go into color_banner_ctrl. Each controller is hidden when its
 * id list is empty. When both lists have entries, the color banner is moved down by the measured
 * height of the skill banner so the two stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 個人強化設定画面
///  共通の表示部分が記されているスクリプト
/// </summary>
public class HcoSkillAndTeamColorContents : MonoBehaviour
{

    /// <summary>
    /// Holds coach skill banners, which are built with no levels and no types.
    /// </summary>
    public hco_settings_banner_controller   skill_banner_ctrl;
    public hco_settings_banner_controller   color_banner_ctrl;

    /// <summary>
    /// スキルバナーとチームカラーバナーの表示マージン
    /// </summary>
    public const int MARGIN_SKILL_AND_COLOR = 0;

    /// <summary>
    /// 表示の初期化
    /// </summary>
    public void Init(long _hco_mng_id, hco_settings_banner_controller.TITLE _title, bool _use_detail_button, System.Action<UI_PDP_SkillPanelController.KIND, int> _detail_button_cb = null, bool _check_tc = true)
    {
        // The four lists come from separate lookups on the same id. The color id, level and type
        // lists are read together by index, so their entries for one color must line up.
        List<int> hco_skill_id_list   = hco_select_TeamPanel.GetHcoSkillIds(_hco_mng_id);
        List<int> team_color_id_list  = hco_select_TeamPanel.GetHcoTeamColorIds(_hco_mng_id);
        List<int> team_color_lv_list  = hco_select_TeamPanel.GetHcoTeamColorLevels(_hco_mng_id);
        List<int> team_color_type_list = hco_select_TeamPanel.GetHcoTeamColorTypes(_hco_mng_id);

        // headcoach_skillの表示
        if (0 < hco_skill_id_list.Count)
        {
            skill_banner_ctrl.SetTitle(_title);
            // Null levels and types are what put SetBanners into coach skill mode, and the last
            // false turns off the team color check.
            skill_banner_ctrl.SetBanners(hco_skill_id_list, null, null, _use_detail_button, _detail_button_cb, false);
        }
        else
        {
            skill_banner_ctrl.gameObject.SetActive(false);
        }

        // Team_Colorの表示
        if (0 < team_color_id_list.Count)
        {
            color_banner_ctrl.SetTitle(_title);
            // Passing the type list switches SetBanners into team skill mode, and _check_tc
            // decides whether unmet colors are masked.
            color_banner_ctrl.SetBanners(team_color_id_list, team_color_lv_list, team_color_type_list, _use_detail_button, _detail_button_cb, _check_tc);

            //スキルバナーが表示されている場合はTeam_Color表示の表示位置を調整
            if ( 0 < hco_skill_id_list.Count )
            {
                // No extra gap is added: the color banner moves down by exactly the skill banner's
                // height. The offset is taken from the current position, so every call that shows
                // both lists moves the color banner down again.
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(skill_banner_ctrl.transform);
                Vector3 pos = color_banner_ctrl.transform.localPosition;
                pos.y -= b.size.y;
                color_banner_ctrl.transform.localPosition = pos;
            }
        }
        else
        {
            color_banner_ctrl.gameObject.SetActive(false);
        }
    }
}
