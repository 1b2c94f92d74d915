/*
 * Shows the reward for a completed stage or area. Start picks the stage or area record from the
 * game's current mode, stage_id and area_id. It copies that record's completion or clear bonus
 * into a BonusData according to the Type field. It then maps the bonus type and param to an item
 * sprite, a 3D player figure or a BonusIcon child. OnDestroy deletes any model built for a figure.
 */
using UnityEngine;

public class PrizeImage : Prize
{
    /// <summary>
    /// Set only by SetPlayerFigure; OnDestroy hands it to DeleteModel either way.
    /// </summary>
    private GameObject      model;
    private int             playerMasterId;
    /// <summary>
    /// Selects which bonus is shown: StageComp reads the stage's completion bonus, AreaComp the
    /// area's completion bonus and AreaClear the area's clear bonus.
    /// </summary>
    public enum Type
    {
        StageComp = 0,
        AreaComp,
        AreaClear
    }

    public Type             type;
    public UISprite         itemSprite;
    public GameObject       tactical_skill_icon_root;

    // Use this for initialization
    void Start ()
    {
        LdbUser.BonusData bonus_data = new LdbUser.BonusData();
        LdbGame    game = LDBManager.Instance.GetTable<LdbGame>();
        LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();

        // WORLD_TOUR reads WTStage and WTArea records; every other game mode reads the CUP
        // records, which have the same fields.
        if (game.game_mode == LdbGame.GameMode.WORLD_TOUR)
        {
            switch (type)
            {
                case Type.StageComp:
                    LdbMyPage.WTStage stage = mypage.GetStage(game.stage_id);
                    bonus_data.type  = stage.comp_bonus_type;
                    bonus_data.param = stage.comp_bonus_param;
                    bonus_data.name  = stage.comp_bonus_name;
                    bonus_data.num   = stage.comp_bonus_num;
                    break;

                case Type.AreaComp:
                    LdbMyPage.WTArea area = mypage.GetArea(game.area_id);
                    bonus_data.type  = area.comp_bonus_type;
                    bonus_data.param = area.comp_bonus_param;
                    bonus_data.name  = area.comp_bonus_name;
                    bonus_data.num   = area.comp_bonus_num;
                    break;

                case Type.AreaClear:
                    LdbMyPage.WTArea area_clear = mypage.GetArea(game.area_id);
                    bonus_data.type  = area_clear.clear_bonus_type;
                    bonus_data.param = area_clear.clear_bonus_param;
                    bonus_data.name  = area_clear.clear_bonus_name;
                    bonus_data.num   = area_clear.clear_bonus_num;
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case Type.StageComp:
                    LdbMyPage.CUPStage cup_stage = mypage.GetCupStage(game.stage_id);
                    bonus_data.type  = cup_stage.comp_bonus_type;
                    bonus_data.param = cup_stage.comp_bonus_param;
                    bonus_data.name  = cup_stage.comp_bonus_name;
                    bonus_data.num   = cup_stage.comp_bonus_num;
                    break;

                case Type.AreaComp:
                    LdbMyPage.CUPArea cup_area = mypage.GetCupArea(game.area_id);
                    bonus_data.type  = cup_area.comp_bonus_type;
                    bonus_data.param = cup_area.comp_bonus_param;
                    bonus_data.name  = cup_area.comp_bonus_name;
                    bonus_data.num   = cup_area.comp_bonus_num;
                    break;

                case Type.AreaClear:
                    LdbMyPage.CUPArea cup_area_clear = mypage.GetCupArea(game.area_id);
                    bonus_data.type  = cup_area_clear.clear_bonus_type;
                    bonus_data.param = cup_area_clear.clear_bonus_param;
                    bonus_data.name  = cup_area_clear.clear_bonus_name;
                    bonus_data.num   = cup_area_clear.clear_bonus_num;
                    break;
            }
        }
        // A bonus type not listed here, such as 7, keeps the sprite name set on the prefab, and
        // MakePixelPerfect still runs below.
        switch (bonus_data.type)
        {
            case 1:
                // Type 1 either shows the misanga image or hides the sprite and builds a player
                // figure, using param as the player master id.
                if (ModelManager.IsMisanga(bonus_data.param) == true)
                {
                    itemSprite.spriteName = "image_misanga01_XL";
                }
                else 
                { 
                    itemSprite.enabled = false;
                    SetPlayerFigure(bonus_data.param);
                }
                break;

            case 2:
                // Param picks the item image. The cases are not in numeric order, and any unlisted
                // param, such as 3, falls back to "ticket_gacha".
                switch (bonus_data.param)
                {
                    case 1:
                        itemSprite.spriteName = "image_goldenball_XL";
                        break;

                    case 2:
                        itemSprite.spriteName = "image_bottle_XL";
                        break;

                    case 18:
                        itemSprite.spriteName = "image_raremedal03_XL";
                        break;

                    case 8:
                        itemSprite.spriteName = "image_bottle_bp_XL";
                        break;

                    case 9:
                        itemSprite.spriteName = "image_bottle_cp_XL";
                        break;

                    case 10:
                        itemSprite.spriteName = "image_medal03_XL";
                        break;

                    case 23:
                        itemSprite.spriteName = "image_boxgold_XL";
                        break;

                    case 24:
                        itemSprite.spriteName = "image_boxsilver_XL";
                        break;

                    case 25:
                        itemSprite.spriteName = "image_key_XL";
                        break;

                    case 26:
                        itemSprite.spriteName = "image_badge03_XL";
                        break;

                    case 27:
                        itemSprite.spriteName = "image_badge02_XL";
                        break;

                    case 28:
                        itemSprite.spriteName = "image_badge01_XL";
                        break;

                    default:
                        itemSprite.spriteName = "ticket_gacha";
                        break;
                }
                break;

            case 3:
                // Param is clamped into 1..3: 0 gives "image_coin_01_XL", 2 gives
                // "image_coin_02_XL" and 7 gives "image_coin_03_XL".
                itemSprite.spriteName = "image_coin_0" + Mathf.Clamp(bonus_data.param, 1, 3) + "_XL";
                break;

            case 4:
                itemSprite.spriteName = "image_friendpoint_XL";
                break;

            // Types 5 and 6 share one branch. It shows a fixed text sprite moved up to y 26, plus
            // a BonusIcon built from the same BonusData under tactical_skill_icon_root with no tap
            // callback.
            case 5:
            case 6:
                itemSprite.spriteName = "game_text_cont09";
                itemSprite.transform.localPosition = new Vector3(0.0f, 26.0f, 0.0f);
                GameObject obj = NGUITools.AddChild(tactical_skill_icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
                BonusIcon bonus = obj.GetComponent<BonusIcon>();
                bonus.Init(bonus_data, PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);
                // The new icon is moved to the UI_UPPER layer.
                NGUITools.SetLayer(obj, LayerMask.NameToLayer("UI_UPPER"));
                break;

            case 8:
                itemSprite.spriteName = "image_ex_uniform_XL";
                break;

            case 9:
                itemSprite.spriteName = "image_ex_emblem_XL";
                break;

            case 10:
                itemSprite.spriteName = "image_gacha_waribiki_ticket_XL";
                break;
        }
        // Sizes the sprite to its source image after whichever name was chosen.
        itemSprite.MakePixelPerfect();
    }

    void SetGB()
    {
        UISprite gb = transform.Find("GB").GetComponent<UISprite>();
        gb.enabled = true;
    }

    void SetPlayerFigure(int playerId)
    {
        // Stored so the figure, its textures and its head all use the same id.
        playerMasterId     = playerId;
        model              = ModelManager.Instance.CreatePlayerFigure(gameObject, Vector3.zero, new Vector3(400.0f, 400.0f, 1.0f), playerMasterId);
        var master         = PlayerMasterManager.Instance.Get(playerMasterId);
        var texture_assets = GetComponent<PlayerModelTextureManager>();
        // Textures come from this object's PlayerModelTextureManager with home uniform colors; the
        // first flag is true when the master's position is 0.
        Texture2D[] skins  = texture_assets.GetTextures(master.position == 0, master.skincolor_id, master.org_team_uniform_color, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerMasterId);
        ModelManager.Instance.ChangeTextures(model, skins);
        // Pedestal rarity falls back to 1 for zero or negative values, so rarity 0 gives 1 and
        // rarity 4 stays 4, then the result is cast to byte.
        ModelManager.Instance.ChangePedestalTexture(model, (byte)((0 < master.rarity) ? master.rarity : 1));
        ModelManager.Instance.SetPlayerFigureMotion(model, playerMasterId, false);
        // The head is attached to the model first, and only then is the head manager's Release
        // called.
        PlayerModelHeadManager.Instance.AttachHeadToModelManager(model, playerMasterId);
        PlayerModelHeadManager.Instance.Release();
        Awake();
    }

    /// <summary>
    /// Deletes the figure created in SetPlayerFigure when this prize goes away.
    /// </summary>
    void OnDestroy()
    {
        ModelManager.Instance.DeleteModel(model);
    }
}
