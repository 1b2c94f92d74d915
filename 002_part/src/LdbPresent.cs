/*
 * Keeps the player's present box: JSON from server responses is parsed into a Present array, an
 * UnReceivedPresent array and a preview player. Coroutines send network commands to list, receive,
 * sell and preview presents. The Response and Update methods take JSON whose keys are two-digit
 * strings and fill the shared fields. Each coroutine gets a command from NetworkManager, polls
 * IsFinished once per frame, then reads those fields. Receiving drops the taken presents from the
 * local array, applies each one's effect to the user or tactical-skill tables, and reloads the
 * team when a player was gained. Static helpers map item master ids and bonus types to
 * PresentType.
 */
using System;
using System.Collections;
using UnityEngine;
using LitJson;

public class LdbPresent : LDBTableBase
{
	/// <summary>
	/// Card and Item are aliases for Player, so all three equal 0 and RecoverBottle continues from
	/// 0 as 1. Max and Type_Len share the value after GbPass. The server sends a present's type as
	/// these integer values.
	/// </summary>
	public enum PresentType
	{
		Player,				//選手
		Card = Player,		//選手カード (アイコン分類 1)
		Item = Card,
		RecoverBottle,		//回復びん
		ContinueTicket,		//コンテニュー券
		PlayerMaxTicket,	//選手最大保有数拡張券
		FriendMaxTicket,	//フレンド最大保有数拡張券
		GachaTicket,		//ガチャチケット
		GoldenBall,			//ゴールデンボール
		FriendPoint,		//フレンドポイント
		Money,				//お金
		BpRecoveryBottle,	// BP回復びん
		CpRecoveryBottle,	// CP回復びん
		Medal,				// メダル
		TacticalSkill,		// 戦術スキル
		TacticalSkillSlot,	// 戦術スキルスロット
		StudyAbroadTicket, 	// 留学チケット
		Exp,				// 経験値

		RareMedal,			//	レアメダル
		SpecialStudyAbroadTicket,	// 留学チケット(スペシャル)
		LoungeMaxTicket, 	//	ラウンジ最大保有数拡張券
		TreasureBoxGold,	//	金の宝箱
		TreasureBoxSilver,	//	銀の宝箱
		TreasureBoxKey,		//	宝箱の鍵
		BadgeBronze,		//	栄誉バッジ(銅)
		BadgeSilver,		//	栄誉バッジ(銀)
		BadgeGold,			//	栄誉バッジ(金)

		Uniform,			// ユニフォーム
		Emblem,				// エンブレム
		GbPass,				// GBパス

		Max,
		Type_Len = Max,
	}

	/// <summary>
	/// Bit flags that can be combined; ALL is 0, meaning no bit is set. The value comes from key
	/// "129" in ResponseApplStart.
	/// </summary>
	[Flags]
	public enum BOX_FILTER
	{
		ALL = 0,
		PLAYER = 0x001,
		HEADCOACH = 0x002,
		COACH = 0x004,
		ITEM = 0x008,
		TACTICALSKILL = 0x010,
		GB = 0x020,
		MISSANGA = 0x040,
	}

	/// <summary>
	/// Upper bound applied to the range end in GetNetworkPresentRangeList, so a request for entries
	/// 0 to 1200 is sent as 0 to 999.
	/// </summary>
	public const int MAX_PRESENT_COUNT = 999;

	/// <summary>
	/// Depending on type, param is passed on as a gacha ticket kind, tactical skill id, uniform id
	/// or emblem id in PresentGetEffect, while num is the amount added. param_ex_1 and param_ex_2
	/// are only filled for Player presents and stay 0 otherwise.
	/// </summary>
	public struct Present
	{
		public int	present_id;		//プレゼントID
		public int	icon_id;		//アイコンID
		public string name;			//名前
		public string explanation;	//テキスト
		public PresentType	type;	//プレゼントの種類
		public int	param;			//選手ならmaster_id、アイテムならitem_id
		public int	num;			//アイテムなら個数

		public int	param_ex_1;		//オプションパラメータ
		public int	param_ex_2;		//オプションパラメータ
	}

	/// <summary>
	/// ResponseGetPresent maps any reason code other than 1 or 0x63 (99) to Other, so only these
	/// two values are ever stored.
	/// </summary>
	public enum UnReceivedReason
	{
		TimeOut = 0x01,
		Other	= 0x63,
	}

	public struct UnReceivedPresent
	{
		public int present_id;		//プレゼントID
		public UnReceivedReason	reason; //未受取り理由
		public int is_receive;		//受取り済みなら 1 (端末で設定)
	}


