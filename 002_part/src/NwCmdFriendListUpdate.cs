/*
 * Sends a friend user id with a status value, then applies the reply to LdbFriend and to the
 * mission clear flag held in "01".
 */
using UnityEngine;

/// <summary>
/// フレンドリスト更新
/// </summary>
public class NwCmdFriendListUpdate : NwCmdBase {

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendListUpdate () : base()
	{
	}

    /// <summary>
    /// The parameter status hides the inherited status field, so inside this method status is the
    /// int that gets sent, not the command's state.
    /// </summary>
    public void ExecCmd( int friend_user_id, int status )
    {
		// 初期化
		Init();

		SetIntParam( "friend_user_id", friend_user_id );
		SetIntParam( "status",         status );

        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        //フレンドリストの情報を更新
        LdbFriend friend = LDBManager.Instance.GetTable<LdbFriend>();
        friend.ResponseFriendListUpdate(data["data"]);
        

        //　ミッションフラグ更新
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        mission.SetMissionClearFlag((int)data["data"]["01"]);
        
		return 0;
    }
    
}
