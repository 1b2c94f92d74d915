/*
 * Requests a match against target_team_id in the current competition event, whose event_id is
 * looked up in the event table, and passes the result payload to
 * LdbCompetition.ResponseCompetitionMatching.
 */
using LitJson;

public class NwCmdCompetitionMatching : NwCmdBase {

	public NwCmdCompetitionMatching() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( int _target_team_id ) {
		Init();

		// リクエストのパラメータ作成
		// イベント情報
		LdbEvent table_event = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo info = table_event.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam("event_id", info.event_id);
		SetIntParam( "target_team_id", _target_team_id );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionMatching( data["data"] );
		return 0;
	}
}
