/*
 * Fills one stage banner in a stage list from either a world tour stage record or a cup stage
 * record, chosen by isWorldtour. Initialize casts the record into wts or cups and then runs the
 * setup methods in a fixed order. SetId sets stageId before the penetrate event lookup and
 * SetAreaChampion read it, and SetAreaChampion can destroy the icon container that
 * SetCompBonusIcon and SetIcons have just filled. Status 3 is the case SetStatus shows with the
 * Lock child: touches are ignored and stock icons fall back to ball icons. Touch handlers forward
 * their results to targetObject through SendMessage.
 */
using UnityEngine;

public class WorldtourStageSelectBanner : Banner
{
	/// <summary>
	/// Selects which of wts and cups is filled. Only that one is assigned and the other stays null,
	/// so every read of stage data branches on this flag.
	/// </summary>
	public bool isWorldtour;
	public GameObject getStampPrefab;
	private int stageId;

	[SerializeField]
	private PenetrateEventStageInfo penetrateInfo;
	private LdbMyPage.WTStage wts;
	private LdbMyPage.CUPStage cups;

	[SerializeField] private GameObject TimeAttackInfoRoot = null;
	[SerializeField] private UILabel LabelTimeAttackTime = null;

    /// <summary>
    /// Slots are matched by index against the stage's stocks; SetIcons hides any slot past the
    /// stock count.
    /// </summary>
    public GameObject[] playerIconObjects = new GameObject[ 4 ];

	/// <summary>
	/// ChangeResource applies index 0 to the labels in normal mode and index 1 in hard mode.
	/// </summary>
	private Color[] colors = new Color[] {
		new Color( 1f, 1f, 1f, 1f ),
		new Color( 1f, 0.917647058823529f, 0.498039215686275f, 1f ),
	};

	// PROPERTIES ==============================================================
	public int StageID
	{
		get { return stageId; }
	}

	public PenetrateEventStageInfo PenetrateIcon
	{
		get { return penetrateInfo; }
	}
	// METHODS =================================================================
	protected override void Initialize( System.Object information )
	{
		if ( isWorldtour ) {
			this.wts = (LdbMyPage.WTStage)information;
		} else {
			this.cups = (LdbMyPage.CUPStage)information;
		}
		// For status 3 the child button color effect is switched off; SetStatus later also
		// disables the button message for the same status.
		if ( ( isWorldtour && wts.status == 3 ) || 
		     ( !isWorldtour && cups.status == 3 ) ) {
			GetComponent<UIButtonColorInChildren>().enabled = false;
		}
		// Order matters here. SetId must run before the penetrate lookup and SetAreaChampion,
		// which read stageId, and SetName reads bannerNumber. SetAreaChampion runs after
		// SetCompBonusIcon and SetIcons and may remove what they built.
		ChangeResource();
		SetCompBonusIcon();
		SetIcons();
		SetId();
		SetName();
		SetTp();
		SetMatch();
		SetStatus();
		if ( isWorldtour ) {
			if ( wts.is_last_stage ) {
				SetAreaChampion();
			}

			LdbPenetrateEvent event_info = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

			if ( event_info.event_info != null )	
			{					
				// Both lookups use the current area, this stage and the user's current time. The
				// info object is initialised and shown when either result exists; otherwise it
				// keeps its existing active state.
				LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO stage_notice = event_info.event_info.GetNoticeInfo( game.area_id, stageId , user.GetNow() );
				LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO stage_battle = event_info.event_info.GetBattleInfo( game.area_id, stageId , user.GetNow() );
				if ( stage_notice != null || stage_battle != null )
				{
					penetrateInfo.Init( stage_notice, stage_battle );
					penetrateInfo.gameObject.SetActive( true );
				}
			}
		}
		else if ( cups.is_last_stage ) {
			SetAreaChampion();
		}

		// Cup banners only; time attack data is never applied to world tour stages.
		if ( isWorldtour == false ) {
			SetCupEventInformation();
		}
    }

