/*
 * Sends a study-abroad registration for a slot, player, country, club and club condition. It then
 * passes the reply's "data" member, plus four saved ids, to LdbStudyAbroad.GetResistData.
 */
using LitJson;

public class NwCmdStudyAbroadRegist : NwCmdBase
{
	public NwCmdStudyAbroadRegist() {}

	public int localId = 0;
	public long localPlyId = 0;
	public int localCountryId = 0;
	public int localClubId = 0;
	
	
	public void ExecCmd(int id, long plyId, int countryId, int clubId, int type, int param, int num)
	{
		Init();
		
		SetIntParam("slot_id", id);
		SetLongParam("player_mng_id", plyId);
		
		SetIntParam("country_id", countryId);
		SetIntParam("club_id", clubId);
		SetIntParam("club_condition_type", type);
		SetIntParam("club_condition_id", param);
		SetIntParam("club_condition_num", num);
		
		// These are set before Exec so that MakeData, which receives only the reply, can pass the
		// ids on.
		localId = id;
		localPlyId = plyId;
		localCountryId = countryId;
		localClubId = clubId;
		
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{
		LdbStudyAbroad _table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		_table.GetResistData(data["data"], localId, localPlyId, localCountryId, localClubId);

		return 0;
	}
}
