/*
 * Runs a skill succession by sending the base player, the partner player array and money. The
 * response goes to the player table; key "12" sets the mission flag and key "13" feeds the premium
 * player max update. MakeHashSource builds the signing string the same way as the retry command,
 * with partner_player_mng_id as the array key.
 */
using UnityEngine;
using System.Collections;

public class NwCmdSkillsuccessionUpdate : NwCmdBase
{
	public NwCmdSkillsuccessionUpdate()
	{
	}

	public void	ExecCmd( long   skill_succession_base_player_mng_id , long[]	partner_player_mng_id , int money )
	{
		Init();

		SetLongParam("skill_succession_base_player_mng_id"	, skill_succession_base_player_mng_id        );
		SetArrayParam("partner_player_mng_id",partner_player_mng_id, true);
		SetIntParam("money"					, money );
		Exec();
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		LdbMyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// These response keys are one higher than the retry command's ("12"/"13" here against
		// "11"/"12"), so each command must read its own keys.
		player.SkillSyuutokuUpdate(data["data"]);

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag((int)data["data"]["12"]);

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		//プレミアム会員が一時的に育成枠を超えた分の4番目の変数を保存しておく
		user.UpdateToPremiumMemberPlayerMax(data["data"], "13");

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
				// Any key containing partner_player_mng_id is added with the key encoded and the
				// value appended as is. The pair is not added to hkeys, which already names the
				// array once.
				hash_src += NetworkManager.Encode(key) + "=" + i.Value.ToString() + "&";
			}
		}
		//----------
		if (hash_src.Length > 0)
		{
			hash_src = hash_src.Substring(0, hash_src.Length - 1); //最後の&を消去する。
		}
		return hash_src;
	}
}
