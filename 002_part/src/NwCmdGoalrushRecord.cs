/*
 * Fetches goal rush data for one event. MakeData stores the reply's data node in LdbEventGoalRush
 * through ResponseGoalRushRecord.
 */
using UnityEngine;

public class NwCmdGoalrushRecord : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdGoalrushRecord()
	{
	}

	/// <summary>
	/// 実行
	/// ゴールラッシュ情報を取得する
	/// </summary>
	public	void	ExecCmd(int _event_id)
	{
		Init();
	
		// -1 means the event id is taken from the GoalRush event that LdbEvent finds, not from the
		// caller.
		if ( _event_id == -1 ) {
			LdbEvent ldb_event	= LDBManager.Instance.GetTable<LdbEvent>();
			LdbEvent.EventInfo	ivent_info	=	ldb_event.SearchEvent( LdbEvent.Event_Type.GoalRush );
			SetIntParam("event_id", ivent_info.event_id);
		}
		else {
			SetIntParam("event_id", _event_id);
		}

		Exec();
	}
		
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbEventGoalRush	ldb	= LDBManager.Instance.GetTable<LdbEventGoalRush>();
		ldb.ResponseGoalRushRecord(data["data"]);
		
		return 0;
	}
}
