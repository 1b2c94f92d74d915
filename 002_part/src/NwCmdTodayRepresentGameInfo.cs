using LitJson;

/// <summary>
/// 機種統合リーグ最新情報取得通信通信コマンド.
/// </summary>
public class NwCmdTodayRepresentGameInfo : NwCmdBase 
{
	/// <summary>
	/// コンストラクタ(特に用途無し).
	/// </summary>
	public NwCmdTodayRepresentGameInfo()
	{
	}
	
/// <summary>
/// 実行.
/// </summary>
/// <param name="event_id">イベント</param>
	public void ExecCmd( int event_id )
	{
		Init();
		// The event id is sent unchecked. The reply is stored through LdbRepresent's today game
		// info handler.
		SetIntParam( "event_id", event_id ); 
		Exec();
	}
	
	/// <summary>
	/// 取得データ格納処理.
	/// </summary>
	protected override int MakeData( JsonData _data )
	{
		LdbRepresent ldb = LDBManager.Instance.GetTable<LdbRepresent>();
		ldb.ResponseTodayRepresentGameInfo( _data["data"] ); 
		return 0 ;
	}	
}
