using LitJson;

/// <summary>
/// 全チーム情報取得
/// </summary>
public class NwCmdDeckGetAll : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdDeckGetAll()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        // No parameters are needed; the whole deck list is returned.
        Init();
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
        // Replaces the local deck table with the server's full list.
        table.GetAllDeck(data["data"]);
        return 0;
    }
}
