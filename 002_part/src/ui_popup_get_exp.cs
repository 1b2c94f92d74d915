/*
 * Popup that shows an experience reward: Init spawns a BonusIcon of type EXP carrying the amount
 * and writes the amount into the message label.
 */
using UnityEngine;

public class ui_popup_get_exp : OneButtonPopup 
{
    public UILabel messageLabel;
    public GameObject iconParent;
    
    public void Init(int exp)
    {
        GameObject obj = NGUITools.AddChild(iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        // The icon gets no touch or click handler.
        obj.GetComponent<BonusIcon>().Init(new LdbUser.BonusData((int)LdbUser.BonusDataType.EXP, 1, string.Empty, exp), PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);

        messageLabel.text = string.Format("{0:D}経験値を獲得しました。", exp);
    }
}
