/*
 * A popup for the result of an arena win. On Start it shows LdbArena's win count as a number
 * centred horizontally, adds one ResultArenaItemList row per won reward, and fills the message
 * labels' {0} with the same count. SetCallbackSeqChange keeps the given action and passes it to
 * SetFinishCloseCallBack.
 */
using UnityEngine;

public class ui_popup_result_arena : SeqPopup {

	public GameObject prefabItemList;
	public GameObject itemListParent;
	public UILabel labelMessage;
	public UILabel labelWinCount;
	public DisplayNumber win_count;

	private System.Action callbackSeqChange = null;

	public void OnClickCloseButton(){
		Close ();
	}
	
	public void SetCallbackSeqChange( System.Action callback ){
		callbackSeqChange = callback;
		SetFinishCloseCallBack(callbackSeqChange);
	}

	//--------------------------------------

	// Use this for initialization
	override protected void Start () {
		base.Start ();
		
		SetWinCountNumber ();
		CreateItemList ();
		SetMessage ();
	}

	// 報酬品作成.
	private void CreateItemList(){
		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
		// An empty reward list adds no rows.
		foreach ( LdbArena.REWARD_DATA rew in lda.GetedWinRrewards) {
			SetItemListParam( rew.bonus_type, rew.param, rew.name, rew.num );
		}
	}

	//アイテム表示
	private void SetItemListParam(int type, int param, string name, int num){ 
		GameObject go = NGUITools.AddChild( itemListParent, prefabItemList );
		// The BonusData is built from the reward's own fields, and num is also passed separately
		// to Init.
		LdbUser.BonusData bonus = new LdbUser.BonusData( type, param, name, num );
		go.GetComponent<ResultArenaItemList>().Init( bonus, num ); 
	}

	//勝ち数を設定する
	private void SetMessage(){
		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
		string labelmessage = this.labelMessage.text;
		// Each label's prefab text is the format string and is overwritten with the formatted
		// result.
		this.labelMessage.text = string.Format(labelmessage, lda.WinCount);
		string labelMessageWinCount = this.labelWinCount.text;
		this.labelWinCount.text = string.Format(labelMessageWinCount, lda.WinCount);
	}

	private void SetWinCountNumber() {
		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
		// SendMessage calls SetNumber on the components of win_count's GameObject.
		win_count.SendMessage ("SetNumber", lda.WinCount);
		
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(win_count.transform);
		Vector3 c = win_count.transform.localPosition;
		// Bounds are measured relative to win_count itself, so setting x to minus their centre
		// puts the visual centre at the parent's x 0. For example, a bounds centre of 40 gives x
		// -40.
		c.x = -b.center.x;
		win_count.transform.localPosition = c;
	}
}
