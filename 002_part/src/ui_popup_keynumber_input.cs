/*
 * Lets the user enter a three-digit key and passes it to a decide callback, or runs a clear
 * callback instead. Init sets the starting text and both callbacks, and with isSetting false it
 * switches to the two-button filter layout.
 */
using UnityEngine;

public class ui_popup_keynumber_input : SeqPopup
{
    [SerializeField]UILabel textSpace;
    [SerializeField] GameObject thereeButtons;
    [SerializeField] GameObject twoButtons;
    [SerializeField] UILabel settingMessage;
    [SerializeField] UILabel filterMessage;

    private System.Action<string> decideAction;
    private System.Action clearAction;

    public void Init(string labelText, System.Action<string> decideAction, System.Action clearAction, bool isSetting = true)
    {
        // Only false changes the layout; true keeps the prefab's three-button setting layout.
        if(!isSetting)
        {
            twoButtons.SetActive(true);
            thereeButtons.SetActive(false);
            filterMessage.gameObject.SetActive(true);
            settingMessage.gameObject.SetActive(false);
        }
        textSpace.text = labelText;
        this.decideAction = decideAction;
        this.clearAction = clearAction;
    }
   
    private void OnClickDecide()
    {
        bool result = false;
        string text = textSpace.text;
        //ラベルの文字確認
        if(text.Length == 3)
        {
            int i;
            if(int.TryParse(text[0].ToString(),out i))
            {
                if (int.TryParse(text[1].ToString(), out i))
                {
                    if (int.TryParse(text[2].ToString(), out i))
                    {
                        result = true;
                    }
                }
            }
        }
            
        // A valid key with no decideAction still gets the error message and does not close.
        if(result && decideAction != null)
        {
            decideAction(text);
            Close();
        }
        else
        {
            GameObject messageObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, -55), this);
            messageObject.GetComponent<ui_popup_message>().SetMessage("キーナンバーが正しく設定されていません。\n３桁の数字を入力してください。");
            messageObject.GetComponent<ResizePopup>().SizeToFit();
            // Clears the label to empty rather than to a placeholder.
            textSpace.text = string.Empty;
        }
    }
    private void OnClickClose()
    {
        Close();
    }

    /// <summary>
    /// clearAction is optional, and the popup closes either way.
    /// </summary>
    private void OnClickClear()
    {
        if(clearAction != null)
        {
            clearAction();
        }
        Close();
    }
}
