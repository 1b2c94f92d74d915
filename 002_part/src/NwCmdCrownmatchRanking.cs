using LitJson;

/// <summary>
/// クラウンマッチランキング
/// </summary>
public class NwCmdCrownmatchRanking : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdCrownmatchRanking():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="_event_id">イベント ID</param>
    /// <param name="_start_position">最も近いユーザーとの差を取得するユーザーの getUserIdList の応答配列でのインデックス</param>
    /// <param name="_user_ranking_flag">自分のユーザーのランキング 情報を含める か 含めない か</param>
    public void ExecCmd(int _event_id, int _start_position, int _user_ranking_flag)
    {
        // The three values are sent unchanged, with no range check made on this side.
        Init();
		SetIntParam("event_id", _event_id);
		SetIntParam("start_position", _start_position);
		// Per the parameter note, this flag chooses whether the player's own ranking row is
		// included.
		SetIntParam("user_ranking_flag", _user_ranking_flag);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbCrownMatch table = LDBManager.Instance.GetTable<LdbCrownMatch>();
        // The ranking table is rewritten from the "data" node of the response.
        table.ResponseRanking(data["data"]);

        return 0;
    }
}
