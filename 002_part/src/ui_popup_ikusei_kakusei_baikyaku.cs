/*
 * Popup shown when the player count is over the limit; it shows how many players still need to be
 * removed. Awake and SetContentsText work out that number from LdbUser.CheckPlayerMaxOver. Each
 * action button changes sequence and tells the new screen, through SendMessage, which mode to open
 * in. The back button also notifies target, but only from OnDestroy and only if the popup was
 * closed by back.
 */
using UnityEngine;

public class ui_popup_ikusei_kakusei_baikyaku : SeqPopup
{
    public UILabel contents;
    public GameObject target;
    private bool isTouchBack = false;
    /// <summary>
    /// {0:D} receives the number of players still to remove; the colour tags show it in red.
    /// </summary>
    private const string contents_text = "選手を減らして下さい。\n\n[FF0000]あと\u3000{0:D}人\n[FFFFFF]減らして下さい。";

    public string backFunctionName = "TouchBackButton";

    void Awake()
    {
        LdbUser ldb_User = LDBManager.Instance.GetTable<LdbUser>();
        int res = ldb_User.CheckPlayerMaxOver();

        // When the count is 0 or less, the label keeps its existing text.
        if (res > 0)
        {
            contents.text = string.Format(contents_text, res);
        }
    }

    /// <summary>
    /// コンテンツテキスト設定
    /// </summary>
    /// <param name="_increase_player_count">増減選手数</param>
    public void SetContentsText(int _increase_player_count = 0)
    {
        LdbUser ldb_User = LDBManager.Instance.GetTable<LdbUser>();
        // _increase_player_count is added to the current overage. For example, an overage of 2
        // with +3 shows 5.
        int res = ldb_User.CheckPlayerMaxOver() + _increase_player_count;

        if (res > 0)
        {
            contents.text = string.Format(contents_text, res);
        }
    }

    protected override void Start()
    {
        base.Start();
        on_back_button = TouchBackButton;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // isTouchBack is set only by TouchBackButton, so closing any other way sends no message.
        if (isTouchBack)
        {
            if (target != null)
            {
                target.SendMessage(backFunctionName, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void TouchIkuseiButton()
    {
        if(IsClosing) {
			return;
		}

        // The "(Clone)" lookup relies on ChangeSequence having already created the new sequence's
        // object.
        ChangeSequence("ui_IKB_ikusei");
        GameObject.Find("ui_IKB_ikusei(Clone)").SendMessage("ShowIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchKakuseiButton()
    {
		if(IsClosing) {
			return;
		}

		ChangeSequence("ui_IKB_kakusei");
        GameObject.Find("ui_IKB_kakusei(Clone)").SendMessage("ShowKakuseiWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchIchiranButton()
    {
		if(IsClosing) {
			return;
		}

		// The list screen needs no mode message, so only the footer is updated.
		ChangeSequence("ui_hold_player_list");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchBaikyakuButton()
    {
		if(IsClosing) {
			return;
		}

		ChangeSequence("ui_IKB_baikyaku");
        GameObject.Find("ui_IKB_baikyaku(Clone)").SendMessage("ShowBaikyakuWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchSyuutokuButton()
    {
		if(IsClosing) {
			return;
		}

		ChangeSequence("ui_IKB_syuutoku");
        GameObject.Find("ui_IKB_syuutoku(Clone)").SendMessage("ShowSkillSyuutokuWithOutGotoIkusei");
        Singleton<Footer>.Instance.PlayerIsFull();
    }

    void TouchBackButton()
    {
		if(IsClosing) {
			return;
		}

		isTouchBack = true;
		Close();
    }
}
