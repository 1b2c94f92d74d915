/*
 * Builds one shop banner from a LdbShop.ShopItem. Init fills the title, price and icon, shrinks
 * labels horizontally to fixed widths, and for GoldenBall or MemberShip shops shows bonus and
 * limited rows, then resizes the background to the content height. The private Touch methods each
 * return early while ShopContentsManager reports a purchase in progress. A purchase tap runs the
 * Purchase coroutine, which for dated GoldenBall items fetches the server time first and calls
 * onTimeLimitError instead of onPurchase once the end date has passed. The callbacks come from
 * Init, so it must run before any tap.
 */
using UnityEngine;
using System.Collections;

public class ProductBanner: MonoBehaviour {

	public delegate void OnPurchase(LdbShop.ShopItem item);
	public OnPurchase onPurchase;

	public delegate void OnTapPurchaseButton();
	public OnTapPurchaseButton onTapPurchaseButton;

    public delegate void OnTimeLimitError();
    public OnTimeLimitError onTimeLimitError;

	public delegate void OnTouchBenefitDetailButton(LdbShop.ShopItem item);
	public OnTouchBenefitDetailButton onTouchBenefitDetailButton;
	public GameObject purchaseButton;

	public delegate void OnTouchBonusDetailButton(LdbShop.ShopItem item);
	public OnTouchBonusDetailButton onTouchBonusDetailButton;
	[SerializeField]private GameObject go_bonus_detail_button;
	public UILabel titleLabel;
	public UILabel priceLabel;
	public GameObject itemIconPrefab;
	public GameObject iconParent;
	public GameObject background;
	public UILabel otokuLabel;
	public GameObject bonus;
	public UILabel bonusTextLabel;
	public UILabel bonusCountLabel;
	public GameObject limited;
	public UILabel limitedTextLabel;
	public UILabel limitedCountLabel;

	private LdbShop.ShopItem shopItem;
	private ui_shop_GB.ShopType shop_type;

