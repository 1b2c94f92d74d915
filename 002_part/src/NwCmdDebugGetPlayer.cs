/*
 * Sends a player master id with the wanted player level, skill level and limit break count to the
 * server. The response is not read, since MakeData returns 0 without touching any table.
 */
using LitJson;

/// <summary>
/// 選手を加入でなく、加入済み多くする
/// </summary>
public class NwCmdDebugGetPlayer : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdDebugGetPlayer()
		: base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int _player_mst_id, int _player_level, int _skill_level, int _limit_break_count)
    {
        Init();
		
		SetIntParam("player_mst_id", _player_mst_id);
		SetIntParam("player_level", _player_level);
		SetIntParam("skill_level", _skill_level);
		SetIntParam("limit_break_count", _limit_break_count);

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
