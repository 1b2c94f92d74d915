/*
 * Shows the arena grade-up reward the player has reached and the next reward. Init reads the
 * LdbArena table's reward list and the current win count, and picks the highest tier at or below
 * the win count as the current one and the entry after it as the next one. For each, it spawns a
 * LeagueRewardObject icon. If there is no next tier, it spawns a blank placeholder and hides the
 * arrow. The two touch handlers open ui_popup_arena_confirm from the enclosing SeqBase in
 * different modes. OnDestroy closes any waiting popup that is still held.
 */
using UnityEngine;

public class ArenaGradeupPrizeBanner : MonoBehaviour 
{
	/************************************************************
	 * private menber
	 ***********************************************************/
	[SerializeField]
	private UILabel nextWinCountLabel;
	[SerializeField]
	private GameObject nowIconParent;
	[SerializeField]
	private GameObject nextIconParent;
	[SerializeField]
	private GameObject arrow;
	
	private ui_popup_waiting pp_waiting;
	
	/************************************************************
	 * unity function
	 ***********************************************************/

	private void OnDestroy()
	{
		// 通信のウェイト中ポップアップを消す
		if( null != this.pp_waiting )
		{
			this.pp_waiting.Close();
			this.pp_waiting = null;
		}		
	}

	/************************************************************
	 * initalize function
	 ***********************************************************/

	public void Init()
	{
		// The old icons are cleared first, so calling Init again replaces the icons instead of
		// stacking new ones on top.
		UI_PDP_Utils.DeleteChildren( this.nowIconParent , true );
		UI_PDP_Utils.DeleteChildren( this.nextIconParent , true );
		LdbArena ldbAre = LDBManager.Instance.GetTable<LdbArena>();
		var rewards = ldbAre.GupRrewardsMaster;
		
		LdbArena.GUP_REWARD_DATA nowData = new LdbArena.GUP_REWARD_DATA();
		LdbArena.GUP_REWARD_DATA nextData = new LdbArena.GUP_REWARD_DATA();
		// A win_count of -1 means no tier was found. The checks below test this value instead of
		// testing for null.
		nowData.win_count = -1;
		nextData.win_count = -1;
		
		// This scans from the end, so it picks the last entry whose threshold is at or below
		// WinCount, and the entry after it becomes the next tier. Example with thresholds [3,5,10]
		// and WinCount 6: 10 is skipped, 5 becomes the current tier, and 10 becomes the next tier.
		// With WinCount 12, the current tier is 10 and the next tier stays at -1.
		for(int cnt = rewards.Count-1; cnt >= 0; cnt--)
		{
			if(rewards[cnt].win_count <= ldbAre.WinCount)
			{
				nowData = rewards[cnt];
				if(cnt+1 <= rewards.Count-1)
				{
					nextData = rewards[cnt+1];
				}
				break;
			}
		}
		
		// No tier has been reached yet, so the first entry becomes the next goal. Example with
		// [3,5,10] and WinCount 1: the next tier is 3, and the label below reads "あと2勝".
		if(nowData.win_count < 0 && 0 < rewards.Count)
		{
			nextData = rewards[0];
		}
		
		// The current icon is drawn only when a tier was found and it has at least one reward.
		// Only the first reward is used.
		if(0 <= nowData.win_count
		   &&0 < nowData.rewards.Count)
		{
			var bonus_type	= nowData.rewards[0].bonus_type;	// １つしかない事を仕様上確定
			var param		= nowData.rewards[0].param;			// １つしかない事を仕様上確定
			var name		= nowData.rewards[0].name;			// １つしかない事を仕様上確定
			var num			= nowData.rewards[0].num;			// １つしかない事を仕様上確定
			
			// The tier reward is copied into a LeagueRewardObject's reward struct. reward_id,
			// win_point and status are zeroed because no league data exists here.
			LdbLeague2.Reward reward;
			reward.reward_id	= 0;
			reward.win_point	= 0;
			reward.type			= bonus_type;
			reward.param		= param;
			reward.name			= name;
			reward.num			= num;
			reward.status		= 0;
			
			var obj = NGUITools.AddChild(nowIconParent, Resources.Load("Prefabs/UI_Parts/League/LeagueRewardObject") as GameObject);
			var lro = obj.GetComponent<LeagueRewardObject>();
			lro.Init(0,reward,false,false, false);
			lro.SetPoint( "現在" , new Color(0f,0f,0f) , new Color(1f,1f,0f));
			lro.SetHighLight(true);
			lro.SetCollider(false);
		}
		
		// The test is strictly greater than zero, so a next tier with win_count 0 falls to the
		// placeholder branch. The label shows the wins still needed, for example threshold 10
		// minus WinCount 6 gives "あと4勝".
		if (0 < nextData.win_count
		&&  0 < nextData.rewards.Count)
		{
			var bonus_type	= nextData.rewards[0].bonus_type;	// １つしかない事を仕様上確定
			var param		= nextData.rewards[0].param;		// １つしかない事を仕様上確定
			var name		= nextData.rewards[0].name;			// １つしかない事を仕様上確定
			var num			= nextData.rewards[0].num;			// １つしかない事を仕様上確定
			
			LdbLeague2.Reward reward;
			reward.reward_id	= 0;
			reward.win_point	= 0;
			reward.type			= bonus_type;
			reward.param		= param;
			reward.name			= name;
			reward.num			= num;
			reward.status		= 0;
			
			var obj = NGUITools.AddChild(nextIconParent, Resources.Load("Prefabs/UI_Parts/League/LeagueRewardObject") as GameObject);
			var lro = obj.GetComponent<LeagueRewardObject>();
			lro.Init(0,reward,false,false, false);
			lro.SetPoint( "あと" + (nextData.win_count - ldbAre.WinCount) + "勝" , new Color(1f,1f,1f) , new Color(0f,1f,0f));
			lro.SetHighLight(false);
			lro.SetCollider(false);
		}
		else
		{
			// There is no next tier, so the arrow is hidden and an empty reward (type and param
			// -1, no name) is shown with its point text turned off.
			arrow.SetActive(false);
			LdbLeague2.Reward reward;
			reward.reward_id	= 0;
			reward.win_point	= 0;
			reward.type			= -1;
			reward.param		= -1;
			reward.name			= string.Empty;
			reward.num			= 0;
			reward.status		= 0;
			
			var obj = NGUITools.AddChild(nextIconParent, Resources.Load("Prefabs/UI_Parts/League/LeagueRewardObject") as GameObject);
			var lro = obj.GetComponent<LeagueRewardObject>();
			lro.Init(0,reward,false,false, false);
			lro.ShowPoint( false );
			lro.SetCollider(false);
		}
	}
	
	
	/************************************************************
	 * touch events
	 ***********************************************************/
	
