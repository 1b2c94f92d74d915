/*
 * Fetches my-page info, flagging whether it follows login, and fans the single "data" node out to
 * nine tables in a fixed order.
 */
using LitJson;

/// <summary>
/// マイページ情報取得
/// </summary>
public class NwCmdMyPage : NwCmdBase
{
	public NwCmdMyPage()
	{
	}

	/// <param name="is_login">ログイン直後・試合後の取得なら true、定期更新なら false</param>
	public void ExecCmd(bool is_login)
	{
		Init();
		// The bool goes out as an int, 1 for true and 0 for false.
		SetIntParam("is_login", is_login ? 1 : 0);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		// Read once and shared by every table below, each of which takes its own parts.
		JsonData j = data["data"];
		LDBManager ldb = LDBManager.Instance;

		ldb.GetTable<LdbMyPage>().UpdateMyPage(j);
		ldb.GetTable<LdbAllPlayer>().SetupFromMyPage(j);
		ldb.GetTable<LdbUser>().UpdateMyPage(j);
		ldb.GetTable<LdbArena>().ResponseMyPage(j);
		ldb.GetTable<LdbCompetition>().ResponseMypage(j);
		ldb.GetTable<LdbEventRaid>().ResponseMyPage(j);
		ldb.GetTable<LdbMedalShop>().ResponseMyPage(j);
		ldb.GetTable<LdbPenetrateEvent>().ResponseMyPage(j);
		ldb.GetTable<LdbRepresent>().ResponseMyPage(j);
		return 0;
	}
}
