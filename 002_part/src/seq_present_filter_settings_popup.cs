/*
 * Runs the popup that edits the present box filter. Init loads the stored filter from the
 * LdbPresent table into the child check buttons. Decide ORs the checked button IDs together,
 * writes the result back and messages the receiver, while Close and the back button leave the
 * table unchanged. A static counter, raised in Awake and lowered in OnDestroy, tells other code
 * how many of these popups exist.
 */
using UnityEngine;

/// <summary>
/// タイトルフィルター設定ポップアップ
/// </summary>
public class seq_present_filter_settings_popup : SeqPopup
{
    private SeqBase go_receiver = null;
    private string receiver_fuc_name = string.Empty;        // 選択時にフィルター開閉結果を返す関数名

    private int[] filter_settings = null;

    /// <summary>
    /// Shared by every instance: Awake adds one and OnDestroy subtracts one, so IsSelectionOpen
    /// equals the number of these popups currently alive.
    /// </summary>
    private static int is_selection_open;

    public static int IsSelectionOpen
    {
        get { return is_selection_open; }
    }

    private void Awake()
    {
        is_selection_open++;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Resources.UnloadUnusedAssets();
        is_selection_open--;
    }

    public void Init(SeqBase _go_receiver, string _decide_fuc_name, float _pos_z = -10f)
    {
        // The check marks start from the filter stored in the table, not from any earlier choice
        // made in this popup.
        LdbPresent present = LDBManager.Instance.GetTable<LdbPresent>();
        // フィルターボタンの状態を現在のフィルター状況で更新
        UpdateButtons(present.box_filter);

        go_receiver = _go_receiver;
        receiver_fuc_name = _decide_fuc_name;  // 選択時にフィルターの開閉結果を返す関数名

        Vector3 pos = transform.localPosition;
        pos.z = _pos_z;
        transform.localPosition = pos;

        InitBackSequence();
    }

    //セレクトボックス用の戻るボタンシーケンスを初期化する.
    void InitBackSequence()
    {
        //戻るボタン押したら、閉じるだけ
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        // The hardware back button goes through OnFinishToBack, which closes without saving.
        on_back_button = new OnBackButton(OnFinishToBack);
    }
    void OnFinishToBack()
    {
        //全ボタン機能停止
        SetDisableAllButton();
        // Colliders are disabled before Close so that no further taps reach the buttons while the
        // popup closes.
        Close();
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    private void OnClickClose()
    {
        // Closing discards the edits; only OnClickDecide writes to the table.
        OnFinishToBack();
    }

    /// <summary>
    /// 決定ボタンで設定を反映を押す
    /// </summary>
    private void OnClickDecide()
    {
        // 全ボタン機能停止
        SetDisableAllButton();
        // フィルター設定更新
        LdbPresent present = LDBManager.Instance.GetTable<LdbPresent>();

        // Starts at ALL and ORs in the ID of every checked button whose ID is not zero.
        LdbPresent.BOX_FILTER now_filter = LdbPresent.BOX_FILTER.ALL;

        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            if (button.IsCheck && (int)button.ButtonID != 0)
            {
                now_filter |= button.ButtonID;
            }
        }

        // The table is written and the receiver notified only when the filter changed; the message
        // carries no argument, so the receiver has to read the table again itself.
        if (present.box_filter != now_filter)
        {
            present.box_filter = now_filter;
            if (null != go_receiver && string.IsNullOrEmpty(receiver_fuc_name) == false)
            {
                go_receiver.SendMessage(receiver_fuc_name);
            }
        }
        Close();
    }

    /// <summary>
    /// デフォルトボタンを押した時の処理
    /// </summary>
    private void OnClickDefault()
    {
        // Only resets the check marks; nothing is stored until Decide is pressed.
        UpdateButtons(LdbPresent.BOX_FILTER.ALL);
    }

    /// <summary>
    /// ウィンドウ内の全チェックボタンのタップリスナを切る
    /// </summary>
    private void SetDisableAllButton()
    {
        BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider button in buttons)
        {
            button.enabled = false;
        }
    }

    /// <summary>
    /// ウィンドウ内のチェック状態を更新
    /// </summary>
    private void UpdateButtons(LdbPresent.BOX_FILTER box_filter)
    {
        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            // A zero filter checks only the button whose ID equals ALL; otherwise a button with a
            // positive ID is checked when its bits overlap the filter, and every other button is
            // cleared.
            if (box_filter == 0)        // 一個もチェックされてないならALLにする
            {
                button.IsCheck = (button.ButtonID == LdbPresent.BOX_FILTER.ALL);
            }
            else if (button.ButtonID > 0)
            {
                bool is_check = ((box_filter & button.ButtonID) != 0);
                button.IsCheck = is_check;
            }
            else
            {
                button.IsCheck = false;
            }
            // Setting IsCheck alone does not redraw, so UpdateButton is needed to show each new
            // state.
            button.UpdateButton();
        }
    }
}
