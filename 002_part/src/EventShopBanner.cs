/*
 * Builds one exchange-shop row from item data passed in by a concrete subclass. Init sizes the
 * name label, formats the price through the overridable PriceTextFormat, replaces the reward icon,
 * and shows or blocks the purchase button from the remaining exchange count. Touching the icon
 * opens a popup: a player or skill detail for bonus type 1, or a set-item popup when an items
 * array came through the nine-argument Init. Each popup opens on the enclosing SeqPopup if it is
 * not closing, otherwise on the enclosing SeqBase when no scene change is running. The set-item
 * popup's exchange action reaches the subclass through TouchButton.
 */
using UnityEngine;

public abstract class EventShopBanner : MonoBehaviour
{
    public UILabel itemNameLabel;
    public UILabel priceLabel;
	public GameObject iconParent;
    public UILabel exchangeCountLabel;
	public GameObject purchaseButton;
	public GameObject hasExchangedLabel;
	public GameObject mask;
	/// <summary>
	/// Set only by the Init overload that takes items; when non-null it replaces any other icon
	/// callback with the set-item one, and it is handed to that popup.
	/// </summary>
	private LdbItemShop.ItemShopItem[] items;

	/// <summary>
	/// Subclass hook; here it is reached only through the set-item popup's exchange callback.
	/// </summary>
	abstract protected void TouchButton();
	
	/// <summary>
	/// max_width caps the name label's rendered width (localScale.x times relativeSize.x) in the
	/// parent's local units.
	/// </summary>
	protected void Init(string itemName, int priceNum, int itemType, int itemParam, int itemNum, int exchangeCount, int exchangeCountMax, int max_width) {		
		this.itemNameLabel.text = itemName;
		int splitCnt = this.itemNameLabel.text.Split(new char[] { '\n' }).Length;
		float charInterval = 26f;
		// Two or more newline-separated lines get a vertical scale of 18 instead of 26, so a
		// two-line name fits the height of a one-line name.
		if (2 <= splitCnt) {
			charInterval = 18f;
		}
		//フォントのサイズ変更 arrangementがtrue用
		Vector3 scale = this.itemNameLabel.transform.localScale;
		// Shrinks only horizontally and only when too wide: scale.x 26 with relativeSize.x 12
		// renders 312; against 235 the factor is about 0.753, giving scale.x about 19.6 and a
		// width of 235.
		if (max_width < scale.x * this.itemNameLabel.relativeSize.x) {
			float scaleX = max_width / (scale.x * this.itemNameLabel.relativeSize.x);
			scale.x = scale.x * scaleX;
		}
		// The height is set from the line count whatever the width step did, so a shrunk name is
		// also narrower in proportion.
		scale.y = charInterval;
		this.itemNameLabel.transform.localScale = scale;
		
		priceLabel.text = string.Format(PriceTextFormat, priceNum);
		
        // Removes the icon from an earlier Init so a reused banner does not stack icons; only the
        // first child is destroyed.
        if (this.iconParent.transform.childCount > 0) {
            GameObject.Destroy(this.iconParent.transform.GetChild(0).gameObject);
        }
		LdbUser.BonusData bonus = new LdbUser.BonusData(itemType, itemParam, itemName, itemNum);
        BonusIcon.OnTouchBonusIcon func = null;
        // Type 1 gets the player-detail callback; other types get none unless set items are
        // present.
        if (bonus.type == 1) {
            func = new BonusIcon.OnTouchBonusIcon(this.TouchPlayerIcon);
        }
        // Checked after the type test so that set items take priority over the player callback.
        if (this.items != null) {
            func = new BonusIcon.OnTouchBonusIcon(this.TouchSetItemIcon);
        }
		GameObject iconObj = NGUITools.AddChild(iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        iconObj.GetComponent<BonusIcon>().Init(bonus, PlayerIconManager.E_ICON_TYPE.A_NP, func, null, true);

        // -1 means no limit, which shows fixed text; otherwise the remaining count is shown, for
        // example max 3 and 1 exchanged gives 2.
        if (exchangeCountMax == -1) {
            this.exchangeCountLabel.text = "制限なし";
        } else {
            this.exchangeCountLabel.text = "あと" + (exchangeCountMax - exchangeCount) + "回";
        }

        // The button stays usable while unlimited or below the max; at or above the max the mask
        // and the exchanged label cover the row.
        if ((exchangeCountMax == -1) || (exchangeCount < exchangeCountMax)) {
            this.purchaseButton.SetActive(true);
            this.mask.SetActive(false);
            this.hasExchangedLabel.SetActive(false);
        } else {
            this.purchaseButton.SetActive(false);
            this.mask.SetActive(true);
            this.hasExchangedLabel.SetActive(true);
        }
	}

    /// <summary>
    /// Stores items before delegating, because the other Init reads this.items when it picks the
    /// icon callback.
    /// </summary>
    protected void Init(string itemName, int priceNum, int itemType, int itemParam, int itemNum, int exchangeCount, int exchangeCountMax, int max_width, LdbItemShop.ItemShopItem[] items) {
        this.items = items;
        this.Init(itemName, priceNum, itemType, itemParam, itemNum, exchangeCount, exchangeCountMax, max_width);
    }

    /// <summary>
    /// Treats bonus.param as a player master id.
    /// </summary>
    protected void TouchPlayerIcon(LdbUser.BonusData bonus) {
		SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);
		// Skips a popup that is closing, so no child opens on a parent being dismissed.
		if(seqPopup != null && seqPopup.IsClosing == false)
		{
			GameObject cardDetailObj;

            PlayerMasterAsset p = PlayerMasterManager.Instance.Get(bonus.param);
            // Assets classed as misanga never reach the player detail: non-ex ones open the skill
            // detail popup, and ex ones return without opening anything.
            if (ModelManager.IsMisanga(p)) {
                if (!ModelManager.IsExMisanga(p)) {
                    cardDetailObj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), seqPopup);
                    seq_skill4_detail_popup comp4 = cardDetailObj.GetComponent<seq_skill4_detail_popup>();
                    // Placed 10 units in front of the parent popup's z so it draws above it.
                    comp4.Init(bonus.param, seqPopup.transform.localPosition.z-10, true);
                }
                return;
            }

