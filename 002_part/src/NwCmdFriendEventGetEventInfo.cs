using LitJson;

/// <summary>
/// フレンドイベント 情報取得
/// </summary>
public class NwCmdFriendEventGetEventInfo : NwCmdBase
{
	LdbFriendEvent.EVENT_INFO store_to;
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetEventInfo()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(LdbFriendEvent.EVENT_INFO dist, int event_id)
    {
		// The target object is stored before the request so that MakeData can fill it.
		store_to = dist;
		
		Init();
		
		SetIntParam("event_id", event_id);
		
		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The response is written into the object passed to ExecCmd, not into a table field.
        table.ResponseGetEventInfo(store_to, data["data"]);

        return 0;
    }
}
