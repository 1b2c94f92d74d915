using LitJson;

/// <summary>
/// 友達申請
/// </summary>
public class NwCmdFriendApply : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendApply()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int target_user_id)
    {
		Init();
		// The target is sent under the server's key name approval_user_id.
		SetIntParam("approval_user_id", target_user_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriend table = LDBManager.Instance.GetTable<LdbFriend>();
        // The result is recorded in the friend table.
        table.ResponseFriendApply(data["data"]);

        return 0;
    }
}
