/*
 * A yes/no popup whose message template receives one count value.
 */
using UnityEngine;

public class ui_popup_lack_of_GB : YesNoButtonPopup
{
    public UILabel contents;
    public void SetGBCount(int count)
    {
        contents.text = string.Format(contents.text, count);
    }
}
