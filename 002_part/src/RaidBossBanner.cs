/*
 * Picks one raid status from the event table at start and writes a fixed red message into the
 * Activity label, or hides Activity when nothing applies. A boss that is appearing takes priority.
 * Otherwise, a boss the user joined, that was won, that the other table check does not flag as not
 * joined, and that someone else defeated is reported together with the defeater's team name.
 */
using UnityEngine;

public class RaidBossBanner : MonoBehaviour
{
	public enum Activity
	{
		NONE = 0,
		A_RIVAL_CLUB_IS_APPEARING,//クラブ名eee出現中
		A_FRIEND_WON_THE_RIVAL_CLUB,//ユーザー名Xさんがクラブ名eeeを倒しました!
	}
	
	/// <summary>
	/// Holds the chosen boss. A raid_boss_id of -1 marks that none was chosen, and GetFriendName
	/// then returns an empty string.
	/// </summary>
	private LdbEventRaid.RaidStatus target_boss = new LdbEventRaid.RaidStatus();
	
	
	private void Start()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		target_boss.raid_boss_id = -1;
		Activity activity = GetActivityFromLDB();
		ShowActivity(activity);
	}

	private Activity GetActivityFromLDB()
	{
		Activity activity = Activity.NONE;
		LdbEventRaid eventRaid = LDBManager.Instance.GetTable<LdbEventRaid> ();

		LdbLogin table = LDBManager.Instance.GetTable<LdbLogin> ();
		int myUserID = table.User_id;

		if(eventRaid.raid_status != null)
		{
			// The first appearing boss ends the scan. Friend-defeat matches keep overwriting each
			// other, so the last one is reported unless a later boss is appearing.
			foreach(LdbEventRaid.RaidStatus bossStatus in eventRaid.raid_status)
			{
				//対象のレイドボスが出現中
				if(bossStatus.status == (int)LdbEventRaid.Activity.raid_appearance)
				{
						activity = Activity.A_RIVAL_CLUB_IS_APPEARING;
						target_boss =bossStatus;
						break;
				}
				// 参加済 撃破済 undefined_raidでない 自分で撃破していない
				if ( (bossStatus.join_flag == (int)LdbEventRaid.Activity.regist) && 
					(bossStatus.status == (int)LdbEventRaid.Activity.raid_win) && 
					(!eventRaid.CheckRaidBossStatus(bossStatus.raid_boss_id, (int)LdbEventRaid.Activity.raid_not_join))&&
					(myUserID != bossStatus.kill_user_id))
				{
						activity = Activity.A_FRIEND_WON_THE_RIVAL_CLUB;
						target_boss = bossStatus;
				}
			}
		}
		return activity;
	}
		
	/// <summary>
	/// 定型文字列を表示する
	/// </summary>
	/// <param name="activity">Activity.</param>
	public void ShowActivity (Activity activity)
	{
		UILabel label = transform.Find ("Activity").Find ("Label").GetComponent<UILabel> ();
		// Red colour tag placed before every message.
		label.text = "[ff0000]";
		switch (activity) {
		case Activity.NONE:
			transform.Find ("Activity").gameObject.SetActive (false);
			break;
		case Activity.A_RIVAL_CLUB_IS_APPEARING:
			// レイドバトル・クラブ出現中
		string textString1 = "ライバルクラブ出現中!ライバルを倒して豪華報酬をGET!";
			label.text += textString1;
			break;
		case Activity.A_FRIEND_WON_THE_RIVAL_CLUB:
			// ライバルクラブを倒した人物がいます
			label.text += "<" + GetFriendName () + ">さんがライバルクラブを倒しました!";
			break;
		default:
			label.text += string.Empty ;
			break;
		}
		
	}

	/// <summary>
	/// マイページのパーツなどで使う「ユーザー名Xさん」の「ユーザー名Y」を返す
	/// </summary>
	/// <returns>The friend name.</returns>
	private string GetFriendName()
	{
		string target_boss_killed_name = string.Empty;
		//撃破ユーザー名を取ってくる
		if(0 <= target_boss.raid_boss_id)
		{
			LdbEventRaid raidTable = LDBManager.Instance.GetTable<LdbEventRaid> ();
			if(raidTable.raid_friend != null)
			{
				foreach(LdbEventRaid.RaidFriend friend in raidTable.raid_friend)
				{
					// kill_user_id is compared with each friend's event_id; the first match
					// supplies the team name.
					if(target_boss.kill_user_id == friend.event_id)
					{
						target_boss_killed_name = friend.team_name;
						break;
					}
				}
			}
		}
		return target_boss_killed_name;
	}
		
		

}
