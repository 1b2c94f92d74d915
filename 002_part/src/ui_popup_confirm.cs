/*
 * Yes/no popup whose title, message and button caption sprites can be set by callers. SetTitle
 * places an arrow 30 units outside each end of the title and puts the title's parent first in
 * ResizePopup.contents. The popup needs a later SizeToFit to include the title.
 */
using UnityEngine;

public class ui_popup_confirm : YesNoButtonPopup
{
    public enum BUTTON_TEXT_SET {
        NO_YES
        ,   BACK_DECIDE
    }

    public UILabel message;

    public UILabel titleLabel;
    public Transform titleArrowL;
    public Transform titleArrowR;
    
    [SerializeField]
    private UISprite button_text_yes;
    [SerializeField]
    private UISprite button_text_no;

    /// <summary>
    /// The row index is the BUTTON_TEXT_SET value; column 0 is the No caption and column 1 the Yes
    /// caption.
    /// </summary>
    private readonly string[,] button_text_sprite_name = new string[,]{
            {"common_btn_txt_no", "common_btn_txt_yes"}
        ,   {"common_btn_txt_prev", "common_btn_txt_ok"}
    };

    public void SetTitle(string title)
    {
        //タイトル
        this.titleLabel.text = title;
        //左側マーク
        this.titleLabel.pivot = UIWidget.Pivot.Left;

        // With a left pivot the label's x is its left edge; after the switch to a right pivot it
        // is the right edge.
        var arrowposX = this.titleLabel.transform.localPosition.x - 30;
        this.titleArrowL.localPosition = new Vector3(arrowposX, this.titleArrowL.localPosition.y,this.titleArrowL.localPosition.z);

        //右側マーク
        this.titleLabel.pivot = UIWidget.Pivot.Right;

        arrowposX = this.titleLabel.transform.localPosition.x + 30;
        this.titleArrowR.localPosition = new Vector3(arrowposX, this.titleArrowR.localPosition.y,this.titleArrowR.localPosition.z);

        this.titleLabel.transform.parent.gameObject.SetActive(true);
        this.GetComponent<ResizePopup>().contents.Insert(0,this.titleLabel.transform.parent);
    }
    public void SetMessage(string msg)
    {
        this.message.text = msg;
    }
    public void SetButtonText(BUTTON_TEXT_SET btn_txt_set) {
        this.button_text_no.spriteName = this.button_text_sprite_name[(int)btn_txt_set,0];
        // MakePixelPerfect resizes each sprite to its new image's size.
        this.button_text_no.MakePixelPerfect();
        this.button_text_yes.spriteName = this.button_text_sprite_name[(int)btn_txt_set,1];
        this.button_text_yes.MakePixelPerfect();
    }
}
