using LitJson;

/// <summary>
/// クラウンマッチヒストリー
/// </summary>
public class NwCmdCrownmatchHistory : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdCrownmatchHistory():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="user_id">ユーザーID</param>
    public void ExecCmd(int user_id)
    {
        Init();
		// This can be any user's id, not only the local player's.
		SetIntParam("user_id", user_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbCrownMatch table = LDBManager.Instance.GetTable<LdbCrownMatch>();
        // The history is written into the crown match table and overwrites what was there before.
        table.ResponseHistory(data["data"]);

        return 0;
    }
}
