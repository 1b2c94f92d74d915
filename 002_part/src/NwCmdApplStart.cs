/*
 * Sends the app-start request with no extra parameters. On reply it passes the "data" object to
 * the user, tutorial, information and event tables and to many other tables and managers, each
 * reading its own part. The "15" and "16" entries are handed over as sub-objects.
 */
using LitJson;

/// <summary>
/// アプリケーション開始: ユーザー、イベント、お知らせ、各種バージョンと設定をまとめて取得する
/// </summary>
public class NwCmdApplStart : NwCmdBase
{
	public NwCmdApplStart()
	{
	}

	public void ExecCmd()
	{
		// Init clears the parameters and status left from an earlier send.
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		JsonData j = data["data"];
		LDBManager ldb = LDBManager.Instance;

		ldb.GetTable<LdbUser>().UpdateApplStart(j);
		ldb.GetTable<LdbTutorial>().NetworkGuideFlag(j);
		// "15" お知らせ一覧, "16" イベント一覧
		ldb.GetTable<LdbInformation>().UpdateApplStart(j["15"]);
		ldb.GetTable<LdbEvent>().UpdateEventList(j["16"]);

		SequenceManager.Instance.ResponseApplStart(j);
		AssetBundleManager.Instance.ResponseApplstart(j);
		ModelManager.Instance.ResponseApplStart(j);

		ldb.GetTable<LdbMasterDatas>().ResponseApplstartForUniformMaster(j);
		ldb.GetTable<LdbMasterDatas>().ResponseApplstartForEmblemMaster(j);
		ldb.GetTable<LdbEventTimeAtack>().ResponseApplStart(j);
		ldb.GetTable<LdbEventGoalRush>().ResponseApplStart(j);
		ldb.GetTable<LdbCrownMatch>().ResponseApplStart(j);
		ldb.GetTable<LdbArena>().ResponseApplStart(j);
		ldb.GetTable<LdbPresent>().ResponseApplStart(j);
		ldb.GetTable<LdbGame>().ResponseApplStart(j);
		ldb.GetTable<LdbReward>().ResponseApplStart(j);
		ldb.GetTable<LdbMyPlayer>().ResponseApplStart(j);
		ldb.GetTable<LdbLeague2>().ResponseApplStart(j);
		ldb.GetTable<LdbFriendEvent>().ResponseApplStart(j);
		ldb.GetTable<LdbRentalList>().ResponseRentalHistoryList(j);
		return 0;
	}
}
