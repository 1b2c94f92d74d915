/*
 * Yes/no popup whose message label text is set by the caller.
 */
using UnityEngine;

public class ui_popup_out_of_studying : YesNoButtonPopup
{
    public UILabel message;

    public void SetMessage(string str)
    {
        message.text = str;
    }
}