	/// <summary>
	/// Holds the current page of presents, as rebuilt by UpdateRangeInfo or by removal after a
	/// receive. It is never null once Start has run.
	/// </summary>
	private Present[]				presents;
	public	Present[]				Presents { get { return presents; } }

	private UnReceivedPresent[]		unReceivedPresents;
	public	UnReceivedPresent[]		UnReceivedPresents { get { return unReceivedPresents; } }

	/// <summary>
	/// Preview of the player a gacha-type present would give, filled by ResponseGachaPlayerInfo. A
	/// player_id of -1 means the response was not an object.
	/// </summary>
	private LdbGame.GamePlayer		gacha_player_info;
	public	LdbGame.GamePlayer		GachaPlayerInfo  { get { return gacha_player_info; }}

	private int						gacha_player_info_limit_break;
	public	int						GachaPlayerInfoLimitBreak { get { return gacha_player_info_limit_break; }}

	/// <summary>
	/// Reset to false when an update or receive starts and set to true only when the command
	/// succeeds; on error it stays false.
	/// </summary>
	private bool					is_finish_present_update = false;
	public	bool					Is_finish_present_update { get { return is_finish_present_update; } }

	private bool					is_finish_receive_present = false;
	public	bool					Is_finish_receive_present { get { return is_finish_receive_present; } }

	/// <summary>
	/// Reset to 0 before each update or receive, then overwritten by ResponseGetPresent only when
	/// the response carries the error key.
	/// </summary>
	private int						get_present_error = 0;
	public	int						Get_present_error { get { return get_present_error; } }

	private bool					is_last_error = false;
	public	bool					IsLastError { get { return is_last_error; } set { is_last_error = value; } }

	private int						present_num = 0;
	public	int						Present_num { get { return present_num; } }
	private int						filtered_present_num = 0;
	public	int						FilteredPresent_num { get { return filtered_present_num; } }

	/// <summary>
	/// Both range results stay at -1 unless the last range response carried key "03".
	/// </summary>
	private int						range_start_result = -1;
	public	int						RangeStartResult { get { return range_start_result; } }
	private int						range_end_result = -1;
	public	int						RangeEndResult { get { return range_end_result; } }


	public BOX_FILTER				box_filter;


	//--------------------------------------------------
	//	ゲームロード時の情報取得
	//--------------------------------------------------
	void Start()
	{
		// Empty arrays let the loops in the coroutines and GetGachaPlayerInfo run before any
		// server response has arrived.
		presents = new Present[0];
		unReceivedPresents = new UnReceivedPresent[0];
	}

	// ゲーム初期化通信終了時にサーバーから送られてくる情報を基に表示を更新
	public void ResponseApplStart(JsonData j)
	{
		// A malformed "129" value is swallowed by the empty catch, so box_filter keeps whatever it
		// held before.
		if((j as JsonData).IsObject)
		{
			try
			{
				if(((IDictionary)j).Contains("129"))	// プレゼント画面：フィルタ情報
				{
					box_filter = (BOX_FILTER)(int)j["129"];
				}
			}
			catch(Exception)
			{
			}
		}
	}

	//--------------------------------------------------
	//	NW通信応答
	//--------------------------------------------------
	public void UpdateInfo(JsonData j)
	{
		// Only the total count is read from key "100"; on an object the present array is left as
		// it was.
		if(j.IsObject)
		{
			present_num = (int)j["100"];
		}
		else
		{
			presents = new Present[0];
			present_num = 0;
		}
	}


