using LitJson;

/// <summary>
/// チーム削除
/// </summary>
public class NwCmdDeckDelete : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdDeckDelete()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int deck_id,
                        int current_deck_id
						)
    {
        // Team deletion; the response is not read.
        Init();

        // The client uses 0-based deck ids and the server 1-based ones, so a local 0 is sent as 1.
        SetIntParam("deck_id", deck_id + 1);
        SetIntParam("current_deck_id", current_deck_id + 1);

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        return 0;
    }
}
