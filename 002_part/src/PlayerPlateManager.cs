/*
 * Keeps a row of stock icon slots in step with a newest-first stock list. Initialize clears the
 * slots and rebuilds the parallel stock and count lists, then AppdateIcon starts two coroutines.
 * _appdateIcon rebuilds each slot's bonus icon and count display. _updateNum waits for count
 * fades, then places each slot's bySprite beside its digits. Both walk the same deduplicated
 * order, which maps each distinct stock to one index shared by icons, disp_stock_count and
 * bySprite. Lookup methods return the slot object or position for a stock, and SlideIcon tweens
 * the slots along the row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

public class PlayerPlateManager : MonoBehaviour
{
	public GameObject[] icons;
	public GameObject icon_out;
	/// <summary>
	/// Captured at the end of Awake, after the y adjustment, and restored after each icon rebuild
	/// to undo SlideIcon tweens.
	/// </summary>
	Vector3[] iconInitPos;
	/// <summary>
	/// Indexed by slot like icons; Awake also reads bySprite[i] for each display, so bySprite must
	/// be at least as long as disp_stock_count.
	/// </summary>
	public DisplayStockCount[] disp_stock_count;
	public GameObject[] bySprite;
	/// <summary>
	/// Treats two stocks as the same when type and param match, so Distinct collapses repeats of a
	/// stock into one icon slot.
	/// </summary>
	private class StockComparer : IEqualityComparer<LdbGame.Stock>
	{
		public bool Equals( LdbGame.Stock a, LdbGame.Stock b )
		{
			return a.type == b.type && a.param == b.param;
		}

		public int GetHashCode( LdbGame.Stock stock )
		{
			return stock.name.GetHashCode();
		}
	}

	/// <summary>
	/// Parallel lists: entry i of stockCountList is the run count for entry i of stockList, with
	/// the newest entry at index 0.
	/// </summary>
	private List<LdbGame.Stock> stockList = new List<LdbGame.Stock>();
	private List<int> stockCountList = new List<int>();

	void Awake()
	{
		// 初期化で位置調整
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].transform.SetLocalPositionY(10.0f);
		}

		for (int i = 0; i < disp_stock_count.Length; i++ )
		{
			disp_stock_count[i].transform.SetLocalPositionY(-100f);
			bySprite[i].transform.SetLocalPositionX(-100f);
			bySprite[i].transform.SetLocalPositionY(-100f);
			bySprite[i].GetComponent<UISprite>().MakePixelPerfect();

			//拡大率調整
			UISprite[] uisprites = disp_stock_count[i].GetComponentsInChildren<UISprite>();
			Transform[] trans = disp_stock_count[i].transform.GetComponentsInChildren<Transform>();
			foreach( UISprite uisprite in uisprites )
			{
				Vector3 scale = uisprite.transform.localScale;
				scale.x = scale.x * 10.2f;
				scale.y = scale.y * 10.2f;
				uisprite.transform.localScale = scale;
			}

			foreach( Transform tran in trans )
			{
				Vector3 scale = tran.localScale;
				scale.x = scale.x * 2.2222223f;
				scale.y = scale.y * 2.2222223f;
				tran.localScale = scale;
			}
			Vector3 sc = bySprite[i].transform.localScale;
			sc.x = sc.x * 1.777777778f;
			sc.y = sc.y * 1.777777778f;
			bySprite[i].transform.localScale = sc;
		}

		// Taken after the y positions above are set, so the restored rest position keeps that
		// offset.
		iconInitPos = new Vector3[icons.Length];
		for (int i = 0; i < icons.Length; i++)
		{
			iconInitPos[i] = icons[i].transform.localPosition;
		}
	}

	void OnDestroy()
	{
		if (stockList != null)
		{
			stockList.Clear();
			stockList = null;
		}
		if (stockCountList != null)
		{
			stockCountList.Clear();
			stockCountList = null;
		}
	}

	/// <summary>
	/// Destroys each slot's old Icon, hides NewIcon, every bySprite and every digit sprite, refills
	/// the lists from the arguments, then redraws. If either argument is null, the lists stay empty
	/// and no icons are rebuilt.
	/// </summary>
	public void Initialize(List<LdbGame.Stock> stocks, List<int> stockCounts)
	{
		if (stockList != null)
		{
			stockList.Clear();
			stockList = null;
		}
		if (stockCountList != null)
		{
			stockCountList.Clear();
			stockCountList = null;
		}
		stockList = new List<LdbGame.Stock>();
		stockCountList = new List<int>();
		
		foreach (GameObject icon in icons)
		{
			Transform pre_icon = icon.transform.Find("Icon");
			if (pre_icon != null)
			{
				Destroy(pre_icon.gameObject);
			}
			Transform newIcon = icon.transform.Find("NewIcon");
			if( newIcon != null )
			{
				newIcon.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < bySprite.Length; i++)
		{
			bySprite[i].SetActive( false );
		}

		for( int i = 0; i < disp_stock_count.Length; i++ )
		{
			UISprite[] children = disp_stock_count[i].GetComponentsInChildren<UISprite>();
			for( int k = 0; k < children.Length; k++ )
			{
				children[k].enabled = false;
			}
		}

		if (stockList != null)
		{
			int stockListIndex = 0;
			if (stocks != null && stockCounts != null)
			{
				// AddStock inserts at the front, so with counts 2 and 3 stockList ends as
				// [stocks[4], stocks[1]] and stockCountList as [3, 2].
				for (int i = 0; i < stockCounts.Count; i++)
				{
					// This reads the last stock of each entry's run, so stocks must hold
					// stockCounts[i] items per entry; for example, counts 2 and 3 read stocks[1] and stocks[4].
					stockListIndex += stockCounts[i];
					AddStock(stocks[stockListIndex - 1], stockCounts[i]);
				}
			}

		}
		AppdateIcon( null );
	}

	/// <summary>
	/// Sums num × run count over every entry matching type and param; entries (num 1, count 3) and
	/// (num 2, count 1) give 5. Returns 0 when nothing matches.
	/// </summary>
	public int CountStock(LdbGame.Stock stock)
	{
		int count = 0;
		for (int i = 0; i < stockList.Count; ++i)
		{
			LdbGame.Stock _stock = stockList[i];
			if (_stock.type == stock.type && _stock.param == stock.param)
			{
				count += _stock.num * stockCountList[i];
			}
		}
		return count;
	}

	/// <summary>
	/// Polled by _updateNum so bySprite placement waits until no count display is animating.
	/// </summary>
	public bool IsFading()
	{
		for( int i = 0; i < disp_stock_count.Length; i++ )
		{
			if( disp_stock_count[i].IsFading )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does not redraw; the caller must call AppdateIcon afterwards. Repeats stay as separate
	/// entries and are only merged by the distinct view and by CountStock.
	/// </summary>
	public void AddStock(LdbGame.Stock stock, int stockCount)
	{
		//増えた際にStockListの先頭に追加
		if( stockList != null )
		{
			stockList.Insert(0, stock);
		}
		if (stockCountList != null)
		{
			stockCountList.Insert(0, stockCount);
		}
	}

	/// <summary>
	/// Returns the first slot whatever it holds, or null once the lists are cleared in OnDestroy.
	/// </summary>
	public GameObject GetIconGoAtAddMember()
	{
		GameObject ret = null;

		if (stockList != null)
		{
			ret = icons[0];
		}
		return ret;
	}

	public GameObject GetIconGoAtAddMember(LdbGame.Stock stock)
	{
		GameObject ret = null;
		int index = 0;
		if (stockList != null)
		{
			// This index is into the deduplicated icon order, matching the icon slots.
			index = GetIconIndex(stock);
			// Falls back to the first slot when the stock is absent (index -1) or falls past the
			// last slot.
			ret = icons[0];
			if (index >= 0 && index < icons.Length)
			{
				ret = icons[index];
			}
		}
		return ret;
	}

	private int GetIconIndex(LdbGame.Stock stock)
	{
		// Reverse, Distinct, Reverse places each stock at its oldest occurrence: [A, B, C, A]
		// becomes [A, C, B, A], then [A, C, B], then [B, C, A], so A takes slot 2. FindIndex gives
		// -1 when nothing matches.
		List<LdbGame.Stock> distinctStocks = new List<LdbGame.Stock>(stockList);
		distinctStocks.Reverse();
		distinctStocks = distinctStocks.Distinct(new StockComparer()).ToList();
		distinctStocks.Reverse();
		return distinctStocks.FindIndex(s => s.type == stock.type && s.param == stock.param);
	}

	public GameObject GetTargetObject(LdbGame.Stock stock)
	{
		List<LdbGame.Stock> afterStockList = new List<LdbGame.Stock>(stockList);
		// Reverse, then Distinct, then Reverse keeps the first occurrence order of the
		// newest-first list. Here StockComparer is used, as for the icons.
		afterStockList.Reverse();
		afterStockList = afterStockList.Distinct(new StockComparer()).ToList();
		afterStockList.Reverse();
		
		int index = -1;
		foreach (LdbGame.Stock _stock in afterStockList)
		{
			index++;
			if (_stock.type != stock.type)
			{
				continue;
			}

			if (_stock.param != stock.param)
			{
				continue;
			}

			// 格納データと略語が一致したので、転送先のアイコンを返す
			if (index < icons.Length)
			{
				return icons[index];
			}
		}

		// ここに来てたらインデックスの問題
		return icons[0];
	}


	/// <summary>
	/// Returns the index of the newest matching entry in the raw stockList, or -1; repeats are not
	/// removed, so this is not a slot index.
	/// </summary>
	public int IsOverlapStocks(LdbGame.Stock stock)
	{
		int index = -1;
		foreach (LdbGame.Stock _stock in stockList)
		{
			index++;
			if (_stock.type != stock.type)
			{
				continue;
			}

			if (_stock.param != stock.param)
			{
				continue;
			}

			// 格納データと略語が一致したので、転送先のアイコンを返す
			return index;
		}
		return -1;
	}

	/// <summary>
	/// World position of the first slot, or the zero vector once the lists are cleared.
	/// </summary>
	public Vector3 GetIconPosAtAddMember()
	{
		Vector3 vec = new Vector3(0f, 0f, 0f);
		if (stockList != null)
		{
			vec = icons[0].transform.position;
		}
		return vec;
	}

	/// <summary>
	/// Starts both coroutines by name, so they run side by side; _updateNum snapshots the distinct
	/// order as it starts.
	/// </summary>
	public void AppdateIcon(LdbGame.Stock? stock, bool sort = false)
	{
		StartCoroutine("_appdateIcon", new KeyValuePair<LdbGame.Stock?, bool>(stock, false));
		StartCoroutine("_updateNum");

	}

	/// <summary>
	/// Key is the stock just added, whose count is animated with Init2; Value asks for Sort before
	/// the rebuild.
	/// </summary>
	private IEnumerator _appdateIcon(KeyValuePair<LdbGame.Stock?, bool> pair)
	{
		
		LdbGame.Stock? addStock = pair.Key;
		bool sort = pair.Value;
		if (stockList != null && stockCountList != null)
		{
			if (sort)
			{
				Sort();
			}
			List<LdbGame.Stock> distinctStocks = new List<LdbGame.Stock>(stockList);
			distinctStocks.Reverse();
			distinctStocks = distinctStocks.Distinct(new StockComparer()).ToList();
			distinctStocks.Reverse();
			
			int index = 0;
			foreach (LdbGame.Stock stock in distinctStocks)
			{
				if (index >= icons.Length)
				{
					break;
				}
				
				// The old Icon is looked up before the new child takes the same name, so the old
				// one can be destroyed at the end of this step and the slot is never empty.
				Transform pre_icon = icons[index].transform.Find("Icon");
				GameObject go = NGUITools.AddChild(icons[index], Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
				go.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(stock.type, stock.param, stock.name, stock.num), PlayerIconManager.E_ICON_TYPE.A_NP);
				go.name = "Icon";
				PlayerIconBase pib = go.GetComponentInChildren<PlayerIconBase>(); 
				if( pib != null )
				{
					// The new icon stays hidden until its face texture is loaded, polled once per
					// frame; this yield is inside the loop, so later slots wait for earlier ones.
					go.SetActive( false );
					while( !pib.IsFaceTextureLoaded() )
					{
						yield return null;
					}
					go.SetActive( true );
				}
				Transform newIcon = icons[index].transform.Find( "NewIcon");
				if( newIcon != null )
				{
					// NewIcon shows only when get_flag is 0, and is hidden for a type 1 stock that
					// the event table marks as a supporter player.
					newIcon.gameObject.SetActive( stock.get_flag == 0);
					if( (LDBManager.Instance != null) && (stock.type == 1) )
					{
						LdbEventCollection eventCollection = LDBManager.Instance.GetTable<LdbEventCollection>();
						if( eventCollection.IsSupporterPlayer( stock.param ) == true )
						{
							newIcon.gameObject.SetActive( false );
						}
					}
				}
				Transform stockCountNum = icons[index].transform.Find("StockNum");
				if( stockCountNum != null )
				{
					int num = CountStock(stock);
					// A count above 1 shows digits, animated for the stock matching Key by type
					// and param, set and centered otherwise. A count of 0 or 1 hides the bySprite
					// and every digit sprite.
					if( num > 1 )
					{
						if (addStock != null)
						{
							if( stock.type == addStock.Value.type )
							{
								if( stock.param == addStock.Value.param )
								{
									StartCoroutine( disp_stock_count[index].Init2( num ) );
								}
								else
								{
									disp_stock_count[index].Init( num );
									disp_stock_count[index].Centering();
								}
							}
							else
							{
								disp_stock_count[index].Init( num );
								disp_stock_count[index].Centering();
							}
						}
						else
						{
							disp_stock_count[index].Init( num );
							disp_stock_count[index].Centering();
						}
					}
					else
					{
						bySprite[index].SetActive( false );
						UISprite[] children = disp_stock_count[index].GetComponentsInChildren<UISprite>();
						for( int i = 0; i < children.Length; i++ )
						{
							children[i].enabled = false;
						}
					}
				}

				if (pre_icon != null)
				{
					// NGUIToolsの部品リークは根本解決していないので
					//この対応は必ずやる必要がある。
					Destroy(pre_icon.gameObject);
				}
				++index;
			}
			// After one frame, stops any SlideIcon tween and snaps every slot back to its Awake
			// position.
			yield return null;
			for (int i = 0; i < icons.Length; i++)
			{
				iTween.Stop(icons[i]);
				icons[i].transform.localPosition = iconInitPos[i];
			}
		}
	}

	private IEnumerator _updateNum()
	{
		List<LdbGame.Stock> distinctStocks = new List<LdbGame.Stock>(stockList);
		distinctStocks.Reverse();
		distinctStocks = distinctStocks.Distinct(new StockComparer()).ToList();
		distinctStocks.Reverse();
		for (int k = 0; k < bySprite.Length; k++)
		{
			bySprite[k].SetActive(false);
		}
		// Stays true only if no display was fading at the start; then a fixed 0.15 s wait is used
		// instead.
		bool stopper = true;
		while ( IsFading() )
		{

			yield return null;
			stopper = false;
		}

		if (stopper)
		{
			yield return new WaitForSeconds (0.15f);
		}
		int index = 0;
		foreach(LdbGame.Stock stock in distinctStocks)
		{
			// index is bounded by icons.Length here, as in _appdateIcon.
			if (index >= icons.Length)
			{
				break;
			}
			Transform stockCountNum = icons[index].transform.Find("StockNum");
			if( stockCountNum != null )
			{
				UISprite[] children =  disp_stock_count[index].GetComponentsInChildren<UISprite>();
				// trans[0] is the display's own Transform, so trans[k + 1] is read as the
				// Transform of the k-th sprite; this assumes child Transforms come in the same
				// order as the sprites.
				Transform[] trans = disp_stock_count[index].transform.GetComponentsInChildren<Transform>();
				// 100 is a sentinel: it survives only when no digit sprite is enabled, and then
				// the bySprite stays hidden.
				float minPos=100f;
				int k = 0;
				foreach( UISprite child in children )
				{
					if( child.enabled )
					{
						if( minPos > trans[k + 1].localPosition.x )
						{
							minPos = trans[k+1].localPosition.x;
						}
					}
					k++;
				}
				// The leftmost digit's x is scaled into the parent's space, then offset 45 to its
				// left; display x 50, scale 2 and minPos -20 give 50 - 40 - 45 = -35.
				bySprite[index].transform.SetLocalPositionX( ( disp_stock_count[index].transform.localPosition.x + ( minPos * disp_stock_count[index].transform.localScale.x ) )  - 45f );
				if (minPos != 100f)
				{
					bySprite[index].SetActive( true );
				}
			}
			index++;
		}
	}

	/// <summary>
	/// Orders by type ascending. Within type 1 it orders by master rarity, then by
	/// CalculatePlayerStrength, both descending; a pair with a missing master asset compares as
	/// equal. Other types order by param ascending. Only stockList is reordered.
	/// </summary>
	public void Sort()
	{
		if (stockList != null)
		{
			stockList.Sort(delegate(LdbGame.Stock x, LdbGame.Stock y)
			{
				if (x.type == y.type)
				{
					if (x.type == 1)
					{
						PlayerMasterAsset pmaX = PlayerMasterManager.Instance.Get(x.param);
						PlayerMasterAsset pmaY = PlayerMasterManager.Instance.Get(y.param);

						if (pmaX == null || pmaY == null)
						{
							return 0;
						}
						if (pmaX.rarity < pmaY.rarity)
						{
							return 1;
						}
						else if (pmaX.rarity > pmaY.rarity)
						{
							return -1;
						}

						if (CalculatePlayerStrength(pmaX) > CalculatePlayerStrength(pmaY))
						{
							return -1;
						}
						else
						{
							return 1;
						}
					}
					else
					{
						return x.param - y.param;
					}
				}
				else
				{
					return x.type - y.type;
				}
			});
		}
	}

	/// <summary>
	/// Tweens each slot's local x to the next slot's current x and the last slot to icon_out's x
	/// over duration seconds. Needs at least one icon.
	/// </summary>
	public void SlideIcon(float duration)
	{
		if (stockList != null)
		{
			for (int i = 0; i < icons.Length - 1; i++)
			{
				iTween.MoveTo(icons[i], iTween.Hash("time", duration, "x", icons[i + 1].transform.localPosition.x, "islocal", true));
			}
			iTween.MoveTo(icons[icons.Length - 1], iTween.Hash("time", duration, "x", icon_out.transform.localPosition.x, "islocal", true));
		}
	}

	/// <summary>
	/// Sums the fifteen p1_ stats, used as the tie-break after rarity in Sort.
	/// </summary>
	private int CalculatePlayerStrength(PlayerMasterAsset pma)
	{
		return pma.p1_shoot + pma.p1_dribble + pma.p1_pass + pma.p1_tackle + pma.p1_passcut +
			pma.p1_saving + pma.p1_highball + pma.p1_pksave + pma.p1_feed + pma.p1_response +
				pma.p1_speed + pma.p1_power + pma.p1_stamina + pma.p1_offense + pma.p1_defence;
	}

	/// <summary>
	/// Moves the display right and the count object left as the digit count grows: 5 gives x 14 and
	/// 10, 42 gives 64 and -12, 420 gives 114 and -62. Values of 1000 or more keep 14 and 0.
	/// </summary>
	void SetDispCountPos(int num, DisplayStockCount _dispCount, Transform stockCountObject)
	{
		float mainDispPosX = 14.0f;
		Vector3 mainDispPos = new Vector3( mainDispPosX,_dispCount.gameObject.transform.localPosition.y,_dispCount.gameObject.transform.localPosition.z);
		Vector3 stockCountPos = new Vector3( 0.0f,stockCountObject.localPosition.y,stockCountObject.localPosition.z);
		if( num < 10) { stockCountPos.x += 10.0f; }
		if( 10 <= num && num < 100 )
		{
			mainDispPos.x += 50.0f;
			stockCountPos.x -= 12.0f;
		}
		else if( 100 <= num && num < 1000 )
		{
			mainDispPos.x += 100.0f;
			stockCountPos.x -= 62.0f;
		}
		_dispCount.gameObject.transform.localPosition = mainDispPos;
		stockCountObject.localPosition = stockCountPos;
	}
}
