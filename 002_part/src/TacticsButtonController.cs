/*
 * Runs four mutually exclusive tactics toggle buttons for the home side during a match. Init must
 * run first: it gives each button a skill id, then clears all flags and the native team skills.
 * That id both indexes BUTTON_IMAGE_NAME_TABLE for the button's artwork and is passed to the
 * onPressTacticsButton listener. Each press handler ignores input while the game is paused.
 * Otherwise it plays a sound, flips its own flag, clears the other three, redraws all buttons,
 * notifies the listener and resets native team skills 0 to 2. It then either starts its own team
 * skill and tactic or sets the tactic to INVALID.
 */
using UnityEngine;

public class TacticsButtonController : MonoBehaviour
{
    /// <summary>
    /// Receives the pressed button's new on/off state and that button's skill id. Because the
    /// buttons are exclusive, true means this id is now the only active button.
    /// </summary>
    public delegate void OnPressTacticsButton(bool on, int skill_id);
    /// <summary>
    /// Stays null until assigned from outside; every handler checks it before calling.
    /// </summary>
    public OnPressTacticsButton onPressTacticsButton = null;

    /// <summary>
    /// 上ボタン.
    /// </summary>
    public GameObject topButton = null;

    /// <summary>
    /// 下ボタン.
    /// </summary>
    public GameObject bottomButton = null;

    /// <summary>
    /// 左ボタン.
    /// </summary>
    public GameObject leftButton = null;

    /// <summary>
    /// 右ボタン.
    /// </summary>
    public GameObject rightButton = null;

    /// <summary>
    /// 上ボタンのスキルID.
    /// </summary>
    private int topSkillId = 0;

    /// <summary>
    /// 下ボタンのスキルID.
    /// </summary>
    private int bottomSkillId = 0;

    /// <summary>
    /// 左ボタンのスキルID.
    /// </summary>
    private int leftSkillId = 0;

    /// <summary>
    /// 右ボタンのスキルID.
    /// </summary>
    private int rightSkillId = 0;

    /// <summary>
    /// 上ボタンの入力フラグ.
    /// </summary>
    private bool topButtonFlg = false;

    /// <summary>
    /// 下ボタンの入力フラグ.
    /// </summary>
    private bool bottomButtonFlg = false;

    /// <summary>
    /// 左ボタンの入力フラグ.
    /// </summary>
    private bool leftButtonFlg = false;

    /// <summary>
    /// 右ボタンの入力フラグ.
    /// </summary>
    private bool rightButtonFlg = false;
    
    /// <summary>
    /// ボタン画像ファイル名テーブル
    /// </summary>
	readonly string[] BUTTON_IMAGE_NAME_TABLE = {
		"cont_btn_text_atk-all_",
		"cont_btn_text_df-all_",
		"cont_btn_text_chiko_",
		"cont_btn_text_sokko_",
		"cont_btn_text_shoryaku_",
		"cont_btn_text_pass_",
		"cont_btn_text_middle_",
		"cont_btn_text_R-side_",
		"cont_btn_text_L-side_",
		"cont_btn_text_side_"
	};

    /// <summary>
    /// Skill ids must be valid indices into BUTTON_IMAGE_NAME_TABLE (0 to 9), since
    /// UpdateButtonSprite looks them up; e.g. topSkillId 3 picks the fourth prefix, followed by
    /// "on" or "off".
    /// </summary>
    public void Init()
    {
        // 各ボタンが持つスキルIDを初期化
        topSkillId = 3;
        bottomSkillId = 2;
        leftSkillId = 8;
        rightSkillId = 7;

        // Reset has to come after the ids are set, because it redraws the buttons from them.
        Reset();

        // Nativeスキル効果ON状態を初期化
        NativeMatchPlugin.Plugin_ResetTeamSkillAll(0);
    }

    /// <summary>
    /// Clears the four flags and redraws the buttons. It does not call the listener, the native
    /// skill resets or SetTactics, so the native tactic and skills are left untouched.
    /// </summary>
    public void Reset()
    {
        // フラグを初期化
        topButtonFlg = false;
        bottomButtonFlg = false;
        leftButtonFlg = false;
        rightButtonFlg = false;

        // ボタン画像を初期化
        UpdateButtonSprite();
    }

    /// <summary>
    /// An early return on pause means no sound, no flag change and no native call; the press is
    /// dropped, not queued.
    /// </summary>
    private void OnPressTopButton()
    {
        if (IsPause())
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
        }

        // Toggling rather than setting lets a second press on the active button turn it off, which
        // leads to the INVALID branch below.
        topButtonFlg = !topButtonFlg;

        // 他のボタンのフラグをOFF
        bottomButtonFlg = false;
        leftButtonFlg = false;
        rightButtonFlg = false;
        UpdateButtonSprite();

        if (onPressTacticsButton != null)
        {
            // The listener gets the flag after toggling: false on a second press of the same
            // button, true when switching from another button or from none.
            onPressTacticsButton(topButtonFlg, topSkillId);
        }

