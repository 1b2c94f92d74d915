/*
 * Requests opening of a study-abroad slot, sending the slot id and the item type, param and num.
 * It passes the reply's "data" member to LdbStudyAbroad.SetOpenSlotData.
 */
using LitJson;

public class NwCmdStudyAbroadSlotOpen : NwCmdBase
{
	public NwCmdStudyAbroadSlotOpen() {}

	public void ExecCmd(int id, int type, int param, int num)
	{
		Init();
		SetIntParam("slot_id", id);
		SetIntParam("slot_item_type", type);
		SetIntParam("slot_item_param", param);
		SetIntParam("slot_item_num", num);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbStudyAbroad _table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		_table.SetOpenSlotData (data["data"]);
		return 0;
	}
}
