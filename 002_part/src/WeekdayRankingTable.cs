/*
 * Builds a scrolling league ranking table. Start first collects the ranked adversaries from the
 * league table and adds an entry made from the user's own data. It sorts them by league_order,
 * then instantiates four prefab pieces per entry into four grid columns and resets the scroll
 * panel. The three calls in Start must stay in this order, since GenerateBanner reads the count
 * and list that CreateBannerInformation fills. First-column banners are also sent this object as
 * their target.
 */
using UnityEngine;
using System.Collections;

public class WeekdayRankingTable : SeqBase
{
	public	GameObject		playerIconManager;
	/// <summary>
	/// Entry count set by CreateBannerInformation. It includes the user's own entry, so it is at
	/// least 1.
	/// </summary>
	protected int			theNumberOfBanners;
	public	GameObject		scrollPanel;
	public	GameObject[]	uiGridObject = new GameObject[4];	
	public	GameObject[]	bannerPrefab = new GameObject[4];
	public	int				bannerHeight = 154;
	public	int				bannerInterval = 24;
	/// <summary>
	/// Every instantiated piece, four per entry, in creation order.
	/// </summary>
	protected ArrayList		bannerArray = new ArrayList();
	// LDBから取得したものを整形した情報
	protected	ArrayList	bannerInformationArray = new ArrayList();
	public float			clipAreaHeight = 522f;
	
	void Awake()
	{
		back_sequence = "back";
	}
	
	// Use this for initialization
	void Start ()
	{
		CreateBannerInformation();
		GenerateBanner();
		PostGenerateBanner();
	}
	
	void GenerateBanner()
	{
		// With the defaults, rows step down by 154 + 24 = 178 units.
		int yPositionShifter = bannerHeight + bannerInterval;
		int initialY = 0;
		for(int i = 0; i < theNumberOfBanners; i++)
		{
			for(int j = 0; j < 4; j++)
			{
				// j indexes the column. Prefab j goes into uiGridObject[j], so both arrays need at
				// least four elements.
				GameObject banner = Instantiate(bannerPrefab[j], transform.localPosition, Quaternion.identity) as GameObject;
				if(j == 0)
				{
					banner.SendMessage("SetBannerNumber", i + 1);
					banner.SendMessage("SetTargetObject", gameObject);
				}
				banner.SendMessage("Initialize", bannerInformationArray[i]);
				// Parenting, then resetting scale and position, places the piece at height
				// initialY inside its column.
				banner.transform.parent = uiGridObject[j].transform;
				banner.transform.localScale = Vector3.one;
				banner.transform.localPosition = new Vector3(0, initialY, 0);
				bannerArray.Add(banner);
			}
			// After row index 7 the step is bannerHeight + 49, which is 203 with the defaults. Row
			// 7 sits at -1246, so row 8 sits at -1449.
			initialY -= i==7 ? bannerHeight + 49 : yPositionShifter;
		}
		playerIconManager.SendMessage("Init");
		LoadABEmblem.Instance.UnloadAssetBundle() ;
	}
	
	void PostGenerateBanner()
	{
		LoadABEmblem.Instance.UnloadAssetBundle() ;
		scrollPanel.SendMessage("ResetPosition");
	}
	
	void ShiftPanel(int bannerShift)
	{
		float initialOffset = 0f;
		// Example: a shift of 122 with the default 522 clip height gives (522 - 122) / 2 - 20 =
		// 180.
		initialOffset = (clipAreaHeight - bannerShift) / 2f - 20;
		scrollPanel.SendMessage("SetInitialPosition", initialOffset);
	}
	
	// MonoBehaviorのイベント
	void TouchBanner(int bannerId)
	{
		print("Touch Banner" + bannerId.ToString());
	}
	
	protected void CreateBannerInformation()
	{
		// Resetting first means a repeated call does not add to an earlier list.
		theNumberOfBanners = 0;
		bannerInformationArray.Clear();
		foreach(LdbLeagueInfo.LeagueWeek week in LDBManager.Instance.GetTable<LdbLeagueInfo>().League_week)
		{
			for(int i = 0; i < week.adversary.Length; i++)
			{
				// Entries with user_id -1, and those whose league_order falls outside 1 to 16, are
				// skipped.
				if(week.adversary[i].user_id != -1)
				{
					//16人チーム様に追加
					if(week.adversary[i].league_order > 0 && week.adversary[i].league_order <= 16)
					{
						bannerInformationArray.Add(week.adversary[i]);
					}
				}
			}
		}
		
		// The user's own entry is always appended, whatever its rank.
		bannerInformationArray.Add(CreateAdversaryInformationFromUser());
		theNumberOfBanners = bannerInformationArray.Count;
		
		// ソート
		for(int i = (theNumberOfBanners - 1); i >= 0; i--)
		{
			for(int j = 0; j < i; j++)
			{
				LdbLeagueInfo.Adversary a = (LdbLeagueInfo.Adversary)bannerInformationArray[j];
				if(a.league_order > ((LdbLeagueInfo.Adversary)bannerInformationArray[j + 1]).league_order)
				{
					LdbLeagueInfo.Adversary tmp = (LdbLeagueInfo.Adversary)bannerInformationArray[j + 1];
					bannerInformationArray[j + 1] = bannerInformationArray[j];
					bannerInformationArray[j] = tmp;
				}
			}
		}
	}
	
	private LdbLeagueInfo.Adversary CreateAdversaryInformationFromUser()
	{
		LdbLeagueInfo.Adversary adv = new LdbLeagueInfo.Adversary();
		LdbLogin	lLogin = LDBManager.Instance.GetTable<LdbLogin>();
		adv.user_id = lLogin.User_id;
		LdbUser	lUser = LDBManager.Instance.GetTable<LdbUser>();
		adv.team_name = lUser.Team_name;
		adv.emblem = lUser.Emblem;
		LdbDeck	 lDeck = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = lDeck.GetCurDeck();
		adv.keyman_player_mng_id = deck.keyman_player_mng_id;
		LdbLeagueInfo	lLeague = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		adv.league_order = lLeague.My_rank;
		adv.win_num = lLeague.My_win_num;
		adv.lose_num = lLeague.My_lose_num;
		adv.draw_num = lLeague.My_draw_num;
		adv.win_points = lLeague.My_win_points;
		adv.goal_defference = lLeague.My_goal_defference;
		return adv;
	}
	
	void TouchPlayerIcon(int playerId)
	{
		// Ignored while a sequence change is in progress. Otherwise the popup is opened, then
		// found by its clone name so the id can be passed to it.
		if(!SequenceManager.Instance.IsChanging())
        {
			SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail",new Vector3(0f,0f,0f),this);
			GameObject.Find("ui_popup_player_detail(Clone)").GetComponent<seq_player_detail_popup>().Init((long)playerId,UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY);
        }
	}
}
