/*
 * Rebuilds a list of skill panels under go_banner_root, one panel per id, in one of two modes.
 * Whether a type list is passed decides the mode. In coach skill mode, name, effect and icon are
 * read once from the first id. In team color mode they are read per id, together with a level, an
 * inheritance kind when the type is 3, and an optional mask. SetTitle shows at most one of two
 * title objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class hco_settings_banner_controller : MonoBehaviour
{
    /// <summary>
    /// NOT_USE, or any value other than A and B, hides both title objects.
    /// </summary>
    public enum TITLE
    {
        NOT_USE = -1,
        A,
        B,
    }

    public GameObject go_banner_root;
    public UIGrid     grid;
    public GameObject go_title_A;
    public GameObject go_title_B;

    public void SetTitle(TITLE _title)
    {
        if (_title == TITLE.A)
        {
            go_title_A.SetActive(true);
            go_title_B.SetActive(false);
        }
        else if (_title == TITLE.B)
        {
            go_title_A.SetActive(false);
            go_title_B.SetActive(true);
        }
        else
        {
            go_title_A.SetActive(false);
            go_title_B.SetActive(false);
        }
    }

    /// <summary>
    /// In coach mode _ids must have at least one entry because _ids[0] is read. In team mode _types
    /// must be at least as long as _ids. _levels may be null or shorter, and any missing level
    /// becomes -2.
    /// </summary>
    public void SetBanners(List<int> _ids, List<int> _levels, List<int> _types, bool _use_detail_button, Action<UI_PDP_SkillPanelController.KIND, int> _detail_button_cb = null, bool _check_tc = true)
    {
        UI_PDP_SkillPanelController.KIND skill_kind = UI_PDP_SkillPanelController.KIND.COACH_SKILL;
        string name = string.Empty;
        string effect = string.Empty;
        // lv stays -2 for every coach skill panel. kind is passed as 7 to every panel in both
        // modes.
        int    lv = -2;
        int    kind = 7;
        int    icon_id = -1;
        bool   travel   = false;  //先行スキルであるか
        bool   is_masked = false;

        // 初期化
        if (_types == null)
        {
            // Coach mode reads only _ids[0], so every panel shows the same name, effect and icon.
            // For example, ids {5, 9} give two panels that both show skill 5, while their click
            // callbacks receive 5 and 9.
            name = UI_headcoach_skill_datas.get_skill_data(_ids[0], UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string;
            effect = UI_headcoach_skill_datas.get_skill_data(_ids[0], UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
            icon_id = (int)UI_headcoach_skill_datas.get_skill_data(_ids[0], UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID);
        }
        else
        {
            skill_kind = UI_PDP_SkillPanelController.KIND.TEAM_SKILL;
        }

        // 表示物を削除
        UI_PDP_Utils.DeleteChildren(go_banner_root, true);

        // 表示物を生成
        for (int i = 0; i < _ids.Count; i++)
        {
            // kind_temp is reset on every pass so that an inheritance kind set for one id does not
            // carry over to the next.
            UI_PDP_SkillPanelController.KIND kind_temp = skill_kind;

            if (skill_kind == UI_PDP_SkillPanelController.KIND.TEAM_SKILL)
            {
                name = UI_teamcolor_skill_datas.get_skill_data(_ids[i], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
                effect = UI_teamcolor_skill_datas.get_skill_data(_ids[i], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
                icon_id = (int)UI_teamcolor_skill_datas.get_skill_data(_ids[i], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);

                // For example, with three ids and _levels {4, 2}, the third panel gets -2.
                lv = _levels == null || !(i < _levels.Count) ? -2 : _levels[i];

                // The assignment sets travel on every team pass, so the flag reflects only the
                // current id's type.
                if (travel = (_types[i] == 3)) // 先行スキルか
                {
                    kind_temp = UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE;
                }
                // カラー成立していなければ非活性に
                if (_check_tc)
                {
                    // The condition is checked by position i in the list, not by the color id.
                    // When _check_tc is false, is_masked keeps its initial false.
                    is_masked = !SkillManager.IsTeamColorCondition(i, -1/* eslot_id なし */);
                }
            }
            GameObject go = NGUITools.AddChild(go_banner_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject);
            UI_PDP_SkillPanelController skillP = go.transform.GetComponentInChildren<UI_PDP_SkillPanelController>();
            skillP.Init(kind_temp, name, effect, lv, kind, icon_id, false, travel, null, _use_detail_button, null);
            skillP.SetMask(is_masked);
            // Each panel's callback receives its own id. _detail_button_cb may be null.
            skillP.SetClickedCallBack(_detail_button_cb, _ids[i]);
        }

        if (null != grid)
        {
            // Flags the grid to lay the new children out again.
            grid.repositionNow = true;
        }
    }
}
