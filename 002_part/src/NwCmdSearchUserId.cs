/*
 * Looks up a user by an integer search code and hands the reply's "data" member to
 * LdbFriend.ResponseSearch.
 */
using LitJson;

public class NwCmdSearchUserId : NwCmdBase
{
	public NwCmdSearchUserId() {}

	/// <summary>
	/// ﾌﾚﾝﾄﾞ_ﾌﾚﾝﾄﾞｺｰﾄﾞ検索
	/// </summary>
	public void ExecCmd(int search_code)
	{
		Init();
		SetIntParam("search_code", search_code);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbFriend _table = LDBManager.Instance.GetTable<LdbFriend>();
		_table.ResponseSearch(data["data"]);

		return 0;
	}
}
