/*
 * Builds the damage-ranked list of players who attacked one raid boss. Init collects the
 * raid_friend entries for that boss. If the logged-in user is not among them, each status for that
 * boss with join_flag 1 adds an entry built from the user, deck and player tables, using the
 * user's own total damage. Entries are sorted by dp through an index dictionary, and one
 * AttackerBanner prefab is created per entry in sorted order. The grid collider is then sized and
 * the grid repositioned. No entries shows a placeholder, and one entry or none disables dragging.
 * Debug mode replaces the data with ten generated entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class UI_ERBUBP_FriendBannerController : MonoBehaviour 
{
	public struct Attacker
	{
		public int		user_id;				// 攻撃者user_id
		public string	friend_name;			// 攻撃者名(通常はチーム名、ランキングではユーザー名がセットされる)
		public int		emblem_id;				// 攻撃者エンブレムID
		public int		player_mst_id;			// 攻撃者代表プレイヤーマスタID
		public int      friend_level;           // フレンドレベル
		public int		damage;                 // 攻撃ダメージ（もしくはボスを倒した記録)
		public int		last_play_second;       // 最終プレイからの秒数
		public string	rival_name;             // ボス名
		public int		rival_level;            // ボスレベル
		public int      gacha_point;            // ガチャポイント
	}


	public GameObject	go_banner_root;
	public UIGrid grid_banner_root;
	public BoxCollider col_grid;
	public UIDraggablePanel draggable_panel;		// ボス表示パネルのスクロールパネル
	public GameObject	go_no_one_attack;			// 誰も攻撃していないときに表示されるオブジェクト


	// Use this for initialization
	public void Init(int _raid_boss_id, GameObject _message_receiver)
	{
		LdbLogin tbl_login = LDBManager.Instance.GetTable<LdbLogin>();
		int my_id = tbl_login.User_id;

		// 攻撃者リスト
		List<LdbEventRaid.RaidFriend> attackers = new List<LdbEventRaid.RaidFriend>();

		if(EventRaidBossTop.RAID_BOSS_DEBUG)
		{
			// デバッグ用ダミーデータの設定

			for (int i = 0; i < 10; i++)
			{
				LdbEventRaid.RaidFriend dummy = new LdbEventRaid.RaidFriend ();

				dummy.event_id = 0;
				dummy.team_name = "フレンドチーム名" + i;
				dummy.emblem = (10 + i); 
				dummy.keyman_player_id = (20 + i);
				dummy.level = (1 + i); 
				dummy.gacha_point = (1000 + i);
				dummy.match_count = (10 + i);  
				// dp grows with i, so the debug list ranks in reverse generation order.
				dummy.dp = (1000 * i); 
				dummy.raid_boss_id = _raid_boss_id;
				dummy.boss_team_name = "ボスチーム名" + i; 
				dummy.boss_emblem = (20 + i); 
				dummy.boss_keyman_player_id = (30 + i);
				dummy.lastlogin = "2013/12/01 00:00:00";

				attackers.Add(dummy);
			}

			
		}else{

			// 通常時

			LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
			
			// フレンドのリスト
			LdbEventRaid.RaidFriend[] raid_friend = tbl_eventraid.raid_friend;
			
			// 自分がリストに含まれているかのチェック
			bool is_player_clear = false;
			
			// raid_frienからリストへ
			foreach (LdbEventRaid.RaidFriend rfriend in raid_friend)
			{
				// 指定したレイドボスに対してのみ表示するのでチェック
				if ( _raid_boss_id == rfriend.raid_boss_id )
				{
					attackers.Add(rfriend);
					
					// 自分が含まれているか
					if(my_id == rfriend.event_id)
					{
						is_player_clear = true;
					}
				}
			}
			
			// 自分がリストに含まれていなければ追加する
			if(!is_player_clear)
			{
				LdbEventRaid.RaidStatus[] raid_status = tbl_eventraid.raid_status;	// ボスのリスト
				
				foreach (LdbEventRaid.RaidStatus rstatus in raid_status)
				{
					
					// 指定したレイドボスに対してのみ表示するのでチェック
					if ( _raid_boss_id == rstatus.raid_boss_id && rstatus.join_flag == 1)
					{
						// ユーザー情報
						LdbUser tbl_user = LDBManager.Instance.GetTable<LdbUser>();

						LdbDeck tbl_deck = LDBManager.Instance.GetTable<LdbDeck>();
						LdbMyPlayer tbl_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

						LdbEventRaid.RaidFriend temp = new LdbEventRaid.RaidFriend ();
						
						LdbDeck.Deck prev_deck               = tbl_deck.GetCurDeck(); 
						// The icon shown for the user is the keyman player of the current deck.
						LdbMyPlayer.MyPlayer player          = tbl_player.GetPlayerByMngId(prev_deck.keyman_player_mng_id);
						int keyman_id = player.player_id;

						temp.event_id = my_id;
						temp.team_name = tbl_user.Team_name;
						temp.emblem = tbl_user.Emblem; 
						temp.keyman_player_id = keyman_id;
						temp.level = tbl_user.Level; 
						temp.gacha_point = 0;
						temp.match_count = 0;  
						// The user's entry is ranked by their own total damage on this boss.
						temp.dp = rstatus.my_total_damage; 
						temp.raid_boss_id = _raid_boss_id;
						temp.boss_team_name = string.Empty; 
						temp.boss_emblem = 0; 
						temp.boss_keyman_player_id = 0;

						//最終ログイン時間としてここでいい
						DateTime now = tbl_user.GetNow();
						
						// Written with DateTime.ToString and read back with DateTime.Parse, so the
						// user's own row shows close to zero hours since last play.
						temp.lastlogin = now.ToString();


						attackers.Add(temp);
					}
				}
			}

		}
		
		if (0 == attackers.Count)
		{
			if (null != go_no_one_attack)
			{
				go_no_one_attack.SetActive(true);
			}
		}else{
			// Dictに設定
			// ソートがかかるのでListにすると順位がおかしくなる
			Dictionary<int, int> attackers_dic = new Dictionary<int, int>();
			for (int i = 0; i < attackers.Count; i++)
			{
				// Keys are indices into attackers, so after sorting by value each pair still
				// points to its entry.
				attackers_dic.Add(i, attackers[i].dp);					// Key:フレンドIndex Value:DP
			}

			//ダメージ順にソートする
			List<KeyValuePair<int, int>> sorted_attackers_dic = UI_PDP_Utils.SortDictByValue(attackers_dic, false);
			
			if(null != go_banner_root)
			{
				//ソートしたリストから作成
				for (int i = 0; i < attackers.Count; i++)
				{
					// i is the rank position and idx is the entry's original index.
					KeyValuePair<int, int> data = sorted_attackers_dic[i];					// Key:フレンドIndex
					int idx = data.Key;
					
					GameObject go_banner = NGUITools.AddChild(go_banner_root, Resources.Load("Prefabs/UI_Parts/EventRaidBossPrizeDetail/AttackerBanner") as GameObject);
					if(null != go_banner)
					{
						// DateTime.Parse throws FormatException on text it cannot read. Example: a
						// lastlogin two hours before now gives 7200 seconds, which the banner
						// shows as 2 hours.
						DateTime last_day = DateTime.Parse(attackers[idx].lastlogin);
						LdbUser tbl_user = LDBManager.Instance.GetTable<LdbUser>();
						TimeSpan time_span = tbl_user.GetNow().Subtract(last_day);
						//秒数求めとく
						int friend_last_play_second = (int)time_span.TotalSeconds;
						
						
						go_banner.name = i.ToString("D");
						
						UI_ERBUBP_AttackerBanner script_banner = go_banner.GetComponent<UI_ERBUBP_AttackerBanner>();
						if(null != script_banner)
						{
							// バナー初期化
							script_banner.Init(attackers[idx].team_name, 
							                   attackers[idx].emblem, 
							                   attackers[idx].keyman_player_id, 
							                   attackers[idx].level,
							                   attackers[idx].dp, 
							                   friend_last_play_second, null, -1, -1,
							                   attackers[idx].event_id,
							                   _message_receiver);
						}
					}
				}
				
				if ((null != grid_banner_root) && (null != col_grid))
				{
					// Same centring formula as the boss list, here based on the number of entries.
					float height = grid_banner_root.cellHeight * Convert.ToSingle(attackers.Count);
					
					Vector3 col_center = col_grid.center;
					col_center.y = -1.0f * (height / 2.0f) + grid_banner_root.cellHeight / 2.0f;
					col_grid.center = col_center;
					
					Vector3 col_size = col_grid.size;
					col_size.y = height;
					col_grid.size = col_size;
					
					// ソートして配置したのがわかるよう再配置
					grid_banner_root.repositionNow = true;
				}
			}
		}

		// Zero or one entry needs no scrolling. The placeholder is only ever switched on here,
		// never off.
		if ((1 >= attackers.Count) && (null != draggable_panel))
		{
			draggable_panel.enabled = false;
		}
	}
}
