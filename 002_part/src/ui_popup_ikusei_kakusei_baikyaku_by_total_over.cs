/*
 * Popup for exceeding the total player cap. Init writes the overage into the label's own format
 * text. The buttons switch sequence and then message the new screen, or close after notifying
 * target on back. Awake lets the hardware back button close it through TouchBackButton without
 * going to another sequence.
 */
using UnityEngine;

public class ui_popup_ikusei_kakusei_baikyaku_by_total_over : SeqPopup
{
    public UILabel contents;
    public GameObject target;
    public string backFunctionName = "TouchBackButton";
    
    void Awake()
    {
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        on_back_button = TouchBackButton;
    }

    public void Init(int _increase_player_count)
    {
        LdbUser ldb_User               = LDBManager.Instance.GetTable<LdbUser>();
        int player_max_cap             = ldb_User.Player_max_cap;
        int player_max                 = ldb_User.Player_max;
        LdbMyPlayer ldb_MyPlayer       = LDBManager.Instance.GetTable<LdbMyPlayer>();
        int        total_player_count  = ldb_MyPlayer.Players.Length;
        // The overage comes from CheckPlayerMaxCapOver plus the requested increase.
        int res                        = ldb_User.CheckPlayerMaxCapOver() + _increase_player_count;

        // The label is formatted only once player_max has reached player_max_cap and there is a
        // positive overage. Because contents.text is replaced, a later call no longer finds the
        // {0} placeholder.
        if (player_max >= player_max_cap && res > 0)
        {
            contents.text = string.Format(contents.text, res);
        }
    }

    void TouchIkuseiButton()
    {
        ChangeSequence("ui_IKB_ikusei");
        GameObject.Find("ui_IKB_ikusei(Clone)").SendMessage("ShowIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchKakuseiButton()
    {
        ChangeSequence("ui_IKB_kakusei");
        GameObject.Find("ui_IKB_kakusei(Clone)").SendMessage("ShowKakuseiWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchBaikyakuButton()
    {
        ChangeSequence("ui_IKB_baikyaku");
        GameObject.Find("ui_IKB_baikyaku(Clone)").SendMessage("ShowBaikyakuWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchSyuutokuButton()
    {
        ChangeSequence("ui_IKB_syuutoku");
        GameObject.Find("ui_IKB_syuutoku(Clone)").SendMessage("ShowSkillSyuutokuWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    /// <summary>
    /// target is messaged before Close, and SendMessage does not require a receiver.
    /// </summary>
    void TouchBackButton()
    {
        if (target)
        {
            target.SendMessage(backFunctionName, SendMessageOptions.DontRequireReceiver);
        }

        Close();
    }
}
