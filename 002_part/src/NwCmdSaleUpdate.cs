/*
 * Sells the given players by mng id and applies the response: the premium player max from key "05"
 * and the mission flag from "01". When "06" is present, a reward list is built, reordered, stored
 * in get_items and granted through DirectGetItems. MakeHashSource builds the signing string from
 * the plain parameters plus the player_mng_id array entries.
 */
using UnityEngine;
using System.Collections;

public class NwCmdSaleUpdate : NwCmdBase
{

	/// <summary>
	/// Null until a response containing "06" is handled. ExecCmd resets it, so no earlier sale's
	/// items remain.
	/// </summary>
	public LdbUser.ITEM_DATA[] get_items;

	public NwCmdSaleUpdate()
	{
	}

	public void	ExecCmd(long[]	player_mng_id)
	{
		//varデフォルト化
		get_items = null;

		Init();

		SetArrayParam("player_mng_id",	 player_mng_id, true);
		Exec();
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.UpdateToPremiumMemberPlayerMax(data["data"],"05");	//	01->05に変更：分割売却時にプレミアム解除が行われるので、その問題を回避

		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag((int)data["data"]["01"]);

		if(((System.Collections.IDictionary)data["data"]).Contains("06"))//同じ売却ボックスから分割売却した場合、特殊ボーナスの処理的に如何なる場合でも常にJsonが降りてこない
		{
			System.Collections.Generic.List<LdbUser.ITEM_DATA> fix_reward = new System.Collections.Generic.List<LdbUser.ITEM_DATA>(); //100ジェム予定アイテム以外
			System.Collections.Generic.List<LdbUser.ITEM_DATA> last_reward = new System.Collections.Generic.List<LdbUser.ITEM_DATA>(); //100ジェムアイテムと9円ガチャ（予定）
			for(int x=0; x<data["data"]["06"].Count; x++)
			{
				// Entries are keyed by two-digit index strings, so x=3 reads "03". This relies on
				// keys running from "00" to Count-1 without gaps.
				string i = string.Format("{0:D2}", x);
				
				LdbUser.ITEM_DATA reward = new LdbUser.ITEM_DATA();
				reward.type			= (LdbUser.BonusType)(int)data["data"]["06"][i]["00"];
				reward.param		= (int)data["data"]["06"][i]["01"];
				reward.num			= (int)data["data"]["06"][i]["02"];
				// total_num is parsed from its text form with long.Parse, so a non-numeric value
				// throws FormatException.
				reward.total_num	= long.Parse(data["data"]["06"][i]["03"].ToString());

				//100ジェム、99円ガチャ
				if(reward.type == LdbUser.BonusType.MONEY || (reward.type == LdbUser.BonusType.ITEM && reward.param == 10))
				{
					//「最後に並び替える」リストへ追加
					last_reward.Add(reward);
				}
				else
				{
					//「これまで通りの順で表示する」リストへ追加
					fix_reward.Add(reward);
				}
			}
			// MONEY rewards and ITEM rewards with param 10 are sorted by descending type value,
			// then every other reward is appended in received order. These rewards therefore come
			// first in get_items. List.Sort does not keep the order of entries with equal type.
			last_reward.Sort((LdbUser.ITEM_DATA _a, LdbUser.ITEM_DATA _b) => { return (int)_b.type - (int)_a.type; });
			last_reward.AddRange(fix_reward);	//最後に並び替えたリストへ、これまで通りの順で表示するリストを足して完成

			get_items = last_reward.ToArray();

			user.DirectGetItems(get_items);
		}else
		{
			get_items = null;
		}
		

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
		hkeys += ","+"player_mng_id";
		//配列のパラメータを文字列にする
		foreach(System.Collections.DictionaryEntry i in wwwParam)
		{
			string key = i.Key.ToString();
			//複数要素の配列の場合の処理
			if(key.Contains("player_mng_id"))
			{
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
