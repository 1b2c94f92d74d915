/*
 * Popup that lists a bonus's reward items as icon-and-label rows. SetData stores an optional
 * exchange callback and starts SettingData, which resolves each item's display name from its type
 * code, builds one row per item and sizes the popup through ResizePopup. With three or more items
 * the rows go into a scrollable grid instead of being fitted directly. Tapping a player icon opens
 * a detail popup through TouchPlayerIcon.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ui_popup_set_item : ui_popup_message
{
	//=========================================================
	// プロパティ
	//=========================================================
	/// <summary>ボーナスアイテム表示ゲーム</summary>
	public GameObject itemPanel;
	public GameObject scrollBar;
	public GameObject panel;
	public GameObject grid;
	public GameObject window;
	//=========================================================
	// メンバ関数
	//=========================================================
    private Action onTouchExchangeButton = null;
    
	/// <summary>
	/// 開始処理
	/// </summary>
	private void Start()
	{
		// The OK sound plays on open, before the base start.
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		base.Start();
	}

	// ボーナスアイテムを設定する
	public void SetData(LdbUser.BonusData bonus, LdbItemShop.ItemShopItem[] items, System.Action on_touch_exchange_button = null)
	{
		this.onTouchExchangeButton = on_touch_exchange_button;

		StartCoroutine(SettingData(bonus, items));
	}

	private IEnumerator SettingData(LdbUser.BonusData bonus, LdbItemShop.ItemShopItem[] items)
	{

		// Types 1 to 10 each map to a name source; any other type leaves the name empty.
		LdbUser.BonusData[] bonusitems = new LdbUser.BonusData[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			string name = string.Empty;
			//PLAYER
			if (items[i].type == 1)
			{
				PlayerMasterAsset player = PlayerMasterManager.Instance.Get(items[i].id);
				name = player.name_l;
			}
			//ITEM
			else if (items[i].type == 2)
			{
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				name = LdbUser.GetItemName(items[i].id);
			}
			//COIN
			else if (items[i].type == 3)
			{
				name = "コイン";
			}
			//FRIENDPT
			else if (items[i].type == 4)
			{
				name = "フレンドポイント";
			}
			//TACTICAL
			else if (items[i].type == 5)
			{
				
				LdbTacticalSkill skillReq = LDBManager.Instance.GetTable<LdbTacticalSkill>();
				name = skillReq.GetSkillInfo(items[i].id).Name;
			}
			//RENKEI_SLOT
			else if (items[i].type == 6)
			{
				name = "連携スキルスロット";
			}
			//EXP
			else if (items[i].type == 7)
			{
				name = "経験値";
			}
			//UNIFORM
			else if (items[i].type == 8)
			{
				LdbMasterDatas table = LDBManager.Instance.GetTable<LdbMasterDatas>();
				name = table.GetUniformName(items[i].id);
			}
			//EMBLEM
			else if (items[i].type == 9)
			{
				LdbMasterDatas table = LDBManager.Instance.GetTable<LdbMasterDatas>();
				name = table.GetEmblemName(items[i].id);
			}
            //DISCOUNT
            else if (items[i].type == 10)
            {
                name = "ガチャ割引パス";
            }
			// Each entry carries the item's type, id, resolved name and count.
			bonusitems[i] = new LdbUser.BonusData(items[i].type,items[i].id, name,items[i].num);
		}
        SetTitle(bonus.name, true, 500f);
        // The close button is found by name beside the message label so it can be added to the
        // fitted contents later.
        GameObject closeButton = this.message.transform.parent.Find("Buttons").gameObject; 

		// An empty object serves as the template for each row container; it is destroyed once
		// every row has been cloned from it.
		GameObject goBase = new GameObject();
		
		for (int i = 0; i < bonusitems.Length; i++)
		{
			// The icon prefab is loaded from Resources on each pass and first parented under the
			// message's parent.
			GameObject go = NGUITools.AddChild(this.message.transform.parent.gameObject,(Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject));
			GameObject gom = UnityEngine.Object.Instantiate(goBase) as GameObject;
			gom.transform.parent = this.itemPanel.transform;
			gom.transform.localScale = Vector3.one;
			gom.transform.SetLocalPositionZ(0f);
			go.transform.localScale = Vector3.one;
			go.transform.SetLocalPositionZ(0f);
			

			if (items[i].type == 1)
			{
				
				// Only player items get the A_NP icon type and a tap callback.
				go.GetComponent<BonusIcon>().Init(bonusitems[i], PlayerIconManager.E_ICON_TYPE.A_NP, this.TouchPlayerIcon);
			}
			else
			{
				go.GetComponent<BonusIcon>().Init(bonusitems[i], PlayerIconManager.E_ICON_TYPE.NONE);
			}
			go.transform.parent = gom.transform;
			go.transform.SetLocalPositionX(-180f);
			// Each label is cloned from the message label so it carries the same settings; scale
			// 20 sets its size and the width helper limits it to 400.
			UILabel label = UnityEngine.Object.Instantiate(this.message) as UILabel;
			label.text = bonusitems[i].name + "×" + bonusitems[i].num;
			label.pivot = UIWidget.Pivot.Left;
			Vector3 w = new Vector3(20f, 20f, 1f);
			label.transform.parent = gom.transform;
			label.transform.SetLocalPositionX(-110f);
			label.transform.localScale = w;
			label.transform.SetLocalPositionZ(0f);
			label.MakePixelPerfect();
			label.lineWidth = 0;
			UI_PDP_Utils.SetUILabelWidth(label, 400);
			// With fewer than three rows, each row is fitted directly by ResizePopup; otherwise
			// rows go under the grid and get UIDragPanelContents so that dragging them scrolls the
			// panel.
			if (bonusitems.Length < 3)
			{
				gom.transform.parent = this.panel.transform;
				GetComponent<ResizePopup>().contents.Add(gom.transform);
			}
			else
			{
				gom.transform.parent = this.grid.transform;
				gom.AddComponent<UIDragPanelContents>();
			}
			gom.transform.localPosition = Vector3.zero;
		}
		// A frame passes so the new rows exist before the panel is added and measured.
		yield return null;

		
		// When the grid is in use, the whole item panel is fitted as a single block.
		if (bonusitems.Length >= 3)
		{
			GetComponent<ResizePopup>().contents.Add(itemPanel.transform);
		}
		scrollBar.SetActive(true);
		
		UIScrollBar sb = scrollBar.GetComponent<UIScrollBar>();
		sb.direction = UIScrollBar.Direction.Vertical;
		Vector3 scaleBg = sb.background.transform.localScale;
		// The scroll bar background height matches the panel's clip height (clipRange.w), and the
		// bar is placed at half of it.
		Vector3 pos = new Vector3(scaleBg.x, itemPanel.GetComponent<UIPanel>().clipRange.w, sb.background.transform.localScale.z);
		sb.background.transform.localScale = pos;
		sb.scrollValue = 0.01f;
		scrollBar.transform.SetLocalPositionY(itemPanel.GetComponent<UIPanel>().clipRange.w / 2f);
		
        // The close button is added after the rows.
        GetComponent<ResizePopup>().contents.Add(closeButton.transform);
		UnityEngine.Object.Destroy(goBase);
		yield return null;
		if (itemPanel != null)
		{
			// A collider over the grid, with its centre moved to z 0, takes the drags.
			NGUITools.AddWidgetCollider(grid);
			BoxCollider bonusBox = grid.GetComponent<BoxCollider>();
			bonusBox.center = new Vector3(bonusBox.center.x, bonusBox.center.y, 0);
		}

		// Only the short, unscrolled list is fitted here.
		if (bonusitems.Length < 3)
		{
			GetComponent<ResizePopup>().SizeToFit();
		}
	}

	/// <summary>
	/// Opens details for a player reward. Inside an open SeqPopup, the new popup opens from it 5
	/// units in front. Otherwise it opens from the enclosing SeqBase at z -10, and only while no
	/// sequence change is under way. Players for which IsMisanga is true open a skill detail popup
	/// unless IsExMisanga is also true, in which case nothing opens; all others open a one-button
	/// player detail popup.
	/// </summary>
	protected void TouchPlayerIcon(LdbUser.BonusData bonus)
	{
		SeqPopup parentPopup = NGUITools.FindInParents<SeqPopup>(gameObject);

        if (parentPopup != null && !parentPopup.IsClosing)
        {
            PlayerMasterAsset player = PlayerMasterManager.Instance.Get(bonus.param);
			if (ModelManager.IsMisanga(player))
			{
				// ミーシャ専用スキル詳細
				if (!ModelManager.IsExMisanga(player))
				{
					GameObject go = SequenceManager.Instance.OpenPopupFromPopup(
						"ui_popup_skill4_detail",
						new Vector3(0.0f, 0.0f, 0.0f),
						parentPopup);

					seq_skill4_detail_popup skill_popup = go.GetComponent<seq_skill4_detail_popup>();
					
					skill_popup.Init(bonus.param, -20f, true);
				}
			}
			else
			{
				GameObject uiPopupPlayerDetail = SequenceManager.Instance.OpenPopupFromPopup(
					"ui_popup_player_detail",
					new Vector3(0.0f, 0.0f, parentPopup.transform.localPosition.z - 5),
					parentPopup);

				uiPopupPlayerDetail.GetComponent<seq_player_detail_popup>().Init(
					(int)bonus.param,
					UI_PDP_ButtonsController.MODE.ONE_BUTTON,
					seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
					parentPopup.transform.localPosition.z - 5);
			}
        }
        else
        {
            SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
            if (seqBase != null && SequenceManager.Instance.IsChanging() == false)
            {
                PlayerMasterAsset player = PlayerMasterManager.Instance.Get(bonus.param);
                if (ModelManager.IsMisanga(player))
                {
					// ミーシャ専用スキル詳細
					if (!ModelManager.IsExMisanga(player))
					{
						GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase(
							"ui_popup_skill4_detail",
							new Vector3(0.0f, 0.0f, 0.0f),
							seqBase);

						seq_skill4_detail_popup skill_popup = go.GetComponent<seq_skill4_detail_popup>();

						skill_popup.Init(bonus.param, -20f, true);
					}
				}
				else
				{
					GameObject uiPopupPlayerDetail = SequenceManager.Instance.OpenPopupFromSeqBase(
						"ui_popup_player_detail",
						new Vector3(0.0f, 0.0f, -10f),
						seqBase);

					uiPopupPlayerDetail.GetComponent<seq_player_detail_popup>().Init(
						bonus.param,
						UI_PDP_ButtonsController.MODE.ONE_BUTTON,
						seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
						-10);
                }
            }
        }
    }

	/// <summary>
	/// ウィンドウON
	/// </summary>
	protected virtual void TouchButton()
	{
		// The cancel sound plays before the base handler.
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		base.TouchButton();
	}

	//点数交換ボタンのタッチ
    private void TouchExchangeButton()
    {
        // Runs only if SetData was given a callback.
        if( this.onTouchExchangeButton != null )
        {
            this.onTouchExchangeButton();
        }
    }
}
