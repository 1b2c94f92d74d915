/*
 * Lets the user choose a head coach for the current deck, exposed through a static Instance and a
 * static IsFinishing flag. Awake hides the header and footer and turns off every back path; Start
 * draws the list and, after 0.7 s, closes any waiting popup and turns back handling on again. Back
 * and decide each set is_finishing, so only one exit runs at a time. Decide writes the chosen
 * coach into the current deck, sends the deck update and changes to ui_hco_settings.
 */
using UnityEngine;
using System.Collections;

public class ui_hco_select : SeqBase
{
	public static ui_hco_select Instance {
		get { return instance; }
	}
	
	private static ui_hco_select instance = null;
	
	public GameObject target = null;
	public string backFunctionName = "TouchBackButton";
	
	public hco_select_SelectPanel selectPanelScript = null;
	public GameObject go_teamPanel = null;
	private ui_popup_waiting pp_waiting = null;
	
	public long default_set_ply_mng_id = -1;
	public static bool IsFinishing
	{
		get { return is_finishing; }
	}
	/// <summary>
	/// Static, so it is reset in both Awake and OnDestroy.
	/// </summary>
	private static bool is_finishing = false;
	private void Awake()
	{
		instance = this;
		is_finishing = false;
		
		// 戻る制御の無効化
		this.back_sequence = string.Empty;
		this.on_back_button = null;
		this.canReturnByHWButton = false;
		
		// 通信制御用のClone
		GameObject tmp_go = GameObject.Find("ui_popup_waiting(Clone)");
		if (tmp_go != null)
		{
			pp_waiting = tmp_go.GetComponent<ui_popup_waiting>();
		}
		
		//------------------------
		// UI制御
		//------------------------
		if (SequenceManager.Instance != null)
		{
			SequenceManager.Instance.HideHeader();
			SequenceManager.Instance.HideFooter();
		}
	}
	
	private void Start()
	{
		ShowHcoSelect();
		StartCoroutine(WaitPopup());
	}
	
	private IEnumerator WaitPopup()
	{
		yield return new WaitForSeconds(0.7f);
		
		if(null != pp_waiting) {
			pp_waiting.Close();
		}
		
		this.back_sequence = "back";
		this.on_back_button = new SeqBase.OnBackButton(TouchBackButton);
		canReturnByHWButton = true;
	}
	
	private void Update()
	{
		// A nonzero seq_player_detail_popup.IsOpen also counts as a child being open.
		if (0 < child_num || 0 != seq_player_detail_popup.IsOpen)
		{
			// 子供がいたら戻るAndroidボタンは使用しない
			this.canReturnByHWButton = false;
		}
		else
		{
			this.canReturnByHWButton = true;
		}
		
		base.Update();
	}
	
	private void UpdateScreenUI()
	{
		selectPanelScript.SetScreenUI();
	}
	// ===================================================================
	
	// 監督選択一覧画面開始
	private void ShowHcoSelect()
	{
		// デフォルト
		ShowHcoSelectMain();
	}
	
	// 監督選択一覧画面
	private void ShowHcoSelectMain()
	{
		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;
		UpdateScreenUI();
	}
	
	// 選手詳細戻るボタンタッチ
	private void TouchBackButton()
	{
		if( is_finishing ) return;
		is_finishing = true;
		
		if(DragDropRoot.root != null)
		{
			GameObject.Destroy(DragDropRoot.root.gameObject);
		}
		
		// With a target set, back is handed to target through backFunctionName, and the footer
		// reset and TouchBack are skipped.
		if (target != null)
		{
			target.SendMessage(backFunctionName, SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		if (Singleton<Footer>.Instance != null)
		{
			Singleton<Footer>.Instance.methodOnClick = null;
		}
		
		TouchBack();
	}
	
	public void TouchHcoSelectDecideButton(long new_hco_mng_id)
	{
		if( is_finishing ) return;
		is_finishing = true;
		
		// When CheckDeckCost returns true, the method stops here.
		if(hco_select_TeamPanel.CheckDeckCost(new_hco_mng_id, true, this))
		{
			return;
		}
		
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int cur_deck_id = user.Deck_id;
		
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		// Only the deck whose id matches the user's Deck_id is changed; if none matches, no deck
		// changes, but the network update is still sent.
		for( int i = 0; i < deck.decks.Length; ++i )
		{
			if( cur_deck_id == deck.decks[i].deck_id )
			{
				deck.decks[i].headcoach_mng_id = new_hco_mng_id;
				break;
			}
		}
		LDBManager.Instance.GetTable<LdbDeck>().UpdateNetworkDeck();
		
		// 監督設定中は一つ前に戻る
		bool bIsFromSetting = ("ui_hco_settings" == SequenceManager.Instance.PrebPrefabName);
		// A failed change clears is_finishing so the user can choose again. On success, coming
		// from ui_hco_settings also force-pops the previous sequence.
		if(false == ChangeSequence("ui_hco_settings", false, false))
		{
			is_finishing = false;
		}
		else
		{
			if(bIsFromSetting)
			{
				SequenceManager.Instance.ForcePopSequence();
			}
		}
	}
	
	private void OnDestroy()
	{
		is_finishing = false;
	}
}
