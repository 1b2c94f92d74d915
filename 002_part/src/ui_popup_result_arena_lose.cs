/*
 * A popup for the result of an arena loss. On Start it adds one ResultArenaItemList row under
 * itemListParent for each defeat reward in LdbArena. SetCallbackSeqChange keeps the given action
 * and passes it to SetFinishCloseCallBack.
 */
using UnityEngine;

public class ui_popup_result_arena_lose : SeqPopup {

	public GameObject prefabItemList;
	public GameObject itemListParent;
	public UILabel labelMessage;
	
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
		CreateItemList ();
	}
	
	// 報酬品作成.
	private void CreateItemList(){
		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
		// Each defeat reward becomes one row, and an empty list leaves itemListParent with no
		// rows.
		foreach ( LdbArena.REWARD_DATA rew in lda.GetedDefeatRrewards) {
			SetItemListParam( rew.bonus_type, rew.param, rew.name, rew.num );
		}
	}

	//アイテム表示
	private void SetItemListParam(int type, int param, string name, int num){ 
		// Each row is instantiated from prefabItemList, and its BonusData is built from the
		// reward's type, param, name and num.
		GameObject go = NGUITools.AddChild( itemListParent, prefabItemList );
		LdbUser.BonusData bonus = new LdbUser.BonusData( type, param, name, num );
		go.GetComponent<ResultArenaItemList>().Init( bonus, num ); 
	}
}