			// The player detail sits 5 units in front of the parent popup.
			cardDetailObj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, seqPopup.transform.localPosition.z-5), seqPopup);
			seq_player_detail_popup comp = cardDetailObj.GetComponent<seq_player_detail_popup>();
			comp.Init(bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, 
								seqPopup.transform.localPosition.z-5, null);
		}
		else
		{
			// Used when no usable popup encloses the banner; if no SeqBase is found or a
			// transition is running, the touch does nothing.
			SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
			if(seqBase != null && SequenceManager.Instance.IsChanging() == false)
			{
                GameObject cardDetailObj;

                PlayerMasterAsset p = PlayerMasterManager.Instance.Get(bonus.param);
                if (ModelManager.IsMisanga(p)) {
                    if (!ModelManager.IsExMisanga(p)) {
                        cardDetailObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), seqBase);
                        seq_skill4_detail_popup comp4 = cardDetailObj.GetComponent<seq_skill4_detail_popup>();
                        comp4.Init(bonus.param, -10, true);
                    }
                    return;
                }

				cardDetailObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, -10f), seqBase);
				seq_player_detail_popup comp = cardDetailObj.GetComponent<seq_player_detail_popup>();
				comp.Init(bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -10, null);
			}
		}
	}
	
    /// <summary>
    /// Uses the same popup-or-scene choice as TouchPlayerIcon and passes the set items with a
    /// callback that ends in TouchButton.
    /// </summary>
    protected void TouchSetItemIcon(LdbUser.BonusData bonus) {
        SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);
        if (seqPopup != null && seqPopup.IsClosing == false) {
            GameObject popupObj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_set_item", new Vector3(0f, 0f, seqPopup.transform.localPosition.z - 5), seqPopup);
            
            ui_popup_set_item comp = popupObj.GetComponent<ui_popup_set_item>();
            comp.SetData(bonus, this.items, this.TouchExchangeButton);
        } else {
            SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
            if (seqBase != null && SequenceManager.Instance.IsChanging() == false) {
                GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_set_item", new Vector3(0f, 0f, -10f), seqBase);
            
                ui_popup_set_item comp = popupObj.GetComponent<ui_popup_set_item>();
                comp.SetData(bonus, this.items, this.TouchExchangeButton);
            }
        }
    }

	/// <summary>
	/// By default the price is only the number; subclasses override the format.
	/// </summary>
	virtual protected string PriceTextFormat {
		get { return "{0}"; }
	}
    
    /// <summary>
    /// Gives the popup a delegate that dispatches virtually to the subclass's TouchButton.
    /// </summary>
    private void TouchExchangeButton() {
        this.TouchButton();
    }
}
