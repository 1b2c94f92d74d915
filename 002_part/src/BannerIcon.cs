/*
 * Manages the "BallIcon" sprite on a stage select banner. ShowBallIcon picks a rarity sprite for
 * it, while HideIcon and ShowStockIcon hide it, and ShowStockIcon also spawns a BonusIcon child.
 * Taps on that BonusIcon go through TouchStageSelectIcon to the nearest WorldtourStageSelectBanner
 * parent.
 */
using UnityEngine;

public class BannerIcon : MonoBehaviour
{
    private const int PLAYER        = 0;
    private const int RARE1_3       = 1;

    public void HideIcon()
    {
        transform.Find("BallIcon").GetComponent<UISprite>().enabled = false;
    }

    public void ShowStockIcon(int type, int param, string name, int num)
    {
        transform.Find("BallIcon").GetComponent<UISprite>().enabled = false;
        LdbUser.BonusData bonus_data = new LdbUser.BonusData();
        bonus_data.type  = type;
        bonus_data.param = param;
        bonus_data.name  = name;
        bonus_data.num   = num;

        GameObject         obj = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        BonusIcon bonus = obj.GetComponent<BonusIcon>();
        bonus.Init(bonus_data, PlayerIconManager.E_ICON_TYPE.F_NP, TouchStageSelectIcon, null, true);
    }

    public void ShowBallIcon(int rarity)
    {
        UISprite sprite = transform.Find("BallIcon").GetComponent<UISprite>();
        // Rarity is clamped into 1..5, so 0 gives "icon_bonus_ball_rare1", 3 gives
        // "icon_bonus_ball_rare3" and 9 gives "icon_bonus_ball_rare5".
        sprite.spriteName = "icon_bonus_ball_rare" + Mathf.Clamp(rarity, RARE1_3, 5);
        sprite.MakePixelPerfect();
    }

    public void TouchStageSelectIcon(LdbUser.BonusData bonusData)
    {
        WorldtourStageSelectBanner banner = NGUITools.FindInParents<WorldtourStageSelectBanner>(gameObject);
        // With no WorldtourStageSelectBanner among the parents, the tap is ignored.
        if (banner != null)
        {
            banner.TouchStageSelectBonusIcon(bonusData);
        }
    }
}
