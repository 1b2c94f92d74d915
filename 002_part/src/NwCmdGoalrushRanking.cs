/*
 * Fetches goal rush rankings by sending the event id, start position and user ranking flag.
 * MakeData hands the reply's data node to the LdbEventGoalRush table.
 */
using UnityEngine;

public class NwCmdGoalrushRanking : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdGoalrushRanking()
	{
	}

	/// <summary>
	/// 実行
	/// ゴールラッシュランキング情報を取得する
	/// </summary>
	public	void	ExecCmd(int _event_id, int _start_position, int _user_ranking_flag)
	{
		Init();

		SetIntParam("event_id", _event_id);
		SetIntParam("start_position", _start_position);
		SetIntParam("user_ranking_flag", _user_ranking_flag);

		Exec();
	}
		
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbEventGoalRush	ldb	= LDBManager.Instance.GetTable<LdbEventGoalRush>();
		ldb.ResponseGoalRushRanking(data["data"]);
		
		return 0;
	}
}
