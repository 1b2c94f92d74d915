/*
 * Popup that fills its two labels with the purchased and free golden ball counts from the shop
 * table when it wakes.
 */
using UnityEngine;

public class ui_popup_purchase_info : OneButtonPopup {
    public UILabel purchaseGBLabel;
    public UILabel freeGBLabel;
    // Use this for initialization
    void Awake()
    {
        var ldb_shop = LDBManager.Instance.GetTable<LdbShop>();
        purchaseGBLabel.text = ldb_shop.Goldenball_purchase.ToString();
        freeGBLabel.text = ldb_shop.Goldenball_free.ToString();
    }

}