	private void SetCupEventInformation()
	{
		// Hidden first, so it stays hidden unless every condition below holds.
		if ( null != this.TimeAttackInfoRoot ) {
			this.TimeAttackInfoRoot.SetActive( false );
		}

		if ( this.IsTimeAttackCupArea() ) {	
			LdbEventTimeAtack ldbEventTimeAttack = LDBManager.Instance.GetTable<LdbEventTimeAtack>();

			if ( ( this.cups.status != 3 ) &&
			     ( ldbEventTimeAttack.record != null ) &&
                 ( null != this.LabelTimeAttackTime ) ) {
				int stage_clear_time = ldbEventTimeAttack.record.GetStageClearTime( this.cups.stage_id );
				// A value of -1 is shown as a placeholder. Other values are divided by 60, with
				// the remainder padded to two digits, so 125 gives 2:05 and 3725 gives 62:05, with
				// no further carry.
				if ( stage_clear_time == -1 ) {
					this.LabelTimeAttackTime.text = "----:--";
				} else {
					this.LabelTimeAttackTime.text = string.Format( 
					                                              "{0}:{1}",
					                                              ( stage_clear_time / 60 ).ToString(),
					                                              ( stage_clear_time % 60 ).ToString( "d2" ) );
				}

                if ( null != this.TimeAttackInfoRoot ) {
                    this.TimeAttackInfoRoot.SetActive( true );
                }
			}
		}
	}

	private bool IsTimeAttackCupArea()
	{
		// True only for a cup banner whose current area equals the cup area of a TimeAttack event
		// that is not finished and has event_info.
		bool flag = false;
		
		if ( this.isWorldtour == false ) {
			LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
			EventBase data = ldbEvent.SearchEvent( LdbEvent.Event_Type.TimeAttack );
			if ( ( data.type == LdbEvent.Event_Type.TimeAttack ) && ( ldbEvent.IsEventFinished( LdbEvent.Event_Type.TimeAttack ) == false ) ) {
				LdbEventTimeAtack ldbEventTimeAttack = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
				if ( ldbEventTimeAttack.event_info != null ) {
					LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
					if ( ldbGame.area_id == ldbEventTimeAttack.event_info.cup_area_id ) {
						flag = true;
					}
				}
			}
		}

		return flag;
	}

