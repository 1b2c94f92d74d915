/*
 * Holds inspector links to one row prefab's window manager, icon settings, icon and click
 * collider.
 */
using UnityEngine;

public class UI_PRP_MemberPanelController : MonoBehaviour 
{
    public UI_PRP_PlayerWindowManager plyer_win_man ;
    public PlayerIconSettings plyer_icon_setting ;
    public PlayerIconA plyer_icon_A ;
    public PLayerIconColliderSimple player_icon_collider;
}
