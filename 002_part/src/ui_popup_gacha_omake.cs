/*
 * A message popup that adds one bonus icon for a prize under iconRoot and registers iconRoot with
 * ResizePopup at a given position. Only player prizes get a touch handler. A touch opens a skill4
 * detail popup for a misanga that is not EX, or a player detail popup for other players. The new
 * popup is placed 10 units lower in z than the owning popup.
 */
using UnityEngine;

public class ui_popup_gacha_omake : ui_popup_message
{
    public GameObject iconRoot;

    public void SetIcon( seq_event_prize_detail_popup.PrizeOne _prize, int _position )
    {
        // Copies type, param, name and count from the prize into the form BonusIcon expects.
        LdbUser.BonusData bonusICD = new LdbUser.BonusData(_prize.type, _prize.param, _prize.name, _prize.num);
        BonusIcon.OnTouchBonusIcon FuncTouchBonus = null;

        // プレイヤーのみ
        if (bonusICD.type == LdbEvent.PRIZE_TYPE.PLAYER)
        {
            // Other prize types pass a null handler, so only player icons react to touch.
            FuncTouchBonus = new BonusIcon.OnTouchBonusIcon(TouchPlayerIcon);
        }
        GameObject go = NGUITools.AddChild(iconRoot, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        go.GetComponent<BonusIcon>().Init(bonusICD, PlayerIconManager.E_ICON_TYPE.A_NP, FuncTouchBonus);

        ResizePopup rp = GetComponent<ResizePopup>();
        // The shared iconRoot is inserted, not the new icon, so each call inserts that same root
        // at _position.
        rp.contents.Insert(_position,iconRoot.transform);
    }

    private void TouchPlayerIcon(LdbUser.BonusData bonus)
    {
        // Without a SeqPopup above this object, or while it is closing, a touch does nothing.
        SeqPopup pop = NGUITools.FindInParents<SeqPopup>(gameObject);
        if (pop == null)
        {
            return;
        }
        // 閉じている途中なら何もしない
        if (pop.IsClosing)
        {
            return;
        }

        bool isMisanga = false;
        PlayerMasterAsset playerMaster = PlayerMasterManager.Instance.Get(bonus.param);
        if (ModelManager.IsMisanga(playerMaster))
        {
            isMisanga = true;
        }

        // ミサンガ
        if (isMisanga)
        {
            // An EX misanga opens no popup at all.
            bool isExMisanga = ModelManager.IsExMisanga(playerMaster);
            if (!isExMisanga)
            {
                GameObject obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0, 0, 0), pop);
                var skill4Popup = obj.GetComponent<seq_skill4_detail_popup>();
                // The child popup is placed 10 below the parent in z. For example, a parent at -20
                // gives -30.
                skill4Popup.Init(bonus.param, pop.transform.localPosition.z - 10.0f, true);
            }
        }
        // プレイヤー
        else
        {
            Vector3 md_pos = new Vector3(0, 0, pop.transform.localPosition.z - 10.0f);
            GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", md_pos, pop);
            var md = go.GetComponent<seq_player_detail_popup>();
            md.Init(bonus.param,
                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                pop.transform.localPosition.z - 10.0f);
        }
    }
}
