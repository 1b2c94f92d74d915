/*
 * Builds the scrollable list of raid boss banners from the event raid table. SetBanners destroys
 * the banners from its previous call, then keeps bosses that are appearing, or defeated but still
 * joinable. It skips cleared bosses and appearing bosses whose time has run out. For each boss it
 * creates a Banner prefab, passes the boss data plus a help count summed from raid_friend, and
 * routes the banner's click to onClickedBanner. It then sizes the grid collider, stacks the
 * banners and resets the scroll panel. With EventRaidBossTop.RAID_BOSS_DEBUG set, ten generated
 * statuses replace the table data and the timer check is skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_ERBT_BossBannerController : MonoBehaviour
{
	public delegate void OnClickedBanner(int selected_boss_id);
	public OnClickedBanner onClickedBanner;

	public GameObject 	go_banner_root;
	public UIGrid		grid_banner_root;
	public BoxCollider	col_grid;
	public UIDraggablePanel scroll_drg_pnl;
	public UIPanel		scroll_panel;

	//  ボスリストコンテナ
	private List<GameObject> gos_banner = new List<GameObject>();

	// Use this for initialization
	void Start()
	{
		gos_banner.Clear();

		SetBanners();
	}

	// バナー設定
	public void SetBanners()
	{
		// バナー初期化
		foreach (GameObject go in gos_banner)
		{
			if (null != go)
			{
				UnityEngine.Object.Destroy(go);
			}
		}
		// Unity destroys the objects at the end of the frame, but the list is emptied right away
		// so new banners are tracked separately.
		gos_banner.Clear();

		LdbLogin tbl_login = LDBManager.Instance.GetTable<LdbLogin>();
		int my_user_id = tbl_login.User_id;

		LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		
		// May be null; that is checked before the help count is summed.
		LdbEventRaid.RaidFriend[] 	raid_friend = tbl_eventraid.raid_friend;		// フレンド（結果的に倒したボスも含む）
		LdbEventRaid.RaidStatus[] 	raid_status = null;

		if(!EventRaidBossTop.RAID_BOSS_DEBUG)
		{
			// 正常時
			raid_status = tbl_eventraid.raid_status;					// ボスステータス

		}else{
			// デバッグ時
			
			raid_status = new LdbEventRaid.RaidStatus[10];
			
			for(int i = 0; i < raid_status.Length; i++)
			{
				raid_status[i].team_name				= "ボス"+i.ToString();																			// ボスチーム名
				raid_status[i].emblem					= 10 + i;																						// エンブレム
				raid_status[i].keyman_player_id			= 1 + i;																						// キーマンプレイヤーID
				raid_status[i].raid_boss_id				= 1 + i;																						// レイドボスID
				raid_status[i].status					= i % 3 + 1;																					// 状態(1:出現中 2:討伐済 3:逃亡済)

				raid_status[i].finder_id				= 1 + i;																						// 発見者ユーザーID 0:不明
				raid_status[i].finder_team_name			= "フレンド"+i.ToString();																		// 発見者ユーザーチーム名
				raid_status[i].finder_attack_num		= 1 + i;																						// 延べ助太刀回数 発見者のみ参照
				
				// With these formulas, debug bosses 0, 3, 6 and 9 get status 1, and boss 4 gets
				// status 2 with join_flag 1, so those five pass the status check below.
				raid_status[i].join_flag				= i % 2 + 1;																					// ボスを戦うことができるか（１できる、０出来ない)
				raid_status[i].kill_user_id				= 1 + i;																						// 討伐者ユーザーID 0:未討伐
				raid_status[i].kill_time				= string.Empty;																					// 討伐時間 0:未討伐
				raid_status[i].start_time				= string.Empty;																					// 生成開始時間
				
				//倒したボスもrarityとレベルがあるので
				raid_status[i].rarity					= 1;
				raid_status[i].level					= 1 + i;
				
				raid_status[i].dp_current				= 3;
				raid_status[i].dp_max					= 3;
				raid_status[i].gacha_point				= 1234;
				raid_status[i].attribute				= LdbGame.Attribute.TECHNIQUE;
			}
		}
		
		if (null != go_banner_root)
		{
			// Only status 1, or status 2 with join_flag 1, gets past the check. The clear check
			// then removes cleared bosses even when they are joinable.
			for(int i = 0; i < raid_status.Length; i++)
			{
				// BOSSが出現中、またはボスが討伐済みだが参加できる場合
				if(((1 == raid_status[i].status) 
				   || ((2 == raid_status[i].status) && (1 == raid_status[i].join_flag))))
				{
					// クリア済みのボスは対象外
					if(tbl_eventraid.CheckRaidBossStatus(raid_status[i].raid_boss_id, LdbEventRaid.RaidStatus_join_flag.CLEAR))
					{
						continue;
					}
					
					// Only used in debug mode; the normal path overwrites it with the real
					// remaining time.
					int remain_time_second = 1000; // ダミー
					TimeSpan timespawn = TimeSpan.Zero;
					if(!EventRaidBossTop.RAID_BOSS_DEBUG)
					{
						timespawn = tbl_eventraid.TimeToEnd(raid_status[i].raid_boss_id);							// 残り時間
						
						// Only appearing bosses are dropped when their time is up. Defeated ones
						// continue with zero or negative seconds, and the banner hides the timer
						// for them.
						if((1 == raid_status[i].status) && (TimeSpan.Zero >= timespawn))
						{
							// 終了ボス対象外
							continue;
						}

						// The cast drops the fractional seconds.
						remain_time_second = (int)timespawn.TotalSeconds;
					}

					
					// ボスリストコンテナ・インスタンス化
					GameObject go_banner = NGUITools.AddChild(go_banner_root, Resources.Load("Prefabs/UI_Parts/EventRaidBossTop/Banner") as GameObject);
					if(null != go_banner)
					{
						gos_banner.Add(go_banner);
						
						// Named by the status index, not by list position, so names can skip
						// numbers when bosses are filtered out.
						go_banner.name = i.ToString("D");
						
						UI_ERBT_BossBanner script_banner = go_banner.GetComponent<UI_ERBT_BossBanner>();
						if(null != script_banner)
						{
							// Sums match_count over raid_friend entries for this boss whose
							// event_id differs from the boss's finder_id. The result is passed to
							// the banner as the help count.
							int friend_match = 0;
							if(raid_friend != null)
							{
								foreach (LdbEventRaid.RaidFriend rfriend in raid_friend)
								{
									// 発見者本人以外なら
									if((raid_status[i].raid_boss_id == rfriend.raid_boss_id)
									   && (raid_status[i].finder_id != rfriend.event_id))
									{
										friend_match += rfriend.match_count;
									}
								}
							}
							
							// ボスリストコンテナ・初期化
							script_banner.Init(raid_status[i].raid_boss_id, (2 == raid_status[i].status),
							                   raid_status[i].team_name, raid_status[i].level, raid_status[i].emblem, raid_status[i].keyman_player_id,
							                   remain_time_second,
							                   (int)raid_status[i].attribute, raid_status[i].dp_current, raid_status[i].dp_max,
							                   raid_status[i].finder_team_name, friend_match, raid_status[i].finder_id);
							
							// ボスリストコンテナ・クリックコールバック定義
							script_banner.onClicked = OnClicked;
						}
					}
				}
			}
			
			if ((null != grid_banner_root) && (null != col_grid))
			{
				// ボスリストコンテナ整列
				float height = grid_banner_root.cellHeight * Convert.ToSingle(raid_status.Length);
				
				Vector3 col_center = col_grid.center;
				// Centres the collider over the stacked cells. Example: cellHeight 100 and 4
				// statuses give height 400 and center y = -200 + 50 = -150. That spans from half a
				// cell above the first banner at 0 down to half a cell below the fourth at -300.
				col_center.y = -1.0f * (height / 2.0f) + grid_banner_root.cellHeight / 2.0f;
				col_grid.center = col_center;
				
				Vector3 col_size = col_grid.size;
				col_size.y = height;
				col_grid.size = col_size;
				for (int i = 0; i < gos_banner.Count; i++)
				{
					if (null != gos_banner[i])
					{
						Vector3 banner_pos = gos_banner[i].transform.localPosition;
						// Banners go downward one cellHeight apart, starting at 0, in build order.
						banner_pos.y = -1.0f * (grid_banner_root.cellHeight * Convert.ToSingle(i));
						gos_banner[i].transform.localPosition = banner_pos;
					}
				}
			}
			
			//Panelの位置をドラッグパネルの位置と合わせる
			if(null != scroll_panel)
			{
				//念のためドラッグパネルをリセット
				if(null != scroll_drg_pnl) {
					// Resetting the drag panel can move the scroll panel, so its position and clip
					// offset are set back to 0 afterwards and the list shows from the top.
					scroll_drg_pnl.ResetPosition();
				}

				//ドラッグパネルがスクロールパネルのサイズを変えてたらその変更を反映し戻す
				if(null != scroll_panel) {
					Vector3 local_pos = scroll_panel.transform.localPosition;
					local_pos.y = 0.0f;
					scroll_panel.transform.localPosition = local_pos;

					Vector4 clip_range = scroll_panel.clipRange;
					clip_range.y = 0.0f;
					scroll_panel.clipRange = clip_range;
				}
			}
		}
	}

	// UPDATE
	void Update()
	{
	}

	// バナー単体クリック時
	private void OnClicked(int _selected_boss_id)
	{
		// Forwards the banner's boss id unchanged; nothing is sent when no listener is set.
		if (onClickedBanner != null)
		{
			onClickedBanner(_selected_boss_id);
		}
	}
}
