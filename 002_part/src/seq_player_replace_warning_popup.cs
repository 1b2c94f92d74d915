/*
 * Warning popup built on SeqPopup that shows one of two fixed messages chosen by E_KIND. When it
 * is closed by its button or the hardware back button, it can first notify a receiver set through
 * SetMessageReceiver.
 */
using UnityEngine;
using System;

public class seq_player_replace_warning_popup : SeqPopup
{
    // ポップアップの種類.
    public enum E_KIND : int
    {
        COST_OVER = 0,  // 編成コスト不足.
        SAME_NAME,      // 同一人物.
        MAX,
    }

    // 文字列.
    public UILabel  message;

    // 警告表示の文字列.
    private string[] warning_text = new string[] {
       "編成コスト不足でスタメン登録\nできません。",
       "同一人物は同時にスタメン登録は\nできません。",
    };

    // 返却先メッセージ送信先.
    private GameObject  go_receiver = null;
    // 返却先メッセージ転送先.
    private string      receiver_fuc_name = string.Empty;

    private void Awake()
    {
        this.canReturnByHWButton    = true;
        this.back_sequence          = string.Empty;
        this.on_back_button         = this.OnClickClose;        
    }

    public void Init( E_KIND _kind, float pos_z = -16f )
    {
        // 画面最前面に出されるか.
        Vector3 pos = this.transform.localPosition;
        pos.z = pos_z;
        this.transform.localPosition = pos;

        if( null != this.message )
        {
            // Convert.ToInt32 yields the enum's value as the index: COST_OVER picks entry 0 and
            // SAME_NAME entry 1, while MAX (2) has no entry in the two-item array.
            this.message.text = warning_text[ Convert.ToInt32(_kind) ];
        }
    }

    // 閉じるボタンを押した.
    private void OnClickClose()
    {
        // 画面を閉じる時に返却メッセージを送りたいとき.
        if( null != this.go_receiver && false == string.IsNullOrEmpty(receiver_fuc_name) )
        {
            // The reply carries no argument and is sent only when both a receiver and a non-empty
            // function name were set.
            this.go_receiver.SendMessage( this.receiver_fuc_name );
        }

        this.Close();
    }

    // 返信戻しの設定.
    public void SetMessageReceiver( GameObject _go_receiver, string _fuc_name )
    {
        this.go_receiver        = _go_receiver;
        this.receiver_fuc_name  = _fuc_name;
    }

}
