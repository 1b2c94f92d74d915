/*
 * Retries a skill succession by sending the base player, the partner player array, the retry count
 * and the item id. The response goes to the player table; its "11" key sets the mission flag and
 * its "12" key feeds the premium player max update. MakeHashSource signs the plain parameters plus
 * the partner_player_mng_id array entries.
 */
using UnityEngine;
using System.Collections;

public class NwCmdSkillsuccessionRetry : NwCmdBase
{
	public NwCmdSkillsuccessionRetry()
	{
	}

	public void	ExecCmd( 
		long   skill_succession_base_player_mng_id ,    // スキルを教える側の選手のmng_id
		long[]	partner_player_mng_id              ,    // スキルを教わる側の選手ユニット（今回は複数人をぶっこんでも1人目のみ適用）
		int		money                              ,    // 使用するお金
		int 	retry_count                        ,    // 確認用リトライ回数
		int     use_item_id                             // 使用するアイテムのID
	)
	{
		Init();

		SetLongParam("skill_succession_base_player_mng_id"	, skill_succession_base_player_mng_id    );
		// The partner array is the only array parameter, which is why MakeHashSource adds just
		// partner_player_mng_id to hkeys.
		SetArrayParam("partner_player_mng_id",partner_player_mng_id, true);
		SetIntParam("retry_count"			, retry_count );
		SetIntParam("use_item_id",			  		use_item_id            );
		Exec();
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		LdbMyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		player.RetrySkillSyuutokuUpdate(data["data"]);

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag((int)data["data"]["11"]);

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		//プレミアム会員が一時的に育成枠を超えた分の4番目の変数を保存しておく
		user.UpdateToPremiumMemberPlayerMax(data["data"], "12");

		return 0;
	}

	public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		string hash_src = "uid=" + NetworkManager.Encode(uid.ToString()) + "&cver=" + NetworkManager.Encode(cver) + "&atime=" + NetworkManager.Encode(atime) + "&device=" + NetworkManager.Encode(device) + "&User-Agent=" + NetworkManager.Encode(user_agent) + "&sid=" + NetworkManager.Encode(sid) + "&";
		hkeys = "uid,cver,atime,device,User-Agent,sid";
		//----------
		//存在するパラメータから要素1の配列のパラメータを除外した文字列を作る
		foreach(System.Collections.DictionaryEntry i in wwwParam) 
		{
			string key = i.Key.ToString();
			// Example: a plain key retry_count with value 2 adds "retry_count=2&" to hash_src and
			// ",retry_count" to hkeys. Array keys containing '[' wait for the second loop.
			if(key.Contains("[")) continue;
			hash_src += i.Key + "=" + NetworkManager.Encode(i.Value.ToString()) + "&";
			hkeys += "," + i.Key;
		}
		//----------
		//１要素配列のパラメータkeyがある場合はあるkeyの配列にそれ以上要素は無いものとする
		hkeys += ","+"partner_player_mng_id";
		//配列のパラメータを文字列にする
		foreach(System.Collections.DictionaryEntry i in wwwParam)
		{
			string key = i.Key.ToString();
			//複数要素の配列の場合の処理
			if(key.Contains("partner_player_mng_id"))
			{
				hash_src += NetworkManager.Encode(key) + "=" + i.Value.ToString() + "&";
			}
		}
		//----------
		if (hash_src.Length > 0)
		{
			// Drops the trailing '&'. The length check always passes because the string starts
			// with the uid pair.
			hash_src = hash_src.Substring(0, hash_src.Length - 1); //最後の&を消去する。
		}
		return hash_src;
	}
}
