using LitJson;

/// <summary>
/// フレンドイベント 退出
/// </summary>
public class NwCmdFriendEventExit : NwCmdBase
{
	/// <summary>
	/// Kept for the whole life of the instance, so retries send the same unique_id.
	/// </summary>
	string first_send_time = string.Empty;
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventExit()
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
		
		// It is set on the first run only; a new value needs a new instance or a direct call to
		// SetFirstSendTime.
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
        // The exit result is stored.
        table.ResponseExit(data["data"]);

        return 0;
    }
}
