/*
 * Fetches the player's standing in the current competition event: only the event_id from the event
 * table's Competition entry is sent, and the reply goes to
 * LdbCompetition.ResponseCompetitionPoint.
 */
using LitJson;

public class NwCmdCompetitionPoint : NwCmdBase {

	public NwCmdCompetitionPoint() { }

	// 新規直接呼び出し用の実行メソッド
	public void ExecCmd() {
		Init();

		// リクエストのパラメータ作成
		// イベント情報
		LdbEvent table_event = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo info = table_event.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam("event_id", info.event_id);

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionPoint( data["data"] );
		return 0;
	}
}
