/*
 * Sends a request with no parameters and hands the reply's "data" member to
 * LdbRepresent.ResponseRepresentProfile.
 */
using LitJson;

public class NwCmdRepresentProfile : NwCmdBase
{
	public NwCmdRepresentProfile() {}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbRepresent _table = LDBManager.Instance.GetTable<LdbRepresent>();
		_table.ResponseRepresentProfile(data["data"]);

		return 0;
	}
}
