/*
 * Joins the current competition event with the chosen team: the event_id comes from the event
 * table's Competition entry, and the response payload goes to
 * LdbCompetition.ResponseCompetitionJoin.
 */
using LitJson;

public class NwCmdCompetitionJoin : NwCmdBase {

	public NwCmdCompetitionJoin() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( int _team_id ) {
		Init();

		// リクエストのパラメータ作成
		// イベント情報
		LdbEvent table_event = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo info = table_event.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam("event_id", info.event_id);
		SetIntParam( "team_id", _team_id );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionJoin( data["data"] );
		return 0;
	}
}
