/*
 * Fills an exchange-confirmation popup's title and message, then places arrow markers 30 units
 * outside each side of the title.
 */
using UnityEngine;

public class ui_popup_event_shop_exchange : YesNoButtonPopup
{
    public UILabel titleLabel;
    public UILabel messageLabel;
    public Transform titleArrowL;
    public Transform titleArrowR;

    public string TEXT_MESSAGE_FORMAT;

    public void Init( string title, string itemName, string priceName, int prevNum, int nextNum )
    {
        titleLabel.text = title;
        // The format receives the item name, price name, previous count and next count as {0} to
        // {3}.
        messageLabel.text = string.Format( TEXT_MESSAGE_FORMAT, itemName, priceName, prevNum, nextNum );

        // The title's x is read after setting the Left pivot, then after setting the Right pivot,
        // so each arrow is placed from the title's position under that pivot. The label is left
        // with a Right pivot.
        titleLabel.pivot = UIWidget.Pivot.Left;
        float x = titleLabel.transform.localPosition.x - 30.0f;
        titleArrowL.localPosition = new Vector3( x
                                               , titleArrowL.localPosition.y
                                               , titleArrowL.localPosition.z );

        titleLabel.pivot = UIWidget.Pivot.Right;
        x = titleLabel.transform.localPosition.x + 30.0f;
        titleArrowR.localPosition = new Vector3( x
                                               , titleArrowR.localPosition.y
                                               , titleArrowR.localPosition.z );
    }
}
