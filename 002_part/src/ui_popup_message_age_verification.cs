/*
 * Age check popup that reads a birth month and year from labels, saves them and closes. Next,
 * close and decision set flags and close the popup. OnDestroy then sends the next or close message
 * name to target, while a decision sends nothing. Close and decision first re-enable the footer
 * and tell target to close its pulldown. A future birth year opens an error popup and leaves this
 * one open. WaitClose lets a coroutine wait for closing.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 年齢認証用のポップアップ.
/// </summary>
public class ui_popup_message_age_verification : SeqPopup
{
    /// <summary>
    /// The method names that target receives through SendMessage. They can be changed per instance.
    /// </summary>
    public string nextFunctionName = "TouchNextButton";
    public string closeFunctionName = "TouchCloseButton";
    public string decisionFunctionName = "TouchDecisionButton";
    public UILabel[] ageLabel;
    public GameObject target ;
    public UILabel message ; //!< メッセージコンポーネント.
    public UILabel titleLabel ; //!< タイトルコンポーネント.
    public Transform titleArrowL ; //!< タイトル左矢印.
    public Transform titleArrowR ; //!< タイトル右矢印.

    // 外部参照用
    private bool isTouchNext = false;
    private bool isTouchClose = false;
    private bool isTouchDecision = false;
    private LdbUser lu;

    public bool IsTouchNext
    {
        get { return this.isTouchNext; }
    }

    public bool IsTouchClose
    {
        get { return this.isTouchClose; }
    }

    public bool IsTouchDecision
    {
        get { return this.isTouchDecision; }
    }

    protected override void Start() 
    {
        lu = LDBManager.Instance.GetTable<LdbUser>();

        base.Start();
        this.on_back_button = TouchCloseButton;
    }

    /// <summary>
    /// Only next and close notify target. Next is checked first.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this.isTouchNext && this.target != null)
        {
            this.target.SendMessage(this.nextFunctionName, SendMessageOptions.DontRequireReceiver);
        }
        else if (this.isTouchClose && this.target != null)
        {
            this.target.SendMessage(this.closeFunctionName, SendMessageOptions.DontRequireReceiver);
        }
        
    }

    protected void TouchNextButton()
    {
        if (this.IsClosing)
        {
            return;
        }
        this.isTouchNext = true;
        Close();
    }

    /// <summary>
    /// Uses target without a null check, unlike OnDestroy.
    /// </summary>
    protected void TouchCloseButton()
    {
        if (this.IsClosing)
        {
            return;
        }
        Footer.Instance.Enabled();
        Footer.Instance.ShopButtonIsActive();
        this.target.SendMessage("closePulldown", SendMessageOptions.DontRequireReceiver);
        this.isTouchClose = true;
        Close();
    }
   
    protected void TouchDecisionButton()
    {
        if (this.IsClosing)
        {
            return;
        }
        Footer.Instance.Enabled();
        Footer.Instance.ShopButtonIsActive();
        this.target.SendMessage("closePulldown", SendMessageOptions.DontRequireReceiver);

        int month, year;
        // Each label's last character is removed before parsing. If the parse fails, the value is
        // 0.
        string substring = this.ageLabel[0].text.Substring(0, this.ageLabel[0].text.Length - 1);
        int.TryParse(substring,out month);
        string substring2 = this.ageLabel[1].text.Substring(0, this.ageLabel[1].text.Length - 1);
        int.TryParse(substring2, out year);
        // The age drops by one when the current month is before the birth month. With birth year
        // 20 years ago and birth month after this month, the age is 19.
        int age = DateTime.Today.Year - year;
        if (DateTime.Today.Month - month < 0)
        {
            age--;
        }
        // Only a birth year later than this year gives a negative age. Age 0 is still accepted.
        if (age >= 0)
        {
            lu.Birth_month = month;
            lu.Birth_year = year;
            // The birth data is saved with a null callback, and the popup closes without waiting
            // for the reply.
            lu.UpdateBirth(null);
            this.isTouchDecision = true;
            Close();
        }
        else
        {
            // The error popup opens on top of this one, at z -20 under the same parent sequence.
            var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), parent_sb);
            popup.GetComponent<ui_popup_message>().SetTitle("年齢認証エラー", false);
            popup.GetComponent<ui_popup_message>().message.text = "無効な値です。";
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    /// <summary>
    /// Yields once per frame until the popup starts closing.
    /// </summary>
    public IEnumerator WaitClose()
    {
        while (!this.IsClosing)
        {
            yield return null;
        }
    }

    /// <summary>
    /// タイトルを設定する
    /// </summary>
    /// <param name="title"></param>
    public void SetTitle(string title)
    {
        // Each arrow is placed 30 units outside the label's x, read after switching its pivot to
        // left and then to right. The title row is then inserted first in the layout list.
        // SizeToFit is not called here.
        titleLabel.text = title;
        this.titleLabel.pivot = UIWidget.Pivot.Left;
        float l_Pos = titleLabel.transform.localPosition.x - 30;
        titleArrowL.localPosition = new Vector3(l_Pos, titleArrowL.localPosition.y, titleArrowL.localPosition.z);

        this.titleLabel.pivot = UIWidget.Pivot.Right;
        float r_Pos = titleLabel.transform.localPosition.x + 30;
        titleArrowR.localPosition = new Vector3(r_Pos, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
        titleLabel.transform.parent.gameObject.SetActive(true);
        this.gameObject.GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
    }

    /// <summary>
    /// メッセージを設定する
    /// </summary>
    /// <param name="msg"></param>
    public void SetMessage(string msg)
    {
        message.text = msg;
    }
}
