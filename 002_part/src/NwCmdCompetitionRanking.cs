/*
 * Requests a competition ranking page for the current event and hands it to
 * LdbCompetition.ResponseCompetitionRanking. The three caller values are sent unchanged; for
 * example team_id 0 with user_ranking_flag 1 asks for the user ranking covering places 4 to 9.
 */
using LitJson;

public class NwCmdCompetitionRanking : NwCmdBase {

	public NwCmdCompetitionRanking() { }

	/// <summary>
	/// 新規外部呼び出し用の実行メソッド
	/// </summary>
	/// <param name="_team_id">0の時はユーザ情報 0以外はチーム情報</param>
	/// <param name="_start_position">チーム情報の時に使用</param>
	/// <param name="_user_ranking_flag">0なら1-6位 1なら4-9位のランキング表示</param>
	public void ExecCmd( int _team_id, int _start_position, int _user_ranking_flag ) {
		Init();

		// リクエストのパラメータ作成
		// イベント情報
		LdbEvent table_event = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo info = table_event.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam("event_id", info.event_id);
		SetIntParam( "team_id", _team_id );
		SetIntParam( "start_position", _start_position );
		SetIntParam( "user_ranking_flag", _user_ranking_flag );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュ計算で使われる文字列をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionRanking( data["data"] );
		return 0;
	}
}
