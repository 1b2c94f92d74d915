/*
 * Shows a named tutorial image on this object's UISprite. ShowImage, reached through SendMessage
 * from TutorialManager.ShowImage, matches the name against fixed lists to choose one of the
 * assigned atlas objects. For the ikusei, league and first-match groups it also asks
 * TutorialAtlasManager to fill that atlas texture. It then sizes the transform to the sprite and
 * moves it to DEFAULT_IMAGE_POSITION. Names not in any list use the tutorial atlas.
 */
using UnityEngine;

public class TutorialImage : MonoBehaviour {
    /// <summary>
    /// Static and public, so changing it moves every image shown after the change.
    /// </summary>
    public static Vector3 DEFAULT_IMAGE_POSITION = new Vector3(-320, 358, -5);

    public GameObject tutorial;
    public GameObject ikusei;
    public GameObject league;
    public GameObject worldtourAndBeginner;
    public GameObject firstMatch;
    public GameObject loginBonus;
    public GameObject common;

    private UISprite sprite;

    private void Awake()
    {
        // Cached here; ShowImage assumes Awake has already run.
        sprite = GetComponent<UISprite>();
    }

    private void ShowImage(string name)
    {
        UIAtlas atlas = null;
        if (name == "tut_image_ikusei_01"
            || name == "tut_image_ikusei_01_2"
            || name == "tut_image_ikusei_02"
            || name == "tut_image_ikusei_03"
            || name == "tut_image_ikusei_04")
        {
            // SetTexture runs as a coroutine, so the texture may arrive some frames after the
            // sprite is assigned below.
            Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_ikusei");
            atlas = ikusei.GetComponent<UIAtlas>();
        }
        else if(name == "tut_image_league_01" || name == "tut_image_league_02" || name == "tut_image_league_03")
        {
            Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_league");
            atlas = league.GetComponent<UIAtlas>();
        }
        else if (name == "tut_image_club-shido" || name == "tut_image_kantoku-shunin" || name == "tut_image_renshu-jiai")
        {
            Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_FirstMatch");
            atlas = firstMatch.GetComponent<UIAtlas>();
        }
        else if (name == "image_goldenball_XL"
            || name == "text_get!!"
            || name == "image_bottle_XL"
            || name == "image_bottle_bp_XL"
            || name == "image_bottle_cp_XL"
            || name == "image_friendpoint_XL"
            || name == "image_coin_01_XL"
            || name == "image_coin_02_XL"
            || name == "image_coin_03_XL"
            || name == "image_boxgold_XL"
            || name == "image_boxsilver_XL"
            || name == "image_key_XL"
            || name == "image_badge03_XL"
            || name == "image_badge02_XL"
            || name == "image_badge01_XL"
            || name == "image_ex_uniform_XL"
            || name == "image_ex_emblem_XL"
            || name == "image_gacha_waribiki_ticket_XL")
        {
            // No SetTexture is requested for the login-bonus and common groups; their atlases are
            // used as they are.
            atlas = loginBonus.GetComponent<UIAtlas>();
        }
        else if(name == "ticket_gacha")
        {
            atlas = common.GetComponent<UIAtlas>();
        }
        else
        {
            atlas = tutorial.GetComponent<UIAtlas>();
        }
        sprite.atlas = atlas;
        sprite.spriteName = name;

        // The scale becomes the sprite's inner size, so a 600×400 sprite gives (600, 400, 1). The
        // position resets on every call, so a caller moving the returned object must do so again
        // after each ShowImage.
        float scaleX = sprite.GetAtlasSprite().inner.width;
        float scaleY = sprite.GetAtlasSprite().inner.height;
        transform.localScale = new Vector3(scaleX, scaleY, 1);
        transform.localPosition = DEFAULT_IMAGE_POSITION;
    }
}
