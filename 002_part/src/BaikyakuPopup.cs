/*
 * Runs a sell screen for owned players, held as management ids in a capped list, and draws running
 * coin and medal totals for them with digit and comma sprites. SetSellPlayer and RemoveSellPlayer
 * edit sell_player_mng_ids and redraw both totals. OnClickBaikyakuButton checks holding limits and
 * then opens a rare-player or plain confirm dialog, whose callback starts the
 * baikyaku_sell_players coroutine. That coroutine re-checks every listed player, sells through
 * LdbMyPlayer, clears the list and sets animation targets that Update steps toward each frame.
 * While the counters run, a collider mask blocks input, and clicking it jumps the counters to
 * their targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaikyakuPopup : MonoBehaviour
{
		
	public GameObject button;
	public UISprite buttonText;
	
	public GameObject SpriteNumberPrefab;
	public GameObject SpriteCommaPrefab;

	public GameObject go_collider_mask;

	/// <summary>
	/// Value last shown in moneyLabel. Update steps from it while the profit animation runs.
	/// </summary>
	int playerProfit = 0;
	/// <summary>
	/// Cached in Start and again just before selling, then used to work out moneyAfterBaikyaku.
	/// </summary>
	int moneyBeforeBaikyaku = 0;
	int moneyAfterBaikyaku = 0;
	int medalBeforeBaikyaku = 0;
	
	/// <summary>
	/// Each digit sprite is named by this prefix followed by one digit 0 to 9. The medal digits use
	/// the same prefix.
	/// </summary>
	public string number_texture_prefix = "text_baikyaku-kakaku_num_";
	
	/// <summary>
	/// Start clamps this to 1..8. It is the number of digit sprites in each counter.
	/// </summary>
	public int numberMax = 8;
	public int spriteDepth = 5;
	public bool useSpriteZ = true;
	public float spriteZ = -1;
	public float numberSpace = 30;
	public float commaSpace = 25;
	
	public UILabel moneyTitleLabel;
	public UILabel moneyLabel;
	public UILabel numPlayerLabel;
	public UILabel numPlayerTotalLabel;

	public UILabel medalTitleLabel;
	public UILabel medalLabel;

	public GameObject go_numSelectionToSellTitle;
	public UILabel numSelectionToSellTitle;
	public UILabel numSelectionToSell;
	public UILabel numSelectionToSellSlash;
	public UILabel numSelectionToSellTotal;

	public Vector3 startPosition = Vector3.zero;
	public Vector3 medalStartPosition = Vector3.zero;
	public float commaPositionY = -35;
	public float commaMedalPositionY = -50;

	public IKB_SelectPanel ikbSelectPanel;
	public GameObject selectTable;
	public IKB_TeamPanel ikbTeamPanel;

	public Baikyaku_Dialog baikyakuDialog;

	public GameObject MoneyRoot;
	public GameObject MedalRoot;

	/// <summary>
	/// Coin total currently drawn by SetPlayerCost. Update animates from this value, and Start
	/// replaces the inspector value by drawing 0.
	/// </summary>
	public int playerCost = 12345678;
	public int saleCost = 12345678;
	public int playerMedalCost = 999;

	/// <summary>
	/// Set in Start to (numberMax - 1) / 3, one comma per full group of three digits after the
	/// first. numberMax 8 gives 2 and numberMax 3 gives 0.
	/// </summary>
	int commaMax = 0;

	/// <summary>
	/// An Animate* method raises a flag and sets its target. Update moves the shown value by a
	/// fixed step each frame until it passes the target, then clamps it, clears the flag and resets
	/// the target to 0.
	/// </summary>
	private int targetCost = 0;
	private bool animateCostDown = false;
	private bool animateCostUp = false;

	private int targetMedalCost = 0;
	private bool animateMedalCostDown = false;
	
	private int targetProfit = 0;
	private bool animateProfitDown = false;
	private bool animateProfitUp = false;

	UISprite[] spriteNumberArray = null;
	UISprite[] spriteCommaArray = null;

	UISprite[] spriteMedalNumberArray = null;
	UISprite[] spriteMedalCommaArray = null;

	public GameObject confirmEarnedDialog;

	/// <summary>
	/// Ids chosen for sale, in the order they were added, without duplicates and at most
	/// MAX_SELL_PLAYERS_COUNT. SellPlayerMngIds hands out this same list, so changes made through
	/// it skip the total redraw in SetSellPlayer.
	/// </summary>
	private List<long> sell_player_mng_ids = new List<long>();
	public List<long> SellPlayerMngIds { get { return sell_player_mng_ids; } }
	
	private const int MAX_SELL_PLAYERS_COUNT = 20;

	/// <summary>
	/// Parent sequence under which ShowGetItemsPopup opens its item popups.
	/// </summary>
	private SeqBase seq_base = null;

	void Start()
	{
		seq_base = this.gameObject.GetComponentInParent<SeqBase>();
		// The clamp must come before commaMax and the sprite arrays are sized from numberMax.
		numberMax = Mathf.Clamp(numberMax, 1, 8);
		commaMax = (numberMax - 1) / 3;
		
		sell_player_mng_ids.Clear();
		
		// 売却前の資金をキャッシュ
		moneyBeforeBaikyaku = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
		medalLabel.text = LDBManager.Instance.GetTable<LdbUser>().GetDispMedal().ToString ();
		
		InitDragAndDrop();
		
		InitDialogs();
		InitLabels();
		// Both arrays must exist before SetPlayerCost and SetPlayerMedalCost below, because those
		// methods index them without checks.
		InitSpriteNumbers();
		InitSpriteCommas();
		
		SetPlayerCost(0);
		SetPlayerMedalCost(0);
		
		// 売却金額表示
		SetPlayerProfit(moneyBeforeBaikyaku);

		if (ikbSelectPanel != null) {
			ikbSelectPanel.ShowDragDropHighlighting (IKB_DragDropHighlight.HighlightDragEventType.DRAG);
			ikbSelectPanel.EnableDragDrop (true);
		}
		// Starts the selection counter as 0 out of the cap.
		if (null != go_numSelectionToSellTitle) {
			go_numSelectionToSellTitle.SetActive (true);
			numSelectionToSell.text = "0";
			numSelectionToSellTotal.text = MAX_SELL_PLAYERS_COUNT.ToString();
		}
	}

	void Update()
	{
		// The sell button is enabled only while at least one player is listed, and its text is
		// grey otherwise.
		int numBaikyakuPlayers = GetNumBaikyakuPlayers();
		bool okToBaikyaku = (numBaikyakuPlayers > 0);
		button.GetComponent<UIButton>().isEnabled = okToBaikyaku;

		Color colorButtonText = (okToBaikyaku) ? (Color.white) : (Color.gray);
		buttonText.color = colorButtonText;
		
		// With no animation running, the totals are recomputed from the list every frame, so they
		// follow list edits.
		int tempCost = CalculatePlayerSalePrice();
		int tempMedalCost = CalculatePlayerSaleMedalPrice();
		
		int animateFps = 25;
		// Step of 10 * 25 = 250 per frame. For example, 1000 falling to 0 shows 750, 500, 250 and
		// then 0, where the fourth step reaches the target, clamps and clears the flag.
		int tempDecrement = 10 * animateFps;
		
		// After a sale the coin total counts down, and the medal total counts down with the same
		// step in this same branch.
		if (animateCostDown)
		{
			tempCost = playerCost - tempDecrement;
			if (tempCost <= targetCost)
			{
				tempCost = targetCost;
				animateCostDown = false;
				targetCost = 0;
			}

			tempMedalCost = playerMedalCost - tempDecrement;

			if (tempMedalCost <= targetMedalCost)
			{
				tempMedalCost = targetMedalCost;
				animateMedalCostDown = false;
				targetMedalCost = 0;
			}
		}
		
		// On reaching the target this branch also releases the collider mask.
		if (animateCostUp)
		{
			tempCost = playerCost + tempDecrement;
			if (tempCost >= targetCost)
			{
				tempCost = targetCost;
				animateCostUp = false;
				targetCost = 0;
				
				SetColliderMask (false);				
			}

			tempMedalCost = playerMedalCost + tempDecrement;
			
			if (tempMedalCost >= targetMedalCost)
			{
				tempMedalCost = targetMedalCost;
				targetMedalCost = 0;
				
				SetColliderMask (false);				
			}
		}
		
		// Both totals are redrawn every frame. This also stores the drawn values, so the next
		// frame steps from here.
		SetPlayerCost(tempCost);
		SetPlayerMedalCost (tempMedalCost);

		// Outside an animation, moneyLabel shows the stored display money.
		int tempProfit = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney ();
		// When the profit countdown reaches its target, the item popups start.
		if (animateProfitDown)
		{
			tempProfit = playerProfit - tempDecrement;
			if (tempProfit <= targetProfit)
			{
				tempProfit = targetProfit;
				animateProfitDown = false;
				targetProfit = 0;
				
				StartCoroutine( ShowGetItemsPopup() );
			}
		}
		
		if (animateProfitUp)
		{
			tempProfit = playerProfit + tempDecrement;
			if (tempProfit >= targetProfit)
			{
				tempProfit = targetProfit;
			}
			
			// Profit completes only once the cost countdown is done, and until then it holds at
			// its target. For example, a gain of 1000 arrives in 4 frames but a cost of 2000 takes
			// 8, so the popups start on frame 8.
			if ((tempProfit >= targetProfit) && (animateCostDown == false))
			{
				tempProfit = targetProfit;
				animateProfitUp = false;
				targetProfit = 0;

				StartCoroutine( ShowGetItemsPopup() );
			}
		}

		SetPlayerProfit(tempProfit);

	}
	
	public void OnFinishMakeTeamPanel()
	{
	}
	
	private void InitDragAndDrop()
	{
		for (int i = 0; i < selectTable.transform.GetChildCount(); ++i)
		{
			Transform tf_child = selectTable.transform.GetChild(i);
			IKB_DragDropContainer ddcontainer = tf_child.GetComponent<IKB_DragDropContainer>();
			if (ddcontainer != null)
			{
			}
		}
	}

	private void InitDialogs()
	{
		// Each handler closes its dialog. Only the confirmation and rare-player handlers go on to
		// sell, when button 0 is pressed.
		if (baikyakuDialog != null)
		{
			baikyakuDialog.sellGKPlayerDialogBox.onClickButton	+= OnClickButtonSellGKPlayerDialog;
			baikyakuDialog.sellRarePlayerDialogBox.onClickButton	+= OnClickButtonSellRarePlayerDialog;
			baikyakuDialog.sellDeckPlayerDialogBox.onClickButton	+= OnClickButtonSellDeckPlayerDialog;
			baikyakuDialog.sellStartingMemberDialogBox.onClickButton	+= OnClickButtonSellStartingMemberDialog;
			baikyakuDialog.baikyakuConfirmationDialogBox.onClickButton	+= OnClickButtonBaikyakuConfirmationDialog;
			baikyakuDialog.profitsEarnedDialogBox.onClickButton	+= OnClickButtonProfitsEarnedDialog;
			baikyakuDialog.medalGetDialogBox.onClickButton	+= OnClickButtonMedalGetDialog;
			baikyakuDialog.afterMoneyStockOverDialogBox.onClickButton += OnClickButtonAfterMoneyStockOverDialog;
			baikyakuDialog.afterMedalStockOverDialogBox.onClickButton += OnClickButtonAfterMedalStockOverDialog;
			baikyakuDialog.afterBothStockOverDialogBox.onClickButton += OnClickButtonAfterBothStockOverDialog;
		}
	}
	
	/// <summary>
	/// Only the y of each label is moved, which puts the money row above the medal row. x and z
	/// keep their scene values.
	/// </summary>
	private void InitLabels()
	{
		Vector3 tempV3MoneyTitleLabel = moneyTitleLabel.gameObject.transform.localPosition;
		Vector3 tempV3MoneyLabel = moneyLabel.gameObject.transform.localPosition;
		
		Vector3 tempV3MedalTitleLabel = medalTitleLabel.gameObject.transform.localPosition;
		Vector3 tempV3MedalLabel = medalLabel.gameObject.transform.localPosition;
		
		tempV3MoneyTitleLabel.y = 23.0f;
		tempV3MoneyLabel.y = 23.0f;
		
		tempV3MedalTitleLabel.y = -5.0f;
		tempV3MedalLabel.y = -5.0f;
		
		moneyTitleLabel.gameObject.transform.localPosition = tempV3MoneyTitleLabel;
		moneyLabel.gameObject.transform.localPosition = tempV3MoneyLabel;
		
		medalTitleLabel.gameObject.transform.localPosition = tempV3MedalTitleLabel;
		medalLabel.gameObject.transform.localPosition = tempV3MedalLabel;
	}

	/// <summary>
	/// Index 0 is the rightmost digit, and each later index moves left by numberSpace, plus
	/// commaSpace * 2 before indices 3 and 6 to leave a comma gap. With spaces of 30 and 25 the
	/// offsets are 0, 30, 60, 110, 140, 170, 220 and 250.
	/// </summary>
	private void InitSpriteNumbers()
	{
		if (numberMax <= 0)
		{
			return;
		}
		
		spriteNumberArray = new UISprite[numberMax];
		spriteMedalNumberArray = new UISprite[numberMax];
		
		float offset = 0f;
		
		for (int i = 0; i < numberMax; ++i)
		{
			bool numCheck = (i != 0 && 0 == i % 3); // must start from the right side
			
			if (i > 0)
			{
				if (numCheck == false)
				{
					offset += numberSpace;
				}
				else
				{
					offset += commaSpace * 2;
				}
			}
			
			Vector3 v = startPosition;
			Vector3 vDos = medalStartPosition;
			v.x -= offset;
			vDos.x -= offset;
			
			if (useSpriteZ)
			{
				v.z = spriteZ;
				vDos.z = spriteZ;
			}
			
			// The object is created at the origin, then parented and placed locally. It also
			// copies this object's layer.
			GameObject go = GameObject.Instantiate(SpriteNumberPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = MoneyRoot.transform;
			go.transform.localPosition = v;
			go.layer = this.gameObject.layer;

			GameObject goDos = GameObject.Instantiate(SpriteNumberPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			goDos.transform.parent = MedalRoot.transform;
			goDos.transform.localPosition = v;
			goDos.layer = this.gameObject.layer;
			
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.depth = spriteDepth;
			// Starts hidden; SetPlayerCost enables only the digits it needs.
			sprite.enabled = false;

			UISprite spriteDos = goDos.GetComponent<UISprite>();
			spriteDos.depth = spriteDepth;
			spriteDos.enabled = false;
			
			spriteNumberArray[i] = sprite;
			spriteMedalNumberArray[i] = spriteDos;
		}
	}
	
	/// <summary>
	/// Comma i sits between digit 3i+2 and digit 3i+3. The offset grows by numberSpace * 2 +
	/// commaSpace * (i + 1), so with 30 and 25 it gives 85, between 60 and 110, and then 195,
	/// between 170 and 220.
	/// </summary>
	public void InitSpriteCommas()
	{
		if (commaMax <= 0)
		{
			return;
		}
		
		spriteCommaArray = new UISprite[commaMax];
		spriteMedalCommaArray = new UISprite[commaMax];
		
		float offset = 0f;
		
		for (int i = 0; i < commaMax; ++i)
		{
			offset += numberSpace * 2 + commaSpace * (i + 1);
			
			Vector3 v = startPosition;
			Vector3 vDos = medalStartPosition;
			
			// Commas take their own y from commaPositionY in place of the start y.
			v.y = commaPositionY;
			v.x -= offset;
			
			vDos.y = commaMedalPositionY;
			vDos.x -= offset;

			if (useSpriteZ)
			{
				v.z = spriteZ;
				vDos.z = spriteZ;
			}
			
			GameObject go = GameObject.Instantiate(SpriteCommaPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.parent = MoneyRoot.transform;
			go.transform.localPosition = v;
			go.layer = this.gameObject.layer;

			GameObject goDos = GameObject.Instantiate(SpriteCommaPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			goDos.transform.parent = MedalRoot.transform;
			goDos.transform.localPosition = vDos;
			goDos.layer = this.gameObject.layer;
			
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.depth = spriteDepth;
			sprite.enabled = true;

			UISprite spriteDos = goDos.GetComponent<UISprite>();
			spriteDos.depth = spriteDepth;
			spriteDos.enabled = true;
			
			spriteCommaArray[i] = sprite;
			spriteMedalCommaArray[i] = spriteDos;
		}
	}
	
	/// <summary>
	/// Walks the digit slots from the most significant index down to 0, reading each digit as cost
	/// / digitCheck % 10 while digitCheck shrinks from 10^(numberMax-1) by a factor of 10. Only the
	/// lowest numberMax digits are drawn. Example with 8 slots and 12345: slots 7 to 5 are zero and
	/// hidden, slot 4 shows 1, and slot 3 shows 2 and turns on comma 0, giving 12,345.
	/// </summary>
	public void SetPlayerCost(int cost)
	{
		playerCost = cost;
		
		int digitCheck = (int)Mathf.Pow(10f, (float)(numberMax - 1));
		
		bool foundFirstInt = false;
		
		// All commas are hidden first so that a shorter value does not keep a comma left over from
		// a longer one.
		for (int i = 0; i < commaMax; ++i)
		{
			spriteCommaArray[i].enabled = false;
		}
		
		for (int i = numberMax - 1; i >= 0; --i)
		{
			int digit = cost / digitCheck % 10;
			if (digit > 0)
			{
				foundFirstInt = true;
			}

			// Slot 0 is always shown, so a cost of 0 draws a single 0.
			if (i == 0)
			{
				foundFirstInt = true;
			}
			
			if (foundFirstInt)
			{
				spriteNumberArray[i].spriteName = number_texture_prefix + digit;
				spriteNumberArray[i].enabled = true;
				
				spriteNumberArray[i].MakePixelPerfect();
				spriteNumberArray[i].Update();
				
				int numCheck = i % 3;
				bool showComma = (i != 0 && 0 == numCheck); // must start from the right side
				if (showComma)
				{
					// index is floor minus 1
					int commaIndexCheck = (i / 3) - 1;
					
					spriteCommaArray[commaIndexCheck].enabled = true;
					
					spriteCommaArray[commaIndexCheck].MakePixelPerfect();
					spriteCommaArray[commaIndexCheck].Update();
				}
			}
			else if (spriteNumberArray != null)
			{
				spriteNumberArray[i].enabled = false;
			}
			
			digitCheck /= 10;			
		}
	}

	/// <summary>
	/// Same digit and comma walk as SetPlayerCost, applied to the medal sprite arrays.
	/// </summary>
	public void SetPlayerMedalCost(int cost)
	{
		playerMedalCost = cost;
		
		int digitCheck = (int)Mathf.Pow(10f, (float)(numberMax - 1));
		
		bool foundFirstInt = false;
		
		for (int i = 0; i < commaMax; ++i)
		{
			spriteMedalCommaArray[i].enabled = false;
		}
		
		for (int i = numberMax - 1; i >= 0; --i)
		{
			int digit = cost / digitCheck % 10;
			if (digit > 0)
			{
				foundFirstInt = true;
			}
			
			if (i == 0)
			{
				foundFirstInt = true;
			}
			
			if (foundFirstInt)
			{
				spriteMedalNumberArray[i].spriteName = number_texture_prefix + digit;
				spriteMedalNumberArray[i].enabled = true;
				
				spriteMedalNumberArray[i].MakePixelPerfect();
				spriteMedalNumberArray[i].Update();
				
				int numCheck = i % 3;
				bool showComma = (i != 0 && 0 == numCheck); // must start from the right side
				if (showComma)
				{
					// index is floor minus 1
					int commaIndexCheck = (i / 3) - 1;
					
					spriteMedalCommaArray[commaIndexCheck].enabled = true;
					
					spriteMedalCommaArray[commaIndexCheck].MakePixelPerfect();
					spriteMedalCommaArray[commaIndexCheck].Update();
				}
			}
			else if (spriteMedalNumberArray != null)
			{
				spriteMedalNumberArray[i].enabled = false;
			}
			
			digitCheck /= 10;			
		}
	}

	/// <summary>
	/// Stores the value that Update animates from. The label shows a plain number without grouping
	/// commas.
	/// </summary>
	public void SetPlayerProfit(int profit)
	{
		playerProfit = profit;
		
		moneyLabel.text = profit.ToString();
	}
	
	private void AnimatePlayerCostDown(int cost)
	{
		animateCostDown = true;
		targetCost = cost;
	}
	
	private void AnimatePlayerCostUp(int cost)
	{
		animateCostUp = true;
		targetCost = cost;
	}

	/// <summary>
	/// Only the target is set here. Update steps the medal value inside the cost-down and cost-up
	/// branches.
	/// </summary>
	private void AnimatePlayerMedalCostUp(int cost)
	{
		targetMedalCost = cost;
	}
	
	private void AnimatePlayerMedalCostDown(int cost)
	{
		animateMedalCostDown = true;
		targetMedalCost = cost;
	}
	
	private void AnimatePlayerProfitDown(int profit)
	{
		animateProfitDown = true;
		targetProfit = profit;
	}
	
	private void AnimatePlayerProfitUp(int profit)
	{
		animateProfitUp = true;
		targetProfit = profit;
	}
	
	private void SetSellPlayerCount()
	{
		if (null != go_numSelectionToSellTitle) {
			// The count is tinted red with an NGUI colour tag once the list is full.
			numSelectionToSell.text = ((sell_player_mng_ids.Count != MAX_SELL_PLAYERS_COUNT) ? (string.Empty) : ("[FF0000]")) + sell_player_mng_ids.Count.ToString();
		}
	}

	/// <summary>
	/// Sums the master sale_price of every listed id. An empty list gives 0.
	/// </summary>
	private int CalculatePlayerSalePrice()
	{
		int iTotal = 0;
		int iTotalPrice = 0;

		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		foreach (long _mng_id in sell_player_mng_ids)
		{			
			PlayerMasterAsset pma = lmp.GetPlayerMasterByMngId(_mng_id);
			iTotalPrice += pma.sale_price;
		}

		iTotal = iTotalPrice;
		
		return iTotal;
	}

	private int CalculatePlayerSaleMedalPrice()
	{
		int iTotal = 0;
		int iTotalPrice = 0;
		
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		foreach (long _mng_id in sell_player_mng_ids)
		{			
			PlayerMasterAsset pma = lmp.GetPlayerMasterByMngId(_mng_id);

			// 1～3(GK,DF,MF)と6(FWS)
			if(pma.position < 4 || pma.position == 6) {
				// The medal amount depends only on the player's rarity.
				int medal_num = lmp.GetRecycleMedalNum(pma.rarity);
				iTotalPrice += medal_num;
			}
		}
		
		iTotal = iTotalPrice;
		
		return iTotal;
	}
	
	private void BaikyakuSellPlayers()
	{
		StartCoroutine( baikyaku_sell_players() );
	}
	
	/// <summary>
	/// Checks every listed player again, in the same order SetSellPlayer uses. The first failing
	/// check ends the coroutine with nothing sold, and every check except the studying one also
	/// opens its dialog.
	/// </summary>
	private IEnumerator baikyaku_sell_players()
	{
		if (sell_player_mng_ids.Count > 0)
		{
			foreach (long _mng_id in sell_player_mng_ids)
			{
				if( CheckStartingMember( _mng_id ) ) { yield break; }
				if( CheckDeckPlayer( _mng_id ) ) { yield break; }
				if( CheckGoalKeeperPlayer( _mng_id ) ) { yield break; }
				if( CheckLockedPlayer( _mng_id ) ) { yield break; }
				if( CheckStudyingPlayer( _mng_id ) ) { yield break; }
			}
			
			// num check
			if( CheckFewRemainPlayer( (long)-1 ) ) { yield break; }

			// Passing -1 above adds no candidate, so the remaining-count check uses the list size
			// alone.
			moneyBeforeBaikyaku = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
			int afterMoney = moneyBeforeBaikyaku + playerCost;
			// Capped money after the sale, kept for the tactical-skill unlock when the profits
			// dialog closes.
			moneyAfterBaikyaku = GetAfterProfit( afterMoney );
			// Stores the medal total of the listed players, not the medals held.
			medalBeforeBaikyaku = playerMedalCost;

			LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
			lmp.SellPlayers(sell_player_mng_ids.ToArray(), LdbMyPlayer.PLAYER_AT.TEAM);
			// The list is cleared right after the sell request, so per-frame recomputes give 0
			// from here on.
			sell_player_mng_ids.Clear();

			int numberOfPlayers = lmp.Players.Length;
			int numberOfPlayersTotal = LDBManager.Instance.GetTable<LdbUser>().Player_max;
			
			// Shows the owned player count against the user's Player_max.
			numPlayerLabel.text = numberOfPlayers.ToString();
			numPlayerTotalLabel.text = numberOfPlayersTotal.ToString();
			
			SetSellPlayerCount();

			// Target is the shown money plus the sale total, capped by GetAfterProfit. For
			// example, 999999000 plus 5000 becomes 999999999.
			int afterProfit = playerProfit + playerCost;
			
			int profit = GetAfterProfit( afterProfit );
			
			saleCost = playerCost;
			// The coin total counts down to 0 while the money counts up, and the mask blocks input
			// until the popups finish.
			AnimatePlayerCostDown(0);
			AnimatePlayerProfitUp(profit);
			SetColliderMask (true);

			// Medals and the team panel are refreshed only after the sell response flag is set.
			while( !lmp.is_finish_sell_player ) { yield return null; }

			medalLabel.text = LDBManager.Instance.GetTable<LdbUser>().GetDispMedal().ToString();

			if (ikbTeamPanel != null)
			{
				ikbTeamPanel.ReLoadTeamMembers (new List<long> (), new List<long> (), false);
			}
		}		
	}
	
	/// <summary>
	/// Does nothing when no dialog is attached.
	/// </summary>
	private void ShowDialogBox(int dialogId)
	{
		if (baikyakuDialog != null) 
		{
			baikyakuDialog.Show(dialogId);
		}
	}
	
	/// <summary>
	/// A rarity of 3 or more counts as rare, and the rarity is written into the dialog label in
	/// red.
	/// </summary>
	private bool CheckRarePlayer(GameObject player)
	{
		bool isRare = false;
		int maxRarity = 0;
		
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
		
		if (UI_PDP_Utils.GetPlayerRarity(myPlayer.player_id) > maxRarity)
		{
			maxRarity = UI_PDP_Utils.GetPlayerRarity(myPlayer.player_id);
		}
		
		if (maxRarity >= 3)
		{
			isRare = true;
			baikyakuDialog.rareLabel.text = "[FF0000]" + maxRarity.ToString() + "[-]";
		}
		
		return isRare;
	}
	
	/// <summary>
	/// Called per listed id by GetNumBaikyakuRarePlayers, so the label ends up showing the rarity
	/// of the last rare player in list order.
	/// </summary>
	private bool CheckRarePlayer(long _ply_mng_id)
	{
		bool isRareChk = false;
		int maxRarity = 0;
		
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = lmp.GetPlayerByMngId(_ply_mng_id);
		
		if (UI_PDP_Utils.GetPlayerRarity(myPlayer.player_id) > maxRarity)
		{
			maxRarity = UI_PDP_Utils.GetPlayerRarity(lmp.GetPlayerByMngId(_ply_mng_id).player_id);
		}
		
		if (maxRarity >= 3)
		{
			isRareChk = true;
			baikyakuDialog.rareLabel.text = "[FF0000]" + maxRarity.ToString() + "[-]";
		}
		
		return isRareChk;
	}
	
	private bool CheckDeckPlayer(GameObject player)
	{
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();

		LdbDeck lDeck = LDBManager.Instance.GetTable<LdbDeck>();
		bool isDeckPlayer = lDeck.CheckDeckMember (myPlayer.player_mng_id);
		if (isDeckPlayer == false) {
			isDeckPlayer = lDeck.CheckDeckBench (myPlayer.player_mng_id);
		}
		if (isDeckPlayer)
		{
			ShowDialogBox((int)BAIKYAKU_DIALOG_ID.SELL_DECK_MEMBER);
		}
		
		return isDeckPlayer;
	}
	
	/// <summary>
	/// True when the player is a member or on the bench of any deck. In that case it opens the
	/// deck-member dialog.
	/// </summary>
	private bool CheckDeckPlayer(long _ply_mng_id)
	{
		LdbDeck lDeck = LDBManager.Instance.GetTable<LdbDeck>();
		bool isDeckPlayer = lDeck.CheckDeckMember (_ply_mng_id);
		if (isDeckPlayer == false) {
			isDeckPlayer = lDeck.CheckDeckBench (_ply_mng_id);
		}
		if (isDeckPlayer)
		{
			ShowDialogBox((int)BAIKYAKU_DIALOG_ID.SELL_DECK_MEMBER);
		}
		
		return isDeckPlayer;
	}

	private bool CheckStudyingPlayer(GameObject player)
	{
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
		
		int isStudying = myPlayer.is_studying;				
		
		return (isStudying == 1);
	}
	
	/// <summary>
	/// Studying means is_studying equals 1. Unlike the other checks, this one opens no dialog.
	/// </summary>
	private bool CheckStudyingPlayer(long _ply_mng_id)
	{
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = lmp.GetPlayerByMngId(_ply_mng_id);
		
		int isStudying = myPlayer.is_studying;				
		
		return (isStudying == 1);
	}

	private bool CheckStartingMember(GameObject player)
	{
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
		
		LdbUser lUser = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck lDeck = LDBManager.Instance.GetTable<LdbDeck>();
		bool isStartingMember = lDeck.CheckDeckMember (lUser.Deck_id, myPlayer.player_mng_id);
		if (isStartingMember == false) {
			isStartingMember = lDeck.CheckDeckBench (lUser.Deck_id, myPlayer.player_mng_id);
		}
		
		if (isStartingMember)
		{
			ShowDialogBox((int)BAIKYAKU_DIALOG_ID.SELL_STARTING_MEMBER);
		}
		
		return isStartingMember;
	}
	
	/// <summary>
	/// Checks only the user's current Deck_id. SetSellPlayer runs this before CheckDeckPlayer, so a
	/// player in the active deck gets this dialog and not the generic deck one.
	/// </summary>
	private bool CheckStartingMember(long _ply_mng_id)
	{
		LdbUser lUser = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck lDeck = LDBManager.Instance.GetTable<LdbDeck>();
		bool isStartingMember = lDeck.CheckDeckMember (lUser.Deck_id, _ply_mng_id);
		if (isStartingMember == false) {
			isStartingMember = lDeck.CheckDeckBench (lUser.Deck_id, _ply_mng_id);
		}

		if (isStartingMember)
		{
			ShowDialogBox((int)BAIKYAKU_DIALOG_ID.SELL_STARTING_MEMBER);
		}
		
		return isStartingMember;
	}

	/// <summary>
	/// The long parameter lets the sum go past int range before it is compared with the limit.
	/// </summary>
	private bool CheckStockOverMoney(long _after_money)
	{
		bool isAfterMoneyStockOver = false;	// 売却後の所持金が上限を越えるかチェック

		if( _after_money > 4294967295) { isAfterMoneyStockOver = true; }
		
		if (isAfterMoneyStockOver) {
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.AFTER_MONEY_STOCKOVER );
		}
		
		return isAfterMoneyStockOver;
	}

	private bool CheckStockOverMedal(long _after_medal)
	{
		bool isAfterMedalStockOver = false;	// 売却後の所持メダルが上限を越えるかチェック
		
		if( _after_medal > 2147483647) { isAfterMedalStockOver = true; }
		
		if (isAfterMedalStockOver) {
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.AFTER_MEDAL_STOCKOVER );
		}
		
		return isAfterMedalStockOver;
	}

	/// <summary>
	/// Counts every owned player whose master position is 0, scanning the whole roster on each
	/// call.
	/// </summary>
	private int GetNumGoalKeepers() {
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer[] player_list = lmp.Players;

		int GK_POSITION_NO = 0;
		int gk_counter = 0;
		foreach (LdbMyPlayer.MyPlayer player in player_list) {
			PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(player.player_id);
			int position = pma.position;
			if(position == GK_POSITION_NO) {
				gk_counter += 1;
			}
		}

		return gk_counter;
	}
	
	private int GetNumBaikyakuRarePlayers()
	{
		int numRare = 0;
		
		foreach (long _mng_id in sell_player_mng_ids) {
			if (CheckRarePlayer(_mng_id))
			{
				numRare++;
			}
		}
		
		return numRare;
	}
	
	private int GetNumBaikyakuPlayers()
	{
		// Update reads this every frame to enable the sell button.
		int numPlayers = sell_player_mng_ids.Count;
		return numPlayers;
	}
	
	private void OnClickBaikyakuButton()
	{
		// Clicks are ignored while a sequence change is in progress.
		if ( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		
		int numRare = GetNumBaikyakuRarePlayers();

		// Limits are checked on the raw Money and Medal widened to long, so the sums cannot wrap.
		// For example, Money 4294967000 plus a cost of 500 gives 4294967500, which exceeds the
		// money limit.
		long user_money        = (long)LDBManager.Instance.GetTable<LdbUser>().Money;
		long player_sale_price = (long)playerCost;
		long after_money       = user_money + player_sale_price;

		bool isAfterMoneyStockOver = false;	// 売却後の所持金が上限を越えるかチェック
		if( after_money > 4294967295) { isAfterMoneyStockOver = true; }

		long user_medal        = (long)LDBManager.Instance.GetTable<LdbUser>().Medal;
		long player_medal      = (long)playerMedalCost;
		long after_medal       = user_medal + player_medal;

		bool isAfterMedalStockOver = false;	// 売却後の所持メダルが上限を越えるかチェック
		if( after_medal > 2147483647) { isAfterMedalStockOver = true; }

		// If both limits are exceeded, only the combined dialog is shown. Otherwise money is
		// checked before medals, and either one stops the sale.
		if ( (isAfterMoneyStockOver == true) && (isAfterMedalStockOver == true) ) {
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.AFTER_ALL_STOCKOVER );
			return;
		}else{
			if (isAfterMoneyStockOver) {
				ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.AFTER_MONEY_STOCKOVER );
				return;
			}

			if (isAfterMedalStockOver) {
				ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.AFTER_MEDAL_STOCKOVER );
				return;
			}
		}

		
		// With any rare player listed, the rare-player dialog replaces the plain confirmation.
		// Both lead to the sale on button 0.
		if (numRare > 0)
		{
			CheckConfirmationRarePlayer();
		}
		else
		{
			CheckConfirmationBaikyaku();			
		}
	}
	
	private IEnumerator ShowGetMedalDialog( int sale_medal )
	{
		// Waits until confirmEarnedDialog is inactive, then refreshes the medal label and opens
		// the medal dialog.
		baikyakuDialog.medalLabel.text = "メダル × [00FF00]" + sale_medal.ToString() + "[-]";
		// wait for dialog
		while (confirmEarnedDialog.activeSelf) {
			yield return null;
		}
		
		medalLabel.text = LDBManager.Instance.GetTable<LdbUser>().GetDispMedal().ToString ();
		ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.MEDAL_GET );
	}

	private void ShowProfitsEarnedDialog(int profit)
	{
		baikyakuDialog.profitLabel.text = "コイン × [00FF00]" + profit.ToString() + "[-]";
		ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.PROFITS_EARNED );
	}
	
	/// <summary>
	/// Started from Update when the profit animation ends. It waits for the sell response, then
	/// opens one popup per item returned by the sale command, one at a time. Each popup's onClose
	/// clears a local flag that the inner loop polls.
	/// </summary>
	private IEnumerator ShowGetItemsPopup()
	{
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		//売却レスポンス待機
		while( !lmp.is_finish_sell_player ){ yield return null; }

		NwCmdSaleUpdate nw = NetworkManager.Instance.GetCmd<NwCmdSaleUpdate>();
		if( nw.get_items != null )
		{
			foreach( LdbUser.ITEM_DATA dat in nw.get_items )
			{
				bool popup_now = true;
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_count", new Vector3(0f, 0f, -10.0f), seq_base);
				popup.GetComponent<ui_popup_item_count>().Init( dat.type, dat.param, dat.num );
				popup.GetComponent<OneButtonPopup>().onClose = () => { popup_now = false; };

				//表示待機
				while( popup_now ){ yield return null; }
			}
		}

		// The mask is released only after every item popup has been closed.
		SetColliderMask (false);
	}
	
	private void CheckConfirmationBaikyaku()
	{
		ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.BAIKYAKU_CONFIRM );
	}

	private void CheckConfirmationRarePlayer()
	{
		ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_RARE_PLAYER );
	}
	
	private bool CheckGoalKeeperPlayer(GameObject player)
	{
		bool isLastGK = false;
		
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
		
		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(myPlayer.player_id);

		int numGKs = GetNumGoalKeepers ();

		int GK_POSITION_NO = 0;
		
		int position = pma.position;
		if (position == GK_POSITION_NO && numGKs == 1)
		{	
			isLastGK = true;
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_GK_PLAYER );
		}
		
		return isLastGK;
	}
	
	/// <summary>
	/// Other listed goalkeepers are subtracted, so numGKs counts the goalkeepers left apart from
	/// those already chosen. For example, with 3 owned and 2 others listed the count is 1, so this
	/// goalkeeper is refused. This id itself is skipped, so the re-check during the sale counts the
	/// same way.
	/// </summary>
	private bool CheckGoalKeeperPlayer(long _ply_mng_id)
	{
		bool isLastGK = false;
		
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		PlayerMasterAsset pma = lmp.GetPlayerMasterByMngId(_ply_mng_id);

		int numGKs = GetNumGoalKeepers ();
		foreach (long _mng_id in sell_player_mng_ids) {
			if (_mng_id != _ply_mng_id && lmp.GetPlayerMasterByMngId(_mng_id).position == 0) {
				numGKs -= 1;
			}
		}

		int GK_POSITION_NO = 0;
		
		int position = pma.position;
		if (position == GK_POSITION_NO && numGKs == 1)
		{
			isLastGK = true;
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_GK_PLAYER );
		}

		return isLastGK;
	}

	private bool CheckLockedPlayer(GameObject player)
	{
		IKB_IconPlayer ikbIconPlayer = player.GetComponent<IKB_IconPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
		
		bool isLocked = myPlayer.is_locked;
		if (isLocked == false)
		{
			return false;
		}
		else
		{
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_LOCKED_PLAYER );
			return true;
		}
	}
	
	/// <summary>
	/// A locked player is refused and the locked-player dialog opens.
	/// </summary>
	private bool CheckLockedPlayer(long _ply_mng_id)
	{
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = lmp.GetPlayerByMngId(_ply_mng_id);
		
		bool isLocked = myPlayer.is_locked;
		if (isLocked == false) 
		{
			return false;
		}
		else
		{
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_LOCKED_PLAYER );
			return true;
		}
	}
	
	/// <summary>
	/// A positive id counts the candidate as one more sale. Refuses when fewer than 11 players
	/// would remain. For example, with 13 owned and 2 listed, adding one leaves 10 and is refused,
	/// while the sale-time call with -1 leaves 11 and passes.
	/// </summary>
	private bool CheckFewRemainPlayer(long _ply_mng_id)
	{
		int num = 0L < _ply_mng_id ? 1 : 0;
		num += this.sell_player_mng_ids.Count;

		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int player_count = lmp.Players.Length;
		if( 11 > (player_count- num) )
		{
			ShowDialogBox( (int)BAIKYAKU_DIALOG_ID.SELL_FEW_REMAIN );
			return true;
		} else {
			return false;
		}
	}

	//売却リストへ追加
	public int	 SetSellPlayer( long _mng_id )
	{
		// Returns -3 when a check fails; that check has already opened its dialog, except the
		// studying check. Only the first failing check runs its dialog.
		if (sell_player_mng_ids.Contains(_mng_id)) {
			return -1;	// already in list
		}

		if (sell_player_mng_ids.Count >= MAX_SELL_PLAYERS_COUNT) {
			return -2;	// no room left
		}
		
		// チェックがすべて終わるまではリストに追加しない
		bool checkStartingMember = CheckStartingMember(_mng_id);
		if( checkStartingMember ) { return -3; }
		
		bool checkDeckPlayer = CheckDeckPlayer(_mng_id);
		if (checkDeckPlayer) { return -3; } 
				
		bool checkGoalKeeperPlayer = CheckGoalKeeperPlayer(_mng_id);
		if (checkGoalKeeperPlayer) { return -3; }
		
		bool checkLockedPlayer = CheckLockedPlayer(_mng_id);
		if (checkLockedPlayer) { return -3; }

		bool checkStudyingPlayer = CheckStudyingPlayer (_mng_id);
		if (checkStudyingPlayer) { return -3; }
		
		if(CheckFewRemainPlayer( _mng_id )) { return -3; }
		
		// Totals are recomputed from the whole list rather than adjusted by this one player.
		sell_player_mng_ids.Add (_mng_id);
		
		// 累計金額更新
		int sale_cost = CalculatePlayerSalePrice();
		SetPlayerCost(sale_cost);

		int sale_medal = CalculatePlayerSaleMedalPrice();
		SetPlayerMedalCost(sale_medal);

		SetSellPlayerCount ();

		// Because ids are appended, the returned index is the last position in the list.
		return (sell_player_mng_ids.Count - 1);	// index where the item is recorded
	}
	
	//売却リストから削除
	public int RemoveSellPlayer( long _mng_id )
	{
		// Returns 1 when the id is absent and 0 after removal. The totals and counter are redrawn
		// from the remaining list.
		if (!sell_player_mng_ids.Contains(_mng_id)) {
			return 1;	// not in list
		}
		sell_player_mng_ids.Remove (_mng_id);

		// 累計金額更新
		int sale_cost = CalculatePlayerSalePrice();
		SetPlayerCost(sale_cost);

		int sale_medal = CalculatePlayerSaleMedalPrice();
		SetPlayerMedalCost(sale_medal);

		SetSellPlayerCount ();
		return 0;
	}

	public int GetSellPlayerCount()
	{
		return sell_player_mng_ids.Count;
	}

	public bool IsSellPlayer( long _mng_id )
	{
		bool exist = sell_player_mng_ids.Contains( _mng_id );
		return exist;
	}

	public int GetSellPlayerIndex( long _mng_id )
	{
		// Gives -1 when the id is not listed.
		int idx = sell_player_mng_ids.IndexOf( _mng_id );
		return idx;
	}
	
	private void OnClickButtonBaikyakuConfirmationDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();

		// Button 0 confirms the sale; any other button only closes the dialog.
		if (buttonId == 0)
		{
			BaikyakuSellPlayers();
		}
	}

	private void OnClickButtonSellDeckPlayerDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();

	}
	
	private void OnClickButtonSellStartingMemberDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
	}
	
	private void OnClickButtonSellGKPlayerDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
	}
	
	private void OnClickButtonAfterMoneyStockOverDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
	}

	private void OnClickButtonAfterMedalStockOverDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
	}

	private void OnClickButtonAfterBothStockOverDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
	}

	private void OnClickButtonSellRarePlayerDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
		
		if (buttonId == 0)
		{
			BaikyakuSellPlayers();
		}
		
		if (buttonId == 1)
		{
		}
	}
	
	private void OnClickButtonProfitsEarnedDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
		
		// Passes the capped after-sale money to the tactical-skill unlock check, then drops the
		// mask.
		baikyakuDialog.profitLabel.text = string.Empty;

		UnlockTacticalSkillSeqManager.CreateMe(LdbTacticalSkill.UnlockTermsCategory.Coin,
		                                       moneyAfterBaikyaku,
		                                       -1,
		                                       GameObject.Find("UI Root (2D)/UICamera"),
		                                       -10.0f);
		
		SetColliderMask (false);
	}

	private void OnClickButtonMedalGetDialog(int buttonId)
	{
		baikyakuDialog.Dismiss();
		
		baikyakuDialog.medalLabel.text = string.Empty;
		SetColliderMask (false);
	}

	/// <summary>
	/// Works as the inverse of the mask: enabling drag hides the mask.
	/// </summary>
	private void EnableDragAndDrop( bool enable )
	{
		if (null != go_collider_mask) {
			go_collider_mask.SetActive ( enable == false );
		}
	}
	
	private void SetColliderMask( bool enable )
	{
		// The click handler is added when the mask is shown and removed when it is hidden.
		// Removing a handler that is not attached leaves the delegate unchanged, so repeated hides
		// are harmless.
		if (null != go_collider_mask) {
			go_collider_mask.SetActive ( enable );
			UIEventListener listener = go_collider_mask.GetComponent<UIEventListener>();
			if( null != listener )
			{
				if( enable )
				{
					listener.onClick += OnClickMask;
				}
				else
				{
					listener.onClick -= OnClickMask;
				}
			}
		}
	}

	/// <summary>
	/// Takes an int, so the sum passed in must already fit in int. Anything above the cap is
	/// clamped to it.
	/// </summary>
	private int GetAfterProfit( int _player_cost )
	{
		int profit_result = 0;
		profit_result = _player_cost;
		if( profit_result > 999999999 ) { profit_result = 999999999; }	// 所持上限
		
		return profit_result;
	}

	/// <summary>
	/// Sets the stored current values to their targets, so the next Update finishes at once. For
	/// example, playerCost becomes 0, the next step gives -250, and that clamps to the 0 target and
	/// clears the flag. Profit also completes there if the cost countdown is done.
	/// </summary>
	private void OnClickMask(GameObject _go)
	{
		if (animateCostDown == true) {
			playerCost = targetCost;
		}

		if (animateMedalCostDown == true) {
			playerMedalCost = targetMedalCost;
		}
		
		if (animateProfitUp == true) {
			playerProfit = targetProfit;
		}
	}

}
