/*
 * Builds a popup that lists reward items. A coroutine looks up each item's display name from its
 * type code and then lays out one row per item: a BonusIcon plus a copy of the message label. With
 * fewer than three items the rows go under panel, are added to ResizePopup's contents and the
 * popup is resized to fit. With three or more they go into the scrolling grid, and itemPanel is
 * added as a single entry instead. The coroutine yields frames between steps so that later steps
 * read positions and bounds after the earlier changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_pass_benefit:ui_popup_message
{
	/// <summary>
	/// The UIPanel clip range of this panel sets the grid collider's width and the scrollbar's
	/// height and position.
	/// </summary>
	public GameObject itemPanel;
    public GameObject scrollBar;

	/// <summary>
	/// Rows are parented to panel when there are fewer than three items and to grid otherwise.
	/// </summary>
	public GameObject panel;
	public GameObject grid;
    /// <summary>
    /// The window's localScale.x serves as the popup width when fitting the title and the row
    /// labels.
    /// </summary>
    public GameObject window;
    
    // Use this for initialization
    void Start () {
        SoundManager.Instance.PlaySE (SoundManager.SeId.Ok);
		base.Start ();
	}

    /// <summary>
    /// The layout is built over the following frames by the coroutine, so the rows do not exist yet
    /// when this returns.
    /// </summary>
    public void SetData(string title, string pMessage, LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM[] items)
    {
		StartCoroutine (SettingData (title,pMessage,items));

    }
	/// <summary>
	/// bonusitems matches items one-to-one in order. A type code outside 1 to 10 leaves the name
	/// empty, and the row still shows "×num".
	/// </summary>
	IEnumerator SettingData(string title, string pMessage, LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM[] items){
		LdbUser.BonusData[] bonusitems = new LdbUser.BonusData[items.Length];
		// 報酬の名前を取得する処理
        for (int i = 0; i < items.Length; i++)
        {
            string name = string.Empty;
			if( items[i].type == 1 ) {
				//キャラ
				PlayerMasterAsset tmp = PlayerMasterManager.Instance.Get (items[i].param);
				name = tmp.name_l;
			} else if( items[i].type == 2 ) {
				//アイテム
				LdbUser ldbItem = LDBManager.Instance.GetTable<LdbUser> ();
				name = LdbUser.GetItemName(items[i].param);
			} else if( items[i].type == 3 ) {
				//コイン
				name = "コイン";
			} else if( items[i].type == 4 ) {
				//フレンドポイント
				name = "フレンドポイント";
			} else if( items[i].type == 5 ) {
				// 戦術スキル
				LdbTacticalSkill LdbSkill = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
				name = LdbSkill.GetSkillInfo (items[i].param).Name;
			} else if( items[i].type == 6 ) {
				// キャラスキルスロット
				name = "連携スキルスロット";
			} else if( items[i].type == 7 ) {
				//審査基準書の経験値
				name = "経験値";
			} else if( items[i].type == 8 ) {
				//規格書  
				LdbMasterDatas LdbMasterData = LDBManager.Instance.GetTable<LdbMasterDatas>();
				name = LdbMasterData.GetUniformName( items[i].param );
			} else if(items[i].type == 9) {
				//エンブレム
				LdbMasterDatas LdbMasterData = LDBManager.Instance.GetTable<LdbMasterDatas>();
				name = LdbMasterData.GetEmblemName(items[i].param);
			}else if( items[i].type == 10 ) {
				//ガチャ割引パス
				name = "ガチャ割引パス";
			}
			bonusitems[i] = new LdbUser.BonusData (items [i].type, items [i].param, name, items[i].num);
        }
		
        // The title is set before measuring so relativeSize reflects this text. It is set again
        // after the scale change.
        SetTitle(title);

        // Entries are removed from ResizePopup's contents here and at the end of the list below,
        // so the entries appended later come after the item rows.
        GetComponent<ResizePopup>().contents.RemoveAt(0);
        var font_size = titleLabel.transform.localScale;
        var width = this.window.transform.localScale.x;
        // The title width is estimated as scale.x × relativeSize.x plus a margin of 78 + 10. For
        // example, with a window of 500, a scale of 24 and a relativeSize.x of 25, the estimate is
        // 688, so par ≈ 0.727 and the x scale becomes ≈ 17.4. Only x shrinks.
        if (width < (font_size.x * (this.titleLabel.relativeSize.x) + 78  + 10))
        {
            var par = (this.window.transform.localScale.x) / (font_size.x * (this.titleLabel.relativeSize.x) + 78 + 10);
            font_size.x = font_size.x * par;
            titleLabel.transform.localScale = font_size;
        }
        SetTitle(title);

        // The close button sits beside the message label. It is fetched now so it can be appended
        // last to contents.
        GameObject closeButton = message.transform.parent.Find("CloseButton").gameObject;
        GetComponent<ResizePopup>().contents.RemoveAt(GetComponent<ResizePopup>().contents.Count - 1);
        GetComponent<ResizePopup>().contents.RemoveAt(GetComponent<ResizePopup>().contents.Count - 1);

        // goBase is an empty template that each row container is cloned from. It is destroyed once
        // all rows exist.
        GameObject goBase = new GameObject();
		for (int i = 0; i < bonusitems.Length; i++)
		{
            // The icon is created under the message's parent first and is reparented into its row
            // container below.
            var go = NGUITools.AddChild(message.transform.parent.gameObject, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
            GameObject no = GameObject.Instantiate(goBase) as GameObject;
            no.transform.parent = this.itemPanel.transform;
            no.transform.localScale = new Vector3(1f, 1f, 1f);
            no.transform.SetLocalPositionZ(0f);

            // Cloning message gives the row label the same font and settings as the popup message.
            UILabel newCont = GameObject.Instantiate(message) as UILabel;
            newCont.text = bonusitems[i].name + "×" + bonusitems[i].num;
            newCont.pivot = UIWidget.Pivot.Left;
            Vector3 lscale = new Vector3(18 , 18 , 1);
            go.transform.localScale = new Vector3(1f, 1f, 1f); ;
            go.transform.SetLocalPositionZ(0f);


            // Only character rewards (type 1) get the A_NP icon type and TouchPlayerIcon as their
            // callback. All other rewards get NONE and no callback.
            if (bonusitems[i].type == 1)
            {
                go.GetComponent<BonusIcon>().Init(bonusitems[i], PlayerIconManager.E_ICON_TYPE.A_NP, this.TouchPlayerIcon);
            }
            else
            {
                go.GetComponent<BonusIcon>().Init(bonusitems[i], PlayerIconManager.E_ICON_TYPE.NONE);
            }

            go.transform.parent = no.transform;
            newCont.transform.parent = no.transform;
      
            // Inside a row, the icon sits at x -180 and the label at x -100.
            go.transform.SetLocalPositionX(-180f);
            newCont.transform.SetLocalPositionX(-100f);
            var label_size = newCont.transform.localPosition;
            int baseFontSize = newCont.font.dynamicFontSize;
            // The text width is estimated as font.size × character count from the label's x. If it
            // reaches half the window width, the label moves to -120 and the dynamic size becomes
            // (width/2 − x)/length, capped at 24. For example, with a window of 600, 20 characters
            // and a font size of 24: -100 + 480 ≥ 300, so the size becomes (300 + 120)/20 = 21.
            if (label_size.x + (newCont.font.size) * newCont.text.Length >= this.window.transform.localScale.x/2)
            {
                newCont.transform.SetLocalPositionX(-120f);
                // This writes to the shared font asset only while this label's scale is set, and the
                // original size is put back afterwards.
                newCont.font.dynamicFontSize = (int)((this.window.transform.localScale.x / 2 - newCont.transform.localPosition.x) / newCont.text.Length);
                if (newCont.font.dynamicFontSize > 24)
                {
                    newCont.font.dynamicFontSize = 24;
                }
            }
            newCont.transform.localScale = lscale;
            newCont.transform.SetLocalPositionZ(0f);
            // This aligns the label vertically with its icon.
            newCont.transform.SetLocalPositionY(go.transform.localPosition.y);

            newCont.MakePixelPerfect();
            newCont.font.dynamicFontSize = baseFontSize;
            // In the few-item layout each row is a separate ResizePopup entry. In the grid layout,
            // UIDragPanelContents lets dragging a row scroll the clipped panel.
            if (bonusitems.Length < 3)
            {
                no.transform.parent = this.panel.transform;
                GetComponent<ResizePopup>().contents.Add(no.transform);
            }
            else {
                no.transform.parent = this.grid.transform;
                no.AddComponent<UIDragPanelContents>();
            }
		}
        // This waits one frame before the grid collider and scrollbar are sized from itemPanel's
        // clip range.
        yield return null;
        if (bonusitems.Length >= 3)
        {
            // With three or more items, the whole scroll panel is a single ResizePopup entry in
            // place of the individual rows.
            GetComponent<ResizePopup>().contents.Add(itemPanel.transform);
        }
        grid.AddComponent<BoxCollider>();
        // The first collider height is 100 per item (5 items give 500). It is replaced below by
        // the measured bounds.
        grid.GetComponent<BoxCollider>().size = new Vector3(itemPanel.GetComponent<UIPanel>().clipRange.z, 100 * items.Length, 1);

        // The scrollbar is activated and sized in both layouts.
        scrollBar.SetActive(true);
        UIScrollBar UID = scrollBar.GetComponent<UIScrollBar>();
        UID.direction = UIScrollBar.Direction.Vertical;
        var width_data = UID.background.transform.localScale;
        // The background keeps its width and z, and its height becomes the clip height
        // (clipRange.w).
        Vector3 pos = new Vector3(width_data.x, itemPanel.GetComponent<UIPanel>().clipRange.w, UID.background.transform.localScale.z);
        UID.background.transform.localScale = pos;
        UID.scrollValue = 0.01f;
        // This places the scrollbar at the top edge of the clip area: panel y + clip centre y +
        // half the clip height. For example, -50 + 0 + 150 = 100.
        scrollBar.transform.SetLocalPositionY(itemPanel.transform.localPosition.y + itemPanel.GetComponent<UIPanel>().clipRange.y + itemPanel.GetComponent<UIPanel>().clipRange.w/2);

        message.text = pMessage;
        // The message is a ResizePopup entry only in the few-item layout. The close button is
        // always appended last.
        if (bonusitems.Length < 3)
        {
            GetComponent<ResizePopup>().contents.Add(message.transform);
        }
        GetComponent<ResizePopup>().contents.Add(closeButton.transform);
		GameObject.Destroy (goBase);
		// This waits another frame so the grid's widget bounds include all rows before the
		// collider is refit.
		yield return null;
		if(null != itemPanel) {
			BoxCollider col = grid.GetComponent<BoxCollider>();
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(grid.transform);
            // The centre y is -cellHeight × (n − 1)/2, the midpoint of n rows spaced cellHeight
            // apart. For example, a cell height of 100 with 5 items gives -200.
            col.center = new Vector3(col.center.x, grid.GetComponent<UIGrid>().cellHeight * (items.Length - 1) * (-0.5f), col.center.z);
            col.size = new Vector3(col.size.x, bounds.size.y, col.size.z);
        }
        if (bonusitems.Length < 3)
        {
            // Resizing to fit applies only to the few-item layout. The grid layout keeps its size
            // and scrolls.
            GetComponent<ResizePopup>().SizeToFit();
        }
	}
	
	/// <summary>
	/// This opens a detail popup for a tapped character reward. Inside a SeqPopup that is not
	/// closing, the detail opens from that popup 5 units closer on z. Otherwise it opens from a
	/// parent SeqBase at z -10, but only when no sequence change is in progress. In both cases, a
	/// character for which IsMisanga is true opens the skill4 detail popup, or nothing if
	/// IsExMisanga is also true.
	/// </summary>
	protected void TouchPlayerIcon(LdbUser.BonusData bonus)
	{
		SeqPopup sp = NGUITools.FindInParents<SeqPopup> (gameObject);
		if(null != sp && !sp.IsClosing) {
			PlayerMasterAsset pma = PlayerMasterManager.Instance.Get (bonus.param);
			if(ModelManager.IsMisanga(pma)) {
				if(!(ModelManager.IsExMisanga(pma))) {
					GameObject io = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0, 0, 0), sp);
					seq_skill4_detail_popup iop = io.GetComponent<seq_skill4_detail_popup> ();
					iop.Init (
						bonus.param,
						-20,
						true
					);
				}
				return;
			}
			GameObject bo = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, sp.transform.localPosition.z - 5), sp);
			seq_player_detail_popup bop = bo.GetComponent<seq_player_detail_popup> ();
			bop.Init (
				bonus.param,										// キャラマスターID
				UI_PDP_ButtonsController.MODE.ONE_BUTTON,	// ボタンのモード
				seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,             // カテゴリタイプ
				sp.transform.localPosition.z - 5,			// indicatorのZ軸を引数で受け取る
				null,		    // SeqStockList.PlayerDat
				string.Empty,				                        // パーティ名
				false,											// 名前と入手と性格を非表示にする場合はtrue
				1,												// 対象プレイヤー所持数
				1,					// 表示モード
                0
			);
		} else {
			// This branch also runs when a SeqPopup parent exists but is closing.
			SeqBase sb = NGUITools.FindInParents<SeqBase> (gameObject);
			if(null != sb && !SequenceManager.Instance.IsChanging()) {
				PlayerMasterAsset pma = PlayerMasterManager.Instance.Get (bonus.param);
				if(ModelManager.IsMisanga(pma)) {
					if(!(ModelManager.IsExMisanga(pma))) {
						GameObject io = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), sb);
						seq_skill4_detail_popup iop = io.GetComponent<seq_skill4_detail_popup> ();
						iop.Init (
							bonus.param,
							-20,
							true
						);
					}
					return;
				}
				GameObject bo = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), sb);
				seq_player_detail_popup bop = bo.GetComponent<seq_player_detail_popup> ();
				bop.Init (
					bonus.param,										// キャラマスターID
					UI_PDP_ButtonsController.MODE.ONE_BUTTON,	// ボタンのモード
					seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,             // カテゴリタイプ
					-10,			// indicatorのZ軸を引数で受け取る
					null,		    // SeqStockList.PlayerDat
					string.Empty,				                        // パーティ名
					false,											// 名前と入手と性格を非表示にする場合はtrue
					1,												// 対象プレイヤー所持数
					1,					// 表示モード
                    0
				);
			}
		}
	}

    /// <summary>
    /// Plays the cancel sound before the base button handling.
    /// </summary>
    protected virtual void TouchButton()
    {
        SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
        base.TouchButton();
    }
}
