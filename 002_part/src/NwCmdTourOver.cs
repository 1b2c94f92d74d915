/*
 * Reports the end of a world-tour match: stock numbers for the tour and the penetrate event,
 * scores, rewards, match stats and the random code, with a unique_id fixed on this instance's
 * first send. The reply goes to LdbUser, then LdbMission, then LdbPenetrateEvent. MakeHashSource
 * is overridden because the two arrays become indexed keys, which are signed after all plain
 * parameters.
 */
using System.Collections;
using LitJson;

/// <summary>
/// ワールドツアー試合終了
/// </summary>
public class NwCmdTourOver : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdTourOver()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(
		int[] get_stock_number,
		int[] get_stock_number_penetrate,
		int game_id_1,
		int game_id_2,
		int money,
		int exp,
		int event_item_id,
		int event_item_num,
		int score_1,
		int score_2,
		float defence_change_value,
		int combo_max,
		int defence_break_max,
		int penetrate_result
	)
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);

		// 空の配列は -1 一つで送る
		if (get_stock_number.Length == 0)
		{
			// For example, a match with no stock collected sends {-1} rather than an empty array.
			get_stock_number = new int[1] { -1 };
		}
		if (get_stock_number_penetrate.Length == 0)
		{
			get_stock_number_penetrate = new int[1] { -1 };
		}
		SetArrayParam("get_stock_number", get_stock_number, true);
		SetArrayParam("get_stock_number_penetrate", get_stock_number_penetrate, true);

		SetIntParam("game_id_1", game_id_1);
		SetIntParam("game_id_2", game_id_2);
		SetIntParam("money", money);
		SetIntParam("exp", exp);
		SetIntParam("score_1", score_1);
		SetIntParam("score_2", score_2);
		// Event rewards are optional: an id of -1 leaves out both event_item_id and
		// event_item_num.
		if (event_item_id >= 0)
		{
			SetIntParam("event_item_id", event_item_id);
			SetIntParam("event_item_num", event_item_num);
		}
		SetFloatParam("defence_change_value", defence_change_value);
		SetIntParam("combo_max", combo_max);
		SetIntParam("defence_break_max", defence_break_max);
		SetIntParam("penetrate_result", penetrate_result);

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", game.nw_random_code);

		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameOver(data["data"]);
		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		// guessed key: "05" is the one that no other reader of the tour answer takes (LdbUser.GameOver reads "06".."10")
		mission.SetMissionClearFlag((int)data["data"]["05"]);
		LdbPenetrateEvent penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		penetrate.ResponseTourOver(data["data"]);
		return 0;
	}

	/// <summary>
	/// 配列以外のパラメータを設定順に並べ、その後に配列の要素 (キーは Encode、値はそのまま) を続ける
	/// </summary>
	public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		// Header values are Encoded and joined in a fixed order, ahead of any command parameter.
		string hashsource =
			"uid=" + NetworkManager.Encode(uid.ToString()) + "&" +
			"cver=" + NetworkManager.Encode(cver) + "&" +
			"atime=" + NetworkManager.Encode(atime) + "&" +
			"device=" + NetworkManager.Encode(device) + "&" +
			"User-Agent=" + NetworkManager.Encode(user_agent) + "&" +
			"sid=" + NetworkManager.Encode(sid) + "&";
		hkeys = "uid,cver,atime,device,User-Agent,sid";
		foreach (DictionaryEntry param in wwwParam)
		{
			string key = param.Key.ToString();
			// Indexed array entries such as "get_stock_number[0]" are skipped here and appended by
			// the loops below.
			if (key.Contains("["))
			{
				continue;
			}
			hashsource += key + "=" + NetworkManager.Encode(param.Value.ToString()) + "&";
			hkeys += "," + key;
		}
		// Each array name is listed once in hkeys, although every element goes into the hash
		// source.
		hkeys += ",get_stock_number,get_stock_number_penetrate";
		foreach (DictionaryEntry param in wwwParam)
		{
			string key = param.Key.ToString();
			// The prefix includes "[", so get_stock_number_penetrate keys do not match here and
			// are added only by the next loop. Unlike plain parameters, the key is Encoded and the
			// value is not: get_stock_number[0]=3 adds Encode("get_stock_number[0]") + "=3&".
			if (key.StartsWith("get_stock_number["))
			{
				hashsource += NetworkManager.Encode(key) + "=" + param.Value.ToString() + "&";
			}
		}
		foreach (DictionaryEntry param in wwwParam)
		{
			string key = param.Key.ToString();
			if (key.StartsWith("get_stock_number_penetrate["))
			{
				hashsource += NetworkManager.Encode(key) + "=" + param.Value.ToString() + "&";
			}
		}
		// Drops the trailing "&" left by the last pair.
		return hashsource.Substring(0, hashsource.Length - 1);
	}
}
