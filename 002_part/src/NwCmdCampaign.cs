/*
 * Forwards the campaign identifiers held by AtomManager to the server. It stores the verdict back
 * on AtomManager as a name, a result code and a count of successful campaigns.
 */
using LitJson;


public class NwCmdCampaign : NwCmdBase {

	public NwCmdCampaign() { }

	// 外部呼び出し用実行メソッド
	public void ExecCmd() {
		Init();
		AtomManager atom = AtomManager.Instance;
		// Atom SDK からキャンペーン情報取得（端末が持っている）
		string atom_cid = atom.atom_cid;
		SetStrParam( "cid", atom_cid );
		string campaign_code = atom.campaign_code;
		SetStrParam( "entry_code", campaign_code );
		string atom_serial = atom.atom_serial;
		SetStrParam( "serial_code", atom_serial );
		string campaign_property = atom.campaign_property;
		SetStrParam( "cid_property", campaign_property );
		Exec();
	}

	// レスポンス処理
	protected override int MakeData( JsonData data ) {
		AtomManager atom = AtomManager.Instance;

		// The count is reset before any field is read, so if reading the payload fails partway it
		// stays 0 rather than keeping an earlier value.
		atom.nw_campaign_num = 0;
		//キャンペーン名を格納
		atom.nw_campaign_name = data[ "data" ][ "00" ].ToString();
		//判定結果を格納
		atom.nw_campaign_result = (int)data[ "data" ][ "01" ];
		//成功したキャンペーン数を格納
		atom.nw_campaign_num = (int)data[ "data" ][ "02" ];
		return 0;
	}
}
