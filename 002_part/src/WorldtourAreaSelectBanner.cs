/*
 * Builds one selectable area banner in world tour mode (normal or hard, chosen by LdbGame.is_hard)
 * or cup mode, from an area record handed to Initialize. Initialize stores the record in one of
 * three fields and sets id from it. It then runs setters in a fixed order that restyle the banner
 * and fill the bonus icons, player rate, status, badge, event icon and time limit, all reading id
 * and the stored record. In cup mode it also starts a coroutine that fetches and places the banner
 * image, and IsResourcesLoaded reports false until that coroutine ends. Taps go out by SendMessage
 * to targetObject.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WorldtourAreaSelectBanner : Banner
{
	public GameObject itemBonusPrefab;
	/// <summary>
	/// Instantiated as the GET stamp over the comp bonus icon at a 100% player rate, and over the
	/// clear bonus icon when the area is cleared.
	/// </summary>
	public GameObject getStampPrefab;
	
	/// <summary>
	/// Set by SetId from the stored record. GetPlayerRate filters stages by it, SetPenetrateIcon
	/// looks up event info by it, and TouchBanner sends it as its payload.
	/// </summary>
	private int id;
	
	public int Id {
		get { return id; }
	}
	
	/// <summary>
	/// After Initialize only one of these three holds data: wta for normal world tour, hwta for
	/// hard world tour and cupa for cup mode.
	/// </summary>
	private LdbMyPage.WTArea wta;
	private LdbMyPage.WTArea hwta;
	private LdbMyPage.CUPArea cupa;
	
	/// <summary>
	/// Chooses world tour or cup mode. It must match the type of record passed to Initialize,
	/// because that record is cast to WTArea or CUPArea.
	/// </summary>
	public bool isWorldtour = true;
	
	/// <summary>
	/// Target height for the downloaded banner. The default -1, or any value not above 0, skips the
	/// layout adjustment in _loadBanner.
	/// </summary>
	public float bannerDefaultHeight = -1;	//バナーの高さ
	
	/// <summary>
	/// True while _loadBanner runs, so IsResourcesLoaded reports false during the download.
	/// </summary>
	private bool is_resources_loading;
	
	private LdbGame lg;
	
	/// <summary>
	/// Stays false until Initialize has run SetTimeLimit, so Update refreshes the countdown only
	/// before that point.
	/// </summary>
	private bool is_time_checked;
	
	
	/// <summary>
	/// Text colors for the name and rate labels: index 0 in normal mode and index 1 in hard mode,
	/// applied by ChangeResource.
	/// </summary>
	private Color[] colors = new Color[2] {
		new Color(0.0f/255.0f,21f/255.0f,128/255.0f, 1f),	// 001580
		new Color(255/255.0f,234f/255.0f,127/255.0f, 1f),	// ffeA7f
	};
	

/// <summary>
/// 注意を引くために点滅させるか
/// </summary>
[SerializeField] public int penetrateAttention = 0;

	/// <summary>
	/// Event panels for the cup banner. SetCupEventInformation hides both roots first and shows a
	/// root only after filling its labels; an unassigned label or root just skips that panel.
	/// </summary>
	[SerializeField] private GameObject TimeAttackInfoRoot;
	[SerializeField] private GameObject GoalRushInfoRoot;
	[SerializeField] private UILabel LabelTimeAttackTime;
	[SerializeField] private UILabel LabelTimeAttackRank;
	[SerializeField] private UILabel LabelGoalRushCount;
	[SerializeField] private UILabel LabelGoalRushTotalCount;
	[SerializeField] private UILabel LabelGoalRushRank;

	/// <summary>
	/// Until Initialize sets is_time_checked, the time-limit label is recomputed every frame;
	/// afterwards it keeps the text computed during Initialize.
	/// </summary>
	private void Update()
	{
		if(!is_time_checked)
		{
			SetTimeLimit();
		}
	}

	/// <summary>
	/// Reads the current mode from LdbGame, stores the record in the matching field and then
	/// configures the banner.
	/// </summary>
	protected override void Initialize(object information)
	{
		lg = LDBManager.Instance.GetTable<LdbGame>();
		
		if(isWorldtour)
		{
			if(lg.is_hard == false) wta = (LdbMyPage.WTArea)information;
			else hwta = (LdbMyPage.WTArea)information;
		}
		else
			cupa = (LdbMyPage.CUPArea)information;
			
		
		// A locked area disables the button color effect; SetStatus later also disables
		// UIButtonMessage for it.
		if((isWorldtour && (lg.is_hard ? hwta.status : wta.status) == (int)BannerStatus.LOCKED) || (!isWorldtour && cupa.status == (int)BannerStatus.LOCKED))
		{
			GetComponent<UIButtonColorInChildren>().enabled = false;
		}
		
		ChangeResource();
		// id is set here, ahead of every setter below that reads it (comp icon, area number,
		// player rate, event icon).
		SetId();
		SetCompBonusIcon();
		SetClearBonusIcon();
		SetAreaNumber();
		SetAreaName();
		SetPlayerGetRate();
		SetSpecialEffect();
		SetStatus();

		SetPenetrateIcon();
			
		// The first time check happens here; setting is_time_checked afterwards stops Update from
		// recomputing it.
		SetTimeLimit();
		is_time_checked = true;
		SetBadge();
		
		// Cup banners also download their banner image and show the results of a running time
		// attack or goal rush.
		if(!isWorldtour)
		{
			StartCoroutine("_loadBanner");
			
			
			//イベント情報の取得
			SetCupEventInformation();
					
		}
		
			
	}
	/// <summary>
	/// イベント情報の取得と挿入
	/// </summary>
	void SetCupEventInformation()
	{
		// Both panels start hidden and stay hidden unless an event is running, its cup_area_id
		// equals this banner's cup_id and a record exists.
		if(null!=TimeAttackInfoRoot) TimeAttackInfoRoot.SetActive(false);
		if(null!=GoalRushInfoRoot) GoalRushInfoRoot.SetActive(false);
		
		LdbEvent table_ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
		// Each search result is checked by type below, so a returned info of another type counts
		// as no event.
		LdbEvent.EventInfo ltt = table_ldb_event.SearchEvent(LdbEvent.Event_Type.TimeAttack);
		LdbEvent.EventInfo lgr = table_ldb_event.SearchEvent(LdbEvent.Event_Type.GoalRush);
		
		// タイムアタック
		if (ltt.type == LdbEvent.Event_Type.TimeAttack && 
			table_ldb_event.IsEventFinished(LdbEvent.Event_Type.TimeAttack) == false)
		{
			// タイム取得成績
			LdbEventTimeAtack ltatba = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
			if(ltatba.event_info!=null && cupa.cup_id == ltatba.event_info.cup_area_id && ltatba.record != null)
			{
				// テロップ表示
				if (null != LabelTimeAttackTime && null != LabelTimeAttackRank)
				{
					int total_clear_time = ltatba.record.GetTotalClearTime();
					int rank = ltatba.record.GetRank();
					
					// Otherwise the total is split into minutes, capped at 9999, and two-digit
					// seconds: 3725 becomes 62:05.
					if(total_clear_time == -1)
					{
						// 未挑戦
						LabelTimeAttackTime.text = "----:--";
					}
					else
					{
						// 挑戦済み
						LabelTimeAttackTime.text = string.Format("{0}:{1}"
							, (total_clear_time/60 <= 9999 ? total_clear_time/60: 9999).ToString()
							, (total_clear_time%60).ToString("D2"));		// 分：秒
					}
					
					if(rank == -1)
					{
						// 参加者以外は順位未表示
						LabelTimeAttackRank.text = "未参加";
					}
					else
					{
						// 順位表示
						LabelTimeAttackRank.text = string.Format("{0}位", rank);
					}
					
					// 親テロップ表示
					if (null != TimeAttackInfoRoot)
					{
						TimeAttackInfoRoot.SetActive(true);
					}
				}
			} 
			// else 他のイベントの日はそのまま
		}	// タイムアタック イベント情報取得終わり
		
		// ゴールラッシュ
		if (lgr.type == LdbEvent.Event_Type.GoalRush && 
			table_ldb_event.IsEventFinished(LdbEvent.Event_Type.GoalRush) == false)
		{
			LdbEventGoalRush lgot = LDBManager.Instance.GetTable<LdbEventGoalRush>();
			// Same gating as time attack: the event's cup must be this cup, and a record must
			// exist.
			if(lgot.event_info != null && cupa.cup_id == lgot.event_info.cup_area_id && lgot.record != null)
			{
				// テロップ表示
				if (null != LabelGoalRushCount && null != LabelGoalRushTotalCount && null != LabelGoalRushRank)
				{
					// 獲得得点
					LabelGoalRushCount.text = string.Format("{0}",lgot.record.user_goal_count);
					// 発生得点
					LabelGoalRushTotalCount.text = string.Format("{0}",lgot.record.total_goal_count);
					// 順位
					LabelGoalRushRank.text = string.Format("{0}",(lgot.record.rank!=-1 && 0 < lgot.record.user_goal_count ? lgot.record.rank.ToString()+"位" : "未参加"));
					// 親テロップ表示
					if (null != GoalRushInfoRoot)
					{
						GoalRushInfoRoot.SetActive(true);
					}
				}
			}
		}	// ゴールラッシュ イベント情報取得おわり
	}
	
	
	/// <summary>
	/// Downloads and attaches this cup's banner image, then adjusts the layout. Initialize starts
	/// it as a coroutine, and it clears is_resources_loading at the end.
	/// </summary>
	IEnumerator _loadBanner()
	{
		is_resources_loading = true;
		
		// Requests only this cup's banner_id.
		BannerManager.Instance.StartDownload(new int[]{cupa.banner_id});
		
		// Waits one frame at a time until the manager is idle and the data for this banner_id is
		// ready.
		while(BannerManager.Instance.isLoading() || !BannerManager.Instance.isReadyData(cupa.banner_id))
		{
			yield return null;
		}
		
		// Stays NONE until the creation callback reports. The loop below polls it, which also
		// covers a callback that fires during CreateBannerSprite itself.
		int create_sprite_result = (int)BannerManager.BANNER_SPRITE_RESULT.NONE;
		
		GameObject banner = BannerManager.Instance.CreateBannerSprite(cupa.banner_id, transform.Find("Banner").gameObject, Vector3.zero, Vector3.zero, (bool result)=>
		{
			create_sprite_result = result == false ? (int)BannerManager.BANNER_SPRITE_RESULT.FAIL : (int)BannerManager.BANNER_SPRITE_RESULT.SUCCESS;
		});
		
		while(create_sprite_result == (int)BannerManager.BANNER_SPRITE_RESULT.NONE)
		{
			yield return null;
		}
		
		// The resizing below runs only when creation reports failure. The sprite is trimmed by 18
		// on each axis, with its atlas rects offset by 4: a 300 by 100 banner becomes 282 by 82.
		if(create_sprite_result == (int)BannerManager.BANNER_SPRITE_RESULT.FAIL)
		{
			if(banner != null)
			{
				UIAtlas atlas = banner.GetComponent<UIAtlas>();
				atlas.spriteList[0].outer = new Rect(4f, 4f, banner.transform.localScale.x-18f, banner.transform.localScale.y-18f);
				atlas.spriteList[0].inner = new Rect(4f, 4f, banner.transform.localScale.x-18f, banner.transform.localScale.y-18f);
				
				banner.transform.localScale = new Vector3(
					banner.transform.localScale.x-18f,
					banner.transform.localScale.y-18f,
					banner.transform.localScale.z);
			}
			
			//高さ変更	//[まだ暫定仕様](必要ならアトラスの高さも変更)
			if(bannerDefaultHeight > 0 && banner.transform.localScale.y != bannerDefaultHeight)
			{
				// distance is how far the banner falls short of the target height. Target 100 and
				// height 82 give 18, so the gray-out and base shrink by 18 while Detail, Icons and
				// Status rise by 9, half of it.
				float distance = (bannerDefaultHeight-banner.transform.localScale.y);
				
				Transform gray = transform.Find("Lock").Find("GrayOut");
				gray.localScale = new Vector3(gray.localScale.x, gray.localScale.y-distance, gray.localScale.z);
				//背景全体
				Transform baseSprite = transform.Find("Container").Find("Right").Find("BackGround").Find("Base");
				baseSprite.localScale = new Vector3(baseSprite.localScale.x, baseSprite.localScale.y-distance, baseSprite.localScale.z);
				//詳細
				Transform wt_detail = transform.Find("Container").Find("Right").Find("Detail");
				wt_detail.localPosition = new Vector3(wt_detail.localPosition.x, wt_detail.localPosition.y+distance/2, wt_detail.localPosition.z);
				
				//ボーナスアイコンなど
				Transform icons = transform.Find("Container").Find("Right").Find("Icons");
				icons.localPosition = new Vector3(icons.localPosition.x, icons.localPosition.y+distance/2, icons.localPosition.z);
				
				//ステータスアイコン:new/clear
				Transform wt_status = transform.Find("Container").Find("Right").Find("Status");
				wt_status.localPosition = new Vector3(wt_status.localPosition.x, wt_status.localPosition.y+distance/2, wt_status.localPosition.z);

				
				//追加_バナー高さ設定
				bannerRealHeight = baseSprite.localScale.y;
			}
			//高さ変更
			else
			{
				// With no height target, or a banner already at that height, the base sprite's
				// current height is recorded unchanged.
				Transform baseSprite = transform.Find("Container").Find("Right").Find("BackGround").Find("Base");
				bannerRealHeight = baseSprite.localScale.y;
			}
			

			//追加_サイズ調整
			BoxCollider bcol = GetComponent<BoxCollider>();
			// The collider height follows bannerRealHeight so the touch area matches the resized
			// banner.
			if(bcol != null)
			{
				bcol.size = new Vector3(bcol.size.x, (float)this.bannerRealHeight, bcol.size.z);
			}
		}
		
		is_resources_loading = false;
	}//end _loadBanner()
	
	/// <summary>
	/// No coroutine runs in world tour mode, so this is always true there. In cup mode it is false
	/// only while _loadBanner runs.
	/// </summary>
	public override bool IsResourcesLoaded()
	{
		return !is_resources_loading;
	}
	
	/// <summary>
	/// Sends id (world_tour_id or cup_id) to targetObject, which is a member of Banner.
	/// </summary>
	protected override void TouchBanner()
	{
		targetObject.SendMessage("TouchBanner", id);
	}
	
	
	/// <summary>
	/// Adds a BonusIcon under Icons/CompBonus and fills it from the area's comp bonus fields. A
	/// locked area gets a null touch delegate, so taps do nothing.
	/// </summary>
	private void SetCompBonusIcon()
	{
		Transform comp_obj = transform.Find("Container").Find("Right").Find("Icons").Find("CompBonus");
		if(comp_obj != null)
		{
			GameObject bonus_icon_obj = NGUITools.AddChild(comp_obj.gameObject, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
			BonusIcon bi = bonus_icon_obj.GetComponent<BonusIcon>();
			
			if(bi != null)
			{
				if(isWorldtour)
				{
					LdbUser.BonusData bonusData = new LdbUser.BonusData();
					BonusIcon.OnTouchBonusIcon touchDelegate = TouchAreaSelectBonusIcon;
					if(lg.is_hard == false)
					{
						bonusData.type = wta.comp_bonus_type;
						bonusData.param = wta.comp_bonus_param;
						bonusData.name = wta.comp_bonus_name;
						bonusData.num = wta.comp_bonus_num;
						
						if(wta.status == (int)BannerStatus.LOCKED)
							touchDelegate = null;
					}
					else
					{
						bonusData.type = hwta.comp_bonus_type;
						bonusData.param = hwta.comp_bonus_param;
						bonusData.name = hwta.comp_bonus_name;
						bonusData.num = hwta.comp_bonus_num;
						
						if(hwta.status == (int)BannerStatus.LOCKED)
							touchDelegate = null;
					}
					bi.Init(bonusData, PlayerIconManager.E_ICON_TYPE.E_NP, touchDelegate);
					
				}
				else
				{
					LdbUser.BonusData bonusData = new LdbUser.BonusData();
					bonusData.type = cupa.comp_bonus_type;
					bonusData.param = cupa.comp_bonus_param;
					bonusData.name = cupa.comp_bonus_name;
					bonusData.num = cupa.comp_bonus_num;
					BonusIcon.OnTouchBonusIcon touchDelegate = TouchAreaSelectBonusIcon;
					if(cupa.status == (int)BannerStatus.LOCKED)
						touchDelegate = null;
					bi.Init(bonusData, PlayerIconManager.E_ICON_TYPE.E_NP, touchDelegate);
				}
				
				
				// The comp icon shows its plate; SetClearBonusIcon passes false for the clear
				// icon.
				bi.ShowBonusPlate(true);	//プレートの表示
				
				
				// アイテム収集報酬エリアなら、コンプボーナスには何も置かない
				if(!IsItemCollectionArea())
				{
					// 達成率100%ならGETスタンプを生成
					if (GetPlayerRate() == 100)
					{
						// GetPlayerRate truncates, so the stamp appears only when every stock is
						// owned; 99 owned of 100 gives 99.
						GameObject stamp_object = GameObject.Instantiate(getStampPrefab, Vector3.zero, Quaternion.identity) as GameObject;
						stamp_object.transform.parent = comp_obj;
						stamp_object.transform.localPosition = new Vector3(0, 0, -10);
						stamp_object.transform.localScale = Vector3.one;
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Builds the clear bonus icon the same way as SetCompBonusIcon, but without the plate, and
	/// stamps it when the area status is CLEARED.
	/// </summary>
	private void SetClearBonusIcon()
	{
		Transform clear_obj = transform.Find("Container").Find("Right").Find("Icons").Find("ClearBonus");
		if(clear_obj != null)
		{
			GameObject bonus_icon_obj = NGUITools.AddChild(clear_obj.gameObject, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
			BonusIcon bi = bonus_icon_obj.GetComponent<BonusIcon>();
			if(bi != null)
			{
				if(isWorldtour)
				{
					LdbUser.BonusData bonusData = new LdbUser.BonusData();
					BonusIcon.OnTouchBonusIcon touchDelegate = TouchAreaSelectBonusIcon;
					if(lg.is_hard == false)
					{
						bonusData.type = wta.clear_bonus_type;
						bonusData.param = wta.clear_bonus_param;
						bonusData.name = wta.clear_bonus_name;
						bonusData.num = wta.clear_bonus_num;
						if(wta.status == (int)BannerStatus.LOCKED)
							touchDelegate = null;
					}
					else
					{
						bonusData.type = hwta.clear_bonus_type;
						bonusData.param = hwta.clear_bonus_param;
						bonusData.name = hwta.clear_bonus_name;
						bonusData.num = hwta.clear_bonus_num;
						if(hwta.status == (int)BannerStatus.LOCKED)
							touchDelegate = null;
					}
					bi.Init(bonusData, PlayerIconManager.E_ICON_TYPE.E_NP, touchDelegate);
				}
				else
				{
					LdbUser.BonusData bonusData = new LdbUser.BonusData();
					bonusData.type = cupa.clear_bonus_type;
					bonusData.param = cupa.clear_bonus_param;
					bonusData.name = cupa.clear_bonus_name;
					bonusData.num = cupa.clear_bonus_num;
					BonusIcon.OnTouchBonusIcon touchDelegate = TouchAreaSelectBonusIcon;
					if(cupa.status == (int)BannerStatus.LOCKED)
						touchDelegate = null;
					bi.Init(bonusData, PlayerIconManager.E_ICON_TYPE.E_NP, touchDelegate);
				}
				
				
				bi.ShowBonusPlate(false);	//プレートの表示

				// Status is picked as in Initialize: the hard or normal record in world tour, the
				// cup record otherwise.
				int status = isWorldtour ? (lg.is_hard ? hwta.status : wta.status) : cupa.status;
				
				// クリア報酬横に[1回目クリアGET!!]するスタンプを生成
				if (status == (int)BannerStatus.CLEARED)
				{
					GameObject stamp_1st = GameObject.Instantiate(getStampPrefab, Vector3.zero, Quaternion.identity) as GameObject;
					stamp_1st.transform.parent = clear_obj;
					stamp_1st.transform.localPosition = new Vector3(0, 0, -10);
					stamp_1st.transform.localScale = Vector3.one;
				}
			}
			
		}
	}
	
	
	private void SetId()
	{
		if(isWorldtour)
		{
			if(lg.is_hard == false )
				id = wta.world_tour_id;
			else
				id = hwta.world_tour_id;
		}
		else
			id = cupa.cup_id;
	}
	
	// エリア数字設定
	private void SetAreaNumber()
	{
		if(!isWorldtour) return;
		
		GameObject areaNumberObj = transform.Find("Container").Find("Left").Find("Number").gameObject;
		// id modulo 10000 is sent, so 20103 sends 103.
		areaNumberObj.SendMessage("SetNumber", id % 10000);
	}
	
	private void SetAreaName()
	{
		if(!isWorldtour) return;
		
		UILabel name = transform.Find("Container").Find("Right").Find("Name").GetComponent<UILabel>();
		name.text = lg.is_hard ? hwta.area_name : wta.area_name;
	}
	
	private void SetPlayerGetRate()
	{
		UILabel name = transform.Find("Container").Find("Right").Find("Detail").Find("PlayerGetRate").GetComponent<UILabel>();
		
		int rate = GetPlayerRate();
		if (rate < 0)
		{
			rate = 0;
		}
		
		// アイテム収集報酬エリアなら、選手獲得率を設定しない
		if(IsItemCollectionArea())
		{
			// Item collection areas exist only in cup mode, so world tour banners always show the
			// rate.
			name.text = string.Empty;
		}
		else
		{
			name.text = "選手獲得率 " + rate.ToString() + "%";
		}
	}
	
	/// <summary>
	/// Counts every stock across all stages of the mode's stage table whose area_group_id equals
	/// id, and how many of those stocks are owned. The percentage is truncated to an int, so 7
	/// owned of 9 gives 77. With no matching stocks it returns 0 instead of dividing by zero.
	/// </summary>
	private int GetPlayerRate()
	{
		int num = 0;
		int target = 0;
		
		LdbMyPage counter = LDBManager.Instance.GetTable<LdbMyPage>();
    	if(isWorldtour)
    	{
			if(lg.is_hard == false)
			{
				for(int i=0; i < counter.Wt_stage.Length; i++)
				{
					if(counter.Wt_stage[i].area_group_id == id)
					{
						foreach(LdbGame.Stock s in counter.Wt_stage[i].stocks)
						{
							num++;
							if(s.get_flag == (int)HaveStockType.Have)
								target++;
						}
					}
				}
			}
			else
			{
				for(int i=0; i < counter.Hwt_stage.Length; i++)
				{
					if(counter.Hwt_stage[i].area_group_id == id)
					{
						foreach(LdbGame.Stock s in counter.Hwt_stage[i].stocks)
						{
							num++;
							if(s.get_flag == (int)HaveStockType.Have)
								target++;
						}
					}
				}
			}
    		
    	}
    	else
    	{
			for(int i=0; i < counter.Cup_stage.Length; i++)
			{
				if(counter.Cup_stage[i].area_group_id == id)
				{
					foreach(LdbGame.Stock s in counter.Cup_stage[i].stocks)
					{
						num++;
						if(s.get_flag == (int)HaveStockType.Have)
							target++;
					}
				}
			}
    	}
    	
    	return num != 0 ? (int)((float)target/(float)num * 100f) : 0;
	}
	
	private void SetSpecialEffect()
	{
	}
	
	/// <summary>
	/// Maps the area status to the Status and Lock children. NEW and CLEARED reach the status
	/// object by SendMessage, as with WorldtourBannerStatus's ShowNewIcon and ShowClearIcon.
	/// Unknown values leave both children as they are.
	/// </summary>
	private void SetStatus()
	{
		int status;
		
		if(isWorldtour)
			status = lg.is_hard ? hwta.status : wta.status;
		else
			status = cupa.status;
		
		GameObject statusIcon = transform.Find("Container").Find("Right").Find("Status").gameObject;
		GameObject statusIcon2 = transform.Find("Lock").gameObject;
		switch(status)
		{
			case (int)BannerStatus.NORMAL:
				statusIcon2.SetActive(false);
				statusIcon.SetActive(false);
				break;
			case (int)BannerStatus.NEW:
				statusIcon2.SetActive(false);
				statusIcon.SendMessage("ShowNewIcon");
				break;
			case (int)BannerStatus.CLEARED:
				statusIcon2.SetActive(false);
				statusIcon.SendMessage("ShowClearIcon");
				// A cleared world tour banner shifts the Left container 10 units left; the shift
				// is added to the current position each time this runs.
				if(isWorldtour)
					transform.Find("Container").Find("Left").localPosition += new Vector3(-10, 0, 0);
				break;
			case (int)BannerStatus.LOCKED:
				statusIcon2.SetActive(true);
				statusIcon.SetActive(false);
				// Disabling UIButtonMessage stops a locked banner from sending its click message.
				gameObject.GetComponent<UIButtonMessage>().enabled = false;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// The badge sits in the Left background for world tour and the Right background for cup. It is
	/// hidden first and shown only when the record's regulation reports IsEnable.
	/// </summary>
	private void SetBadge()
	{
		GameObject badge;
		if(isWorldtour)
			badge = transform.Find("Container").Find("Left").Find("BackGround").Find("Badge").gameObject;
		else
			badge = transform.Find("Container").Find("Right").Find("BackGround").Find("Badge").gameObject;
		
		if(badge == null) return;
		
		badge.SetActive(false);
		
		if(isWorldtour)
		{
			if(lg.is_hard == false)
			{
				if(wta.regulation.IsEnable()) badge.SetActive(true);
			}
			else
			{
				if(hwta.regulation.IsEnable()) badge.SetActive(true);
			}
			
		}
		else
		{
			if(cupa.regulation.IsEnable()) badge.SetActive(true);
		}
	}
	
	/// <summary>
	/// Writes the cup countdown from the end time and LdbUser.GetNow. An empty end time clears the
	/// label and a past one shows あと00:00. Otherwise days appear only when nonzero and seconds are
	/// dropped: 1 day 3 h 5 min gives あと01日03:05, and 2 h 7 min gives あと02:07.
	/// </summary>
	private void SetTimeLimit()
	{
		if(isWorldtour) return;	//ドリームチャレンジ以外はなし
		
		UILabel timeLimit = transform.Find("Container").Find("Right").Find("Detail").Find("TimeLimit").GetComponent<UILabel>();

		
		DateTime limit_time = GetTimeLimit();
		DateTime now_time = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		
		if(limit_time == DateTime.MinValue)
		{
			timeLimit.text = string.Empty;
			return;
		}
		
		int result = DateTime.Compare(limit_time, now_time);
		
		if(result < 0)
		{
			timeLimit.text = "あと00:00";
			return;
		}
		
		TimeSpan time_span = limit_time-now_time;
		
		timeLimit.text = "あと"
			+ (time_span.Days != 0 ? time_span.Days.ToString("00")+"日" : string.Empty)
			+ time_span.Hours.ToString("00")
			+ ":"
			+ time_span.Minutes.ToString("00");
	}
	
/// <summary>
/// イベントの内容
/// </summary>
[SerializeField] private PenetrateEventAreaInfo penetrateIcon;

	public PenetrateEventAreaInfo PenetrateIcon
	{
		get{ return penetrateIcon; }
	}
	
	/// <summary>
	/// penetrateAttention ends as 0 without event info, 1 when only notice info exists for id at
	/// the current time, and 2 when battle info exists. Only in the last two cases is the icon
	/// initialised and activated; otherwise its active state stays as set in the scene.
	/// </summary>
	private void SetPenetrateIcon()
	{
		penetrateAttention = 0;
		
	    LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
	    LdbPenetrateEvent lpe = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
	    if(lpe.event_info == null) return;
	
		LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO battle_info = lpe.event_info.GetBattleInfo(id, lu.GetNow());
		LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO notice_info = lpe.event_info.GetNoticeInfo(id, lu.GetNow());
	
		if(battle_info!=null || notice_info!=null)
		{
			penetrateIcon.Init(notice_info, battle_info);
			penetrateIcon.gameObject.SetActive(true);
			
			penetrateAttention =  (battle_info == null ? 1 : 2);
		}
	}
	
	
	/// <summary>
	/// Parses the end time by fixed positions in the layout yyyy-MM-dd HH:mm:ss, taking the rest of
	/// the string as seconds; any other layout makes Substring or int.Parse throw. SetTimeLimit
	/// calls this only in cup mode, where an empty end time returns DateTime.MinValue.
	/// </summary>
	private DateTime GetTimeLimit()
	{
		string limit = string.Empty;
		
		if(isWorldtour)
		{
			limit = wta.end_time;
		}
		else
		{
			limit = cupa.end_time;
			if(limit == string.Empty) return DateTime.MinValue;
		}
		
		//2012-03-30 11:30:15
		int year = int.Parse(limit.Substring(0, 4));
		int month = int.Parse(limit.Substring(5, 2));
		int day = int.Parse(limit.Substring(8, 2));
		int hour = int.Parse(limit.Substring(11, 2));
		int minute = int.Parse(limit.Substring(14, 2));
		int second = int.Parse(limit.Substring(17));
		
		return new DateTime(year, month, day, hour, minute, second);
	}
	
	/// <summary>
	/// Forwards the clear bonus param as TouchBonusIcon, unless the area is locked or is an item
	/// collection area.
	/// </summary>
	private void TouchClearBonusIcon(long player_id)
	{
		int status = isWorldtour ? wta.status : cupa.status;
		if(status == (int)BannerStatus.LOCKED) return;
		
       	if(IsItemCollectionArea()) return;
		
		int itemId = isWorldtour ? wta.clear_bonus_param : cupa.clear_bonus_param;
		
		targetObject.SendMessage("TouchBonusIcon", itemId);
	}
	
	/// <summary>
	/// Works like TouchClearBonusIcon, but forwards the comp bonus param.
	/// </summary>
	private void TouchCompBonusIcon(long player_id)
	{
		int status = (isWorldtour) ? wta.status : cupa.status;
		if(status == (int)BannerStatus.LOCKED) return;
		
		if(IsItemCollectionArea()) return;
		
		int itemId = isWorldtour ? wta.comp_bonus_param : cupa.comp_bonus_param;
		
		targetObject.SendMessage("TouchBonusIcon", itemId);
	}
	
	//タッチイベント
	public void TouchAreaSelectBonusIcon(LdbUser.BonusData bonusData)
	{
		int status = isWorldtour ? (lg.is_hard ? hwta.status : wta.status) : cupa.status;
		if(status == (int)BannerStatus.LOCKED) return;
		
   			if(IsItemCollectionArea()) return;
		
		targetObject.SendMessage("TouchPlayerItemIcon", bonusData);
	}
	
	/// <summary>
	/// Always false in world tour mode; in cup mode LdbMyPage decides by cup_id.
	/// </summary>
	private bool IsItemCollectionArea()
	{
        LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
   			return (!isWorldtour && ldbMyPage.IsCollectionArea(cupa.cup_id));
	}
	
	/// <summary>
	/// Switches a world tour banner between its Normals and Hards child variants, sets the number
	/// texture prefix and applies the label colors from colors; cup banners are left unchanged. It
	/// reloads lg itself, so it does not depend on Initialize having set it.
	/// </summary>
	private void ChangeResource()
	{
		lg = LDBManager.Instance.GetTable<LdbGame>();
		
		if(isWorldtour)
		{
			GameObject left = transform.Find("Container").Find("Left").gameObject;
			GameObject right = transform.Find("Container").Find("Right").gameObject;
			
			if(lg.is_hard == false)
			{
				left.transform.Find("BackGround").Find("Normals").gameObject.SetActive(true);
				left.transform.Find("BackGround").Find("Hards").gameObject.SetActive(false);
				left.transform.Find("Number").gameObject.GetComponent<DisplayNumber>().texture_name = "WT_area_banner_text_num_";
				
				right.transform.Find("BackGround").Find("Normals").gameObject.SetActive(true);
				right.transform.Find("BackGround").Find("Hards").gameObject.SetActive(false);
				right.transform.Find("Detail").Find("Normals").gameObject.SetActive(true);
				right.transform.Find("Detail").Find("Hards").gameObject.SetActive(false);
				right.transform.Find("Detail").Find("PlayerGetRate").gameObject.GetComponent<UILabel>().color = colors[0];
				right.transform.Find("Name").gameObject.GetComponent<UILabel>().color = colors[0];
			}
			else
			{
				left.transform.Find("BackGround").Find("Normals").gameObject.SetActive(false);
				left.transform.Find("BackGround").Find("Hards").gameObject.SetActive(true);
				left.transform.Find("Number").gameObject.GetComponent<DisplayNumber>().texture_name = "TT_area_banner_text_num_";
				
				right.transform.Find("BackGround").Find("Normals").gameObject.SetActive(false);
				right.transform.Find("BackGround").Find("Hards").gameObject.SetActive(true);
				right.transform.Find("Detail").Find("Normals").gameObject.SetActive(false);
				right.transform.Find("Detail").Find("Hards").gameObject.SetActive(true);
				right.transform.Find("Detail").Find("PlayerGetRate").gameObject.GetComponent<UILabel>().color = colors[1];
				right.transform.Find("Name").gameObject.GetComponent<UILabel>().color = colors[1];
			}
		}
	}//end ChangeResource()
	
	
}//end WorldtourAreaSelectBanner
