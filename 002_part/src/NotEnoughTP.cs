/*
 * Popup whose back button closes it in place: Awake allows the hardware back button, clears
 * back_sequence and routes on_back_button to TouchCloseButton, which calls Close.
 */
using UnityEngine;

/// =====================================================================================================================
///
/// <summary>
/// TP不足ポップアップ
/// </summary>
public class NotEnoughTP : SeqPopup
{
    //-----------------------------------------------------------------------------------------------------
    public NotEnoughTP()
    {
    }

    //-----------------------------------------------------------------------------------------------------
    void Awake()
    {
        // 詳細ポップアップは直接閉じる
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        on_back_button = TouchCloseButton;
    }

    private void TouchCloseButton()
    {
        Close();
    }
}
