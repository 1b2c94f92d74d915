/*
 * Yes/no confirmation popup built on SeqPopup. Init stores where to reply and sets the popup's z
 * depth, and the two Set…Text methods fill its labels. Each button sends one E_RESULT to the
 * receiver through SendMessage and then closes the popup. The hardware back button is mapped to
 * TouchNoButton, so it counts as No.
 */
using UnityEngine;

public class seq_player_replace_confirm_popup : SeqPopup
{
    /// <summary>
    /// The values are -1 for NONE, 0 for NO and 1 for YES; NONE is what the close button reports.
    /// </summary>
    public enum E_RESULT : int
    {
        NONE = -1,
        NO,
        YES,
    }

    // コンポーネント.
    public UILabel  label_contents;
    public UILabel  label_contents2;

    private GameObject   message_receiver = null;
    private string      receiver_func_name = string.Empty;

    private void Awake()
    {
        this.canReturnByHWButton    = true;
        this.back_sequence          = string.Empty;
        this.on_back_button         = TouchNoButton;        
    }

    protected override void Start()
    {
        base.Start();
    }

    public void Init(GameObject _message_receiver, string _receiver_func_name, float pos_z = -16f)
    {
        this.message_receiver       = _message_receiver;
        this.receiver_func_name     = _receiver_func_name;

        // 画面最前面に出されるか.
        Vector3 pos = this.transform.localPosition;
        // pos_z defaults to -16, and only the z of the local position is changed.
        pos.z = pos_z;
        this.transform.localPosition = pos;
    }

    // テキストをセットする.
    public void SetContentsText( string _text )
    {
        if( null != this.label_contents )
        {
            this.label_contents.text = _text;
        }
    }
    public void SetContents2Text( string _text )
    {
        if( null != this.label_contents2 )
        {
            this.label_contents2.text = _text;
        }
    }

    private void TouchYesButton()
    {
        if( null != this.message_receiver )
        {
            // The reply is sent before Close. When no receiver was set the reply is skipped, but
            // Close still runs.
            this.message_receiver.SendMessage( this.receiver_func_name, E_RESULT.YES );
        }

        this.Close();

    }

    private void TouchNoButton()
    {
        if( null != this.message_receiver )
        {
            this.message_receiver.SendMessage( this.receiver_func_name, E_RESULT.NO );
        }

        this.Close();

    }

    // 閉じるボタンを押した.
    private void OnClickClose()
    {
        if( null != this.message_receiver )
        {
            this.message_receiver.SendMessage( this.receiver_func_name, E_RESULT.NONE );
        }

        this.Close();
    }
}
