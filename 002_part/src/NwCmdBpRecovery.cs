/*
 * Spends a chosen number of a chosen item to recover BP in the current raid event: ExecCmd sends
 * the item type, the count and the raid table's event_id, and MakeData passes the response payload
 * back to that same raid table.
 */
using LitJson;

public class NwCmdBpRecovery : NwCmdBase {

	public NwCmdBpRecovery() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( LdbUser.ItemId mode, int use_num ) {
		Init();

		// リクエストのパラメータ作成
		// 使用するアイテム
		SetIntParam( "use_item_type", (int)mode );
		// 使用するアイテムの数
		SetIntParam( "use_item_num", use_num );
		// イベントＩＤ
		LdbEventRaid eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		SetIntParam( "event_id", eventraid.event_id );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbEventRaid eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		eventraid.ResponseRecoveryBp( data["data"] );
		return 0;
	}
}
