/*
 * Popup for opening treasure boxes of one type. Init stores the box type, the owned box count and
 * a result callback, and fills the key-count and max-open labels. The pulldown button opens a
 * PulldownWindow listing counts from 1 up to the smaller of owned boxes and the open cap, and the
 * chosen index sets open_box_count. The open, open-with-key and close buttons, and the back
 * action, report an E_RESULT through on_selected before closing. The probability button checks the
 * event term, then fetches rates behind a waiting popup and opens ui_popup_treasurebox_probability
 * or an error message.
 */
using System;
using UnityEngine;


/// <summary>
/// 宝箱使用時に表示するポップアップ
/// </summary>
public class ui_popup_open_treasure_box : SeqPopup
{
    /// <summary>
    /// Result passed to on_selected. NORMAL and USE_KEY carry open_box_count, and CLOSE carries 0.
    /// </summary>
    public enum E_RESULT
    {
        NONE = 0,
        CLOSE,
        NORMAL,
        USE_KEY,
    }
    public GameObject pulldownWindowPrefab;
    /// <summary>
    /// Live pulldown list created by showPulldownPanel. hidePulldownPanel destroys and nulls it,
    /// and OnClickClose destroys it if it is still open.
    /// </summary>
    private GameObject pulldownWindow;
    public UILabel label_information;     // インフォメーション用Label
    public UILabel label_max_open_count;  // 開封最大数表示用Label
    public UILabel label_key_count;       // 所持カギ数表示用Label
    public UILabel label_selected_open_box_count;  //宝箱開封数表示用Label
    public SwitchableButton button_pull_down;
    public SwitchableButton button_close;
    public SwitchableButton button_normal;
    public SwitchableButton button_usekey;
    public SwitchableButton button_prob;
    /// <summary>
    /// Number of boxes to open, counted from 1. Init resets it to 1, and hidePulldownPanel sets it
    /// to the picked index plus 1.
    /// </summary>
    private int open_box_count = 1;

    /// <summary>
    /// Together with Treasure_box_open_max_cap this bounds the pulldown's choices; it stays 0 until
    /// Init sets it.
    /// </summary>
    private int has_box_count;   //所持しているボックスの数
    private LdbUser.TREASURE_BOX_TYPE open_box_type; // 宝箱の種類

