/*
 * Shows a popup listing an event's rewards on two tabs: rank-range rewards, and rewards tied to
 * the player's win count. Either Init overload stores its callback and starts a coroutine. The
 * coroutine sets the title, creates one prize banner per reward under the matching parent, and
 * stacks the banners downward with 20-unit gaps while resizing that section's collider. It hides
 * the tabs for missing reward kinds, then selects the rank tab if ranking exists, else the self
 * tab. changeTab and changeTabColor swap panels, tab depth and tint. The detail handler runs
 * whichever callback was set, and both it and the close handler then close the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 乱入戦の報酬リスト一覧
/// </summary>
public class ui_popup_penetrate_event_reward_list : SeqPopup
{
	/// <summary>
	/// Rank makes changeTab use TAB_LINE_COLOR index 0; Self uses index 1.
	/// </summary>
	enum TabType
	{
		Rank,
		Self,
	}

	[SerializeField] private GameObject rewardParent = null;
	[SerializeField] private GameObject rankRewardParent = null;
	[SerializeField] private GameObject selfRewardParent = null;

	[SerializeField] private BoxCollider scrollCollider = null;
	[SerializeField] private GameObject rankPanel = null;
	[SerializeField] private GameObject selfPanel = null;

	[SerializeField] private UILabel titleLabel = null;
	[SerializeField] private UILabel selfRewardLabel = null;
	[SerializeField] private GameObject rankTab = null;
	[SerializeField] private GameObject selfTab = null;

	[SerializeField] private BoxCollider buttonCollider = null;

	private System.Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickDetail = null;
	private System.Action onClickDetailPro = null;
	/// <summary>
	/// Set only by the event-detail overload. OnClickEventDetail needs it non-null before it will
	/// use onClickDetail.
	/// </summary>
	LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo = null;
	private const string titleFormat = "乱入戦「{0}」";
	/// <summary>
	/// The leading newline is part of the text, and {0} receives win_count.
	/// </summary>
	private const string selfRewardFormat = "\n乱入戦で勝利した回数に応じた商品です。\n勝利数 : {0}";
	/// <summary>
	/// Index 0 is the rank tab's line color and index 1 the self tab's. changeTabColor multiplies
	/// these by the current tint.
	/// </summary>
	private readonly Color[] TAB_LINE_COLOR = new Color[] {
		new Color(0.0f, 0.49f, 1.0f, 1.0f),
		new Color(1.0f, 0.588f, 0.0f, 1.0f)
	};

	private void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo, System.Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickDetail)
	{
		this.eventInfo = eventInfo;
		this.onClickDetail = onClickDetail;
		StartCoroutine(InitEventDetailInfo(eventInfo));
	}

	private IEnumerator InitEventDetailInfo(LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo)
	{
		titleLabel.text = string.Format(titleFormat, eventInfo.event_name);
		{
			float posY = 0.0f;

			if (eventInfo.exist_ranking)
			{
				// GetComponentInParent also checks rankRewardParent itself, so the collider may
				// sit on it or on any ancestor.
				BoxCollider c = rankRewardParent.GetComponentInParent<BoxCollider>();

				foreach (var reward in eventInfo.rank_rewards)
				{
					seq_event_prize_detail_popup.Prize prize = new seq_event_prize_detail_popup.Prize();
					prize.rank_min = reward.start_rank;
					prize.rank_max = reward.end_rank;
					// Each rank reward is copied field by field into the Prize form that the
					// banner's Init takes.
					prize.prizes = new seq_event_prize_detail_popup.PrizeOne[reward.rewards.Length];

					for (int i = 0; i < reward.rewards.Length; i++)
					{
						prize.prizes[i].type = reward.rewards[i].type;
						prize.prizes[i].param = reward.rewards[i].param;
						prize.prizes[i].name = reward.rewards[i].name;
						prize.prizes[i].num = reward.rewards[i].num;
					}

					GameObject bannerGO = NGUITools.AddChild(rankRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
					EventPrizeBannerForMultiPrize banner = bannerGO.GetComponent<EventPrizeBannerForMultiPrize>();
					if (banner != null)
					{
						banner.rank_range_color = Color.yellow;
						banner.Init(prize, null, this, true);
					}

					// Banners stack downward: each sits at posY, then posY drops by its bounds
					// height plus 20. Example: two 120-high banners land at 0 and -140, leaving
					// posY at -280.
					Vector3 pos = bannerGO.transform.localPosition;
					pos.y = posY;
					bannerGO.transform.localPosition = pos;

					float localY = posY;
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(bannerGO.transform);
					posY = localY - (b.size.y + 20.0f);

					Bounds gb = NGUIMath.CalculateRelativeWidgetBounds(c.transform);
					{
						// The collider takes the full widget height under its transform and is
						// centred at -height/2, so its top stays at 0 and it covers every banner
						// placed so far. The last iteration sets the final size.
						c.size = new Vector3(c.size.x, gb.size.y, c.size.z);
						c.center = new Vector3(c.center.x, -gb.size.y * 0.5f, c.center.z);
					}
				}
			}
			else
			{

				rankTab.SetActive(false);
			}

			// One frame passes between building the rank section and the personal section.
			yield return null;

			// posY resets because personal banners stack from the top of their own parent.
			posY = 0.0f;
			if (eventInfo.exist_personal_reward)
			{
				BoxCollider c = selfRewardParent.GetComponentInParent<BoxCollider>();

				selfRewardLabel.text = string.Format(selfRewardFormat, eventInfo.win_count);

				foreach (var reward in eventInfo.personal_rewards)
				{
					GameObject banner = NGUITools.AddChild(selfRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
					EventPrizeBannerForMultiPrize b = banner.GetComponent<EventPrizeBannerForMultiPrize>();
					if (b != null)
					{
						b.rank_range_color = Color.yellow;
						b.Init(reward, eventInfo.win_count, null, this);
					}

					Vector3 pos = banner.transform.localPosition;
					pos.y = posY;
					banner.transform.localPosition = pos;

					float localY = posY;
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(banner.transform);
					posY = localY - (bounds.size.y + 20.0f);

					Bounds gb = NGUIMath.CalculateRelativeWidgetBounds(c.transform);
					{
						c.size = new Vector3(c.size.x, gb.size.y, c.size.z);
						c.center = new Vector3(c.center.x, -gb.size.y * 0.5f, c.center.z);
					}
				}

				yield return null;

				// With no ranking, the rank tab is already hidden and the self tab shifts 280
				// units left. With ranking, the self panel is hidden until the user switches tabs.
				if (!eventInfo.exist_ranking)
				{
					selfTab.gameObject.transform.localPosition += new Vector3(-280, 0, 0);
				}
				else
				{
					selfPanel.SetActive(false);
				}
			}
			else
			{
				selfTab.SetActive(false);
			}
		}

		// The initial tab follows exist_ranking, so the tab shown is always one that was not
		// hidden.
		if (eventInfo.exist_ranking)
		{
			changeTab(TabType.Rank);
		}
		else
		{
			changeTab(TabType.Self);
		}

		yield return null;
	}

	/// <summary>
	/// Entry point for probability records. eventInfo stays null, so the detail button runs
	/// onClickDetailPro instead.
	/// </summary>
	public void Init(LdbPenetrateEvent.PROBABILITY_INFO eventInfo, System.Action onClickDetail)
	{
		this.onClickDetailPro = onClickDetail;
		StartCoroutine(InitProbabilityInfo(eventInfo));
	}

	private IEnumerator InitProbabilityInfo(LdbPenetrateEvent.PROBABILITY_INFO eventInfo)
	{
		titleLabel.text = string.Format(titleFormat, eventInfo.event_name);

		// Unlike the event-detail path, one frame passes before any banner is built.
		yield return null;

		{
			float posY = 0.0f;

			if (eventInfo.exist_ranking)
			{
				BoxCollider c = rankRewardParent.GetComponentInParent<BoxCollider>();

				foreach (var reward in eventInfo.rank_rewards)
				{
					seq_event_prize_detail_popup.Prize prize = new seq_event_prize_detail_popup.Prize();
					prize.rank_min = reward.start_rank;
					prize.rank_max = reward.end_rank;
					prize.prizes = new seq_event_prize_detail_popup.PrizeOne[reward.rewards.Length];

					for (int i = 0; i < reward.rewards.Length; i++)
					{
						prize.prizes[i].type = reward.rewards[i].type;
						prize.prizes[i].param = reward.rewards[i].param;
						prize.prizes[i].name = reward.rewards[i].name;
						prize.prizes[i].num = reward.rewards[i].num;
					}

					GameObject bannerGO = NGUITools.AddChild(rankRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
					EventPrizeBannerForMultiPrize banner = bannerGO.GetComponent<EventPrizeBannerForMultiPrize>();
					if (banner != null)
					{
						banner.rank_range_color = Color.yellow;
						banner.Init(prize, null, this, true);
					}

					Vector3 pos = bannerGO.transform.localPosition;
					pos.y = posY;
					bannerGO.transform.localPosition = pos;

					float localY = posY;
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(bannerGO.transform);
					posY = localY - (b.size.y + 20.0f);

					Bounds gb = NGUIMath.CalculateRelativeWidgetBounds(c.transform);
					{
						c.size = new Vector3(c.size.x, gb.size.y, c.size.z);
						c.center = new Vector3(c.center.x, -gb.size.y * 0.5f, c.center.z);
					}
				}
			}
			else
			{

				rankTab.SetActive(false);
				// Without ranking, the self tab is selected here and selected again at the end.
				changeTab(TabType.Self);
			}

			yield return null;

			posY = 0.0f;
			if (eventInfo.exist_personal_reward)
			{
				BoxCollider c = selfRewardParent.GetComponentInParent<BoxCollider>();

				selfRewardLabel.text = string.Format(selfRewardFormat, eventInfo.win_count);

				foreach (var reward in eventInfo.personal_rewards)
				{
					GameObject banner = NGUITools.AddChild(selfRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
					EventPrizeBannerForMultiPrize b = banner.GetComponent<EventPrizeBannerForMultiPrize>();
					if (b != null)
					{
						b.rank_range_color = Color.yellow;
						b.Init(reward, eventInfo.win_count, null, this);
					}

					Vector3 pos = banner.transform.localPosition;
					pos.y = posY;
					banner.transform.localPosition = pos;

					float localY = posY;
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(banner.transform);
					posY = localY - (bounds.size.y + 20.0f);

					Bounds gb = NGUIMath.CalculateRelativeWidgetBounds(c.transform);
					{
						c.size = new Vector3(c.size.x, gb.size.y, c.size.z);
						c.center = new Vector3(c.center.x, -gb.size.y * 0.5f, c.center.z);
					}
				}

				yield return null;

				if (!eventInfo.exist_ranking)
				{
					selfTab.gameObject.transform.localPosition += new Vector3(-280, 0, 0);
				}
				else
				{
					selfPanel.SetActive(false);
				}
			}
			else
			{
				selfTab.SetActive(false);
			}
		}

		if (eventInfo.exist_ranking)
		{
			changeTab(TabType.Rank);
		}
		else
		{
			changeTab(TabType.Self);
		}
	}

	/// <summary>
	/// The selected tab gets z -1 and the other z 0, a white tint versus gray, and its panel is the
	/// only one active. The Self case keeps the self tab's x and y, so the -280 shift made when
	/// ranking is absent survives; the Rank case resets the self tab to the origin.
	/// </summary>
	private void changeTab(TabType type)
	{
		switch (type)
		{
		case TabType.Rank:
			rankTab.transform.localPosition = new Vector3(0, 0, -1);
			selfTab.transform.localPosition = Vector3.zero;
			this.changeTabColor(rankTab, Color.white, 0);
			this.changeTabColor(selfTab, Color.gray, 1);
			rankPanel.SetActive(true);
			selfPanel.SetActive(false);
			break;

		case TabType.Self:
			rankTab.transform.localPosition = Vector3.zero;
			Vector3 localPos = selfTab.transform.localPosition;
			localPos.z = -1;
			selfTab.transform.localPosition = localPos;
			this.changeTabColor(rankTab, Color.gray, 0);
			this.changeTabColor(selfTab, Color.white, 1);
			rankPanel.SetActive(false);
			selfPanel.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Widgets named Line get their tab's line color multiplied channel by channel by the tint, and
	/// all other widgets take the tint directly. Example: Color.gray (0.5, 0.5, 0.5, 1) on index 0
	/// gives (0, 0.245, 0.5, 1).
	/// </summary>
	private void changeTabColor(GameObject go, Color color, int lineColorIndex)
	{
		UIWidget[] widget = go.GetComponentsInChildren<UIWidget>();

		foreach (UIWidget w in widget)
		{
			if (w.name.Equals("Line"))
			{
				Color c = this.TAB_LINE_COLOR[lineColorIndex];
				c.r *= color.r;
				c.g *= color.g;
				c.b *= color.b;
				c.a *= color.a;
				w.color = c;
			}
			else
			{
				w.color = color;
			}
		}
	}

	public void OnTouchRankTab()
	{
		this.changeTab(TabType.Rank);
	}

	public void OnTouchSelfTab()
	{
		this.changeTab(TabType.Self);
	}

	/// <summary>
	/// Ignored while the popup is closing. After Close the collider is disabled, so repeated taps
	/// do nothing.
	/// </summary>
	public void OnTouchCloseButton()
	{
		if (this.IsClosing)
		{
			return;
		}
		Close();
		this.buttonCollider.enabled = false;
	}

	/// <summary>
	/// The event-detail callback runs only when both it and eventInfo are set. Otherwise the
	/// probability callback runs if present, and the popup closes in every case.
	/// </summary>
	private void OnClickEventDetail()
	{
		if (this.IsClosing)
		{
			return;
		}

		if (this.onClickDetail != null && eventInfo != null)
		{
			this.onClickDetail(eventInfo);
		}
		else if (onClickDetailPro != null)
		{
			this.onClickDetailPro();
		}

		Close();
		buttonCollider.enabled = false;
	}
}
