/*
 * Asks the server for the competition history of the given user_id and hands the payload to
 * LdbCompetition.ResponseCompetitionHistory.
 */
using LitJson;

public class NwCmdCompetitionHistory : NwCmdBase {

	public NwCmdCompetitionHistory() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( int user_id ) {
		Init();

		// リクエストのパラメータ作成
		SetIntParam( "user_id", user_id );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュ計算で使われる文字列をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		table.ResponseCompetitionHistory( data["data"] );
		return 0;
	}
}
