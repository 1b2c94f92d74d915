/*
 * Reboot screen: on Start it hides the header and footer and shows the network manager's reboot
 * text, and TouchRestart restarts from login.
 */
using UnityEngine;

public class ui_reboot : SeqBase
{
    public UILabel label_title;
    public UILabel label_message;

    private void Start()
    {
        SequenceManager.Instance.HideHeader();
        SequenceManager.Instance.HideFooter();
        label_message.text = NetworkManager.Instance.reboot_text;
    }

    private void Update()
    {
    }

    private void TouchRestart()
    {
        SequenceManager.Instance.RestartFromLogin();
    }
}
