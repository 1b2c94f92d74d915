/*
 * Popup asking where selected members should be moved, with a left and a right choice. Init sets
 * the button captions and message for the scene type and stores a callback for each side. A left
 * or right click runs its callback and then closes, but only when that callback is set;
 * TouchButton closes without any action. Every click is ignored once the popup is closing.
 */
using UnityEngine;

public class ui_popup_lounge_message : SeqPopup {

    [SerializeField]
    private UISprite leftButtonSprite;
    [SerializeField]
    private UISprite rightButtonSprite;
    [SerializeField]
    private GameObject loungeButton;
    [SerializeField]
    private GameObject sttaffButton;
    [SerializeField]
    private BoxCollider buttonCollider;
    [SerializeField]
    private UISprite buttonMessageSprite;
    [SerializeField]
    private UILabel labelMessage;

    public enum SceneType
    {
        HolodPlayer,
        Lounge,
        StaffRoom
    }

    System.Action leftButton;
    System.Action rightButton;

    // 初期化
    public void Init(SceneType type, System.Action leftButtonAction = null, System.Action rightButtonAction = null, bool catchPlayer = false)
    {
        leftButton = leftButtonAction;
        rightButton = rightButtonAction;

        switch (type)
        {
            case SceneType.HolodPlayer:
                leftButtonSprite.spriteName = "btn_text_loungehe_p";
                rightButtonSprite.spriteName = "btn_text_staffroom_p";
                labelMessage.text = "選択した選手を\nどちらへ移動しますか？";
                break;
            case SceneType.Lounge:
                leftButtonSprite.spriteName = "btn_text_sensyuitiran_p";
                rightButtonSprite.spriteName = "btn_text_staffroom_p";
                labelMessage.text = "選択した選手を\nどちらへ移動しますか？";
                break;
            case SceneType.StaffRoom:
                // Here the lounge button is shown, the staff button hidden, and only the left
                // caption is set; the right caption keeps its earlier sprite.
                loungeButton.SetActive(true);
                sttaffButton.SetActive(false);
                leftButtonSprite.spriteName = "btn_text_sensyuitiran_p";
                labelMessage.text = "選択したコーチ/スポンサー/ミサンガを\nどちらへ移動しますか？";
                break;
            default:
                break;
        }

        leftButtonSprite.MakePixelPerfect();
        rightButtonSprite.MakePixelPerfect();

        //! NOTE: コーチ・スポンサーのキャッチ画面専用の UI
        if (catchPlayer)
        {
            // Multiplying a colour by 0.5 halves all four channels, so the right button becomes
            // darker and half transparent; the disabled collider stops it being clicked.
            rightButtonSprite.color *= 0.5f;
            buttonMessageSprite.color *= 0.5f;
            buttonCollider.enabled = false;
        }
    }

    private void OnClickLeftButton()
    {
        if (IsClosing)
        {
            return;
        }

        // With no callback for this side the click neither acts nor closes the popup.
        if (leftButton != null)
        {
            leftButton();
            Close();
        }
    }

    private void OnClickRightButton()
    {
        if (IsClosing)
        {
            return;
        }

        if (rightButton != null)
        {
            rightButton();
            Close();
        }
    }

    private void TouchButton()
    {
        if (IsClosing)
        {
            return;
        }

        Close();
    }
}
