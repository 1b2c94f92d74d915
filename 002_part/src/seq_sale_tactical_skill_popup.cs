/*
 * Drives a popup for choosing up to ten tactical skills to sell for medals, with an ordered
 * selection and a medal total. Init sets up lists and receiver, then the inherited banner setup
 * calls BannerInit for each skill, which masks every equipped skill. OnClickBanner toggles a skill
 * in saleArray and redraws badges, the sell button, the count label and the medal price.
 * OnClickSale checks the medal cap and asks for confirmation; the Yes button triggers startSale,
 * which sells on the server, reloads skill data, rebuilds the list and shows the medals received.
 * is_sale_clicked stays set from the first sell tap until that flow ends or is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦術スキル売却ポップアップ
/// </summary>
public class seq_sale_tactical_skill_popup : seq_tactical_skill_popup_base
{
	/// <summary>
	/// Skill ids in the order they were selected; a skill's position here sets its badge number.
	/// </summary>
	List<int> saleArray;	// 売却する戦術スキルを格納
	/// <summary>
	/// Banner index recorded alongside each entry of saleArray; both lists are added to and removed
	/// from at the same position.
	/// </summary>
	List<int> saleArrayIndex;	// saleArrayが格納している、武器carousudhelIndex 
	public UILabel label_sale;
	/// <summary>
	/// When the selection holds this many skills, further banner taps add nothing and the count
	/// label turns red.
	/// </summary>
	const int SALE_MAX = 10;	// 一度に売却できるMAX
	public SaleHeader shManager;
	
	/// <summary>
	/// Blocks repeated sell taps while a warning, confirmation or sale is in progress.
	/// </summary>
	bool is_sale_clicked = false;
	/// <summary>
	/// Medals the server reported as not received because of the holding limit; -1 when there is no
	/// pending result.
	/// </summary>
	int overMedal = -1;

	//=========================================================================
	/// <summary>
	/// Init
	/// </summary>
	//=========================================================================
	public void Init(int _selected_slot_number, GameObject _go_receiver, string _fuc_name, float pos_z = -10.0f)
	{
		// New lists are made on every call, so a rebuild through BannerRefresh also drops the
		// previous selection.
		saleArray = new List<int>();
		saleArrayIndex = new List<int>();

		// このポップアップのZを変更
		Vector3 pos = transform.localPosition;
		pos.z = pos_z;
		transform.localPosition = pos;

		//
		// param init
		// 
		selected_slot_number_origin = selected_slot_number = _selected_slot_number;

		bge = _go_receiver;
		receiver_fuc_name = _fuc_name;

		is_sale_clicked = false;

		// main画面を生成
		InitMain();
	}

	//=========================================================================
	/// <summary>
	/// init
	/// </summary>
	//=========================================================================
	void InitMain()
	{
		SetTitle("売却するスキルを選択してください");
		StartCoroutine("init_main");
	}

	//============================================
	// 装備できない戦術スキルに、目隠し
	//============================================
	protected override void BannerInit(UI_TS_SkillSelectPanelController skill_panel, int index, bool is_using)
	{
		// Any earlier selection is dropped and the label and medal display reset whenever banners
		// are set up.
		if(saleArray != null)
		{
			saleArray.Clear();
			UpdateGuideSale();
			shManager.SetMedal(0);
		}

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		LdbDeck lds = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck current_deck = lds.GetCurDeck();

		// 装備しているか
		bool is_euipt = lts.IsSetAnyDeck(skill_list[index].skill_id);

		// ====================================================
		// carousel に対する 売却指示対応
		//  - "装備していない戦術スキルの売却"、"Lvが5以下の戦術スキルの売却"  
		//   "装備中の戦術スキルはそもそも売却不可(デッキセットも含めて)"
		if (is_euipt)
		{
			// デッキに装備しているか
			bool is_set_deck = false;

			// Each non-matching deck entry redraws the banner as used elsewhere, and a later match
			// overrides that, so after the loop the banner shows in use with the SRC frame only if
			// the current deck holds it.
			for(int i = 0; i < current_deck.tactikal_skill_ids.Length; ++i)
			{
				// carousel にデッキに装備していることを表す
				if (skill_list[index].skill_id == current_deck.tactikal_skill_ids[i])
				{
					skill_panel.ShowUsing(true);

					skill_panel.ShowUsingOther(false);

					skill_panel.ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.SRC);

					is_set_deck = true;

					break;
				}
				else
				{
					skill_panel.ShowUsing(false);

					skill_panel.ShowUsingOther(true);

					skill_panel.ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
				}
			}

			// EX
			if(!is_set_deck)
			{
				for(int i = 0; i < current_deck.ex_tactikal_skill_ids.Length; ++i)
				{
					// carousel にデッキに装備していることを表す
					if (skill_list[index].skill_id == current_deck.ex_tactikal_skill_ids[i])
					{
						skill_panel.ShowUsing(true);

						skill_panel.ShowUsingOther(false);

						skill_panel.ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.SRC);

						break;
					}
					else
					{
						skill_panel.ShowUsing(false);

						skill_panel.ShowUsingOther(true);

						skill_panel.ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
					}
				}
			}

			// 目隠し
			skill_panel.ShowMaskWindow(true, false);
		}
		//
		// ====================================================
	}

	/// <summary>
	/// 売却できないスキルがあるので、Refreshだとリストポジションが変わってしまう
	/// </summary>
	void Refresh()
	{
		BannerRefresh();
		UpdateGuideSale();
		shManager.SetMedal(0);
	}

	/// 
	/// 売却できないスキルがあるので、Refreshだとリストポジションが変わってしまう
	void BannerRefresh()
	{
		// restart
		for (int i = 0; i < goSkills.Count; ++i)
		{
			// Old banners are destroyed before Init rebuilds them, which keeps the selection state
			// and the banners in step.
			Destroy(goSkills[i]);
		}
		goSkills.RemoveRange(0, goSkills.Count);
		// The current Z is passed back so the rebuilt popup stays at the same depth.
		Init(selected_slot_number, bge, receiver_fuc_name,  transform.localPosition.z);
	}

	protected override  void OnFinishToBack()
	{
		// Coroutines are stopped by name, so these strings must match the coroutine method names.
		StopCoroutine("init_main");

		StopCoroutine("OnGotoReleaseOrChangePopup");
		StopCoroutine("OnGotoReleaseConfirmPopup");
		StopCoroutine("OnGotoSetConfirmPopup");
		StopCoroutine("OnGotoChangeConfirmPopup");  
		
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// callback
		if (null != bge && false == string.IsNullOrEmpty(receiver_fuc_name))
		{
			bge.SendMessage(receiver_fuc_name);
		}

		Close();
	}

	/// <summary>
	/// banner
	/// </summary>
	/// <param name="_index"></param>
	protected override  void OnClickBanner(int _index)
	{
		if(_index >= skill_panels.Count)
		{
			return;
		}

		LdbTacticalSkill ldts = LDBManager.Instance.GetTable<LdbTacticalSkill>();

		target_skill_panel_index = _index;
		target_skill_id = skill_list[target_skill_panel_index].skill_id;

		// Worked out before the equipped check because the slot number is only stored for equipped
		// skills.
		int slot_index = GetSlotIndex(target_skill_id , is_ex_slots);

		// 装備している戦術スキルなら、削除確認ポップアップ
		if(ldts.IsSetAnyDeck(target_skill_id))
		{
			selected_slot_number = slot_index + 1;

			GameObject popWarning = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f,0f,-40f),this);
			popWarning.GetComponent<ui_popup_message>().SetTitle("警告!", false, 0);
			popWarning.GetComponent<ui_popup_message>().SetMessage("この戦術スキルはセットされているので\n売却できません");
			popWarning.GetComponent<ResizePopup>().SizeToFit();

			return;
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

		int _StartIndex = -1;
		// A matching id is removed from both lists at the same position, so a second tap on a
		// selected skill deselects it.
		for(int arrayCount=0;arrayCount<saleArray.Count; arrayCount++)
		{
			if (target_skill_id == saleArray [arrayCount])
			{
				_StartIndex = arrayCount;
				// 売却対象から外す
				saleArray.RemoveAt(arrayCount);
				saleArrayIndex.RemoveAt(arrayCount);
			}
		}
		
		if(_StartIndex == -1)
		{
			// 売却対象に 受け入れ
			if(saleArray.Count  == SALE_MAX)
			{
				return;
			}

			saleArray.Add(target_skill_id);
			saleArrayIndex.Add(_index);

			skill_panels[target_skill_panel_index].ShowSelectFrame(true, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
			skill_panels[target_skill_panel_index].ShowMaskWindow(true, false);
		}
		else
		{
			// 売却対象 から外れる
			skill_panels[target_skill_panel_index].ShowSelectFrame(false, UI_DP_MaskWindowController.E_COPY_TARGET.DST);
			skill_panels[target_skill_panel_index].ShowMaskWindow(false, true);  
		}

		// バッジの表示から始める
		for (int i = 0; i < skill_list.Length; ++i)
			skill_panels[target_skill_panel_index].ShowBadge(false, 0);

		// 明示的なC#テストコードみたいになったがいかにして。。。これが限界か
		for (int i = 0; i < saleArray.Count; ++i)
			for (int j = 0; j < skill_list.Length; ++j)
				if (saleArray[i] == skill_list[j].skill_id) {
					skill_panels[j].ShowBadge (true, 1 + i);
					break;
				}

		// 何かアイテム選択していたら、さらに売却が押せる
		if (saleArray.Count > 0) {
			release_button.isEnabled = true;
		} else {
			release_button.isEnabled = false;
		}

		shManager.SetMedal(shManager.CalculateSaleMedalPrice(saleArray.ToArray()));

		UpdateGuideSale();
	}

	//============================================
	// MAX数を表示
	//============================================
	void UpdateGuideSale()
	{
		// At the limit the number is wrapped in NGUI color tags, turning it red and then back to
		// white, e.g. red 10 followed by /10.
		label_sale.text = "現在の選択数 " + ((saleArray.Count != SALE_MAX)? saleArray.Count.ToString() : "[FF0000]" +  SALE_MAX + "[FFFFFF]") + "/" + SALE_MAX.ToString();
	}

	//============================================
	// 売却
	//============================================
	void OnClickSale()
	{
		if (is_sale_clicked)
		{
			return;
		}
		is_sale_clicked = true;

		int newMedal = shManager.CalculateSaleMedalPrice(saleArray.ToArray());
		long currentMedal = LDBManager.Instance.GetTable<LdbUser>().Medal;

		GameObject popup;
		// currentMedal is a long, so the sum cannot overflow; for example 2,147,483,000 held plus
		// 1,000 from the sale exceeds int.MaxValue and shows the warning instead of selling.
		if (newMedal + currentMedal > int.MaxValue)
		{
			// Medal上限になるのでpopup
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f,0f,-40f), IKB_MainSetting.Instance);
			popup.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0);
			popup.GetComponent<ui_popup_message>().SetMessage("メダルの所持数上限以上になるので、\n選択中の戦術スキルを売却することは出来ません。");
			// Closing the warning allows another sell attempt.
			popup.GetComponent<ui_popup_message>().onClose = () => {
				is_sale_clicked = false;
			};
		}
		else
		{
			// 確認ポップアップ
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f,0f,-40f), IKB_MainSetting.Instance);
			popup.GetComponent<ui_popup_message_yesno>().SetTitle("確認！", 0, 0, true);
			popup.GetComponent<ui_popup_message_yesno>().SetMessage("選択した戦術スキルを売却しますか？");
			popup.GetComponent<YesNoButtonPopup>().target = gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchSaleYesButton";
			// Only No releases the guard; Yes keeps it set until OnFinishSalePopup.
			popup.GetComponent<YesNoButtonPopup>().onSelected = _yes => {
				if (!_yes) {
					is_sale_clicked = false;
				}
			};
		}
		popup.GetComponent<ResizePopup>().SizeToFit();
	}
	
	//============================================
	// yesボタンを押した
	//============================================
	void TouchSaleYesButton()
	{
		StartCoroutine("startSale");
	}

	//============================================
	// 売却処理
	//============================================
	IEnumerator startSale()
	{
		// The price is taken before selling because Refresh rebuilds the popup through Init, which
		// replaces saleArray with an empty list.
		int getMedal = shManager.CalculateSaleMedalPrice(saleArray.ToArray());
		NwCmdTacticalSkillSellSkill ts = NetworkManager.Instance.GetCmd<NwCmdTacticalSkillSellSkill>();
        ts.ExecCmd(saleArray.ToArray());

		// Waits one frame at a time until the sell command completes.
		while(!ts.IsFinished())
		{
			yield return null;
		}

		// 戦術スキルデータの更新をＬＤＢに要求
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		lts.UpdateTacticalSkillInfo();

		// The list is rebuilt only after the skill data reload has finished, so sold skills no
		// longer appear.
		while(!lts.is_finish_update_tactical_skill_info)
		{
			yield return null;
		}

		Refresh();

		// The over-limit amount is read before the sell response is cleared.
		overMedal = lts.GetSellSkillOverMedal();
		SalePopup(getMedal);
		lts.ClearSellSkillResponse();

		yield return null;
	}
	
	//============================================
	// 売却ポップアップ
	//============================================
	public void SalePopup(int getMedal)
	{
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();

		GameObject pop = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_count", new Vector3(0f,0f,-40f), IKB_MainSetting.Instance);
		pop.GetComponent<ui_popup_item_count>().Init(ui_popup_item_count.ItemType.Medal, getMedal);
		// Closing this popup continues to OnFinishSalePopup, which ends the sale flow.
		pop.GetComponent<OneButtonPopup>().onTouchButton = OnFinishSalePopup;
		lts.ClearSellSkillResponse();
	}

	public void OnFinishSalePopup()
	{
		// The over-limit message is shown only when the server reported medals that could not be
		// received.
		if(overMedal > 0)
		{
			// ポップアップ
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f,0f,-40f), IKB_MainSetting.Instance);
			popup.GetComponent<ui_popup_message>().SetTitle("所持アイテムオーバー", false, 0);
			popup.GetComponent<ui_popup_message>().SetMessage("メダル ×" + overMedal + "\n\n"  + "上記アイテムは所持上限に達したため\n受け取ることができませんでした"); 
			popup.GetComponent<ResizePopup>().SizeToFit();
        }
		// Clearing both values here ends the sale flow so a new sale can start.
		is_sale_clicked = false;
		overMedal = -1;
	}
}
