/*
 * Adds a click callback to the simple icon collider: each Init overload runs the matching base
 * Init, then stores the delegate, and OnClick later hands that delegate a player id.
 */
using UnityEngine;

public class PLayerIconColliderSimpleWithClick:PLayerIconColliderSimple
{
    public delegate void OnClickIcon (long _player_id);

    OnClickIcon onClickIcon = null;

    public void Init(int _player_mst_id, GameObject _message_receiver, bool _is_clickable, string _click_message_receiver_func_name, bool _make_collider, OnClickIcon _on_click) {
        Init(_player_mst_id, _message_receiver, _is_clickable, _click_message_receiver_func_name, _make_collider);
        onClickIcon = _on_click;
    }

    public void Init(long _player_mng_id, GameObject _message_receiver, bool _is_clickable, string _click_message_receiver_func_name, bool _make_collider, OnClickIcon _on_click) {
        Init(_player_mng_id, _message_receiver, _is_clickable, _click_message_receiver_func_name, _make_collider);
        onClickIcon = _on_click;
    }

    /// <summary>
    /// Does nothing after a long tap or when no callback is stored; otherwise passes player_mst_id
    /// if it is non-negative, else player_mng_id if non-negative, else -1, so a master id of 0 wins
    /// over any management id.
    /// </summary>
    void OnClick () {
        if(!is_long_tapped && onClickIcon != null ) {
            if(0 <= player_mst_id) {
                onClickIcon(player_mst_id);
            }else if( 0 <= player_mng_id) {
                onClickIcon(player_mng_id);
            }else{
                onClickIcon(-1);
            }
        }
    }
}
