/*
 * Forwards player icon clicks to a rental player selection screen found by its clone name, sending
 * playerId to its PopupPlayerDetail. OnClickPlayerIcon2 targets the friend event screen, and the
 * overloads that take ids ignore them and use playerId.
 */
using UnityEngine;

public class RentalPlayerIcon : MonoBehaviour
{
    public long playerId;

    private void OnClickPlayerIcon()
    {
        GameObject.Find("ui_rental_player_select(Clone)").SendMessage("PopupPlayerDetail", this.playerId);
    }

    private void OnClickPlayerIcon2()
    {
        GameObject.Find("ui_rental_player_select_friend_event(Clone)").SendMessage("PopupPlayerDetail", this.playerId);
    }

    private void OnClickPlayerIcon(int _mst_id)
    {
        OnClickPlayerIcon();
    }

    private void OnClickPlayerIcon(long _mng_id)
    {
        OnClickPlayerIcon();
    }
}
