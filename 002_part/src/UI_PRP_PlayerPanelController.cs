/*
 * Stores a receiver, a function name and a player id through Init. An NGUI OnClick on the object
 * then sends that id to the named function on the receiver through SendMessage.
 */
using UnityEngine;

public class UI_PRP_PlayerPanelController : MonoBehaviour 
{
    private GameObject    message_receiver = null;
    public  long player_id;
    private string receiver_func_name = string.Empty;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void Init( GameObject _message_receiver, string _receiver_func_name, long _player_id )
    {
        // Until Init runs the receiver is null and clicks are ignored.
        this.message_receiver   = _message_receiver;
        this.receiver_func_name = _receiver_func_name;
        this.player_id = _player_id;
    }

    // クリック.
	void OnClick () 
    {

        // メッセージ転送.
        if( null != this.message_receiver )
        {
            // 選択されたプレイヤIDを送る.
            this.message_receiver.SendMessage( this.receiver_func_name, this.player_id );

        }
    }
}
