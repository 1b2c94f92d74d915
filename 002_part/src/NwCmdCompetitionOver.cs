/*
 * Reports the end of a competition match. ExecCmd collects the caller's results along with values
 * already held by the competition, event and game tables: the opponent id, the team bonus, the
 * event_id, both scores and the random code. MakeData then lets the user and mission tables apply
 * the reply. MakeHashSource writes the header fields, then the scalar parameters, then the
 * get_stock_number entries, and adds each name it writes to hkeys.
 */
using System;
using System.Collections;
using System.Linq;
using LitJson;

public class NwCmdCompetitionOver : NwCmdBase {

	public NwCmdCompetitionOver() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd( int[] get_stock_number, int point, int money, int exp, float defence_change_value, int combo_max, int defence_break_max ) {
		Init();

		// リクエストのパラメータ作成
		
		// 一連番号セットのことです。フレンドの場合はストーリーと同じ 値が入ります。
		// アイテムが0件だった場合は -1 が入ります（ロジック上、１つの値が必要なので. 欠損してもきちんと処理できるので、クライアント側での特別な変 更は不要です）
		if ( get_stock_number.Length == 0 ) {
			get_stock_number = new int[] { -1, };
		}
		SetArrayParam( "get_stock_number", get_stock_number, true );
		
		//相手ユーザーID
		LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
		// The opponent and the bonus are read from the competition table's current state, so it
		// must already hold the matched adversary and the user info when this runs.
		SetIntParam("aite_user_id", table.current_adversary.user_id );
		//ポイント獲得数
		SetIntParam("point", point );
		
		//ボーナス
		SetFloatParam("variable_bonus_rate", table.user_info.team_bonus );
		
		//ゲームイベントＩＤ
		LdbEvent event_table = LDBManager.Instance.GetTable< LdbEvent >();
		LdbEvent.EventInfo event_info = event_table.SearchEvent( LdbEvent.Event_Type.Competition );
		SetIntParam( "event_id", event_info.event_id );

		// マルチプレイ用スコア		
		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		// score_1 is this player's score and score_2 the opponent's, as held in the game table.
		SetIntParam( "score_1", ldb_game.my_score );
		SetIntParam( "score_2", ldb_game.op_score );
		
		SetIntParam("money", money );
		SetIntParam("exp", exp );
		//守備力変動値
		SetFloatParam("defence_change_value", defence_change_value );
		//最大コンボ数
		SetIntParam("combo_max", combo_max );
		//防御崩し最大数
		SetIntParam("defence_break_max", defence_break_max );
		SetStrParam( "rand", ldb_game.nw_random_code );

		// 実行
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameOver( data[ "data" ] );

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag( (int)data[ "data" ][ "07" ] );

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
			// Bracketed keys are array entries, deferred to the second loop so they come after
			// every scalar pair.
			if ( key.Contains("[") ) {
				continue;
			}

			result += item.Key + "=" + NetworkManager.Encode(item.Value.ToString()) + "&";
			hkeys += "," + item.Key;
		}

		// 配列部分のハッシュ
		hkeys += ",get_stock_number";
		foreach ( DictionaryEntry item in wwwParam ) {
			// 文字列化
			string key = item.Key.ToString();
			if ( key.Contains("get_stock_number") ) {
				result += NetworkManager.Encode(key) + "=" + item.Value.ToString() + "&";
			}
		}

		// 最後の1文字は& はいらない
		if ( result.Length > 0 ) {
			// The string always begins with "uid=", so this always removes the trailing "&"; for
			// example "...&k=v&" becomes "...&k=v".
			result = result.Substring(0, result.Length - 1);
		}
		return result;
	}
}
