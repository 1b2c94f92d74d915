/*
 * Lets the player choose how many of one present to sell, then reports that count through a
 * callback. Init fills the message template and runs the base setup, because Start is overridden
 * to do nothing. The pulldown button opens a list of counts. Picking a count stores it and
 * re-enables the buttons. Yes passes the stored count to the sell callback, and Close runs the
 * back callback. Entry starts disabled, so a count must be picked before Yes can be pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_item_sale_select_num : SeqPopup
{
    public UILabel contents;
    public UILabel itemNum;
    public GameObject pulldownWindowPrefab;
    public SwitchableButton pulldownButton;
    public SwitchableButton entryButton;
    public SwitchableButton closeButton;

    LdbPresent.Present present;
    int itemCount;
    System.Action<int> callbackOnClick;
    System.Action callbackOnClickBack;

    GameObject pulldownWindow;

    public void Init(LdbPresent.Present _present, System.Action<int> callback = null, System.Action callbackBack = null)
    {
        entryButton.isEnabled = false;
        present = _present;
        callbackOnClick = callback;
        callbackOnClickBack = callbackBack;

        // The contents label starts out as a format template: {0} gets the present's name, {1} its
        // num and {2} param_ex_1.
        contents.text = string.Format(contents.text, present.name, present.num, present.param_ex_1);
        base.Start();
    }

    public void OnClickItemSaleSelectNumButton()
    {
        CreateItemSaleSelectNumList();
    }

    public void OnClickYesButton()
    {
        // itemCount stays 0 until a pick is made, so this guard also blocks Yes before any
        // selection.
        if (callbackOnClick != null && itemCount != 0)
        {
            this.pulldownButton.isEnabled = false;
            this.entryButton.isEnabled    = false;
            this.closeButton.isEnabled    = false;
            // The popup is closed before the callback runs, so the callback is free to open the
            // next popup.
            Close();
            callbackOnClick.Invoke(itemCount);
        }
    }

    public void OnClickCloseButton()
    {
        pulldownButton.isEnabled = false;
        entryButton.isEnabled = false;
        closeButton.isEnabled = false;
        Close();
        if (callbackOnClickBack != null)
        {
            callbackOnClickBack.Invoke();
        }
    }

    protected override void Start(){}

    private void CreateItemSaleSelectNumList()
    {
        pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
        int limit = 0;
        List<string> list = new List<string>();
        // Builds the labels "1" up to num, cut off at 99. For num 150 the list holds 99 entries;
        // for num 0 it is empty.
        for (int i = limit; i < present.num; ++i)
		{
            if (i + 1 > 99)
            {
                break;
            }
            string str = (i + 1).ToString();
            list.Add(str);
        }
        pulldownWindow.GetComponent<PulldownWindow>().Init(list.ToArray(), CallbackItemSaleSelectNumListOnClick, new Vector3(0f, -110f, -1f), 0, 186f, false);
        // All three buttons stay disabled while the pulldown is open, and only
        // CallbackItemSaleSelectNumListOnClick turns them back on.
        this.pulldownButton.isEnabled = false;
        this.entryButton.isEnabled = false;
        this.closeButton.isEnabled = false;
    }

    private void CallbackItemSaleSelectNumListOnClick(int num)
    {
        // num is the zero-based list index, so index 0 means a count of 1.
        itemNum.text = (num + 1).ToString();
        itemCount = num + 1;

        Destroy(pulldownWindow);

        pulldownButton.isEnabled = true;
        entryButton.isEnabled = true;
        closeButton.isEnabled = true;
    }
}
