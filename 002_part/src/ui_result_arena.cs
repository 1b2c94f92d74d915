/*
 * Shows the arena match result screen: result icon, win count, reward items for the reached win
 * count, and count messages filled from the arena table. Start builds the screen once and requests
 * the present list; TouchNextButton opens a win-rewards popup, else a defeat-rewards popup, else
 * returns from the match, and the popups call ChangeSeqBack to return afterward.
 */
using UnityEngine;

public class ui_result_arena : SeqBase {
	public GameObject	prefabItemList;
	public GameObject	itemListParent;
	public DisplayNumber win_count;
	public DisplayNumber win_streak;
	public UILabel		labelGameCount;
	public UILabel		labelLoseCount;
	public UILabel		labelGradeUpWinCount;
	public GameObject	win_streak_root;
	public UISprite		icon_result;
	
	void Awake() {
		SequenceManager.Instance.ShowHeader ();
		SequenceManager.Instance.HideFooter ();
	}

	void Start () {
		CreateItemList();
		SetWinCountNumber();
		SetResultIcon();
		SetMessage();
		LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
	    table.GetNetworkPresentList();
	}
	
	void TouchNextButton() {
		// Taps during a screen transition are ignored so the popup or return runs once.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		LdbArena table = LDBManager.Instance.GetTable<LdbArena>();

		// Only the first reward is checked; a bonus_type of -1 there means no reward, and win
		// rewards take priority over defeat rewards.
		if ( table.GetedWinRrewards != null && table.GetedWinRrewards.Count != 0 && table.GetedWinRrewards[0].bonus_type != -1 ) {
			
			GameObject o = (GameObject) SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_result_arena", new Vector3 (0f, 0f, -10f), this);
			o.GetComponent<ui_popup_result_arena>().SetCallbackSeqChange(this.ChangeSeqBack);

		}else if ( table.GetedDefeatRrewards != null && table.GetedDefeatRrewards.Count != 0 && table.GetedDefeatRrewards[0].bonus_type != -1 ) {

			GameObject o = (GameObject) SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_result_arena_lose", new Vector3 (0f, 0f, -10f), this);
			o.GetComponent<ui_popup_result_arena_lose>().SetCallbackSeqChange(this.ChangeSeqBack);

		}else {
			ReturnSequenceManager.ReturnFromMatch(this);
		}
	}
	
	void CreateItemList() {
		LdbArena table = LDBManager.Instance.GetTable<LdbArena>();

		//GUPボーナスを表示
		foreach (LdbArena.GUP_REWARD_DATA reward in table.GupRrewardsMaster)
		{
			// Only the first master entry whose win_count equals the current win count is listed;
			// with no match the list stays empty.
			if (table.WinCount == reward.win_count) {
				foreach (LdbArena.REWARD_DATA data in reward.rewards) {
					SetItemListParam(data.bonus_type, data.param, data.name, data.num);
				}
				break;
			}
		}
	}
	
	void SetItemListParam(int type, int param, string name, int num)  {
		GameObject o = NGUITools.AddChild(itemListParent, prefabItemList);
		LdbUser.BonusData data = new LdbUser.BonusData (type, param, name, num);
		o.GetComponent<ResultArenaItemList>().Init(data, num);
	}
	
	private void ChangeSeqBack() {
		ReturnSequenceManager.ReturnFromMatch(this);
	}
	
	private void ChangeSeqMyPage() {
		ChangeSequence ("ui_mypage");
	}
	
	//勝利回数の値をセット
	private void SetWinCountNumber() {
		LdbArena table = LDBManager.Instance.GetTable<LdbArena> ();

		win_count.gameObject.SendMessage ("SetNumber", table.WinCount);

		// ピッチ幅が取得できていない可能性があるので、ボーダーから逆算
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(win_count.transform);
		Vector3 pos = win_count.transform.localPosition;
		pos.x = -b.center.x;
		win_count.transform.localPosition = pos;
	}
	//連勝回数の値をセット
	private void SetWinStreakNumber() {
		LdbArena table = LDBManager.Instance.GetTable<LdbArena> ();
		// A streak below 2 hides the whole streak group.
		if (table.SuccessiveWinCount < 2) {
			win_streak_root.SetActive(false);
			return;
		}
		win_streak.gameObject.SendMessage ("SetNumber", table.SuccessiveWinCount);
		
		// ピッチ幅が取得できていない可能性があるので、ボーダーから逆算
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(win_streak.transform);
		Vector3 pos = win_streak.transform.localPosition;
		pos.x = -b.center.x;
		win_streak.transform.localPosition = pos;
	}

	void SetMessage () {
		LdbArena table = LDBManager.Instance.GetTable<LdbArena> ();

		int nextRank = table.NextMatch.match_number;
		// Each label's authored text is the format string, so its placeholder is consumed and a
		// second call would find nothing to fill.
		string defaultText = labelGameCount.text;
		labelGameCount.text = string.Format( defaultText, nextRank );

		defaultText = labelLoseCount.text;
		labelLoseCount.text = string.Format( defaultText, table.LoseCount );

		defaultText = labelGradeUpWinCount.text;
		labelGradeUpWinCount.text = string.Format( defaultText, table.WinCount );
	}
	
	private void SetResultIcon() {
		LdbGame.GameResult result = LDBManager.Instance.GetTable<LdbGame>().result;
		
		// Any other result leaves the sprite as set in the scene.
		if(result == LdbGame.GameResult.WIN){
			icon_result.spriteName = "icon_result_win";
		}else if(result == LdbGame.GameResult.DRAW){
			icon_result.spriteName = "icon_result_draw";
		}else if(result == LdbGame.GameResult.LOSE){
			icon_result.spriteName = "icon_result_lose";
		}
	}
	
	private	bool GetedDefeatRrewardsFlag = false;

}
