/*
 * Runs the tactical skill setup screen. It shows the current deck name, waits for the tactical
 * skill table to finish loading, and then has skill_ctrl build the skill list. Slot clicks and the
 * sale button open selection or sale popups that are given this object and the method name
 * "OnClosePopup", so closing one of them calls OnClosePopup and rebuilds the list.
 * change_slot_number keeps the slot chosen most recently. OnDestroy stops the Init coroutine by
 * name and closes any popups this screen still holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 戦術スキル設定
/// </summary>
public class seq_tactical_skill : SeqBase 
{
	/// <summary>
	/// スキル情報表示用
	/// </summary>
	public UI_MP_SkillController skill_ctrl;
	
	/// <summary>
	/// タップ可能エリア
	/// </summary>
	public GameObject scroll_panel;
	
	/// <summary>
	/// 通信中ポップアップ
	/// </summary>
	private GameObject connectingPopup = null;
	
	/// <summary>
	/// 待ち時間ポップアップ
	/// </summary>
	private ui_popup_waiting pp_waiting = null;
	
	/// <summary>
	/// 使用するデッキ名表示用ラベル
	/// </summary>
	public UILabel labelName;
	
	/// <summary>
	/// 入れ替えるスロット判別用
	/// </summary>
	int change_slot_number = -1;


    /// <summary>
    /// Awake処理
    /// </summary>
	void Awake()
	{
		back_sequence = "back";
	}
	
    /// <summary>
    /// Start処理
    /// </summary>
	void Start()
	{
		// Started by name so that OnDestroy's StopCoroutine("Init") can stop it.
		StartCoroutine("Init");
		
		// A waiting popup left over from the previous screen is found by its clone name and
		// closed.
		GameObject go = GameObject.Find("ui_popup_waiting(Clone)");
		if(go != null){
			go.GetComponent<ui_popup_waiting>().Close();
		}
	}
	
    /// <summary>
    /// OnDestroy
    /// </summary>
	void OnDestroy()
	{
		StopCoroutine("Init");
		if(connectingPopup != null){
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		if(null != pp_waiting) {
			pp_waiting.Close ();
			pp_waiting = null;
		}
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	IEnumerator Init()
	{
		
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		string deck_name = ld.GetCurDeck().deck_name;
		// An empty deck name falls back to 1-based numbering, so Deck_id 0 is shown as "デッキ1".
		if(string.IsNullOrEmpty(deck_name) == true){
			LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
			labelName.text = "使用デッキ : デッキ" + (ldbUser.Deck_id + 1).ToString();
		}else{
			labelName.text = "使用デッキ : " + deck_name;
		}

		LdbTacticalSkill ldbl = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		
		// The table is polled once per frame until it is ready or reports an error, and the
		// connecting popup stays open while polling.
		if(ldbl.IsReady == false)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", Vector3.zero + new Vector3(0f, 0f, -20f), this);
			
			while(ldbl.IsReady == false)
			{
				if(ldbl.IsLastError)
				{
					break;
				}

				yield return null;
			}
			
			// The connecting popup is closed in both outcomes, before the error check.
			if(connectingPopup != null){
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}
			
			// 通信失敗ポップアップ
			if(ldbl.IsLastError)
			{
				// On failure, the popup's single button returns to ui_player_hensei, and yield
				// break skips both the skill_ctrl setup and the collider.
				GameObject go_msg = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", Vector3.zero + new Vector3(0f, 0f, transform.localPosition.z -10f), this);
				go_msg.GetComponent<ui_popup_message>().message.text = "戦術スキル情報が正しく取得できませんでした。";
				go_msg.GetComponent<ui_popup_message>().SetTitle("通信失敗", false, 0f);
				go_msg.GetComponent<OneButtonPopup>().onTouchButton = OnClickReturnBack;
				go_msg.GetComponent<ResizePopup>().SizeToFit();
				yield break;
			}
		}
		
		if(null != skill_ctrl) {
			skill_ctrl.Init(this.gameObject, true);
		}
		
		// One frame passes after skill_ctrl.Init before the collider is added to scroll_panel.
		yield return null;
		
		if(null != scroll_panel) {
        	BoxCollider bc = NGUITools.AddWidgetCollider(scroll_panel);
			Vector3 temp_v3 = bc.center;
			// The collider's center keeps its x and y but is moved to z 0.
			temp_v3.z = 0;
			bc.center = temp_v3;
        }
	}
	
	/// <summary>
	/// 売却クリック
	/// </summary>
	void OnClickSale()
	{
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_sale_tactical_skill", Vector3.zero, this);

		if(obj != null)
        {
	        seq_sale_tactical_skill_popup seq = obj.GetComponent<seq_sale_tactical_skill_popup>();
	        if(seq != null)
	        {
	        	// The sale popup is opened with slot -1, so it is not tied to any slot, and it
	        	// reports back through OnClosePopup like the selection popups do.
	        	seq.Init(-1, this.gameObject, "OnClosePopup", -10f);
	        }
        }
	}
	
	/// <summary>
	/// 戦術画面へ戻る
	/// </summary>
	void OnClickReturnBack()
	{
		ChangeSequence("ui_player_hensei", false, false);
	}
	
	/// <summary>
	/// スキル変更クリック時(戦術スロット)
	/// </summary>
	/// <param name="_number">_number.</param>
	void OnClickChangeSkill(int _number)
	{
		ChangeSkill(_number, false);
	}
	
	/// <summary>
	/// スキル変更クリック時(開放した戦術スロット)
	/// </summary>
	/// <param name="_number">_number.</param>
	void OnClickChangeExSlotsSkill(int _number)
	{
		ChangeSkill(_number, true);
	}
	
	/// <summary>
	/// スキル変更
	/// </summary>
	void ChangeSkill(int _number, bool is_ex_slots)
	{
		// Clicks are ignored while a sequence change is in progress, so no popup opens over a
		// screen that is leaving.
		if(SequenceManager.Instance.IsChanging()) return;

		change_slot_number = _number;
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_select_tactical_skill", Vector3.zero, this);

		if(obj != null)
        {
	        seq_select_tactical_skill_popup seq = obj.GetComponent<seq_select_tactical_skill_popup>();
	        if(seq != null)
	        {
	        	seq.Init(seq_select_tactical_skill_popup.E_MODE.SELECT_SKILL, change_slot_number, this.gameObject, "OnClosePopup", is_ex_slots, -10f);
	        }
		}
	}
	
	/// <summary>
	/// スキル追加(戦術スロット)
	/// </summary>
	/// <param name="_number">_number.</param>
	void OnClickAddSkill(int _number)
	{
		AddSkill(_number, false);
	}
	
	/// <summary>
	/// スキル追加(開放した戦術スロット)
	/// </summary>
	/// <param name="_number">_number.</param>
	void OnClickAddExSlotsSkill(int _number)
	{
		AddSkill(_number, true);
	}
	
	/// <summary>
	/// スキル追加
	/// </summary>
	void AddSkill(int _number, bool is_ex_slots)
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbTacticalSkill ldbl = LDBManager.Instance.GetTable<LdbTacticalSkill>();

		// With no free unlocked skill, a message is shown instead of the selection popup, and
		// change_slot_number keeps its previous value.
		if(!ldbl.hasFreeUnlockedSkill())
		{
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			go.GetComponent<ui_popup_message>().SetTitle("戦術スキルをセット", false, 0f);
			go.GetComponent<ui_popup_message>().SetMessage("追加できる戦術スキルが\nありません");
			go.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		
		change_slot_number = _number;
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_select_tactical_skill", Vector3.zero, this);
		if(obj != null)
        {
	        seq_select_tactical_skill_popup seq = obj.GetComponent<seq_select_tactical_skill_popup>();
	        if(seq != null)
	        {
	        	seq.Init(seq_select_tactical_skill_popup.E_MODE.SELECT_SKILL, change_slot_number, this.gameObject, "OnClosePopup", is_ex_slots, -10f);
	        }
		}
	}
	
	/// <summary>
	/// ポップアップが閉じた際の処理
	/// </summary>
	void OnClosePopup()
	{
		// Every popup opened here names this method as its close callback, so the skill list is
		// rebuilt after each sale, change or add.
		skill_ctrl.Init(this.gameObject, true);
	}
}
