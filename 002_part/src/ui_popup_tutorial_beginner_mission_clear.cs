/*
 * Fills in a mission-clear popup and frees what it built when its button is pressed. Init takes
 * the first reward, either from a beginner mission in LdbMission or, when there is none, from
 * LdbReward's tutorial rewards. It then sets the caption and its flanking arrows, the title
 * sprites and the reward display. A scout-player reward is shown as a 3D figure plus an effect
 * that a separate camera renders into a RenderTexture. TouchButton destroys the effect and the
 * camera and releases that texture before the base class handles the press.
 */
using UnityEngine;

/// =====================================================================================================================
///
/// <summary>
///  ミッション達成確認ポップアップ
/// </summary>
public class ui_popup_tutorial_beginner_mission_clear : OneButtonPopup
{
    /// <summary>
    /// Widest the reward name may be, measured as scale times relativeSize, before Init narrows it.
    /// </summary>
    private const float MISSION_REWARD_NAME_WIDTH_MAX = 587f;

    public UILabel lbl_caption;
    public UISprite spr_arrow_L;
    public UISprite spr_arrow_R;
    public GameObject title;
    public UISprite spr_mission_name;
    public UISprite spr_congratulations;

    public GameObject reward_parent;
    public UISprite spr_item;
    public UILabel lbl_mission_reward;
    public UILabel lbl_reward_name;

    public GameObject effect_camera_prefab;
    public GameObject eff_No26;
    public UITexture effect_tex;

    private GameObject effect_camera;
    private GameObject effect;
    private RenderTexture render_tex;