	/// <summary>
	/// Purchase, time-limit and tap callbacks are added with +=, so calling Init twice registers
	/// them twice, while the two detail callbacks are replaced.
	/// </summary>
	public void Init( LdbShop.ShopItem item, OnPurchase _onPurchase, OnTimeLimitError _onTimeLimitError, OnTouchBenefitDetailButton _onTouchBenefitDetailButton, ui_shop_GB.ShopType _shop_type, OnTapPurchaseButton _onTapPurchaseButton, OnTouchBonusDetailButton _onTouchBonusDetailButton ) {
		shopItem = item;
		this.onPurchase += _onPurchase;
        this.onTimeLimitError += _onTimeLimitError;
		this.onTapPurchaseButton += _onTapPurchaseButton;
		this.shop_type = _shop_type;
		this.onTouchBenefitDetailButton = _onTouchBenefitDetailButton;
		this.onTouchBonusDetailButton = _onTouchBonusDetailButton;

		titleLabel.text = shopItem.item_name;
		Vector3 scale = titleLabel.transform.localScale;
		// The title is limited to 315 units: with scale.x 1 and relativeSize.x 420, the ratio 0.75
		// squeezes only the x scale, so the label becomes exactly 315 wide and its height is
		// unchanged.
		if(  308f + 7.0f < scale.x * titleLabel.relativeSize.x){
			var _scale = (308f + 7.0f) / (scale.x * titleLabel.relativeSize.x);
			scale.x *= _scale;
			titleLabel.transform.localScale = scale;
		}

		// Appends the price to whatever text the prefab's label already holds instead of replacing
		// it.
		priceLabel.text += shopItem.price;
		scale = priceLabel.transform.localScale;
		if(  315f < scale.x * priceLabel.relativeSize.x){
			var _scale = 315f / (scale.x * priceLabel.relativeSize.x);
			scale.x *= _scale;
			priceLabel.transform.localScale = scale;
		}

		// SetIcon and SetNumber are sent with DontRequireReceiver, so a prefab without those
		// handlers is skipped quietly, but the prefab must carry an ItemIcon component for the
		// next call.
		GameObject itemObject = NGUITools.AddChild(iconParent, itemIconPrefab);
		NGUITools.SetLayer(itemObject, gameObject.layer);
		itemObject.SendMessage("SetIcon", shopItem.icon_id, SendMessageOptions.DontRequireReceiver);
		if (_shop_type == ui_shop_GB.ShopType.GoldenBall) {
			itemObject.SendMessage("SetNumber", shopItem.item_num, SendMessageOptions.DontRequireReceiver);
		}

		itemObject.GetComponent<ItemIcon>().SetInnerColor(Color.black);

		// The literal "NULL" marks an absent otoku text.
		if ( shop_type == ui_shop_GB.ShopType.GoldenBall && shopItem.otoku_text != "NULL" ) {
			otokuLabel.text = shopItem.otoku_text;
			if (!System.String.IsNullOrEmpty(otokuLabel.text)) {
				// The otoku label gets what the price leaves of 315, less a 10 gap; a 200-wide
				// price leaves 105. scale still holds the price label's scale here, after any
				// shrink.
				int otoku_range = 315 - Mathf.RoundToInt(scale.x * priceLabel.relativeSize.x) - 10;
				scale = otokuLabel.transform.localScale;
				if (otoku_range < scale.x * otokuLabel.relativeSize.x) {
					var _scale = otoku_range / (scale.x * otokuLabel.relativeSize.x);
					scale.x *= _scale;
					otokuLabel.transform.localScale = scale;
				}
			}
		}


		bool existLimited = false;
		// ボーナスの場合
		if ( shop_type == ui_shop_GB.ShopType.GoldenBall && shopItem.bonus_flag ){
			// A max_bonus_add_count of -1 means unlimited; otherwise the row shows only while
			// bonus_add_count is below the maximum.
			if( shopItem.max_bonus_add_count == -1 || shopItem.bonus_add_count < shopItem.max_bonus_add_count ){
				// 加算回数に制限が無い or 制限内
				bonus.SetActive(true);
				if( null != go_bonus_detail_button ){
					if( 1 == shopItem.bonus_type ){
						// おトク感ビューからの選択
						go_bonus_detail_button.SetActive( true );
					}else{
						go_bonus_detail_button.SetActive( false );
					}
				}

				// The bonus text gets 410 units, less the count label's width plus 10 when a
				// remaining count is shown.
				int label_range = 410;
				int num_label_width = 0;
				if( -1 != shopItem.max_bonus_add_count){
					bonusCountLabel.text = "あと" +  ( shopItem.max_bonus_add_count - shopItem.bonus_add_count ) + "回";
					num_label_width = Mathf.RoundToInt( bonusCountLabel.transform.localScale.x * bonusCountLabel.relativeSize.x ) +10;
					label_range -= num_label_width;
				}
				bonusTextLabel.text = shopItem.bonus_text_left + shopItem.bonus_name + shopItem.bonus_text_right;

				scale = bonusTextLabel.transform.localScale;
				if (label_range < scale.x * bonusTextLabel.relativeSize.x) {
					var _scale = label_range / (scale.x * bonusTextLabel.relativeSize.x);
					scale.x *= _scale;
					bonusTextLabel.transform.localScale = scale;
				}

				// 数値テキストに被る場合は全テキストを左にずらす
				float temp = bonusTextLabel.transform.localPosition.x + bonusTextLabel.transform.localScale.x * bonusTextLabel.relativeSize.x * 0.5f;
				float temp2 = bonusCountLabel.transform.localPosition.x - num_label_width;
				if( temp > temp2 ){
					Vector3 buff_pos = bonusTextLabel.transform.localPosition;
					buff_pos.x -= num_label_width * 0.5f;
					bonusTextLabel.transform.localPosition = buff_pos;
				}


				// The background height follows the measured bounds of the whole banner plus 20,
				// so it must come after the labels are filled.
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
				Vector3 scale2 = background.transform.localScale;
				scale2.y = bounds.size.y + 20f;
				background.transform.localScale = scale2;

			}
		}

		// メンバーシップではボーナス表示しない.
		if (shop_type == ui_shop_GB.ShopType.MemberShip) {
			// The bonus row is forced off for MemberShip whatever the prefab's initial state.
			bonus.SetActive(false);
		}


		// 購入限界数が設定されていたらLimitedを表示
		if (shop_type == ui_shop_GB.ShopType.GoldenBall) {
			// フラグによって表示が変わる
			if( shopItem.highlight_flag == 1 ){
				// ラベル色設定.
				Color base_blue_color = new Color( 0.0f, (21.0f/255.0f),(128.0f/255.0f) );
				titleLabel.color = base_blue_color;
				bonusCountLabel.color = base_blue_color;
				bonusTextLabel.color = base_blue_color;

				// otoku_text 先頭にある[xxx]はステッカー表示用で、2018winterではステッカー表示は無い.
				System.String[] temp_otoku_text = shopItem.otoku_text.Split( ']' );
				if( temp_otoku_text.Length > 1 ){
					otokuLabel.text = temp_otoku_text[ 1 ];
					otokuLabel.color = Color.red;
				}

				limited.SetActive(true);

				// There are three cases. An end date with a remaining count fills both labels. A
				// count alone moves the count text to x 265 and clears the date. A date alone
				// clears the count text. With neither, existLimited stays false, though the
				// limited row is still active.
				if( shopItem.end_date != System.String.Empty && shopItem.rest_num > 0 ){
					limitedTextLabel.text = "残り " +shopItem.rest_num + "回";
					limitedTextLabel.color = base_blue_color;

					// DateTime.Parse uses the current culture and throws on an unparseable
					// end_date. Only the minute is zero-padded, so the text reads like 3/7 9:05.
					System.DateTime d_temp2 = System.DateTime.Parse( shopItem.end_date );
					limitedCountLabel.text = 
						d_temp2.Month + "/" + d_temp2.Day + " " +
							d_temp2.Hour + ":" + string.Format("{0:D2}", d_temp2.Minute) + "まで";
					limitedCountLabel.color = base_blue_color;
					existLimited = true;

				}else if( shopItem.rest_num > 0 ){
					limitedTextLabel.text = "残り " +shopItem.rest_num + "回";
					limitedTextLabel.color = base_blue_color;
					limitedCountLabel.text = string.Empty;

					Vector3 buff_pos = limitedTextLabel.transform.localPosition;
					buff_pos.x = 265.0f;
					limitedTextLabel.transform.localPosition = buff_pos;

					existLimited = true;

				}else if( shopItem.end_date != System.String.Empty ){
					System.DateTime d_temp = System.DateTime.Parse( shopItem.end_date );
					limitedCountLabel.text = 
						d_temp.Month + "/" + d_temp.Day + " " +
							d_temp.Hour + ":" + string.Format("{0:D2}", d_temp.Minute) + "まで";
					limitedCountLabel.color = base_blue_color;
					limitedTextLabel.text = string.Empty;
					existLimited = true;
				}

				if( existLimited ){
					// ゴールデンボーナスと同列の表示になるようにY方向に45pixd移動
					Vector3 bonus_pos = bonus.transform.localPosition;
					bonus_pos.y -= 45.0f;
					bonus.transform.localPosition = bonus_pos;
				}

				// Recomputed because moving the bonus row changes the banner's bounds.
				if( existLimited ){
					// 背景のY座標調整
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
					Vector3 scale2 = background.transform.localScale;
					scale2.y = bounds.size.y + 20f;
					background.transform.localScale = scale2;
				}

				background.GetComponent<UISprite>().spriteName = "common_banner_base_ye";
			}
		}
		else if(shop_type == ui_shop_GB.ShopType.MemberShip){
			// 特別扱い.

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// pmsinfo is used without a null check, so membership_id must resolve to an entry.
			LdbUser.PREMIUM_MEMBERSHIP_INFO pmsinfo = lu.GetPremiumMemberShipInfo(shopItem.membership_id);
			existLimited = true;
			limited.SetActive(true);
			limitedTextLabel.text = string.Format("{0}日間有効の{1}が付いてくる！", shopItem.membership_term_of_day, pmsinfo.name);
			UI_PDP_Utils.SetUILabelWidth(limitedTextLabel, 420f);// 手動調整

			//　ゴールデンボーナスと同列の表示になるようにY方向に45pixd移動
			if (existLimited) {
				Vector3 bonus_pos = bonus.transform.localPosition;
				bonus_pos.y -= 45.0f;
				bonus.transform.localPosition = bonus_pos;
			}

			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
			Vector3 scale2 = background.transform.localScale;
			scale2.y = bounds.size.y + 20f;
			background.transform.localScale = scale2;

		}
	}





