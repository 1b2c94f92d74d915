/*
 * Sends the given event_id as the only parameter to enter a friend event match, and hands the
 * reply's "data" object to LdbFriendEvent.ResponsePreEntry.
 */
using UnityEngine;

/// <summary>
/// フレンド対戦入場送信
/// </summary>
public class NwCmdFriendEventPreEntry : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventPreEntry (): base()
	{

	}

    public void ExecCmd(int event_id)
    {
		// 初期化
		Init();

		SetIntParam( "event_id", event_id );
        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        LdbFriendEvent friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
        friend_event.ResponsePreEntry( data["data"] );
        	
        return 0;
    }
    
}
