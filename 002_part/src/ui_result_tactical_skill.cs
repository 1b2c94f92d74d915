/*
 * Shows a result screen of tactical skills. Awake sets the header and the result icon and
 * registers a switch-effect callback. Start waits for tactical skill network data, showing a
 * connecting popup while it waits. It then creates one SkillPanelDirector per slot, extra slots
 * first and 85 units apart, and counts how many skills level up. Once the switch effect and the
 * popup have finished, _startAction runs the gauge animation on every panel, then the level-up
 * effects one panel at a time. It repeats until every panel IsFinished. The next button either
 * skips to the final values or, once finished, returns to the main screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_result_tactical_skill : SeqBase
{
    public UISprite iconSprite;
    public GameObject skillPanelParent;
    bool is_levelup_only_one;
    bool is_action_finish;

    void Awake()
    {
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.HideFooter();

        // The callback sets comp_in_func to null, and Start polls for that to know the effect has
        // ended.
        SwitchEffectManager.Instance.comp_in_func = new System.Action(OnSwitchEffectFinish);

        LdbGame gameTable = (LdbGame)LDBManager.Instance.GetTable<LdbGame>();
        if( gameTable.result == LdbGame.GameResult.WIN ) {
            iconSprite.spriteName = "icon_result_win";
        } else if( gameTable.result == LdbGame.GameResult.LOSE ) {
            iconSprite.spriteName = "icon_result_lose";
        } else {
            iconSprite.spriteName = "icon_result_draw";
        }
        iconSprite.MakePixelPerfect();
    }

    IEnumerator Start()
    {
        GameObject ui_popup_connecting = null; // ネットワーク接続中ポップアップ
        // 戦術スキルの経験値ボーナスが入っておらず、かつエラーリトライ
        LdbGame ldb_game = (LdbGame)LDBManager.Instance.GetTable<LdbGame>();
        if( !ldb_game.is_ready_network_tactical_skill ) {
            // ネットワーク読込中ポップアップを表示；接続完了されるまで待機
            ui_popup_connecting = SequenceManager.Instance.OpenPopupFromSeqBase( 
                        "ui_popup_connecting", new Vector3( 0, 0, -10 ), this );
            while( !ldb_game.is_ready_network_tactical_skill ) {
                yield return null;	// 次のフレームまで待機
            }
        }

        LdbTacticalSkill ldb_ts = (LdbTacticalSkill)LDBManager.Instance.GetTable<LdbTacticalSkill>();

        int levelup_skill_count = 0;
        float y = 0f;
        int total_slot_count = ldb_game.my_team_info.tactical_skills.Length;
        int ex_slots_num = ldb_game.my_team_info.ex_tactical_skills.Length;
        total_slot_count += ex_slots_num;
        for (int slot_no = 1; slot_no <= total_slot_count; slot_no++) {
            // Extra slots take the first slot numbers. With 2 extra and 3 normal slots, numbers 1
            // and 2 map to extra indexes 0 and 1, and numbers 3 to 5 map to normal indexes 0 to 2.
            // Init receives -1, 0, 1, 2, 3.
            bool is_ex_slot = (slot_no - 1) < ex_slots_num;
            LdbGame.TacticalSkillInfo tactical_skill = !is_ex_slot ?
                                ldb_game.my_team_info.tactical_skills[slot_no - ex_slots_num - 1] :
                                ldb_game.my_team_info.ex_tactical_skills[slot_no - 1];
            LdbTacticalSkill.UnLockedSkill skillinfo = ldb_ts.GetUnLockedSkillInfo(tactical_skill.skill_id);

            GameObject obj = NGUITools.AddChild( skillPanelParent, Resources.Load( "Prefabs/UI_Parts/ResultTacticalSkill/SkillPanelDirector" ) as GameObject );
            // The slot number is used as the name, and later sorting by name sets the level-up
            // order.
            obj.name = slot_no.ToString();
            obj.transform.localPosition = new Vector3( 0, y, -1 );
            obj.GetComponent<SkillPanelDirector>().Init( slot_no - ex_slots_num, skillinfo.skill_id, is_ex_slot );
            y -= 85f;

            if (skillinfo.before_level < skillinfo.level) {
                levelup_skill_count++;
            }
        }

        // Passed to every panel to choose between the single and multiple level-up layouts.
        is_levelup_only_one = (levelup_skill_count == 1);

        //演出途中で画面読み込みが終わったため、タイミングを調整して演出を開始する
        while (SwitchEffectManager.Instance.comp_in_func != null) {
            yield return null;
        }

        // If the connecting popup was opened, the action starts only after it finishes closing.
        if (ui_popup_connecting != null) {
            // ネットワーク読込中ポップアップを閉じる
            ui_popup_connecting.GetComponent<ui_popup_connecting>().onFinish = StartAction;
            ui_popup_connecting.GetComponent<SeqPopup>().Close();
        } else {
            StartAction();
        }
    }

    private void OnSwitchEffectFinish() {
        SwitchEffectManager.Instance.comp_in_func = null;
    }

    void StartAction()
    {
        StartCoroutine("_startAction");
    }

    IEnumerator _startAction() {
        bool start_gauge_animation = false;
        // Runs the gauge phase only if at least one panel still has exp or a level to gain.
        foreach (Transform child in skillPanelParent.transform) {
            if (!child.GetComponent<SkillPanelDirector>().IsFinished()) {
                start_gauge_animation = true;
                break;
            }
        }

        #region 経験値変動なしの場合は省略
        //経験値の変動が無かった時に、ゲージやレベル変動を行わないように修正する
        if (start_gauge_animation) {
            SoundManager.Instance.StartExpSe();

            //ゲージを動かす
            foreach (Transform child in skillPanelParent.transform) {
                child.GetComponent<SkillPanelDirector>().ActionGauge();
            }

            // Waits as long as each panel's gauge animation lasts.
            for (float delta = 0f; delta < SkillPanelDirector.GAUGE_ANIMATION_TIME; delta += Time.deltaTime) {
                yield return null;
            }
            SoundManager.Instance.StopExpSe();
        }
        #endregion

        #region レベルアップアニメーション
        List<Transform> levelup_list = new List<Transform>();
        foreach (Transform child in skillPanelParent.transform) {
            if (!child.GetComponent<SkillPanelDirector>().IsFinished()) {
                levelup_list.Add(child);
            }
        }
        if (levelup_list.Count > 0) {
            //名前順で再生して欲しいという依頼だったのでソートする
            levelup_list.Sort(
                delegate(Transform x, Transform y) {
                    return System.String.Compare(x.name, y.name);
                });

            //レベルアップ演出
            foreach (Transform child in levelup_list) {
                SkillPanelDirector child_spd = child.GetComponent<SkillPanelDirector>();
                child_spd.ShowLevelupEffect(is_levelup_only_one);
                // Each panel's effect finishes before the next one starts.
                while (child_spd.IsLevelupAnimating) {
                    yield return null;
                }
            }

            // Restarts to animate the exp left over after the level-up. A skill that gains two
            // levels goes through fill, level up, fill, level up, then a final fill. After that it
            // is finished, and the loop ends.
            StartCoroutine("_startAction");
            yield break;
        }
        //---------------------------
        #endregion
        #region 経験値変動、レベルアップともになしの場合は省略
        //経験値獲得率とレベルが確定しているので表示を確定させる
        is_action_finish = true;
        // Only reached when every panel is finished, and then the exp numbers are shown.
        foreach (Transform child in skillPanelParent.transform) {
            child.GetComponent<SkillPanelDirector>().SetShowExp();
        }
        #endregion
    }

    // ボタンが押されたら次へ
    void TouchNextButton() {
        if( SequenceManager.Instance.IsChanging() ) {
            return;
        }
        
        // The first touch during the animation skips to the final values; a second touch leaves
        // the screen.
        if( !is_action_finish ) {
            StopCoroutine("_startAction");
            foreach (Transform child in skillPanelParent.transform) {
                child.GetComponent<SkillPanelDirector>().Finalize(is_levelup_only_one);
            }
            SoundManager.Instance.StopExpSe();
            is_action_finish = true;
            return;
        }

        // メイン画面に返す
        ReturnSequenceManager.ReturnFromMatch( this, null );
    }

}