	private void TouchPurchaseButton() {
		// New purchases are blocked while the static flag in ShopContentsManager is set.
		if (ShopContentsManager.IsPurchaseing()) {
			return;
		}

		StartCoroutine(Purchase(shopItem));
	}

	private IEnumerator Purchase( LdbShop.ShopItem shopItem ) {
		// Nothing happens, not even onTapPurchaseButton, when no onPurchase callback is
		// registered.
		if (onPurchase == null) {
			yield break;
		}

		if (onTapPurchaseButton != null) {
			onTapPurchaseButton();
		}

		// Only dated GoldenBall items check the deadline. The server-time command is polled each
		// frame until it finishes, then the stored server time is parsed and compared with
		// end_date.
		if ( shop_type == ui_shop_GB.ShopType.GoldenBall  && shopItem.end_date != System.String.Empty ) {
			NetworkManager nm = NetworkManager.Instance;
			NwCmdServerTime cmd = nm.GetCmd<NwCmdServerTime>();
			cmd.ExecCmd();
			while( !cmd.IsFinished() ){
				yield return null;
			}

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			string serverTime = lu.GetServerTimeString();

			System.DateTime serverTimeDate = System.DateTime.Parse( serverTime );
			System.DateTime limitDate = System.DateTime.Parse( shopItem.end_date );

			// An end date equal to the server time still passes.
			if (limitDate < serverTimeDate){
                if (onTimeLimitError != null) {
                    onTimeLimitError();
                }
                yield break;
			}
		}

		onPurchase(shopItem);
	}