    /// <summary>
    /// Receives the result and count. Each button handler checks it for null and calls it before
    /// Close.
    /// </summary>
    private Action<E_RESULT, int> on_selected;  // 選択時のデリゲートメソッド
    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        this.canReturnByHWButton = true;
        back_sequence = String.Empty;
        // Routes the back action through OnClickClose, so it reports CLOSE and removes an open
        // pulldown exactly as the close button does.
        on_back_button = OnClickClose;
    }

    /// <summary>
    /// Start
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// popupの初期化処理
    /// </summary>
    /// <param name="_open_box_type">
    /// A <see cref="LdbUser.TREASURE_BOX_TYPE"/>
    /// </param>
    /// <param name="_on_selected">
    /// A <see cref="Action<E_RESULT, int>"/>
    /// </param>
    /// <param name="_has_box_count">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="pos_z">
    /// A <see cref="System.Single"/>
    /// </param>
    public void Init(LdbUser.TREASURE_BOX_TYPE _open_box_type, Action<E_RESULT, int> _on_selected, int _has_box_count, float pos_z=-10.0f)
    {

        this.open_box_type = _open_box_type;
        this.on_selected = _on_selected;
        this.has_box_count = _has_box_count;
        // Reset together with its label, so a popup initialised again starts from one box rather
        // than the previous pick.
        this.open_box_count = 1;

        if (null != this.label_selected_open_box_count)
        {
            this.label_selected_open_box_count.text = "1";  //宝箱開封数表示用Labelの初期化
        }
        // ポップアップのＺ座標を変更
        Vector3 pos = this.transform.localPosition;
        // pos_z sets this popup's depth. OnShowProbability places its child popups relative to
        // this z.
        pos.z = pos_z;
        this.transform.localPosition = pos;

        // 所持カギ数を設定
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        // Both labels are filled once, here. They do not change if the key count or open cap
        // changes while the popup is open.
        if(null != this.label_key_count)
        {
            this.label_key_count.text = string.Format("{0}個", ldb_user.Treasure_box_key);
        }

        // 最大開封数を表示
        if(null != this.label_max_open_count)
        {
            this.label_max_open_count.text = string.Format("※最大{0}個まで同時に開封できます", ldb_user.Treasure_box_open_max_cap);
        }
    }

    /// <summary>
    /// 説明文を設定する
    /// </summary>
    /// <param name="_text">
    /// A <see cref="System.String"/>
    /// </param>
    public void SetInformationText(string _text)
    {
        if(null != label_information)
        {
            this.label_information.text = _text;
        }
    }

    /// <summary>
    /// 「開封」ボタンが押された時の処理
    /// </summary>
    private void OnClickNormal()
    {
        // Ignores taps once closing has begun, so on_selected is not reported a second time for
        // this popup.
        if (IsClosing)
        {
            return;
        }

        if (this.on_selected != null)
        {
            // The callback runs before Close is requested and receives the count last picked in
            // the pulldown, or 1 if none was picked.
            on_selected(E_RESULT.NORMAL, this.open_box_count);
        }
        Close();
    }

    /// <summary>
    /// 「カギを使って開封」ボタンが押された時の処理
    /// </summary>
    private void OnClickUseKey()
    {
        if (IsClosing)
        {
            return;
        }

        if (this.on_selected != null)
        {
            on_selected(E_RESULT.USE_KEY, this.open_box_count);
        }
        Close();
    }

    /// <summary>
    /// 「閉じる」ボタンが押された時の処理
    /// </summary>
    private void OnClickClose()
    {
        if (IsClosing)
        {
            return;
        }

        if (this.on_selected != null)
        {
            // The count is always 0 for CLOSE, whatever was picked in the pulldown.
            on_selected(E_RESULT.CLOSE, 0);
        }

        if(null != pulldownWindow)
        {
            // The pulldown is created through SequenceManager.AddUIObject rather than as a child
            // of this popup, so it is removed explicitly here.
            GameObject.Destroy(pulldownWindow);
        }
        Close();
    }

    /// <summary>
    /// 「提供割合」ボタンタップ時の処理
    /// </summary>
    private void OnShowProbability()
    {
        //宝箱期間外なら提供割合は表示しない
        LdbMyPage ldb_mypage = LDBManager.Instance.GetTable<LdbMyPage>();
        // The term is checked locally first. Outside the event term only a message is shown and no
        // request is made.
        if (!ldb_mypage.IsTermTreasureBoxEvent())
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message",
                                                                    new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
                                                                    this);
            popup.GetComponent<ui_popup_message>().message.text = "宝箱期間外です。";
            popup.GetComponent<ResizePopup>().SizeToFit();
            return;
        }



        // The waiting popup sits 20 below this popup's z, past the 10 used by the result popups
        // opened in the callback. It is closed at the end of the callback whatever the result.
        GameObject wait_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting",
                                                                            new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 20.0f),
                                                                            this);
        

        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        // The callback gets an int compared with GET_TREASURE_BOX_PROBABILITY_ERROR_CODE.
        // OUT_OF_TERM can still come back after the local check passed and gets its own message;
        // any other non-OK code gets the generic failure message.
        ldb_user.GetTreasureProbability(ldb_mypage.treasure_box_event.event_id, open_box_type,
                                        (error)=>
                                        {
                                            //正常終了時
                                            if (error == (int)LdbUser.GET_TREASURE_BOX_PROBABILITY_ERROR_CODE.OK)
                                            {
                                                GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_treasurebox_probability",
                                                                                                                new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
                                                                                                                this);

                                                if (null != popup)
                                                {
                                                    ui_popup_treasurebox_probability ui_prob = popup.GetComponent<ui_popup_treasurebox_probability>();
                                                    if(null != ui_prob)
                                                    {
                                                        // open_box_type is read when the callback runs, so
                                                        // the rates popup is titled for this popup's box
                                                        // type.
                                                        ui_prob.Init(open_box_type);
                                                    }
                                                }
                                            }
                                            //宝箱期間外エラーが起きたら
                                            else if (error == (int)LdbUser.GET_TREASURE_BOX_PROBABILITY_ERROR_CODE.OUT_OF_TERM)
                                            {
                                                GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message",
                                                                                                        new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
                                                                                                        this);
                                                popup.GetComponent<ui_popup_message>().SetTitle("エラー", false);
                                                popup.GetComponent<ui_popup_message>().message.text = "宝箱期間外です。";
                                                popup.GetComponent<ResizePopup>().SizeToFit();

                                            }
                                            //通信エラー等の場合
                                            else
                                            {
                                                GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message",
                                                                                                        new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f),
                                                                                                        this);
                                                popup.GetComponent<ui_popup_message>().SetTitle("エラー", false);
                                                popup.GetComponent<ui_popup_message>().message.text = "宝箱提供割合情報を取得することができませんでした。"; 
                                                popup.GetComponent<ResizePopup>().SizeToFit();
                                            }
                                        
                                            // In all three branches the waiting popup is closed
                                            // after the result or error popup has been opened.
                                            if (wait_popup != null)
                                            {
                                                wait_popup.GetComponent<SeqPopup>().Close();
                                            }
                                        });

    }

    /// <summary>
    /// パルダウンボタンが押された時の処理
    /// </summary>
    private void TouchPulldownButton()
    {
        // Ignores the tap while SequenceManager reports that a sequence change is in progress.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        showPulldownPanel();
    }

    /// <summary>
    /// 開封数選択のプルダウンメニューを開く
    /// </summary>
    public void showPulldownPanel()
    {
        // 押せないようにしておく
        button_pull_down.isEnabled = false;
        button_close.isEnabled = false;
        button_normal.isEnabled = false;
        button_usekey.isEnabled = false;
        button_prob.isEnabled = false;

        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        // The array length is the smaller of owned boxes and the open cap, and the loop writes the
        // text of i into entry i-1. With 7 boxes and a cap of 5 the list is "1" to "5"; with 3
        // boxes and a cap of 10 it is "1" to "3".
        string[] content = new string[has_box_count <= ldb_user.Treasure_box_open_max_cap ? has_box_count : ldb_user.Treasure_box_open_max_cap];
        for (int i = 1; i <= has_box_count && i <= ldb_user.Treasure_box_open_max_cap; i++)
        {
            content[i - 1] = i.ToString();
        }

        // hidePulldownPanel is passed as the selection callback. It is the method here that
        // re-enables the five buttons disabled above.
        pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
        pulldownWindow.GetComponent<PulldownWindow>().Init(content, hidePulldownPanel, new Vector3(0, -30, -10), 10, 300, false);
    }

    /// <summary>
    /// 開封数選択のプルダウンメニューを閉じる
    /// </summary>
    public void hidePulldownPanel(int _selected_index)
    {
        // The pulldown reports an index starting at 0 into content, so index 2, shown as "3",
        // means three boxes.
        this.open_box_count = _selected_index + 1;
        if (null != this.label_selected_open_box_count)
        {
            this.label_selected_open_box_count.text = this.open_box_count.ToString("");
        }


        GameObject.Destroy(pulldownWindow);
        // Nulled so a later OnClickClose does not try to destroy it again.
        pulldownWindow = null;

        // 再び押せるようにしておく
        button_pull_down.isEnabled = true;
        button_close.isEnabled = true;
        button_normal.isEnabled = true;
        button_usekey.isEnabled = true;
        button_prob.isEnabled = true;
    }
}
