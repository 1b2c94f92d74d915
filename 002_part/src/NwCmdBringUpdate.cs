/*
 * Sends a training request for one base player fed by an array of material players, then applies
 * the response to the player, mission and user tables. MakeHashSource writes the fixed header
 * fields, then every scalar request parameter, then the array entries. Each time it writes a name,
 * it adds the same name to hkeys, so both describe the same key order.
 */
using System;
using System.Collections;
using System.Linq;
using LitJson;

public class NwCmdBringUpdate : NwCmdBase {

	public NwCmdBringUpdate() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( long base_player_mng_id, long[] partner_player_mng_id, int explosion_rate, int money, int growth_type ) {
		Init();

		// リクエストのパラメータ作成

		// ベース育成対象プレイヤーUID
		SetLongParam( "bring_base_player_mng_id", base_player_mng_id );
		// 育成材料プレイヤーUIDの配列
		SetArrayParam( "partner_player_mng_id", partner_player_mng_id, true );
		// 育成爆発確率
		SetIntParam( "explosion_rate", explosion_rate );
		// 強化金額
		SetIntParam( "money", money );
		// 育成フラグ
		SetIntParam( "growth_type", growth_type );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		// 指定したプレイヤーを強化します。
		LdbMyPlayer myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		myplayer.IkuseiUpdate( data[ "data" ] );

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag( (int)data[ "data" ][ "39" ] );

		// プレミアム会員獲得用
		LdbUser _LdbUser = LDBManager.Instance.GetTable<LdbUser>();
		_LdbUser.UpdateToPremiumMemberPlayerMax( data["data"], "50" );
		
		return 0;
	}

	/// <summary>
	/// ハッシュ取得用文字列
	/// </summary>
	public override string MakeHashSource( int uid, string cver, string atime, string device, string user_agent, string sid ) {
		string result = "uid=" + NetworkManager.Encode(uid.ToString()) + "&cver=" + NetworkManager.Encode(cver) + "&atime=" + NetworkManager.Encode(atime) + "&device=" + NetworkManager.Encode(device) + "&User-Agent=" + NetworkManager.Encode(user_agent) + "&sid=" + NetworkManager.Encode(sid) + "&";
		hkeys = "uid,cver,atime,device,User-Agent,sid";

		// 配列以外の連想配列ハッシュ
		foreach( DictionaryEntry item in wwwParam ) {
			// 文字列化してチェック
			string key = item.Key.ToString();
			// Keys holding "[" are array entries; they are left for the second loop so that the
			// array part always follows the scalars.
			if ( key.Contains("[") ) {
				continue;
			}

			result += item.Key + "=" + NetworkManager.Encode(item.Value.ToString()) + "&";
			hkeys += "," + item.Key;
		}

		// 配列部分のハッシュ
		hkeys += ",partner_player_mng_id";
		foreach ( DictionaryEntry item in wwwParam ) {
			// 文字列化
			string key = item.Key.ToString();
			if ( key.Contains("partner_player_mng_id") ) {
				result += NetworkManager.Encode(key) + "=" + item.Value.ToString() + "&";
			}
		}

		// 最後の1文字は& はいらない
		if ( result.Length > 0 ) {
			// result always starts with "uid=", so this always drops the final "&"; for example
			// "...&k=5&" becomes "...&k=5".
			result = result.Substring(0, result.Length - 1);
		}
		return result;
	}
}
