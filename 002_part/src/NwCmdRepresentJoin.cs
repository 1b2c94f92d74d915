/*
 * Sends a join request for an event with the regulation check flag set to 1. The response goes to
 * the represent table, and its "01" key sets the mission clear flag.
 */
using UnityEngine;

public class NwCmdRepresentJoin : NwCmdBase
{
	public NwCmdRepresentJoin()
	{
	}

	public void	ExecCmd( int event_id )
	{
		Init();

		SetIntParam("event_id", event_id);
		// レギュレーションを考慮するよ。
		int check_on = 1;
		SetIntParam( "leguration_check_flag", check_on );

		Exec();
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
		represent.ResponseRepresentJoin(data["data"]);

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag((int)data["data"]["01"]);

		return 0;
	}
}
