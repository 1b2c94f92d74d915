/*
 * Confirmation popup for selling an item. Init formats the label with the item name, the quantity
 * and param_ex_1 times the quantity. It stores the yes and back callbacks and enables both
 * buttons. The Start override is empty, so base setup runs only when Init calls base.Start.
 */
using System;
using UnityEngine;

public class ui_popup_item_sale_conf : SeqPopup 
{
    public UILabel contents;

    public SwitchableButton entryButton;
    public SwitchableButton closeButton;

    private LdbPresent.Present present;
    private int itemCount;

    private Action callbackOnClick;
    private Action callbackOnClickBack;

    public void Init(LdbPresent.Present _present, int num, Action callback = null, Action callbackBack = null)
    {
        this.present    = _present;
        this.itemCount  = num;
        this.callbackOnClick = callback;
        this.callbackOnClickBack = callbackBack;
        // The format text receives name, quantity and total. For example, 3 items with param_ex_1
        // of 5 give a total of 15.
        contents.text   = string.Format(contents.text, present.name, num, present.param_ex_1 * num);

        this.entryButton.isEnabled = true;
        this.closeButton.isEnabled = true;

        base.Start();
    }

    public void OnClickYesButton()
    {
        if (this.callbackOnClick != null)
        {
            // Nothing happens without a yes callback or with a quantity of 0.
            if (this.itemCount != 0)
            {
                // Both buttons are disabled before Close so no further tap can fire another
                // callback.
                this.entryButton.isEnabled = false;
                this.closeButton.isEnabled = false;

                Close();

                this.callbackOnClick();
            }
        }
    }

    public void OnClickCloseButton()
    {
        this.entryButton.isEnabled = false;
        this.closeButton.isEnabled = false;

        Close();

        if (this.callbackOnClickBack != null)
        {
            this.callbackOnClickBack();
        }
    }
   
    /// <summary>
    /// Empty so base setup does not run before Init has filled the fields.
    /// </summary>
    protected override void Start()
    {
        
    }

    void Update()
    {

    }
}
