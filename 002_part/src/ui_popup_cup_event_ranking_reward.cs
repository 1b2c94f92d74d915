/*
 * Fills the cup event result popup for time attack or goal rush. After checking that the player
 * has a result, it sets the header and places the result banner. It then shows the national rank
 * or a no-rank marker, shows the clear time or goal counts, builds one reward banner for the
 * player's bracket, and sizes the scroll collider to the content. Layout is cumulative: the banner
 * pushes the rank and reward blocks down, and the rank block's height pushes the rewards further.
 * Init stores the mode and starts _init.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_cup_event_ranking_reward : OneButtonPopup 
{
	// ヘッダ
	public UISprite headerTextSprite;
	public UISprite headerLineL;
	public UISprite headerLineC;
	public UISprite headerLineR;

	// バナー
	public GameObject bannerParent;
	
	// ランキング
	public GameObject rankContents;
	public GameObject rank;
	public GameObject rank_zenkoku;
	public GameObject rank_i;
	public GameObject noRank;

	// ポイント
	public UILabel pointLabel;

	// 報酬
	public GameObject rewardParent;

	// スクロールパネルのコライダー
	public BoxCollider scrollCollider;

	//----------

	public GameObject buttons_1;

	/// <summary>
	/// The mode selects which event table _init reads and which result block it shows; any other
	/// value makes _init stop before any layout change.
	/// </summary>
	public enum Mode
	{
		TimeAttackRankingReward,
		GoalRushRankingReward,
	};

	private Mode mode; //!< モード

	[SerializeField]
	private GameObject TimeAttackResultInfoRoot;

	[SerializeField]
	private GameObject GoalRushResultInfoRoot;

	[SerializeField]
	private UILabel LabelTimeAttackClearTime;
	[SerializeField]
	private UILabel LabelGoalRushMyCount;
	[SerializeField]
	private UILabel LabelGoalRushTotalCount;




	public void Init(Mode mode, SeqBase _parent_seq) 
	{
		this.mode = mode;
		
		StartCoroutine ("_init");
	}

	private IEnumerator _init()
	{
		// Both tables are fetched in every mode, but only the one matching the mode is read below.
		LdbEventTimeAtack leta = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
		LdbEventGoalRush legr = LDBManager.Instance.GetTable<LdbEventGoalRush>();


		int banner_id = -1;
		int order = -1;




		// 対象を全部ローカルに保存しているので、値が無いのは非対象です
		// 取れなかった時は何もしない
		if( isTimeAttackRankingRewardMode() )
		{
			// With no clear time the coroutine ends here, so the header, banner, rank and rewards
			// keep their prefab state.
			if (leta.event_result.clear_time <= 0)
				yield break;

			banner_id = leta.event_result.banner_id;
			order = leta.event_result.rank;
		}
		else if( isGoalRushRankingRewardMode() )
		{
			// A user_goal of zero or less ends the coroutine the same way.
			if (legr.event_result.user_goal <= 0)
				yield break;

			banner_id = legr.event_result.banner_id;
			order = legr.event_result.rank;
		}
		else
		{
			yield break;
		}




		// ヘッダ
		if( isTimeAttackRankingRewardMode() )
		{
			ChangeHeaderText( "popup_text_timeattack_result" );
		}
		else if( isGoalRushRankingRewardMode() )
		{
			ChangeHeaderText( "popup_text_goalrush_result" );
		}




		// バナーは固定
		if( banner_id != -1 )
		{
			BannerManager.Instance.StartDownload( new int[]{ banner_id } );
			while( BannerManager.Instance.isLoading() ) {
				yield return null;
			}

			GameObject banner = BannerManager.Instance.CreateBannerSprite(banner_id, bannerParent, Vector3.zero, Vector3.zero , null);
			if (banner != null)
			{
				UISprite sprite = banner.GetComponentInChildren<UISprite>();
				sprite.pivot = UIWidget.Pivot.Top;
				sprite.transform.localPosition = Vector3.zero;

				// ランキング部分を下げます
				{
					Vector3 tmpLocalPos = rankContents.transform.localPosition;
					// Both the rank block and the reward parent drop by the banner sprite's
					// scale.y after the sprite has been set to the Top pivot.
					tmpLocalPos.y -= sprite.transform.localScale.y;
					rankContents.transform.localPosition = tmpLocalPos;
				}

				{
					Vector3 tmpLocalPos = rewardParent.transform.localPosition;
					tmpLocalPos.y -= sprite.transform.localScale.y;
					rewardParent.transform.localPosition = tmpLocalPos;
				}
			}
		}

		// 順位表示
		rankContents.SetActive( true );

		float baseX_2;
		Vector3 tmpLocalPos1;
		// rank_zenkoku's scale.x is used as its width: the rank number starts there, and the
		// suffix sits 15 past the number's TotalWidth. For example, width 80 and TotalWidth 60 put
		// the number at x = 80 and the suffix at x = 155.
		if( order > 0 ) {
			rank.SendMessage( "SetNumber" , order , SendMessageOptions.DontRequireReceiver );

			// 全国
			Vector3 localScale = rank_zenkoku.transform.localScale;
			baseX_2 = localScale.x;

			tmpLocalPos1 = rank.transform.localPosition;
			tmpLocalPos1.x = baseX_2;
			rank.transform.localPosition = tmpLocalPos1;
			
			baseX_2 += rank.GetComponent<DisplayNumber>().TotalWidth + 15;
			
			// 位
			tmpLocalPos1 = rank_i.transform.localPosition;
			tmpLocalPos1.x = baseX_2;
			rank_i.transform.localPosition = tmpLocalPos1;
		} else {
			rank.SetActive(false);
			rank_zenkoku.SetActive(false);
			rank_i.SetActive(false);
			noRank.SetActive(true);
		}




		// タイアタ・ゴールラッシュ成績表示
		TimeAttackResultInfoRoot.SetActive( false );
		GoalRushResultInfoRoot.SetActive( false );

		if( isTimeAttackRankingRewardMode() )
		{
			// clear_time is split into minutes and two-digit seconds, with minutes capped at 9999.
			// For example, 125 shows 2:05.
			LabelTimeAttackClearTime.text = string.Format( "{0}:{1}" , (leta.event_result.clear_time / 60 <= 9999) ? leta.event_result.clear_time / 60 : 9999 , (leta.event_result.clear_time % 60).ToString("D2") );

			// アクティブ化
			TimeAttackResultInfoRoot.SetActive( true );
		}
		else if( isGoalRushRankingRewardMode() )
		{
			LabelGoalRushMyCount.text = legr.event_result.user_goal.ToString();
			UI_PDP_Utils.SetUILabelWidth( LabelGoalRushMyCount , 95 );


			LabelGoalRushTotalCount.text = legr.event_result.total_goal.ToString();
			UI_PDP_Utils.SetUILabelWidth( LabelGoalRushTotalCount , 170 );


			// アクティブ化
			GoalRushResultInfoRoot.SetActive( true );
		}

		// スコア報酬の位置
		{
			Vector3 tmpLocalPos = rewardParent.transform.localPosition;
			// This runs after the banner shift, so the reward parent ends up below the banner, the
			// rank block and the margin. For example, banner 200 and rank block 90 lower it by 310
			// in total.
			tmpLocalPos.y -= NGUIMath.CalculateRelativeWidgetBounds( rankContents.transform ).size.y + 20f; // 20 はマージン：調整値、かつ報酬パーツ生成に影響している
			rewardParent.transform.localPosition = tmpLocalPos;
		}
		
		float now_y = 0f;
		seq_event_prize_detail_popup.Prize[] prize_list;

		if( isTimeAttackRankingRewardMode() )
		{
			// 賞ランキングの位置
			prize_list = new seq_event_prize_detail_popup.Prize[1];
			
			// The player's single bracket becomes one Prize whose prizes copy rank_reward.rewards
			// in order.
			prize_list[ 0 ].rank_min = leta.event_result.rank_reward.start_rank;
			prize_list[ 0 ].rank_max = leta.event_result.rank_reward.end_rank;
			prize_list[ 0 ].prizes = new seq_event_prize_detail_popup.PrizeOne[leta.event_result.rank_reward.rewards.Length];
			for( int j = 0; j < leta.event_result.rank_reward.rewards.Length; ++j )
			{
				prize_list[ 0 ].prizes[ j ].type = leta.event_result.rank_reward.rewards[ j ].type;
				prize_list[ 0 ].prizes[ j ].param = leta.event_result.rank_reward.rewards[ j ].param;
				prize_list[ 0 ].prizes[ j ].name = leta.event_result.rank_reward.rewards[ j ].name;
				prize_list[ 0 ].prizes[ j ].num = leta.event_result.rank_reward.rewards[ j ].num;
			}
			Bounds PrefabSize;
			{
				// The banner prefab is loaded from Resources here. If it lacks the
				// EventPrizeBannerForMultiPrize component, it is still positioned but not
				// initialised.
				GameObject go = NGUITools.AddChild( rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject );
				EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize>();
				if( epb != null )
				{
					epb.rank_range_color = Color.yellow;
					epb.Init( prize_list[0], null, this, true, null );
				}

				Vector3 tmpLocalPos = go.transform.localPosition;
				tmpLocalPos.y = now_y;
				go.transform.localPosition = tmpLocalPos;

				PrefabSize = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
				now_y -= PrefabSize.size.y + 20;
			}
			// The collider bounds below are measured one frame after the reward banner is added.
			yield return null;
		}
		else if( isGoalRushRankingRewardMode() )
		{
			// 賞ランキングの位置
			prize_list = new seq_event_prize_detail_popup.Prize[1];
			
			// This mirrors the time attack branch but reads legr.event_result.rank_reward.
			prize_list[ 0 ].rank_min = legr.event_result.rank_reward.start_rank;
			prize_list[ 0 ].rank_max = legr.event_result.rank_reward.end_rank;
			prize_list[ 0 ].prizes = new seq_event_prize_detail_popup.PrizeOne[legr.event_result.rank_reward.rewards.Length];
			for( int j = 0; j < legr.event_result.rank_reward.rewards.Length; ++j )
			{
				prize_list[ 0 ].prizes[ j ].type = legr.event_result.rank_reward.rewards[ j ].type;
				prize_list[ 0 ].prizes[ j ].param = legr.event_result.rank_reward.rewards[ j ].param;
				prize_list[ 0 ].prizes[ j ].name = legr.event_result.rank_reward.rewards[ j ].name;
				prize_list[ 0 ].prizes[ j ].num = legr.event_result.rank_reward.rewards[ j ].num;
			}
			Bounds PrefabSize;
			{
				GameObject go = NGUITools.AddChild( rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject );
				EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize>();
				if( epb != null )
				{
					epb.rank_range_color = Color.yellow;
					epb.Init( prize_list[0], null, this, true, null );
				}

				Vector3 tmpLocalPos = go.transform.localPosition;
				tmpLocalPos.y = now_y;
				go.transform.localPosition = tmpLocalPos;

				PrefabSize = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
				now_y -= PrefabSize.size.y + 20;
			}
			yield return null;
		}



		Bounds collider_range = new Bounds();
		
		// The collider takes the full content height and its centre moves to minus half of it, so
		// it spans from y 0 downward. For example, a height of 600 gives a centre of -300.
		collider_range = NGUIMath.CalculateRelativeWidgetBounds( scrollCollider.transform );
		scrollCollider.size = new Vector3( scrollCollider.size.x, collider_range.size.y, scrollCollider.size.z );
		scrollCollider.center = new Vector3( scrollCollider.center.x, -collider_range.size.y * 0.5f, scrollCollider.center.z );
	}

	// ヘッダを変更します
	void ChangeHeaderText( string spriteName , float space = 25.0f )
	{
		headerTextSprite.spriteName = spriteName;
		headerTextSprite.MakePixelPerfect();
		
		float tmpWidth = UiConfig.SCREEN_WIDTH * 0.5f;
		
		headerTextSprite.pivot = UIWidget.Pivot.Right;
		headerLineC.transform.localPosition = new Vector3( headerTextSprite.transform.localPosition.x + space , headerLineC.transform.localPosition.y , headerLineC.transform.localPosition.z );
		headerLineC.pivot = UIWidget.Pivot.Left;
		headerLineL.transform.localPosition = new Vector3( headerLineC.transform.localPosition.x + 1 , headerLineL.transform.localPosition.y , headerLineL.transform.localPosition.z );
		headerLineL.transform.localScale = new Vector3(tmpWidth + headerLineL.transform.localPosition.x , headerLineL.transform.localScale.y , headerLineL.transform.localScale.z );
		
		headerLineC.pivot = UIWidget.Pivot.Right;
		headerLineR.transform.localPosition = new Vector3( headerLineC.transform.localPosition.x - 1 , headerLineR.transform.localPosition.y , headerLineR.transform.localPosition.z );
		headerLineR.transform.localScale = new Vector3( tmpWidth - headerLineR.transform.localPosition.x , headerLineR.transform.localScale.y , headerLineR.transform.localScale.z );
		
		headerLineC.pivot = UIWidget.Pivot.Center;
		
		// The text sprite always ends with a Left pivot, whatever pivot it had before the call.
		headerTextSprite.pivot = UIWidget.Pivot.Left;
	}

	private bool isTimeAttackRankingRewardMode()
	{
		return (mode == Mode.TimeAttackRankingReward);
	}
	private bool isGoalRushRankingRewardMode()
	{
		return (mode == Mode.GoalRushRankingReward);
	}
}
