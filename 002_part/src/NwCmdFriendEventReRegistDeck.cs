/*
 * Sends a request with no parameters of its own after Init, then passes the reply's "data" object
 * to LdbFriendEvent.ResponseReRegistDeck to register the friend event deck again.
 */
using UnityEngine;

/// <summary>
/// フレンド対戦デッキ再登録
/// </summary>
public class NwCmdFriendEventReRegistDeck : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventReRegistDeck (): base()
	{

	}

    public void ExecCmd()
    {
		// 初期化
		Init();

		Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        LdbFriendEvent friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
        friend_event.ResponseReRegistDeck( data["data"] );
        return 0;
    }
}
