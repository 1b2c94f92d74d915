using LitJson;

/// <summary>
/// 練習試合開始
/// </summary>
public class NwCmdExerciseStart : NwCmdBase
{
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdExerciseStart()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="exercise_id">練習試合ID</param>
	public void ExecCmd(int exercise_id)
	{
		// Starts a practice match; nothing from the response is kept.
		Init();

		SetIntParam("exercise_id", exercise_id);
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
