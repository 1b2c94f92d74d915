/*
 * Confirmation popup for choosing a daily gacha player. It sets the title with arrows beside it
 * and shows one player icon. Touching the icon opens a player detail popup in front of this one,
 * filled with that player's master stats at max level.
 */
using UnityEngine;

public class ui_popup_dailygacha_player_get : YesNoButtonPopup
{
    public UILabel titleLabel;
    public Transform titleArrowL;
    public Transform titleArrowR;

    public GameObject root;
    public GameObject playerIconPrefab;

    public void Init(int playerMasterId)
    {
        SetTitle("選手選択");

        GameObject playerIcon = NGUITools.AddChild(root, playerIconPrefab);
        playerIcon.GetComponent<PlayerIconBase>().Init(playerMasterId, false, false, 0f, true, false, false, false, -1, -1, true);

        // The collider gets this object and the method name TouchPlayerIcon, which is how the
        // private handler below is reached when the icon is touched.
        PLayerIconColliderSimple collider = playerIcon.AddComponent<PLayerIconColliderSimple>();
        collider.Init(playerMasterId, this.gameObject, true, "TouchPlayerIcon", true);
    }

    /// <summary>
    /// Same arrow placement as in the lineup update popup: each arrow sits 30 units outside the
    /// label position read under the left or the right pivot.
    /// </summary>
    private void SetTitle(string title)
    {
        titleLabel.text = title;

        titleLabel.pivot = UIWidget.Pivot.Left;
        Vector3 pos = titleLabel.transform.localPosition;
        float x = pos.x - 30;
        titleArrowL.localPosition = new Vector3(x, titleArrowL.localPosition.y, titleArrowL.localPosition.z);

        titleLabel.pivot = UIWidget.Pivot.Right;
        pos = titleLabel.transform.localPosition;
        x = pos.x + 30;
        titleArrowR.localPosition = new Vector3(x, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
    }

    private void TouchPlayerIcon(int playerMasterId)
    {
        // Touches are ignored while a sequence change is in progress.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // Needs a SeqPopup above this object to host the detail popup. Without one, the touch does
        // nothing.
        SeqPopup parent_seq = NGUITools.FindInParents<SeqPopup>(this.gameObject);
        if (parent_seq != null)
        {
            GameObject popup_obj;
            // The detail popup opens 5 units lower on z than this popup.
            popup_obj = SequenceManager.Instance.OpenPopupFromPopup(
                "ui_popup_player_detail", new Vector3(0, 0, this.gameObject.transform.localPosition.z - 5),
                parent_seq);

            // Shows the player at max level, using level_max, the master's p2 stats and cost up at
            // cost_up_max with no bonus. Skill ids and the coach skill are -1, and the study bonus
            // and team colours are empty.
            seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
            param.master_id = playerMasterId;
            PlayerMasterAsset master = PlayerMasterManager.Instance.Get(playerMasterId);
            param.level = master.level_max;
            param.skill_lv_1 = 1;
            param.skill_lv_2 = 1;

            param.param_current.shoot = master.p2_shoot;
            param.param_current.dribble = master.p2_dribble;
            param.param_current.pass = master.p2_pass;
            param.param_current.tackle = master.p2_tackle;
            param.param_current.passcut = master.p2_passcut;
            param.param_current.saving = master.p2_saving;
            param.param_current.highball = master.p2_highball;
            param.param_current.pksave = master.p2_pksave;
            param.param_current.feed = master.p2_feed;
            param.param_current.response = master.p2_response;
            param.param_current.speed = master.p2_speed;
            param.param_current.power = master.p2_power;
            param.param_current.stamina = master.p2_stamina;
            param.param_current.offense = master.p2_offense;
            param.param_current.defence = master.p2_defence;

            param.param_study_bonus = new LdbStudyAbroad.StudiedParam[] { };
            param.skill_id_1 = -1;
            param.skill_id_2 = -1;
            param.skill_id_3 = -1;
            param.skill_lv_3 = -1;
            param.skill_id_4 = -1;
            param.skill_lv_4 = 1;
            param.skill_coach = -1;
            param.team_color = new LdbMyPlayer.TeamColor[] { };
            param.param_current.costup = master.cost_up_max;
            param.param_bonus.costup = 0;


            // Opened in one button mode at a z 30 below this popup's position.
            popup_obj.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON
                             , this.gameObject.transform.localPosition.z - 30, (GameObject)null, string.Empty, false, -1, -1, -1, -1, true);
        }
    }
}
