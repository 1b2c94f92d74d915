/*
 * Drives one skill panel on the tactical skill result screen. Init creates a
 * ManagerSkillPanelController child and loads the skill's level and exp from before the match.
 * ActionGauge then animates the exp gauge toward the values after the match, but never past the
 * end of the current level. ShowLevelupEffect raises the level by one and plays a white flash with
 * the level text. Finalize stops everything and jumps straight to the final values. A caller is
 * expected to call Init once, then alternate gauge and level-up calls until IsFinished returns
 * true. exp always holds progress within the current level, not the cumulative total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillPanelDirector : MonoBehaviour {
    public GameObject skill_panel_parent;
    public GameObject effectCameraPrefab;
    public GameObject whiteFade;
    public GameObject level_contents;
    public UISprite spr_level_text;
    public UISprite spr_lv;
    public DisplayLevel display_level;
    int skill_id;
    ManagerSkillPanelController skill_ctrl;
    int level,exp;
    bool is_levelup_animating;
    GameObject effectCamera;
    /// <summary>
    /// A caller waits this same duration while every panel animates its gauge, so the two must stay
    /// in step.
    /// </summary>
    public const float GAUGE_ANIMATION_TIME = 1.0f;
    
    public bool IsLevelupAnimating {
        get {
            return is_levelup_animating;
        }
    }

    /// <summary>
    /// Must run before any other method, because it sets skill_id and skill_ctrl, which the other
    /// methods rely on.
    /// </summary>
    public void Init(int slot_number, int skill_id, bool is_ex_slot = false) {
        this.skill_id = skill_id;

        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        LdbTacticalSkill.UnLockedSkill skillinfo = ts.GetUnLockedSkillInfo(skill_id);
        TacticalSkillData.Data data = ts.GetSkillInfo( skillinfo.skill_id );

        level = skillinfo.before_level;
        exp = skillinfo.before_exp;
        // Turns cumulative exp into exp within the current level by subtracting the requirement of
        // every lower level. For example, with a total of 250 at level 3 and requirements of 100
        // and 120 for levels 1 and 2, exp becomes 30.
        for (int i = 1; i < level; i++) {
            exp -= ts.GetExp(skill_id, i);
        }

        GameObject obj = NGUITools.AddChild( skill_panel_parent, Resources.Load( "Prefabs/UI_Parts/ManagerProfile/SkillPanel" ) as GameObject );
        skill_ctrl = obj.GetComponent<ManagerSkillPanelController>();

        int level_max_exp = ts.GetExp(skill_id, level);
        // A requirement of zero or less (for example at max level) shows a full gauge instead of
        // dividing by it.
        float exp_gauge_val = level_max_exp > 0 ? (float)exp / level_max_exp : 1f;
        skill_ctrl.Init(slot_number, data.Name, data.Description, level, data.IconId, exp_gauge_val, false, false, false, false, false, null, is_ex_slot);
    }
    
    #region デモ用アクション
    //-------------------------------
    //デモ用アクション
    public void ActionGauge() {
        // Does nothing once level and exp have already reached the skill's final values.
        if (IsFinished()) {
            return;
        }
        StartCoroutine("_actionGauge");
    }

    IEnumerator _actionGauge() {
        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        LdbTacticalSkill.UnLockedSkill skillinfo = ts.GetUnLockedSkillInfo(skill_id);

        int after_exp = 0;
        int exp_max = ts.GetExp(skill_id, level);
        // If the target level is still higher, the gauge fills only to the end of this level. The
        // level-up and any further filling happen in later calls.
        if (level < skillinfo.level) {
            after_exp = exp_max;
        } else {
            after_exp = skillinfo.exp;
            for (int i = 1; i < skillinfo.level; i++) {
                after_exp -= ts.GetExp(skill_id, i);
            }
        }
        int add_exp = after_exp - exp;

        for (float delta = 0f; delta < GAUGE_ANIMATION_TIME; delta += Time.deltaTime) {
            // Interpolates linearly from the old to the new in-level exp. With exp 30, after_exp
            // 120 and exp_max 120, halfway through the gauge is (30 + 90 × 0.5) / 120 = 0.625.
            float gauge_val = (exp + add_exp * (delta / GAUGE_ANIMATION_TIME)) / exp_max;
            skill_ctrl.SetExpGaugeValue(gauge_val);

            yield return null;
        }

        // Storing the new exp lets IsFinished and the next ActionGauge start from where this
        // animation ended.
        exp = after_exp;
        skill_ctrl.SetExpGaugeValue((float)exp / exp_max);
    }
    //-------------------------------
    #endregion
	
    public void ShowLevelupEffect(bool is_levelup_only_one) {
        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // Raises the level by exactly one per call. Exp goes back to 0 only when the new level
        // still has a positive requirement.
        level += 1;    //LvUPする
        if (ts.GetExp(skill_id, level) > 0) {
            exp = 0;
        }
        StartCoroutine("_showLevelupEffect", is_levelup_only_one);
    }

    /// <summary>
    /// Runs a one-second flash, then a one-second rise and fade-in of the level text, then resets
    /// the gauge. Unless only one skill levels up, it then waits 0.5 s and spends one second moving
    /// the text out.
    /// </summary>
    IEnumerator _showLevelupEffect(bool is_levelup_only_one) {
        is_levelup_animating = true;
        level_contents.SetActive(false);
        // Resets y to 0 so that the later MoveFrom from -85 ends back at 0.
        level_contents.transform.localPosition = new Vector3( level_contents.transform.localPosition.x, 0, level_contents.transform.localPosition.z );
        spr_level_text.alpha = 1;
        SetLevel(level);
        UI_PDP_Utils.ChangeLayersRecursively(level_contents.transform, "UI_TOP");

        SoundManager.Instance.PlaySE(SoundManager.SeId.UserLevelUp);

        effectCamera = Instantiate( effectCameraPrefab ) as GameObject;
        Camera cam = effectCamera.GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.Nothing;
        // With no clear flags and depth 3, the effect camera draws on top of the frame that is
        // already rendered instead of replacing it.
        cam.depth = 3;
        Transform eff_No10 = effectCamera.transform.Find("eff_No10");
        if (eff_No10 != null) {
            eff_No10.gameObject.SetActive(true);
            eff_No10.localPosition = new Vector3(eff_No10.localPosition.x, 0.26f * whiteFade.transform.position.y, eff_No10.localPosition.z);
        }
        whiteFade.SetActive(true);
        iTween.ValueTo( whiteFade,iTween.Hash( "time", 1.0f, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlpha", "onupdatetarget", whiteFade, "easetype", iTween.EaseType.linear )  );
        yield return StartCoroutine("_wait", 1.0f );
        
        level_contents.SetActive(true);
        iTween.MoveFrom(level_contents, iTween.Hash("time", 1.0f, "y", -85.0f, "islocal", true));
        iTween.ValueTo( level_contents,iTween.Hash( "time", 1.0f, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlphaInChildren", "onupdatetarget", level_contents, "easetype", iTween.EaseType.linear )  );
        yield return StartCoroutine("_wait", 1.0f);

        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // At max level the gauge stays full; otherwise the new level starts empty.
        if (level >= ts.max_level) {
            skill_ctrl.SetExpGaugeValue(1.0f);
        } else {
            skill_ctrl.SetExpGaugeValue(0.0f);
        }
        skill_ctrl.SetLevel(level);
        whiteFade.SetActive(false);

        if (effectCamera != null) {
            Destroy(effectCamera);
            effectCamera = null;
        }

        // When a single skill levels up, the text stays centred and visible. Otherwise it rises to
        // y 50, fades out and returns to the UI layer.
        if (!is_levelup_only_one) {
            yield return StartCoroutine("_wait", 0.5f);

            iTween.MoveTo(level_contents, iTween.Hash("time", 1.0f, "y", 50.0f, "islocal", true));
            iTween.ValueTo(spr_level_text.gameObject,iTween.Hash( "time", 1.0f, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", spr_level_text.gameObject, "easetype", iTween.EaseType.linear )  );
            yield return StartCoroutine("_wait", 1.0f);

            UI_PDP_Utils.ChangeLayersRecursively(level_contents.transform, "UI");
        }
        // Callers poll IsLevelupAnimating, so this is cleared only after the whole sequence,
        // including the optional exit.
        is_levelup_animating = false;
    }

    //無駄に大きなApplicationを動かさないとWaitForSecondsが動かないケースがあったので
    IEnumerator _wait(float time)
    {
        // Counts elapsed frame time instead of using WaitForSeconds.
        for (float delta = 0f; delta < time; delta += Time.deltaTime)
        {
            yield return null;
        }
    }

    #region 確定系
    //-------------------
    //確定系
    public void Finalize(bool is_levelup_only_one) {
        // The coroutines are stopped by name, which matches how they were started with
        // StartCoroutine(string).
        StopCoroutine("_wait");
        StopCoroutine("_actionGauge");
        StopCoroutine("_showLevelupEffect");
        iTween.Stop(whiteFade);
        iTween.Stop(level_contents);
        iTween.Stop(spr_level_text.gameObject);
        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        LdbTacticalSkill.UnLockedSkill skillinfo = ts.GetUnLockedSkillInfo(skill_id);
        // The level text is shown only for skills that leveled up. Its position and alpha match
        // where _showLevelupEffect leaves it in each mode.
        if (skillinfo.before_level < skillinfo.level) {
            whiteFade.SetActive( false );
            if (effectCamera != null) {
                Destroy( effectCamera );
                effectCamera = null;
            }
            SetLevel(skillinfo.level);
            level_contents.SetActive(true);
            level_contents.GetComponent<AlphaUpdater>().SetAlphaInChildren(1f);
            UI_PDP_Utils.ChangeLayersRecursively(level_contents.transform, "UI");
            if (is_levelup_only_one) {
                level_contents.transform.localPosition = Vector3.zero;
                spr_level_text.alpha = 1;
            } else {
                level_contents.transform.localPosition = new Vector3(level_contents.transform.localPosition.x, 50, level_contents.transform.localPosition.z);
                spr_level_text.alpha = 0;
            }
        }

        // Jumps to the final level and converts the final cumulative exp to exp within that level,
        // the same way Init does.
        level = skillinfo.level;
        exp = skillinfo.exp;
        for (int i = 1; i < level; i++) {
            exp -= ts.GetExp(skill_id, i);
        }
        int max_exp = ts.GetExp( skill_id, level );
        if (max_exp > 0) {
            skill_ctrl.SetExpGaugeValue((float)exp / max_exp);
        } else {
            skill_ctrl.SetExpGaugeValue(1f);
        }
        skill_ctrl.SetLevel(level);
        SetShowExp();
    }
	
    public void SetShowExp()
    {
        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // Exp numbers are shown only while the current level has a positive requirement.
        if (ts.GetExp(skill_id, level) > 0) {
            skill_ctrl.SetCurrentExp(exp);
            skill_ctrl.SetLevelMaxNeedExp(ts.GetExp(skill_id, level));
        }
    }

    /// <summary>
    /// 経験値の変動とレベルが確定して表示が完了されているかどうか
    /// </summary>
    /// <returns>経験値の変動とレベルが確定して表示が完了されていればtrue</returns>
    public bool IsFinished() {
        LdbTacticalSkill ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // A requirement of -1 counts as finished straight away.
        if (ts.GetExp(skill_id, level) == -1) {
            return true;
        }
        LdbTacticalSkill.UnLockedSkill skillinfo = ts.GetUnLockedSkillInfo(skill_id);
        int exp = skillinfo.exp;
        for (int i = 1; i < skillinfo.level; i++) {
            exp -= ts.GetExp(skill_id, i);
        }
        // Finished once the target level is reached and the in-level exp has caught up to the
        // final in-level exp.
        return level >= skillinfo.level && exp <= this.exp;
    }
    //-------------------
    #endregion

    private void SetLevel(int _level) {
        // Centres the "Lv" sprite and the digits as one group, using localScale.x as the sprite's
        // width. For example, a width of 40 and TotalWidth of 60 put the sprite at -50 and the
        // digits at -10.
        display_level.SetLevel( _level );
        float base_width = 0;
        base_width += spr_lv.transform.localScale.x;
        base_width += display_level.TotalWidth;
        float left = -base_width / 2;
        spr_lv.transform.localPosition = new Vector3( left, spr_lv.transform.localPosition.y, spr_lv.transform.localPosition.z );
        left += spr_lv.transform.localScale.x;
        display_level.transform.localPosition = new Vector3( left, display_level.transform.localPosition.y, display_level.transform.localPosition.z );
    }
}