	private void TouchPrizeDetailButton()
	{
		// The popup opens only under a SeqBase and only while no sequence change is in progress.
		// Otherwise the tap is ignored.
		var sqbase = NGUITools.FindInParents<SeqBase> (this.gameObject);
		if (sqbase != null && !SequenceManager.Instance.IsChanging ()) {
			var obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_arena_confirm", new Vector3(0,0,-10), sqbase);
			var check_popup = obj.GetComponent<ui_popup_arena_confirm>();

			int win_count = 0;
			check_popup.Init( ui_popup_arena_confirm.Mode.GUP_CONFIRM , win_count,null );
		}	
	}
	
	private void TouchPrizeButton()
	{
		var sqbase = NGUITools.FindInParents<SeqBase> (this.gameObject);
		if (sqbase != null && !SequenceManager.Instance.IsChanging ()) {
			LdbArena ldbAre = LDBManager.Instance.GetTable<LdbArena>();
			var obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_arena_confirm", new Vector3(0,0,-10), sqbase);
			var check_popup = obj.GetComponent<ui_popup_arena_confirm>();
			// The second argument is 1 when the player has entered the arena and 0 when they have
			// not.
			check_popup.Init( ui_popup_arena_confirm.Mode.CONFIRM_ALL_PRIZE , (false==ldbAre.IsArenaEntry)?0:1 /* 仕様変更 */,null );
		}
	}
}
