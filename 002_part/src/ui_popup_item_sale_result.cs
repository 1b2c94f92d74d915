/*
 * Sale result popup: Init writes the medal amount into the label's format text and runs base
 * setup. The close button disables itself and then closes.
 */
using UnityEngine;

public class ui_popup_item_sale_result : SeqPopup 
{
    public UILabel contents;

    public SwitchableButton closeButton;

    /// <summary>
    /// Init must be called for base setup to run, because Start is overridden with an empty body.
    /// </summary>
    public void Init(int medal)
    {
        contents.text = string.Format(contents.text, medal);

        this.closeButton.isEnabled = true;

        base.Start();
    }

    public void OnClickCloseButton()
    {
        this.closeButton.isEnabled = false;

        Close();
    }

    protected override void Start()
    {

    }
}
