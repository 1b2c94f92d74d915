/*
 * Spends the given number of an item to raise the friend limit. It sends the item id as an int
 * along with the count, then passes the reply's "data" object to LdbUser.IncreaseFriendMax.
 */
using UnityEngine;

/// <summary>
/// フレンド拡張
/// </summary>
public class NwCmdFriendExtend : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendExtend (): base()
	{

	}

    public void ExecCmd( LdbUser.ItemId use_item_id, int use_item_num )
    {
		// 初期化
		Init();

		SetIntParam( "use_item_id",  (int)use_item_id );
		SetIntParam( "use_item_num", use_item_num);
        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        user.IncreaseFriendMax( data["data"] );
                	
        return 0;
    }
    
}
