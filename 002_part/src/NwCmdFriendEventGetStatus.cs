/*
 * Requests the friend event status with a unique_id set from the Unix time of the first send.
 * MakeData passes the response's data node to the friend event table.
 */
using LitJson;

/// <summary>
/// フレンドイベント 実施時状態取得
/// </summary>
public class NwCmdFriendEventGetStatus : NwCmdBase
{
	string first_send_time = string.Empty;
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetStatus()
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
		
		// The time is set only while the field is empty, so calling ExecCmd again on the same
		// instance resends the same unique_id.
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
        table.ResponseFriendEventGetStatus(data["data"]);

        return 0;
    }
}
