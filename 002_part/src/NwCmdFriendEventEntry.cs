using LitJson;

/// <summary>
/// フレンドイベント エントリー
/// </summary>
public class NwCmdFriendEventEntry : NwCmdBase
{
	/// <summary>
	/// The first send time is kept so that a retry on the same instance sends the same unique_id.
	/// </summary>
	string first_send_time = string.Empty;
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventEntry()
        : base()
    {
    }
	
	/// <summary>
	/// パラメータ付き初送信
	/// </summary>
	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		Init();
		
		// The time is only set once, so repeated calls keep the first value.
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		
		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The response is stored in the friend event table.
        table.ResponseEntry(data["data"]);

        return 0;
    }
}