	public void UpdateRangeInfo(JsonData j)
	{
		if(j.IsObject)
		{
			// Each entry under "00" is keyed by its index with two digits, so entry 5 is read from
			// "05". Fields "00" to "06" of each entry hold id, icon, name, text, type, param and
			// count.
			if((j as IDictionary) != null && (j as IDictionary).Contains("00"))
			{
				// This local count is the number of entries in the returned page; it shadows the
				// field, which is set from key "01" further down.
				int present_num = j["00"].Count;
				presents = new Present[present_num];
				for(int i = 0; i < present_num; i++)
				{
					string key = string.Format("{0:D2}", i);
					presents[i].present_id		= (int)j["00"][key]["00"];
					presents[i].icon_id			= (int)j["00"][key]["01"];
					presents[i].name			= j["00"][key]["02"].ToString();
					presents[i].explanation		= j["00"][key]["03"].ToString();
					presents[i].type			= (PresentType)(int)j["00"][key]["04"];
					presents[i].param			= (int)j["00"][key]["05"];
					presents[i].num				= (int)j["00"][key]["06"];
					
					// A GB pass is always stored with a count of 1, whatever count the server
					// sent.
					if(presents[i].type == PresentType.GbPass)
					{
						presents[i].num = 1;
					}

					// 説明文にオプションパラメータが入っている場合は最初の'|'で区切り、それ以降のデータはオプションパラメータに格納
					if(presents[i].type == PresentType.Player)
					{
						// The text is cut at every '|'. For "abc|1|37" the explanation becomes
						// "abc", param_ex_1 becomes 1 and, because it is 1, param_ex_2 becomes 37.
						// With "abc|2|37" the third part is ignored.
						string[] text = presents[i].explanation.Split('|');
						presents[i].explanation = text[0];
						if(1 < text.Length)
						{
							presents[i].param_ex_1 = int.Parse(text[1]);
							if(2 < text.Length)
							{
								if(presents[i].param_ex_1 == 1)
								{
									presents[i].param_ex_2 = int.Parse(text[2]);
								}
							}
						}
					}
				}
			}
			else
			{
				presents = new Present[0];
			}
			// Key "01" is read on every object response, even when "00" was absent.
			present_num = (int)j["01"];

			// Unlike the range fields, filtered_present_num keeps its previous value when "02" is
			// missing.
			if(((IDictionary)j).Contains("02"))
			{
				filtered_present_num = (int)j["02"];
			}

			if(((IDictionary)j).Contains("03"))
			{
				range_start_result = (int)j["03"]["00"];
				range_end_result = (int)j["03"]["01"];
			}
			else
			{
				range_start_result = -1;
				range_end_result = -1;
			}
		}
		else
		{
			presents = new Present[0];
			present_num = 0;
			range_start_result = -1;
			range_end_result = -1;
		}
	}

	public void ResponseSellPresents(JsonData j)
	{
		if(j.IsObject)
		{
		}
	}


	// ガチャ当落用の選手情報通信の応答
	public void ResponseGachaPlayerInfo(JsonData j)
	{
		// The preview and its limit-break count are reset first, so keys missing from this
		// response cannot leave values from an earlier preview.
		gacha_player_info = new LdbGame.GamePlayer();
		gacha_player_info_limit_break = 0;

		if(j.IsObject)
		{
			gacha_player_info.player_mng_id	= -1;
			// Keys "01" to "40" are read in a fixed order: id, level and experience, then fifteen
			// current stats, fifteen bonus stats, and the keyman and skills 1 and 2.
			gacha_player_info.player_id		= (int)j["01"];

			gacha_player_info.level			= (int)j["02"];
			gacha_player_info.exp			= (int)j["03"];
			gacha_player_info.required_exp	= (int)j["04"];

			gacha_player_info.current.shoot		= (int)j["05"];
			gacha_player_info.current.dribble	= (int)j["06"];
			gacha_player_info.current.pass		= (int)j["07"];
			gacha_player_info.current.tackle	= (int)j["08"];
			gacha_player_info.current.passcut	= (int)j["09"];
			gacha_player_info.current.saving	= (int)j["10"];
			gacha_player_info.current.highball	= (int)j["11"];
			gacha_player_info.current.pksave	= (int)j["12"];
			gacha_player_info.current.feed		= (int)j["13"];
			gacha_player_info.current.response	= (int)j["14"];
			gacha_player_info.current.stamina	= (int)j["15"];
			gacha_player_info.current.power		= (int)j["16"];
			gacha_player_info.current.speed		= (int)j["17"];
			gacha_player_info.current.offense	= (int)j["18"];
			gacha_player_info.current.defence	= (int)j["19"];

			gacha_player_info.bonus.shoot		= (int)j["20"];
			gacha_player_info.bonus.dribble		= (int)j["21"];
			gacha_player_info.bonus.pass		= (int)j["22"];
			gacha_player_info.bonus.tackle		= (int)j["23"];
			gacha_player_info.bonus.passcut		= (int)j["24"];
			gacha_player_info.bonus.saving		= (int)j["25"];
			gacha_player_info.bonus.highball	= (int)j["26"];
			gacha_player_info.bonus.pksave		= (int)j["27"];
			gacha_player_info.bonus.feed		= (int)j["28"];
			gacha_player_info.bonus.response	= (int)j["29"];
			gacha_player_info.bonus.stamina		= (int)j["30"];
			gacha_player_info.bonus.power		= (int)j["31"];
			gacha_player_info.bonus.speed		= (int)j["32"];
			gacha_player_info.bonus.offense		= (int)j["33"];
			gacha_player_info.bonus.defence		= (int)j["34"];

			gacha_player_info.skill_keyman_id	= (int)j["35"];
			gacha_player_info.skill_keyman_level= (int)j["36"];
			gacha_player_info.skill_id_1		= (int)j["37"];
			gacha_player_info.skill_level_1		= (int)j["38"];
			gacha_player_info.skill_id_2		= (int)j["39"];
			gacha_player_info.skill_level_2		= (int)j["40"];
			// Skill 3 is set to id -1 and level 1 because this response carries no skill 3.
			gacha_player_info.skill_id_3		= -1;			// プレゼント通信情報ではスキル3の情報を取得しないので無効値にする
			gacha_player_info.skill_level_3		= 1;            // プレゼント通信情報ではスキル3の情報を取得しないので無効値にする

			// Skill 4 id and level come from keys "41" and "42" when present and fall back to -1
			// each.
			if(((IDictionary)j).Contains("41"))
			{
				gacha_player_info.skill_id_4	= (int)j["41"];
			}
			else
			{
				gacha_player_info.skill_id_4	= -1;
			}
			if(((IDictionary)j).Contains("42"))
			{
				gacha_player_info.skill_level_4	= (int)j["42"];
			}
			else
			{
				gacha_player_info.skill_level_4	= -1;
			}

			// A preview player has no study-abroad history, so these are set to empty or zero
			// rather than left null.
			gacha_player_info.studied_param		= new LdbStudyAbroad.StudiedParam[0];
			gacha_player_info.studied_count		= 0;
			gacha_player_info.is_studying		= 0;

			// If "43" is missing, the limit-break value stays at the 0 set at the top of the
			// method.
			if(((IDictionary)j).Contains("43"))
			{
				gacha_player_info_limit_break		= (int)j["43"];
			}

			if(((IDictionary)j).Contains("44"))
			{
				gacha_player_info.bonus.costup		= (int)j["44"];
			}
			else
			{
				gacha_player_info.bonus.costup		= 0;
			}
		}
		else
		{
			// Both ids are set to -1 so readers can tell a failed preview from a real one.
			gacha_player_info.player_mng_id = -1;
			gacha_player_info.player_id = -1;
		}
	}