    public void
    Init( int kadai_id )
    {
        Singleton<TutorialAtlasManager>.Instance.SetTexture( "atlas_Tutorial_worldtour_and_beginner" );
        Singleton<TutorialAtlasManager>.Instance.SetTexture( "atlas_Tutorial_beginner_mission_reward" );

        LdbMission ldb_mission = LDBManager.Instance.GetTable<LdbMission>();

        LdbUser.BonusData bonus_data;
        // Zeroed first; both branches below then overwrite all four fields.
        bonus_data.type  = 0;
        bonus_data.param = 0;
        bonus_data.name  = string.Empty;
        bonus_data.num   = 0;

        if ( ldb_mission.HasBeginnerMission() )
        {
            // Only the first entry of the mission's rewards is shown.
            LdbMission.Mission mission = ldb_mission.SearchMission( kadai_id );
            bonus_data.type  = mission.rewards[ 0 ].type;
            bonus_data.param = mission.rewards[ 0 ].param;
            bonus_data.name  = mission.rewards[ 0 ].name;
            bonus_data.num   = mission.rewards[ 0 ].num;
        }
        else
        {
            // tutorial_reward is indexed from zero while kadai_id starts at 1, so kadai_id 1 reads
            // element 0.
            LdbReward.TutorialReward tutorial_reward = LDBManager.Instance.GetTable<LdbReward>().tutorial_reward[ kadai_id - 1 ];
            bonus_data.type  = tutorial_reward.present_type;
            bonus_data.param = tutorial_reward.present_param;
            bonus_data.name  = tutorial_reward.present_name;
            bonus_data.num   = tutorial_reward.present_num;
        }

        lbl_caption.text = ldb_mission.HasBeginnerMission() ? "初心者ミッション" : "初心者イベント";
        // Switching the pivot moves the label's transform so the text stays put. Under Left,
        // localPosition.x is the left edge and the left arrow goes 15 units outside it. Under
        // Right, the right arrow goes 15 units past the right edge, and Center then restores the
        // original anchor.
        lbl_caption.pivot = UIWidget.Pivot.Left;
        spr_arrow_L.transform.localPosition = new Vector3( lbl_caption.transform.localPosition.x - 15, spr_arrow_L.transform.localPosition.y, spr_arrow_L.transform.localPosition.z );
        lbl_caption.pivot = UIWidget.Pivot.Right;
        spr_arrow_R.transform.localPosition = new Vector3( lbl_caption.transform.localPosition.x + 15, spr_arrow_R.transform.localPosition.y, spr_arrow_R.transform.localPosition.z );
        lbl_caption.pivot = UIWidget.Pivot.Center;

        // kadai_id 1 gets the warming-up title and any other id gets the lv10 one;
        // MakePixelPerfect resizes each sprite to its new image.
        if ( kadai_id == 1 )
        {
            spr_mission_name.spriteName = "tut_text_warming-up";
            spr_mission_name.MakePixelPerfect();

            spr_congratulations.spriteName = "tut_text_tassei-omedeto";
            spr_congratulations.MakePixelPerfect();
        }
        else
        {
            spr_mission_name.spriteName = "tut_text_lv10";
            spr_mission_name.MakePixelPerfect();

            spr_congratulations.spriteName = "tut_text_tassei-omedeto";
            spr_congratulations.MakePixelPerfect();
        }

        // 報酬
        switch ( bonus_data.type )
        {
        case 1: // スカウトプレーヤー
        {
            PlayerMasterAsset player = PlayerMasterManager.Instance.Get( bonus_data.param );
            if ( player != null )
            {
                // The item icon is hidden because the figure and effect take its place; if the
                // player is not found, nothing is drawn for this reward.
                spr_item.enabled = false;

                LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
                var model = ModelManager.Instance.CreatePlayerFigure( reward_parent, new Vector3( 0,  0, -2 ), new Vector3( 350, 350, 1 ), player.player_id );
                var textures = GetComponent<PlayerModelTextureManager>().GetTextures( (player.position == 0), player.skincolor_id, user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, player.player_id );
                ModelManager.Instance.ChangeTextures( model, textures );
                ModelManager.Instance.SetPlayerFigureMotion( model, player.player_id, false );
                ModelManager.Instance.ChangePedestalTexture( model, player.player_id );
                PlayerModelHeadManager.Instance.AttachHeadToModelManager( model, player.player_id );
                // Release comes only after the head has been attached to the model.
                PlayerModelHeadManager.Instance.Release();

                Vector3 size = effect_tex.transform.localScale;
                // Texture size follows the widget's scale, e.g. a 400×300 scale gives a 400×300
                // texture with no depth buffer.
                render_tex = new RenderTexture( (int)size.x, (int)size.y, 0, RenderTextureFormat.ARGB32 );
                render_tex.Create();
                effect_tex.mainTexture = render_tex;
                // The camera sits far from the origin so it captures the effect placed in front of
                // it rather than the rest of the scene.
                effect_camera = (GameObject)Instantiate( effect_camera_prefab, new Vector3( -1000, -1000, 0 ), Quaternion.identity );
                Camera camera = effect_camera.GetComponent<Camera>();
                camera.clearFlags = CameraClearFlags.SolidColor;    // バックグラウンドで描画とクリアーをするので、必要情報以外に影響が無いようにする
                // The transparent clear colour lets only the effect's pixels show over the popup
                // through effect_tex.
                camera.backgroundColor = Color.clear;
                camera.targetTexture = render_tex;
                camera.rect = new Rect( 0, 0, 1, 1 );
                effect_tex.enabled = true;

                effect = (GameObject)GameObject.Instantiate( eff_No26, Vector3.zero, Quaternion.identity );
                // Placed 0.8 below the camera and at z 5, ahead of a camera created with identity
                // rotation.
                effect.transform.localPosition = new Vector3( effect_camera.transform.localPosition.x, effect_camera.transform.localPosition.y - 0.8f, 5 );
            }
        }
        break;
        case 2: // アイテム
        switch ( bonus_data.param )
        {
        case 1:     // ゴールドバッティング券
            spr_item.spriteName = "sktks_new_ui_tutorial_GB";
            break;
        case 2:     // サプリドリンク
            spr_item.spriteName = "sktks_new_ui_tutorial_bottle";
            break;
        case 8:     // スピードドリンク
            spr_item.spriteName = "sktks_new_ui_tutorial_BPbottle";
            break;
        case 9:     // スーパードリンク
            spr_item.spriteName = "sktks_new_ui_tutorial_CPbottle";
            break;
        case 10:    // 伝説のメダル
            spr_item.spriteName = "sktks_new_ui_tutorial_medal";
            break;
        case 16:
            spr_item.spriteName = "sktks_new_ui_tutorial_study-abroad_ticket";
            break;
        // Any item param not listed falls back to the generic ticket sprite.
        default:
            spr_item.spriteName = "sktks_new_ui_tutorial_ticket";
            break;
        }
        spr_item.MakePixelPerfect();
        break;
        case 3: // マネー
        spr_item.spriteName = "sktks_new_ui_tutorial_coin";
        spr_item.MakePixelPerfect();
        break;
        case 4: // フレンドポイント
        spr_item.spriteName = "sktks_new_ui_tutorial_FP";
        spr_item.MakePixelPerfect();
        break;
        case 5: // スカウトスキル
        spr_item.spriteName = "sktks_new_ui_tutorial_s-skill";
        spr_item.MakePixelPerfect();
        break;
        case 6: // スカウトスキルスロット
        spr_item.spriteName = "sktks_new_ui_tutorial_s-skill_slot";
        spr_item.MakePixelPerfect();
        break;
        // Types 8 and 9, like any unlisted type, leave spr_item as it already was.
        case 8:
        break;
        case 9:
        break;
        }
        lbl_reward_name.text = "＜" + bonus_data.name + "＞";
        Vector3 reward_name_scale = lbl_reward_name.transform.localScale;
        // Only the x scale shrinks, so the name fits in 587. For example, scale.x 24 with
        // relativeSize.x 30 is 720 wide, which gives a rate of 587/720 ≈ 0.815 and a scale.x of
        // about 19.6.
        if ( MISSION_REWARD_NAME_WIDTH_MAX < reward_name_scale.x * lbl_reward_name.relativeSize.x )
        {
            float fScale_Rate = MISSION_REWARD_NAME_WIDTH_MAX / ( reward_name_scale.x * lbl_reward_name.relativeSize.x );
            reward_name_scale.x = reward_name_scale.x * fScale_Rate;
            lbl_reward_name.transform.localScale = reward_name_scale;
        }

        // The reward label is shown only when a beginner mission supplied the reward.
        lbl_mission_reward.enabled = ldb_mission.HasBeginnerMission();
    }

    protected override void
    TouchButton()
    {
        // Undoes Init's player branch: stop showing the texture, destroy the effect, detach the
        // camera from the texture before destroying it, then release the texture's memory.
        if ( effect_tex.enabled )
        {
            effect_tex.enabled = false;
            effect_tex.mainTexture = null;
        }

        if ( effect != null )
        {
            Destroy( effect );
        }

        if ( effect_camera != null )
        {
            effect_camera.GetComponent<Camera>().targetTexture = null;
            Destroy( effect_camera );
        }

        if ( render_tex != null )
        {
            render_tex.Release();
        }

        // Base handling runs last, after the effect objects are gone.
        base.TouchButton();
    }
}
