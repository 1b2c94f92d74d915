/*
 * Keeps a group of filter check buttons consistent around the ALL button. Start registers itself
 * as the manager of every child check button, and the private handlers run when a button's
 * callback name refers to them, since SendMessage finds methods by name. Checking ALL clears every
 * other button, checking any other button clears ALL, and clearing the last check puts ALL back
 * on.
 */
using UnityEngine;

/// <summary>
/// フィルターボタン管理
/// </summary>
public class ui_filter_buttons_manager : MonoBehaviour
{
    public GameObject all_button;        // ALLボタンのゲームオブジェクト

    /// <summary>
    /// @brief 初期化
    /// </summary>
    void Start()
    {
        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            // Once registered, a button no longer redraws itself on click; these handlers do the
            // redraw.
            button.SetButtonsManager(this);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// @brief ALLボタンがチェックされた際の処理
    /// </summary>
    private void OnCheckedAllButton()
    {
        ui_check_button_controller controller_all = all_button.GetComponent<ui_check_button_controller>();
        if (null == controller_all)
        {
            // Without a check controller on all_button nothing changes.
            return;
        }

        // ALLボタンにチェックが入ってない時は強制的に入れる。
        if(!controller_all.IsCheck)
        {
            // ALL is forced on even when the click just cleared it, so ALL cannot be unchecked by
            // tapping it directly.
            controller_all.IsCheck = true;
            controller_all.UpdateButton();
        }
        //ALLボタン以外のボタンのチェックを外す。
        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            // Every button except ALL loses its check, and all of them are redrawn.
            if (controller_all != button)
            {
                button.IsCheck = false;
            }
            button.UpdateButton();
        }
    }

    /// <summary>
    /// @brief ALLボタン以外のボタンがチェックされた場合の処理
    /// </summary>
    private void OnCheckedButton()
    {
        ui_check_button_controller controller_all = all_button.GetComponent<ui_check_button_controller>();
        if (null != controller_all)
        {
            // ALL loses its check as soon as any other button is checked; the loop redraws every
            // button, ALL included.
            controller_all.IsCheck = false;
        }
        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            button.UpdateButton();
        }
    }

    /// <summary>
    /// @brief ALLボタン以外のボタンがチェックが外れた場合の処理
    /// </summary>
    private void OnUnCheckedButton()
    {
        ui_check_button_controller controller_all = all_button.GetComponent<ui_check_button_controller>();
        bool is_some_check = false;

        if (null == controller_all)
        {
            return;
        }

        ui_check_button_controller[] buttons = gameObject.GetComponentsInChildren<ui_check_button_controller>();
        foreach (ui_check_button_controller button in buttons)
        {
            // is_some_check includes ALL's own state, while only the buttons other than ALL are
            // redrawn here.
            is_some_check |= button.IsCheck;

            if (controller_all != button)
            {
                button.UpdateButton();
            }
        }

        // 一つもチェック入ってない時はALLボタンにチェックを入れてアップデートする。
        if (!is_some_check)
        {
            // With nothing checked, ALL is turned back on so the group never shows an empty
            // selection.
            controller_all.IsCheck = true;
            controller_all.UpdateButton();
        }
    }
}