	// プレゼント取得の応答
	public void ResponseGetPresent(JsonData j, string error_code, string un_recv_code, string total_num_code, string filtered_total_num_code)
	{
		if(j.IsObject)
		{
			// エラーコード
			if(((IDictionary)j).Contains(error_code))
			{
				// Without the key, get_present_error keeps the 0 set by UpdatePresentInfo or
				// ReceivePresent.
				get_present_error			= (int)j[error_code];
			}

			// 未取得プレゼント
			if(!string.IsNullOrEmpty(un_recv_code))
			{
				int num = j[un_recv_code].Count;
				unReceivedPresents = new UnReceivedPresent[num];
				for(int i = 0; i < num; i++)
				{
					string key = string.Format("{0:D2}", i);
					unReceivedPresents[i].present_id = (int)j[un_recv_code][key]["00"];
					int reason = (int)j[un_recv_code][key]["01"];
					// Example: a reason of 1 is stored as TimeOut and a reason of 5 as Other.
					// is_receive is not set here and stays 0.
					if(Enum.IsDefined(typeof(UnReceivedReason), reason))
					{
						unReceivedPresents[i].reason = (UnReceivedReason)reason;
					}
					else
					{
						unReceivedPresents[i].reason = UnReceivedReason.Other;
					}
				}
			}
			else
			{
				unReceivedPresents = new UnReceivedPresent[0];
			}
		}
		else
		{
			unReceivedPresents = new UnReceivedPresent[0];
		}
	}

	/// <summary>
	/// Clears the error and finish flag, then starts the coroutine. The caller polls
	/// Is_finish_present_update, which turns true only on success.
	/// </summary>
	public void UpdatePresentInfo(int[] get_present_ids)
	{
		get_present_error = 0;
		is_finish_present_update = false;
		StartCoroutine(_update_present_info(get_present_ids));
	}