        // Team skill indices 0 to 2 are reset on every press, whichever button was pressed.
        // Switching buttons therefore resets the previous button's skill before the new one is
        // executed.
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 0);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 1);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 2);

        if (topButtonFlg)
        {
            // Top executes index 0 with the ALL_OUT tactic. Bottom uses index 1 with PRESSING, and
            // left and right share index 2. The index matches the second argument of the resets
            // above.
            NativeMatchPlugin.ExecTeamSkill(0, 0, 0);
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.ALL_OUT);
        }
        else
        {
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.INVALID);
        }

    }

    /// <summary>
    /// Follows the same sequence as the top handler, for the bottom button.
    /// </summary>
    private void OnPressBottomButton()
    {
        if (IsPause())
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
        }

        bottomButtonFlg = !bottomButtonFlg;

        // 他のボタンのフラグをOFF
        topButtonFlg = false;
        leftButtonFlg = false;
        rightButtonFlg = false;
        UpdateButtonSprite();

        if (onPressTacticsButton != null)
        {
            onPressTacticsButton(bottomButtonFlg, bottomSkillId);
        }

        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 0);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 1);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 2);

        if (bottomButtonFlg)
        {
            NativeMatchPlugin.ExecTeamSkill(0, 1, 0);
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.PRESSING);
        }
        else
        {
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.INVALID);
        }
    }

    /// <summary>
    /// Left and right both execute team skill index 2. They differ only in the third argument
    /// passed to ExecTeamSkill (23 or 24) and in the tactic, LEFT or RIGHT.
    /// </summary>
    private void OnPressLeftButton()
    {
        if (IsPause())
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
        }

        leftButtonFlg = !leftButtonFlg;

        // 他のボタンのフラグをOFF
        topButtonFlg = false;
        bottomButtonFlg = false;
        rightButtonFlg = false;
        UpdateButtonSprite();

        if (onPressTacticsButton != null)
        {
            onPressTacticsButton(leftButtonFlg, leftSkillId);
        }

        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 0);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 1);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 2);

        if (leftButtonFlg)
        {
            NativeMatchPlugin.ExecTeamSkill(0, 2, 23);
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.LEFT);
        }
        else
        {
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.INVALID);
        }
    }

    /// <summary>
    /// Mirror of the left handler for the right button.
    /// </summary>
    private void OnPressRightButton()
    {
        if (IsPause())
        {
            return;
        }

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
        }

        rightButtonFlg = !rightButtonFlg;

        // 他のボタンのフラグをOFF
        topButtonFlg = false;
        bottomButtonFlg = false;
        leftButtonFlg = false;
        UpdateButtonSprite();

        if (onPressTacticsButton != null)
        {
            onPressTacticsButton(rightButtonFlg, rightSkillId);
        }

        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 0);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 1);
        NativeMatchPlugin.Plugin_ResetTeamSkill(0, 2);

        if (rightButtonFlg)
        {
            NativeMatchPlugin.ExecTeamSkill(0, 2, 24);
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.RIGHT);
        }
        else
        {
            NativePluginMatchTeam.PluginTeam_SetTactics(LANTEBEX.TEAM_SIDE.SIDE_HOME, LANTEBEX.Tactics.INVALID);
        }
    }

    /// <summary>   
    /// 各ボタン画像を更新.
    /// </summary>
    private void UpdateButtonSprite()
    {
        {
            // Each block looks for children named Background and Image and uses their UISprite
            // components; a button is skipped if either child is not found.
            Transform objBG = topButton.transform.Find("Background");
            Transform obj = topButton.transform.Find("Image");
            if (objBG != null && obj != null)
            {
                // ボタン画像を設定
                if (topButtonFlg)
                {
                    // 入力中
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_on";
                    // The image name is the prefix for this button's skill id plus "on".
                    // MakePixelPerfect then sizes the widget to the new sprite's native size.
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[topSkillId] + "on";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_off";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[topSkillId] + "off";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        {
            Transform objBG = bottomButton.transform.Find("Background");
            Transform obj = bottomButton.transform.Find("Image");
            if (objBG != null && obj != null)
            {
                // ボタン画像を設定
                if (bottomButtonFlg)
                {
                    // 入力中
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_on";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[bottomSkillId] + "on";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_off";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[bottomSkillId] + "off";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        {
            Transform objBG = leftButton.transform.Find("Background");
            Transform obj = leftButton.transform.Find("Image");
            if (objBG != null && obj != null)
            {
                // ボタン画像を設定
                if (leftButtonFlg)
                {
                    // 入力中
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_on";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[leftSkillId] + "on";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_off";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[leftSkillId] + "off";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }

        {
            Transform objBG = rightButton.transform.Find("Background");
            Transform obj = rightButton.transform.Find("Image");
            if (objBG != null && obj != null)
            {
                // ボタン画像を設定
                if (rightButtonFlg)
                {
                    // 入力中
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_on";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[rightSkillId] + "on";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
                else
                {
                    objBG.GetComponent<UISprite>().spriteName = "cont_btn_base_off";
                    obj.GetComponent<UISprite>().spriteName = BUTTON_IMAGE_NAME_TABLE[rightSkillId] + "off";
                    obj.GetComponent<UISprite>().MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Looks up MainGame among this object's parents on every call and asks its manager. The press
    /// handlers therefore rely on the buttons sitting under a MainGame.
    /// </summary>
    private bool IsPause()
    {
        MainGame mainGame = NGUITools.FindInParents<MainGame>(this.gameObject);
        return mainGame._manager.IsPause();
    }
}
