/*
 * Holds one toggle's checked state and shows or hides CheckObject to match it. A click flips the
 * state; when a manager has been registered, the click sends the CheckedCallFunc or
 * UnCheckedCallFunc name to that manager, which must also redraw the buttons.
 */
using UnityEngine;

/// <summary>
/// チェック可能なボタンのコンポーネント
/// </summary>
public class ui_check_button_controller : MonoBehaviour
{
    private bool is_check = false;      // true:チェック有 false:チェック無し

    public GameObject CheckObject;      // チェック時に表示するオブジェクト

    /// <summary>
    /// The filter popups read this ID as a filter bit mask, ORing it into the stored filter.
    /// </summary>
    public LdbPresent.BOX_FILTER ButtonID;     // ボタンのID

    private MonoBehaviour ButtonsManager;

    // 他ボタンに依存しないコールバック
    public string CheckedCallFunc;
    public string UnCheckedCallFunc;

    /// <summary>チェック状態</summary>
    public bool IsCheck
    {
        // The setter does not refresh CheckObject; every caller in these files follows it with
        // UpdateButton.
        set
        {
            is_check = value;
        }
        get
        {
            return is_check;
        }
    }

    /// <summary>
    /// @brief 初期化
    /// </summary>
    void Start()
    {
        // Brings CheckObject in line with the starting state.
        UpdateButton();
    }

    void Update()
    {
    }

    /// <summary>
    /// @brief ボタンマネージャー登録
    /// ボタンマネージャーは登録するとマネージャーの関数を呼び出します。
    /// 他ボタンに影響なしに個別ボタンで処理したい場合は、登録せず、コールバック関数登録の関数を利用してください。
    /// </summary>
    public void SetButtonsManager(MonoBehaviour button_manager)
    {
        ButtonsManager = button_manager;
    }

    private void OnClickButton()
    {
        IsCheck = !IsCheck;
        // With a manager the redraw is left to the manager's methods; without one the button
        // redraws itself.
        if(null != ButtonsManager)
        {
            if (IsCheck && !string.IsNullOrEmpty(CheckedCallFunc))
            {
                ButtonsManager.SendMessage(CheckedCallFunc);
            }
            else if (!string.IsNullOrEmpty(UnCheckedCallFunc))
            {
                ButtonsManager.SendMessage(UnCheckedCallFunc);
            }
        }
        else
        {
            UpdateButton();
        }
    }

    /// <summary>
    /// @brief チェック状態表示更新
    /// </summary>
    public void UpdateButton()
    {
        if (null != CheckObject)
        {
            CheckObject.SetActive(is_check);
        }
    }
}