	IEnumerator _update_present_info(int[] get_present_ids)
	{
		// Cleared before the command runs, so the check below only sees unreceived entries set
		// while this command is in progress.
		unReceivedPresents = new UnReceivedPresent[0];

		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentUpdate present = nm.GetCmd<NwCmdPresentUpdate>();

		present.ExecCmd(get_present_ids);
		while(!(present.IsFinished()))
			yield return null;

		if(present.IsError())
		{
		}
		else
		{
			bool is_player_update = false;

			// Sized on the rule that each requested id matches exactly one entry in presents. With
			// ids 10, 11 and 12 loaded and 11 requested, p_new holds 10 and 12.
			Present[] p_new = new Present[presents.Length - get_present_ids.Length];

			int j = 0;
			for(int i = 0; i < presents.Length; i++)
			{
				bool immediate = false;
				for(int k = 0; k < get_present_ids.Length; k++)
				{
					if(get_present_ids[k] == presents[i].present_id)
					{
						// A requested present the server reported as unreceived is still dropped
						// from the list, but its effect is not applied locally.
						bool unreceived = false;
						foreach(UnReceivedPresent un_present in unReceivedPresents)
						{
							if(get_present_ids[k] == un_present.present_id)
							{
								unreceived = true;
								break;
							}
						}

						if(!unreceived)
						{
							// Applies the gain to the local tables. A true return marks that a
							// player arrived, which triggers the team reload below.
							if(PresentGetEffect(i))
							{
								is_player_update = true;
							}
						}

						immediate = true;
						break;
					}
				}
				
				if(!immediate)
				{
					// Kept presents are copied in their original order, so j counts only the ones
					// that stay.
					p_new[j++] = presents[i];
				}
			}

			presents = new Present[p_new.Length];
			for(int i = 0; i < p_new.Length; i++)
			{
				presents[i] = p_new[i];
			}
			
			// The team list is reloaded before AddFromMyPlayer so the full player list is built
			// from the new team. An error in the reload is ignored and the merge still runs.
			if(is_player_update)
			{
				// マイチーム情報を更新
				NwCmdMyTeamList myteam = nm.GetCmd<NwCmdMyTeamList>();
				myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
				while(!(myteam.IsFinished()))
					yield return null;

				if(myteam.IsError())
				{
					// 無視
				}

				// 全選手リストを選手情報を元に更新
				LdbAllPlayer al_table = LDBManager.Instance.GetTable<LdbAllPlayer>();
				al_table.AddFromMyPlayer();
			}

			is_finish_present_update = true;
			
			// ヘッダー情報更新
			Singleton<Header>.Instance.Refresh();
		}

		yield return null;
	}

	/// <summary>
	/// Resets all three flags before the coroutine starts, so a caller polling them never sees a
	/// result from an earlier receive.
	/// </summary>
	public void ReceivePresent(NwCmdPresentPlayerReceive.RECEIVE_TYPE type)
	{
		get_present_error = 0;
		is_finish_present_update = false;
		is_finish_receive_present = false;
		StartCoroutine(_receive_present(type));
	}

	IEnumerator _receive_present(NwCmdPresentPlayerReceive.RECEIVE_TYPE type)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentPlayerReceive present = nm.GetCmd<NwCmdPresentPlayerReceive>();

		present.ExecCmd(type);
		while(!(present.IsFinished()))
			yield return null;

		if(present.IsError())
		{
		}
		else
		{
			// get_present_error was 0 when the command started, so a nonzero value here came from
			// its response. Only PLAYER_TO_TEAM reloads the team.
			if(get_present_error == 0 && type == NwCmdPresentPlayerReceive.RECEIVE_TYPE.PLAYER_TO_TEAM)
			{
				// マイチーム情報を更新
				NwCmdMyTeamList myteam = nm.GetCmd<NwCmdMyTeamList>();
				myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
				while(!(myteam.IsFinished()))
					yield return null;

				if(myteam.IsError())
				{
					// 無視
				}
				
				// 全選手リストを選手情報を元に更新
				LdbAllPlayer al_table = LDBManager.Instance.GetTable<LdbAllPlayer>();
				al_table.AddFromMyPlayer();
			}

			// Both flags (reset in ReceivePresent) are set; the present box polls Is_finish_present_update.
			is_finish_present_update = true;
			is_finish_receive_present = true;
			
			// ヘッダー情報更新
			Singleton<Header>.Instance.Refresh();
		}

