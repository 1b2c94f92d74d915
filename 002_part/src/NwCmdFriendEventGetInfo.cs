using LitJson;

/// <summary>
/// フレンドイベント参加時情報取得
/// </summary>
public class NwCmdFriendEventGetInfo : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetInfo():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        // No parameters are needed.
        Init();

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The participation info is stored.
        table.ResponseFriendEventGetInfo(data["data"]);

        return 0;
    }
}
