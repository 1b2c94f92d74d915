using LitJson;

/// <summary>
/// リーグ統合最新情報取得通信通信コマンド.
/// </summary>
public class NwCmdTodayLeagueGameInfo : NwCmdBase 
{
	/// <summary>
	/// コンストラクタ(特に用途無し).
	/// </summary>
	public NwCmdTodayLeagueGameInfo()
	{
	}
	
/// <summary>
/// 実行.
/// </summary>
	public void ExecCmd(  )
	{
		// It takes no parameters. The reply is stored through LdbLeague2.ResponseLeague2GameInfo.
		Init();
		Exec();
	}
	
	/// <summary>
	/// 取得データ格納処理.
	/// </summary>
	protected override int MakeData( JsonData _data )
	{
		LdbLeague2 ldb = LDBManager.Instance.GetTable<LdbLeague2>();
		ldb.ResponseLeague2GameInfo( _data["data"] ); 
		return 0 ;
	}	
}