	void SetCompBonusIcon()
	{
		Transform trans = transform.Find("Container").Find("Icons").Find("CompBonus");
		if(trans != null)
		{
			// A BonusIcon prefab is added as a child of CompBonus; when CompBonus is absent
			// nothing is added.
			GameObject obj = NGUITools.AddChild(trans.gameObject, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
			BonusIcon buf = (BonusIcon)(obj.GetComponent<BonusIcon>());
			if(buf != null)
			{
				if (isWorldtour) {
					LdbUser.BonusData buffer = new LdbUser.BonusData () { type = wts.comp_bonus_type, param = wts.comp_bonus_param, name = wts.comp_bonus_name, num = wts.comp_bonus_num, };
					BonusIcon.OnTouchBonusIcon action = this.TouchStageSelectBonusIcon;
					// For status 3 the icon is given no touch handler, so
					// TouchStageSelectBonusIcon is not attached to it.
					if( wts.status == 3) action = null;
					buf.Init (buffer, PlayerIconManager.E_ICON_TYPE.E_NP, action);
				} else {
					LdbUser.BonusData buffer = new LdbUser.BonusData () { type = cups.comp_bonus_type, param = cups.comp_bonus_param, name = cups.comp_bonus_name, num = cups.comp_bonus_num };
					BonusIcon.OnTouchBonusIcon action = this.TouchStageSelectBonusIcon;
					if( cups.status == 3 ) action = null;
					buf.Init (buffer, PlayerIconManager.E_ICON_TYPE.E_NP, action);
				}
				buf.ShowBonusPlate(true);
				// The stamp is added only when IsCompStage holds, meaning every stock has get_flag
				// 1 on a stage whose status is not 3, and the area is not an item collection area.
				// The stamp is placed at local z -10 under CompBonus.
				if(this.IsCompStage() == true && IsItemCollectionArea() == false )
				{
					GameObject ob = (GameObject)GameObject.Instantiate(getStampPrefab, Vector3.zero, Quaternion.identity);
					ob.transform.parent = trans;
					ob.transform.localScale = Vector3.one;
					ob.transform.localPosition = new Vector3(0f, 0f, -10f);
				}
			}
		}
	}

	// 代表が四人のギミックなので
	void SetIcons()
	{
        // In an item collection area every slot is hidden and no stock is shown.
        if (IsItemCollectionArea() == true)
        {
            for (int i = 0; i < this.playerIconObjects.Length; i++)
            {
                this.playerIconObjects[i].SendMessage("HideIcon");
            }
            return;
        }

		LdbUser buf = LDBManager.Instance.GetTable<LdbUser>();
		LdbGame.Stock[] stocks = (isWorldtour == false)? cups.stocks : wts.stocks;
		for(int i = 0; i < playerIconObjects.Length; i++)
		{
			BannerIcon ob = playerIconObjects[i].GetComponent<BannerIcon>();
			// For example, two stocks and four slots fill slots 0 and 1 and hide slots 2 and 3. A
			// stock with get_flag 1 on a stage whose status is not 3 shows its reward; any other
			// stock shows a ball icon of its reward's rarity.
			if(i < stocks.Length)
			{
				int stageStatus = (isWorldtour == false)? cups.status : wts.status;
				if(stageStatus != 3 && stocks[i].get_flag == 1)
				{
					ob.ShowStockIcon(stocks[i].type, stocks[i].param, stocks[i].name, stocks[i].num);
				}
				else
				{
					ob.ShowBallIcon(buf.GetBonusRarity(stocks[i].type, stocks[i].param));
				}
			}
			else
			{
				ob.HideIcon();
			}
		}
	}

	bool IsCompStage()
	{
		if(isWorldtour == true && wts.status == 3)return false;
		if(isWorldtour == false && cups.status == 3)return false;
		LdbGame.Stock[] stocks = (isWorldtour == false)? cups.stocks : wts.stocks;
		// An empty stock array gives true, since no stock fails the get_flag check.
		foreach(LdbGame.Stock st in stocks)
		{
			if(st.get_flag != 1)
            {
                return false;
            }
		}
		return true;
	}
	
	protected override void TouchBanner()
	{
		// Forwards the stage id set by SetId, so Initialize must have run before a touch arrives.
		targetObject.SendMessage( "TouchBanner", stageId );
	}

	void SetId()
	{
		this.stageId = (isWorldtour == false)? cups.stage_id : wts.stage_id;
	}

	private void SetName()
	{
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		
		int areaId = ldbGame.area_id;

		string view_areaID;
		if ( !ldbGame.is_hard ) {
			view_areaID = areaId.ToString();
		} else {
			// Hard mode area ids are shown with 10000 removed, so area 10003 displays as 3. With
			// banner number 2, a world tour label then reads 3-2, two spaces and the stage name.
			int new_areaId = areaId - 10000;
			view_areaID = new_areaId.ToString();
		}

		UILabel label = transform.Find("Container").Find("Name").GetComponent<UILabel>();

		if ( isWorldtour ) {
			label.text = view_areaID + "-" + bannerNumber.ToString() + "  " + wts.stage_name;
		} else {
			label.text = cups.stage_name;
		}
	}

	void SetTp()
	{
		// The stored value is shown with its sign flipped, so a tp_num of 5 is displayed as -5.
		int tpNum = (isWorldtour == false)? cups.tp_num * -1 : wts.tp_num * -1;
		UILabel label = transform.Find("Container").Find("Information").Find("TP").Find("Value").GetComponent<UILabel>();
		label.text = tpNum.ToString();
	}

	void SetMatch()
	{
		int gameNum = (isWorldtour == false)? cups.game_num : wts.game_num;
		// Appends to the label's existing text instead of replacing it, so the prefab's text stays
		// as a prefix.
		transform.Find("Container").Find("Information").Find("TheNumberOfMatches").Find("Value").GetComponent<UILabel>().text += gameNum.ToString();
	}

	void SetStatus()
	{
		int status = (isWorldtour == false)? cups.status : wts.status;
		GameObject stageStatusObj = transform.Find("Container").Find("Status").gameObject;
		GameObject lockObj = transform.Find("Lock").gameObject;

		// Values outside 0 to 3 leave both objects unchanged. For statuses 1 and 2, a time attack
		// cup area hides the status object instead of sending it an icon message.
		switch(status)
		{
		case 0:
			lockObj.SetActive(false);
			stageStatusObj.SetActive(false);
			break;
		case 1:
			lockObj.SetActive(false);
			if ( this.IsTimeAttackCupArea() == true ) {
				stageStatusObj.SetActive(false);
			} else {
				stageStatusObj.SendMessage("ShowNewIcon");
			}
			break;
		case 2:
			lockObj.SetActive(false);
			if ( this.IsTimeAttackCupArea() == true ) {
				stageStatusObj.SetActive(false);
			} else {
				stageStatusObj.SendMessage("ShowClearIcon");
			}
			break;
		case 3:
			lockObj.SetActive(true);
			stageStatusObj.SetActive(false);
			gameObject.GetComponent<UIButtonMessage>().enabled = false;
			break;
		}
	}

	void TouchBonusIcon(long player_id)
	{
		int status = (isWorldtour == false)? cups.status : wts.status;
		if(status == 3)return;

		if( IsItemCollectionArea() == true ) {
			return;
		}

		// The stage's comp_bonus_param, not the incoming argument, is sent as the TouchIcon value.
		int num = (isWorldtour == false)? cups.comp_bonus_param : wts.comp_bonus_param;
		
		targetObject.SendMessage("TouchIcon", num);
	}

	void TouchIcon(int number)
	{
		int status = (isWorldtour == false)? cups.status : wts.status;
		if(status == 3)return;

		LdbGame.Stock[] stocks = (isWorldtour == false)? cups.stocks : wts.stocks;
		// Indices out of range are ignored, and a stock is forwarded only when its param is
		// positive and its get_flag is 1.
		if(0 <= number && number < stocks.Length)
		{
			if(stocks[number].param > 0 && stocks[number].get_flag == 1)
			{
				targetObject.SendMessage("TouchIcon", stocks[number].param);
			}
		}
	}

	/// <summary>
	/// Handler handed to BonusIcon.Init in SetCompBonusIcon. It repeats the status 3 and item
	/// collection checks before forwarding the bonus data.
	/// </summary>
	public void TouchStageSelectBonusIcon(LdbUser.BonusData bonusData)
	{
		int status = (isWorldtour == false)? cups.status : wts.status;
		if(status == 3)return;

		if( IsItemCollectionArea() == true ) {
			return;
		}

		targetObject.SendMessage("TouchPlayerItemIcon",bonusData);
	}
	void SetAreaChampion()
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		// IsAreaChampion is only true for world tour banners, so for cup banners this method
		// changes nothing.
		if( IsAreaChampion() == true )
		{
			transform.Find("Container").Find("AreaChampion").Find("Background").GetComponent<UISprite>().enabled = true;
			int status = (isWorldtour == false)? cups.status : wts.status;
			// When status is not 2, the champion sprites are switched to the normal or HWT set.
			// The whole Icons container is then removed at once, taking the comp bonus and stock
			// icons built earlier in Initialize with it.
			if(status != 2)
			{
				if (isWorldtour) {
					if(table.is_hard == false) {
						transform.Find ("Container").Find ("AreaChampion").Find ("Background").GetComponent<UISprite> ().enabled = true;
						transform.Find ("Container").Find ("AreaChampion").Find ("BackgroundHWT").GetComponent<UISprite> ().enabled = false;
						transform.Find ("Container").Find ("AreaChampion").Find ("AreaChampion").GetComponent<UISprite> ().enabled = true;
						transform.Find ("Container").Find ("AreaChampion").Find ("AreaChampionHWT").GetComponent<UISprite> ().enabled = false;
						transform.Find ("Container").Find ("AreaChampion").Find ("Icon").GetComponent<UISprite> ().enabled = true;
						transform.Find ("Container").Find ("AreaChampion").Find ("IconHWT").GetComponent<UISprite> ().enabled = false;
					} else {
						transform.Find ("Container").Find ("AreaChampion").Find ("Background").GetComponent<UISprite> ().enabled = false;
						transform.Find ("Container").Find ("AreaChampion").Find ("BackgroundHWT").GetComponent<UISprite> ().enabled = true;
						transform.Find ("Container").Find ("AreaChampion").Find ("AreaChampion").GetComponent<UISprite> ().enabled = false;
						transform.Find ("Container").Find ("AreaChampion").Find ("AreaChampionHWT").GetComponent<UISprite> ().enabled = true;
						transform.Find ("Container").Find ("AreaChampion").Find ("Icon").GetComponent<UISprite> ().enabled = false;
						transform.Find ("Container").Find ("AreaChampion").Find ("IconHWT").GetComponent<UISprite> ().enabled = true;
					}
				}

				DestroyImmediate(transform.Find("Container").Find("Icons").gameObject);
			}
			else if(isWorldtour && table.is_hard)
			{
				// Status 2 in hard mode swaps only the background; the other champion sprites keep
				// their prefab state.
				transform.Find("Container").Find("AreaChampion").Find("Background").GetComponent<UISprite>().enabled = false;
				transform.Find("Container").Find("AreaChampion").Find("BackgroundHWT").GetComponent<UISprite>().enabled = true;
			}
		}
	}

