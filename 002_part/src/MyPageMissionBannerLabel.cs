/*
 * Writes the mission banner text every frame. Awake picks the mission the same way the banner does
 * and deactivates itself when there is none. Update rebuilds the label from the remaining time,
 * the clear condition and the reward name. The remaining time comes from missionTimeLimit indexed
 * by mission value minus one. The reward comes from the mission master when it holds a matching
 * beginner mission, and otherwise from the tutorial reward table.
 */
using UnityEngine;

/// <summary>
/// マイページのミッションバナーのテキスト表示の挙動を制御するスクリプト
/// </summary>
public class MyPageMissionBannerLabel : MonoBehaviour {
	
	/// <summary>
	/// 現在適応中のミッション
	/// </summary>
	private Mission currentMission;
	
	/// <summary>
	/// 現在適応中のミッション
	/// </summary>
	public enum Mission {
		INVALID = -1,
		AREA_CLEAR = 1,
		LV10,
	}
	
	/// <summary>
	/// 現在ミッションがあるかどうか判定しておく処理
	/// </summary>
	private void Awake() {
		string mission1 = LDBManager.Instance.GetTable<LdbMyPage>().mission_time_1;
		string mission2 = LDBManager.Instance.GetTable<LdbMyPage>().mission_time_2;
		
		currentMission =
			(mission1 != string.Empty) ? Mission.AREA_CLEAR :
			(mission2 != string.Empty) ? Mission.LV10 :
			Mission.INVALID;
		
		if (currentMission == Mission.INVALID) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ミッションバナーのテキスト部分の更新
	/// </summary>
	void Update () {
		// テキストを書き換え（時限系の判定を毎フレームチェックするために）
		SetMissionInformation();
	}
	
	/// <summary>
	/// ミッションバナーのテキスト部分をセットする
	/// </summary>
	private void SetMissionInformation() {
		// ガード文
		if (currentMission == Mission.INVALID) {
			gameObject.SetActive(false);
			return;
		}

		string timeLimitFormatString     = GetTimeLimit();
		string clearConditionFormatString = GetCondition();
		string prizeNameFormatString      = GetRewardName();



		UILabel label = GetComponent<UILabel>();

		// [ff0000] and [ffffff] are NGUI colour codes, so the time line is red and the remaining
		// lines are white.
		label.text = 
			  "[ff0000]" + "あと" + timeLimitFormatString + "以内に" + "\n"
			+ "[ffffff]" + clearConditionFormatString + "\n"
			+ "<" + prizeNameFormatString + ">"
			+ "をプレゼント!";
	}
	
	/// <summary>
	/// 制限時間
	/// </summary>
	/// <returns>あと・の後に表示する時間（時、分が表示される・1時間単位）</returns>
	private string GetTimeLimit() {
		System.DateTime dt = GetTimeLimitFromServer();
		System.TimeSpan timeSpan = dt - LDBManager.Instance.GetTable<LdbUser>().GetNow();
		
		string timeHour;
		{
			// Days are folded into hours so spans over a day show in full; e.g. 1 day 3 h 5 m
			// becomes 27 hours and 05 minutes. The "00" format pads to two digits.
			int hour = timeSpan.Hours + timeSpan.Days * 24;
			timeHour = hour.ToString("00");
		}
		string timeMinute = timeSpan.Minutes.ToString("00");
		string timeLimit = timeHour + "時間" + timeMinute + "分";

		return timeLimit;
	}
	
	/// <summary>
	/// サーバーから制限時間を取得
	/// </summary>
	/// <returns>制限時間</returns>
	private System.DateTime GetTimeLimitFromServer() {
		LdbMyPage ldb = LDBManager.Instance.GetTable<LdbMyPage>();
		// AREA_CLEAR (1) reads index 0 and LV10 (2) reads index 1.
		return ldb.missionTimeLimit[(int)currentMission - 1];
	}
	
	/// <summary>
	/// ミッション内容
	/// </summary>
	/// <returns>ミッション内容のテキスト</returns>
	private string GetCondition() {
		if (currentMission == Mission.LV10) {
			return "Lv.10到達で";
		}
		// The area-clear condition always names the first Wt_area entry.
		string arenaName = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area[0].area_name;
		return "<" + arenaName + ">クリアで";
	}
	
	private string GetRewardName() {
		LdbMission masterMission = LDBManager.Instance.GetTable<LdbMission>();
		
		if (masterMission.HasBeginnerMission()) {
			var mission =  masterMission.SearchMission((int)currentMission);
			// The search result is used only when its mission_id matches; otherwise the tutorial
			// reward table is used.
			if (mission.mission_id == (int)currentMission) {
				return mission.rewards[0].name;
			}
		}
		
		
		LdbReward reward = LDBManager.Instance.GetTable<LdbReward>();
		if (currentMission == Mission.AREA_CLEAR) {
			// Fallback rows: tutorial_reward[0] for area clear, tutorial_reward[1] for LV10.
			return reward.tutorial_reward[0].present_name;
		}
		else {
			// LV10クリア
			return reward.tutorial_reward[1].present_name;
		}
	}
}
