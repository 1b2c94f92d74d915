/*
 * Refreshes the head coach settings header. It rebuilds the player icon for a management id and
 * writes the current deck's formation name into a label. Icon touches are forwarded to the
 * ui_hco_settings singleton. A set player reaches TouchPlayerIcon by method name, and an empty
 * slot reaches TouchPlayerIconBase as a delegate.
 */
using UnityEngine;

public class hco_settings_info_manager : MonoBehaviour
{
    public GameObject                    go_player_icon_root;  // プレイヤーアイコンの親Obj
    public GameObject                    go_player_icon_prefab; // プレイヤーアイコンのprefab
    public PLayerIconColliderSimpleWithClick icon_colider;  // プレイヤーアイコンのColliderがアタッチしてある
    public UILabel                       label_formation_name; // フォーメーション名

    public void UpdateScreenUI(long _hco_mng_id)
    {
        // プレイヤーアイコンの初期化
        UI_PDP_Utils.DeleteChildren(go_player_icon_root, false);

        if (null != icon_colider)
        {
            // Only a positive id counts as a set player. Zero or a negative id builds no icon and
            // initialises the collider with -1, no target and an empty method name.
            if (0 < _hco_mng_id)
            {
                GameObject prefab = NGUITools.AddChild(go_player_icon_root, go_player_icon_prefab);
                prefab.GetComponent<PlayerIconBase>().Init(_hco_mng_id, false, false, 0.0f, false, false, false, false);
                prefab.GetComponent<PlayerIconBase>().ShowPlayerName(true);
                // The string is the name of the private method below, passed with this gameObject
                // as the target. Keep it in step if that method is renamed.
                icon_colider.Init(_hco_mng_id, gameObject, true, "TouchPlayerIcon", false, TouchPlayerIconBase);
            }
            else
            {
                icon_colider.Init(-1, null, true, string.Empty, false, TouchPlayerIconBase);
            }
        }

        // フォーメーション名
        LdbDeck tbl_deck = LDBManager.Instance.GetTable<LdbDeck>();
        // The formation name is wrapped as "< name >". This runs even when icon_colider is null.
        label_formation_name.text = "< " + (UI_formation_datas.get_formation_data(tbl_deck.GetCurDeck().formation, UI_formation_datas.FORMATION_DATA_INDEX.NAME) as string) + " >";
    }

    /// <summary>
    /// プレイヤーアイコンにタッチしたがプレイヤーがセットされていなかった場合に動く関数
    /// </summary>
    /// <param name="_mng_id"></param>
    private void TouchPlayerIconBase(long _mng_id)
    {
        ui_hco_settings.Instance.TouchPlayerIconBase();
    }

    /// <summary>
    /// プレイヤーアイコンにタッチした場合に動く関数
    /// </summary>
    /// <param name="_mng_id"></param>
    private void TouchPlayerIcon(long _mng_id)
    {
        ui_hco_settings.Instance.TouchPlayerIcon(_mng_id);
    }
}
