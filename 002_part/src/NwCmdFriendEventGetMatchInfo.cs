using LitJson;

/// <summary>
/// フレンドイベント マッチ前のスコア情報を取得
/// </summary>
public class NwCmdFriendEventGetMatchInfo : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetMatchInfo()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		// No parameters are sent.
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
        // The scores from before the match are stored.
        table.ResponseGetMatchInfo(data["data"]);

        return 0;
    }
}
