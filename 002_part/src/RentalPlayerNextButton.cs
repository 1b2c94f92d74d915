/*
 * Next button for rental player selection. Each touch disables the button first, then sends
 * TouchNextButton to either the normal or the friend event selection screen, found by clone name.
 */
using UnityEngine;

public class RentalPlayerNextButton : MonoBehaviour
{
    private void Disabled()
    {
        GetComponent<UIButton>().isEnabled = false;
    }

    private void TouchButton()
    {
        GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("ui_rental_player_select(Clone)").SendMessage("TouchNextButton");
    }

    private void TouchButton2()
    {
        GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("ui_rental_player_select_friend_event(Clone)").SendMessage("TouchNextButton");
    }
}