	/// <summary>
	/// プレミアムメンバーシップの購入ボタンのグレーアウト処理
	/// </summary>
	public void GrayoutPurchaseButton() {
		// Every UISprite under the button is set to half brightness, and the UIButton components
		// on the button object itself, not on its children, are disabled.
		if (null != purchaseButton) {
			var pSprites = purchaseButton.transform.GetComponentsInChildren<UISprite>();

			foreach (var pSprite in pSprites) {
				pSprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}

			var _uibtns = purchaseButton.transform.GetComponents<UIButton>();
			foreach (var _uibtn in _uibtns) {
				_uibtn.enabled = false;
			}
		}
    }

	/// <summary>
	/// 特典詳細ボタン押下
	/// </summary>
	private void TouchBenefitDetailButton() {
		if (ShopContentsManager.IsPurchaseing()) {
			return;
		}

		if (onTouchBenefitDetailButton != null) {
			onTouchBenefitDetailButton.Invoke(shopItem);
		}
	}


	/// <summary>
	/// ボーナス詳細ボタン押下
	/// </summary>
	private void TouchBonusDetailButton() {
		if (ShopContentsManager.IsPurchaseing()) {
			return;
		}

		if ( null != onTouchBonusDetailButton ){
			onTouchBonusDetailButton( shopItem );
		}
	}
}
