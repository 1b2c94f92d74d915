/*
 * Fetches the friend list with no parameters. The reply's "00" entry builds the friends in
 * LdbFriend, the whole "data" object sets the friendly match info, and "01" updates the mission
 * clear flag.
 */
using UnityEngine;

/// <summary>
/// フレンドリスト取得
/// </summary>
public class NwCmdFriendList : NwCmdBase {

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendList () : base()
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
        // フレンドのリストを作る
		LdbFriend friend = LDBManager.Instance.GetTable<LdbFriend>();
		friend.MakeFriend( data["data"]["00"] );

		friend.SetFriendlyMatchInfo( data["data"] );

        //　ミッションフラグ更新
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        mission.SetMissionClearFlag((int)data["data"]["01"]);
        
		return 0;
    }
    
}