	bool IsAreaChampion()
	{
		int currentAreaID = LDBManager.Instance.GetTable<LdbGame>().area_id;
		int nextAreaID;

		if( isWorldtour == false )
		{
			nextAreaID = currentAreaID + 1;
		}
		else
		{
			// The next stage's area_group_id is compared with the current area. For example,
			// current area 3 with a next stage in group 4 makes this stage the area champion.
			nextAreaID = LDBManager.Instance.GetTable<LdbMyPage>().GetStage(stageId + 1).area_group_id;
		}

		// The isWorldtour term makes the result false for every cup banner, whatever nextAreaID
		// is.
		return nextAreaID != currentAreaID && isWorldtour == true;
	}

	bool IsItemCollectionArea()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// World tour banners never count as item collection areas.
		return ( ( isWorldtour == false ) && ( ldbMyPage.IsCollectionArea( cups.area_group_id ) == true ) );
	}

	void ChangeResource()
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();

		// Cup banners keep the prefab's look; only world tour banners switch between the normal
		// and HWT parts.
		if (isWorldtour)
		{
			GameObject container = gameObject.transform.Find("Container").gameObject;
			if(table.is_hard == false)
			{
				container.transform.Find ("Base").gameObject.SetActive (true);
				container.transform.Find ("BaseHWT").gameObject.SetActive (false);
				container.transform.Find ("Information").Find ("Line").gameObject.SetActive (true);
				container.transform.Find ("Information").Find ("LineHWT").gameObject.SetActive (false);
				container.transform.Find("Information").Find("TheNumberOfMatches").Find("TheNumberOfMatches").gameObject.GetComponent<UILabel>().color = colors[0];
				container.transform.Find("Information").Find("TheNumberOfMatches").Find("Value").gameObject.GetComponent<UILabel>().color = colors[0];
				container.transform.Find("Information").Find("TP").Find("Value").gameObject.GetComponent<UILabel>().color = colors[0];
				container.transform.Find("Name").gameObject.GetComponent<UILabel>().color = colors[0];
			}
			else
			{
				container.transform.Find("Base").gameObject.SetActive (false);
				container.transform.Find("BaseHWT").gameObject.SetActive (true);
				container.transform.Find("Information").Find("Line").gameObject.SetActive (false);
				container.transform.Find("Information").Find("LineHWT").gameObject.SetActive (true);
				container.transform.Find("Information").Find("TheNumberOfMatches").Find("TheNumberOfMatches").gameObject.GetComponent<UILabel>().color = colors[1];
				container.transform.Find("Information").Find("TheNumberOfMatches").Find("Value").gameObject.GetComponent<UILabel>().color = colors[1];
				container.transform.Find("Information").Find("TP").Find("Value").gameObject.GetComponent<UILabel>().color = colors[1];
				container.transform.Find("Name").gameObject.GetComponent<UILabel>().color = colors[1];
			}
		}
	}
}
