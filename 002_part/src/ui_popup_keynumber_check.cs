/*
 * Checks a three-digit key the user types against the expected key and runs the decide callback
 * only on an exact match. Init must supply both before the decide button is used.
 */
using UnityEngine;

public class ui_popup_keynumber_check : SeqPopup
{
    [SerializeField]UILabel textSpace;
    private System.Action decideAction;
    private string anserText;

    public void Init(string anser, System.Action decideAction)
    {
        anserText = anser;
        this.decideAction = decideAction;
    }
   
    private void OnClickDecide()
    {
        bool result = false;
        string text = textSpace.text;
        //ラベルの文字確認
        if (text.Length == 3)
        {
            int i;
            if (int.TryParse(text[0].ToString(), out i))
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
            
        // A missing decideAction also leads to the format message, not the mismatch message.
        if(result && decideAction != null)
        {
            // This is an exact string comparison, so "042" does not match "42".
            if(text == anserText)
            {
                decideAction();
                Close();
            }
            else
            {
                GameObject messageObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0,0,-55), this);
                messageObject.GetComponent<ui_popup_message>().SetMessage("キーナンバーが違ったため、\nイベントに参加できません。");
                messageObject.GetComponent<ResizePopup>().SizeToFit();
                // Resets the label to the placeholder so the user can type again.
                textSpace.text = "_ _ _";
            }
        }
        else
        {
            GameObject messageObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, -55), this);
            messageObject.GetComponent<ui_popup_message>().SetMessage("キーナンバーが正しく設定されていません。\n３桁の数字を入力してください。");
            messageObject.GetComponent<ResizePopup>().SizeToFit();
            textSpace.text = "_ _ _";
        }
    }
    private void OnClickClose()
    {
        Close();
    }
}
