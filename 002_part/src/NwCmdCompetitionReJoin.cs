/*
 * Rejoins the current competition event with a team and hands the reply to
 * LdbCompetition.ResponseCompetitionReJoin.
 */
using LitJson;

public class NwCmdCompetitionReJoin : NwCmdBase {

	private string first_send_time = string.Empty;

	public NwCmdCompetitionReJoin() { }

	public void SetFirstSendTime() {
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( int _team_id ) {
		Init();

		// リクエストのパラメータ作成
		//iOS版のログイン時間取得用
		if( string.IsNullOrEmpty( first_send_time ) ) {
			SetFirstSendTime();	
		}

		// イベント情報
		LdbEvent table_event = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo info = table_event.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam("event_id", info.event_id);
		SetIntParam( "team_id", _team_id );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字列をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		// Cleared once a reply is handled, so the next ExecCmd records a fresh time.
		first_send_time = string.Empty;

		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionReJoin( data["data"] );

		return 0;
	}


}
