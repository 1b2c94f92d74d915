using LitJson;

/// <summary>
/// フレンドイベント 条件保存取得
/// </summary>
public class NwCmdFriendEventLoadFavoriteRule : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventLoadFavoriteRule()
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
        // The saved search rule is stored.
        table.ResponseLoadFavoriteRule(data["data"]);

        return 0;
    }
}