		yield return null;
	}

	// ガチャ使用時の仮選手を得ようとする時
	// 実動作は通信が必要なため、同期的に終わらない
	public bool GetGachaPlayerInfo(int _present_id)
	{
		bool ret = false;
		foreach(Present p in presents)
		{
			if(p.present_id == _present_id)
			{
				ret = true;
				break;
			}
		}

		if(ret)
		{
			StartCoroutine(_get_gacha_player_info(_present_id));
		}
		else
		{
			onGetGachaPlayerInfoFinish = null;
		}
		return ret;
	}
	/// <summary>
	/// Receives is_last_error, which is true when the preview command failed.
	/// </summary>
	public delegate void OnGetGachaPlayerInfoFinish(bool is_error);
	public OnGetGachaPlayerInfoFinish onGetGachaPlayerInfoFinish = null;


	IEnumerator _get_gacha_player_info(int _present_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentGachaPlayerInfo nc = nm.GetCmd<NwCmdPresentGachaPlayerInfo>();

		// Cleared per request, so is_last_error describes only this latest preview.
		is_last_error = false;

		// 通信
		nc.ExecCmd(_present_id);
		while(!(nc.IsFinished()))
			yield return null;

		if(nc.IsError())
		{
			is_last_error = true;
		}

		// The callback fires once, after success or error, and is then cleared, so it has to be
		// assigned again for the next preview.
		if(onGetGachaPlayerInfoFinish != null)
		{
			onGetGachaPlayerInfoFinish(is_last_error);
			onGetGachaPlayerInfoFinish = null;
		}
	}



	//--------------------------------------------------
	//	その他
	//--------------------------------------------------
	bool PresentGetEffect(int id)
	{
		bool player_update = false;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		LdbTacticalSkill tsk = LDBManager.Instance.GetTable<LdbTacticalSkill>();

		switch(presents[id].type)
		{
		case PresentType.Player:
			player_update = true;
			break;
		case PresentType.RecoverBottle:
			user.AddRecoveryBottle(presents[id].num);
			break;
		case PresentType.ContinueTicket:
			user.AddContinueTicket(presents[id].num);
			break;
		case PresentType.PlayerMaxTicket:
			user.AddPlayerMaxTicket(presents[id].num);
			break;
		case PresentType.LoungeMaxTicket:
			user.AddLoungeMaxTicket(presents[id].num);
			break;
		case PresentType.FriendMaxTicket:
			user.AddFriendMaxTicket(presents[id].num);
			break;
		case PresentType.GachaTicket:
			// Gacha tickets pass param as the ticket kind together with num as the amount.
			user.AddGachaTicket(presents[id].param, presents[id].num);
			break;
		case PresentType.GoldenBall:
			user.AddGoldenBall(presents[id].num);
			break;
		case PresentType.FriendPoint:
			user.AddFriendshipPoint(presents[id].num);
			break;
		case PresentType.Money:
			user.AddMoney(presents[id].num);
			break;
		case PresentType.BpRecoveryBottle:
			user.AddBpRecoveryBottle(presents[id].num);
			break;
		case PresentType.CpRecoveryBottle:
			user.AddCpRecoveryBottle(presents[id].num);
			break;
		case PresentType.Medal:
			user.AddMedal(presents[id].num);
			break;
		case PresentType.RareMedal:
			user.AddRareMedal(presents[id].num);
			break;
		case PresentType.TacticalSkillSlot:
			// Slots are granted using num, while a skill below is granted using param as its id.
			tsk.GetSlot(presents[id].num);
			break;
		case PresentType.TacticalSkill:
			tsk.GetSkill(presents[id].param);
			break;
		case PresentType.StudyAbroadTicket:
			user.AddStudyAbroadTicket(presents[id].num);
			break;
		case PresentType.SpecialStudyAbroadTicket:
			user.AddSpecialStudyAbroadTicket(presents[id].num);
			break;
		case PresentType.TreasureBoxGold:
			user.AddTreasureBoxGold(presents[id].num);
			break;
		case PresentType.TreasureBoxSilver:
			user.AddTreasureBoxSilver(presents[id].num);
			break;
		case PresentType.TreasureBoxKey:
			user.AddTreasureBoxKey(presents[id].num);
			break;
		case PresentType.BadgeBronze:
			user.AddBadgeBronze(presents[id].num);
			break;
		case PresentType.BadgeSilver:
			user.AddBadgeSilver(presents[id].num);
			break;
		case PresentType.BadgeGold:
			user.AddBadgeGold(presents[id].num);
			break;
		case PresentType.Uniform:
			user.GetUniform(presents[id].param);
			break;
		case PresentType.Emblem:
			user.GetEmblem(presents[id].param);
			break;
		case PresentType.GbPass:	// GBパス
			break;
		}

		return player_update;
	}

	//--------------------------------------------------
	public void PrintPresentList()
	{
		foreach(Present present in presents)
		{
		}
	}

	//--------------------------------------------------
	//
	// プレゼントリスト取得
	//
	//--------------------------------------------------
	public void GetNetworkPresentList()
	{
		StartCoroutine(_get_nw_present_list());
	}
	
	IEnumerator _get_nw_present_list()
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentList nc = nm.GetCmd<NwCmdPresentList>();
		nc.ExecCmd();

		while(!(nc.IsFinished()))
			yield return null;
		
		// The callbacks run whether or not the command reported an error, the delegate first and
		// then the Action.
		if(onGetNwFinish!=null)
		{
			onGetNwFinish();
			onGetNwFinish = null;
		}
		
		if(onGetNwFinish_Act != null)
		{
			onGetNwFinish_Act();
			onGetNwFinish_Act = null;
		}
	}
	
	// 完了時処理
	public delegate void OnGetNwFinish();
	public OnGetNwFinish onGetNwFinish = null;
	
	public System.Action onGetNwFinish_Act = null;

	//--------------------------------------------------
	//
	// プレゼントリスト取得(レンジ参照)
	//
	//--------------------------------------------------
	public void GetNetworkPresentRangeList(int _range_start, int _range_end, System.Action _on_finish)
	{
		StartCoroutine(_get_nw_present_range_list(_range_start, _range_end, _on_finish));
	}

	IEnumerator _get_nw_present_range_list(int _range_start, int _range_end, System.Action _on_finish)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentRangeList nc = nm.GetCmd<NwCmdPresentRangeList>();
		// Only the end of the range is clamped; the start is sent unchanged.
		nc.ExecCmd(_range_start, Mathf.Min(_range_end, MAX_PRESENT_COUNT));

		while(!(nc.IsFinished()))
			yield return null;
		
		// 完了時処理
		if(_on_finish != null)
		{
			_on_finish();
		}
	}


	//--------------------------------------------------
	//
	// 戦術スキルプレゼント（プレゼントID選択）を売却する
	//
	//--------------------------------------------------
	public void SellPlayerAndTacticalSkill(int[] _sell_ids, System.Action _on_finish)
	{
		StartCoroutine(_sell_player_and_tactical_skill(_sell_ids, _on_finish));
	}
	
	IEnumerator _sell_player_and_tactical_skill(int[] _sell_ids, System.Action _on_finish)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPresentSell nc = nm.GetCmd<NwCmdPresentSell>();
		nc.ExecCmd(_sell_ids);
		
		while(!(nc.IsFinished()))
			yield return null;
		
		// 完了時処理
		if(_on_finish != null)
		{
			_on_finish();
		}
	}

	//--------------------------------------------------
	public static PresentType ConvItemMasterId(int item_master_id)
	{
		PresentType[] conv_table = {
			PresentType.Player,					// Player
			PresentType.GoldenBall,				// GoldenBall
			PresentType.RecoverBottle,			// RecoverBottle
			PresentType.ContinueTicket,			// ContinueTicket
			PresentType.PlayerMaxTicket,		// PlayerMaxTicket
			PresentType.FriendMaxTicket,		// FriendMaxTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// IronBall
			PresentType.BpRecoveryBottle,		// BpRecoveryBottle
			PresentType.CpRecoveryBottle,		// CpRecoveryBottle
			PresentType.Medal,					// Medal
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.StudyAbroadTicket,		// StudyAbroadTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.RareMedal,				// RareMedal
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.SpecialStudyAbroadTicket,// SpecialStudyAbroadTicket
			PresentType.LoungeMaxTicket,		// LoungeMaxTicket
			PresentType.TreasureBoxGold,		// TreasureBoxGold
			PresentType.TreasureBoxSilver,		// TreasureBoxSilver
			PresentType.TreasureBoxKey,			// TreasureBoxKey
			PresentType.BadgeBronze,			// BadgeBronze
			PresentType.BadgeSilver,			// BadgeSilver
			PresentType.BadgeGold,				// BadgeGold
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.Player,					//	引退選手押し出し時
			PresentType.Money,					// Money
			PresentType.FriendPoint,			// FriendPoint
			PresentType.Uniform,				// Uniform
			PresentType.Emblem,					// Emblem
			PresentType.GbPass,					// GbPass
		};

		// The table has 41 entries, so any id from 41 up falls back to index 0 and gives Player.
		if(item_master_id >= conv_table.Length)
		{
			item_master_id = (int)PresentType.Player;
		}

		return conv_table[item_master_id];
	}

	/// <summary>
	/// Returns Max when no mapping exists: for a bonus type not in the switch, for an item id
	/// outside the table, and for item id 0.
	/// </summary>
	public static PresentType ConvBonusTypeToPresentType(LdbUser.BonusType type, LdbUser.ItemId item_id)
	{
		// Indexed by item id; entry 0 is Max, so item id 0 has no present type.
		LdbPresent.PresentType[] conv_item_table = {
			PresentType.Max,					// -
			PresentType.GoldenBall,				// GoldenBall
			PresentType.RecoverBottle,			// RecoverBottle
			PresentType.ContinueTicket,			// ContinueTicket
			PresentType.PlayerMaxTicket,		// PlayerMaxTicket
			PresentType.FriendMaxTicket,		// FriendMaxTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// IronBall
			PresentType.BpRecoveryBottle,		// BpRecoveryBottle
			PresentType.CpRecoveryBottle,		// CpRecoveryBottle
			PresentType.Medal,					// Medal
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.StudyAbroadTicket,		// StudyAbroadTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.RareMedal,				// RareMedal
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.SpecialStudyAbroadTicket,// SpecialStudyAbroadTicket
			PresentType.LoungeMaxTicket,		// LoungeMaxTicket
			PresentType.TreasureBoxGold,		// TreasureBoxGold
			PresentType.TreasureBoxSilver,		// TreasureBoxSilver
			PresentType.TreasureBoxKey,			// TreasureBoxKey
			PresentType.BadgeBronze,			// BadgeBronze
			PresentType.BadgeSilver,			// BadgeSilver
			PresentType.BadgeGold,				// BadgeGold
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
			PresentType.GachaTicket,			// GachaTicket
		};
		
		PresentType ret = PresentType.Max;
		switch(type)
		{
		case LdbUser.BonusType.PLAYER:
			ret = PresentType.Player;
			break;
		
		case LdbUser.BonusType.ITEM:
			// The table has 35 entries, so item ids 35 and above, or below 0, give Max.
			if((int)item_id >= conv_item_table.Length || item_id < 0)
			{
				ret = PresentType.Max;
			}
			else
			{
				ret = conv_item_table[(int)item_id];
			}
			break;
		
		case LdbUser.BonusType.MONEY:
			ret = PresentType.Money;
			break;
			
		case LdbUser.BonusType.FRIEND_POINT:
			ret = PresentType.FriendPoint;
			break;
		
		case LdbUser.BonusType.TACTICAL_SKILL:
			ret = PresentType.TacticalSkill;
			break;
		
		case LdbUser.BonusType.TACTICAL_SKILL_SLOT:
			ret = PresentType.TacticalSkillSlot;
			break;
		
		case LdbUser.BonusType.EXP:
			ret = PresentType.Exp;
			break;
		
		case LdbUser.BonusType.UNIFORM:
			ret = PresentType.Uniform;
			break;
		
		case LdbUser.BonusType.EMBLEM:
			ret = PresentType.Emblem;
			break;
		case LdbUser.BonusType.GB_PASS:
			ret = PresentType.GbPass;
			break;
		}
		
		return ret;
	}

	//--------------------------------------------------
	// ダミー
	void DummyResponseGachaPlayerInfo()
	{
		gacha_player_info = new LdbGame.GamePlayer();

		gacha_player_info.player_mng_id	= -1;
		gacha_player_info.player_id		= 1;

		gacha_player_info.level			= 5;
		gacha_player_info.exp			= 0;
		gacha_player_info.required_exp	= 1;

		gacha_player_info.current.shoot		= 1;
		gacha_player_info.current.dribble	= 2;
		gacha_player_info.current.pass		= 3;
		gacha_player_info.current.tackle	= 4;
		gacha_player_info.current.passcut	= 5;
		gacha_player_info.current.saving	= 6;
		gacha_player_info.current.highball	= 7;
		gacha_player_info.current.pksave	= 8;
		gacha_player_info.current.feed		= 9;
		gacha_player_info.current.response	= 10;
		gacha_player_info.current.stamina	= 11;
		gacha_player_info.current.power		= 12;
		gacha_player_info.current.speed		= 13;
		gacha_player_info.current.offense	= 14;
		gacha_player_info.current.defence	= 15;

		gacha_player_info.bonus.shoot		= 0;
		gacha_player_info.bonus.dribble		= 1;
		gacha_player_info.bonus.pass		= 2;
		gacha_player_info.bonus.tackle		= 3;
		gacha_player_info.bonus.passcut		= 4;
		gacha_player_info.bonus.saving		= 5;
		gacha_player_info.bonus.highball	= 6;
		gacha_player_info.bonus.pksave		= 7;
		gacha_player_info.bonus.feed		= 8;
		gacha_player_info.bonus.response	= 9;
		gacha_player_info.bonus.stamina		= 10;
		gacha_player_info.bonus.power		= 11;
		gacha_player_info.bonus.speed		= 12;
		gacha_player_info.bonus.offense		= 13;
		gacha_player_info.bonus.defence		= 14;

		gacha_player_info.skill_keyman_id	= -1;
		gacha_player_info.skill_keyman_level= 1;
		gacha_player_info.skill_id_1		= 1;
		gacha_player_info.skill_level_1		= 5;
		gacha_player_info.skill_id_2		= 2;
		gacha_player_info.skill_level_2		= 6;

		gacha_player_info_limit_break		= 0;
	}
}
