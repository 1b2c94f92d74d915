/*
 * Fills shopBannerParent with banner prefabs for the current shop type and hands each banner the
 * callbacks held in its public delegate fields. Init either refreshes at once or, with network,
 * first shows a connecting popup, waits for the shop command and two premium-membership requests,
 * refreshes, and then asks PurchaseManager for product data once the PurchaseListener reports
 * success. Refresh destroys the old banners, waits one frame and stacks new ones downward, greying
 * out membership purchases the user cannot make. A static flag shared by all instances marks a
 * purchase in progress, and ProductBanner checks it to ignore taps.
 */
using UnityEngine;
using System.Collections;

public class ShopContentsManager : MonoBehaviour {

	public ProductBanner.OnTapPurchaseButton onTapPurchaseButton;
	public ProductBanner.OnPurchase onPurchase;
	public ProductBanner.OnTimeLimitError onTimeLimitError;
	public ProductBanner.OnTouchBenefitDetailButton onTouchBenefitDetailButton;
	public ProductBanner.OnTouchBonusDetailButton onTouchBonusDetailButton;

	[SerializeField]private GameObject shopBannerParent = null;
	[SerializeField]private GameObject infoBannerParent = null;
	[SerializeField]private GameObject imageBase = null;

	[SerializeField]private Transform membershipNotice = null;

	private ui_shop_GB.ShopType shop_type;
	private bool ignore_user_premiummember_check;


	/// <summary>
	/// Inits the contents.
	/// </summary>
	/// <param name="_with_network">Bool value whether network connection is required or not</param>

	public void Init(ui_shop_GB.ShopType _shop_type, bool _with_network, bool _ignore_user_premiummember_check = false) {
		// Set the delegate fields before this call, since each banner receives their current
		// values when it is built.
		this.shop_type = _shop_type;
		this.ignore_user_premiummember_check = _ignore_user_premiummember_check;

		if (_with_network) {
			StartCoroutine(_wait());
		}
		else {
			Refresh();
		}
	}

	private IEnumerator _wait() {

		GameObject popupParent = null;
		// The popup host is the nearest SeqBase ancestor, otherwise the nearest SeqPopup; with
		// neither, no popup is shown but the network steps still run.
		SeqBase parentSeq = NGUITools.FindInParents<SeqBase>(gameObject);
		if (parentSeq != null) {
			popupParent = parentSeq.gameObject;
		}
		else {
			SeqPopup popupSeq = NGUITools.FindInParents<SeqPopup>(gameObject);
			if (popupSeq != null) {
				popupParent = popupSeq.gameObject;
			}
		}

		if (popupParent != null) {
			PurchaseManager.Instance.ShowConnectingPopup(popupParent, new Vector3(0f, 0f, -10f));
		}

		NetworkManager nm = NetworkManager.Instance;
		NwCmdShop cmd = nm.GetCmd<NwCmdShop>();
		cmd.ExecCmd();
		while ( !cmd.IsFinished() ) {
			yield return null;
		}

		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		{
			bool _is_user_premium_info_finished = false;
			lu.GetUserPremiummemberInfo(() =>
			{
				_is_user_premium_info_finished = true;
			});
			while(!_is_user_premium_info_finished) yield return null;
		}

		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		// The login request runs only when no finish callback is assigned yet, and that callback
		// stays assigned afterwards, so later runs skip this request.
		if (login.onGetPremiumMemberShipInfoFinish == null) {
			bool _is_premium_logbo_finished = false;
			login.onGetPremiumMemberShipInfoFinish = () =>
			{
				_is_premium_logbo_finished = true;
			};
			login.GetPremiumMemberShipInfo();
			while(!_is_premium_logbo_finished) yield return null;
		}

		Refresh();

		PurchaseManager.Instance.DismissConnectingPopup();

		PurchaseListener listener = NGUITools.FindInParents<PurchaseListener>(gameObject);
		if (listener != null) {
			// Product data is requested for every shop item, including ones Refresh skips, and
			// only after the listener finishes initialising successfully.
			while (listener.IsInitFinished == false) {
				yield return null;
			}
			if (listener.IsInitSucceeded) {
				LdbShop ldbShop = LDBManager.Instance.GetTable<LdbShop>();
				string[] productIds = new string[ldbShop.Shop_items.Length];
				for (int i = 0; i < ldbShop.Shop_items.Length; i++) {
					productIds[i] = ldbShop.Shop_items[i].product_id;
				}
				PurchaseManager.Instance.requestProductData(productIds);
			}
		}
	}


	#region public

	public void Refresh() {

		// Started by name, so it can be stopped with StopCoroutine("_refresh").
		StartCoroutine("_refresh");
	}

	private IEnumerator _refresh() {
		// delete all child
		foreach (Transform child in shopBannerParent.transform) {
			GameObject.Destroy(child.gameObject);
		}
		
		yield return null;
		
		float posY = 0f;
		
		// MOPからList
		LdbShop ldb_shop = LDBManager.Instance.GetTable<LdbShop>();
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

		int disp_item_count = 0;
		foreach (LdbShop.ShopItem item in ldb_shop.Shop_items) {
			// Only a rest_num of exactly 0 is skipped.
			if( 0 == item.rest_num ){
				continue;
			}

			// 通常shopかプレミアムメンバーシップshopかでUIのPrefabを切り替える
			GameObject newBanner = null;
			// Mode 1 builds a GoldenBall banner and mode 2 a membership banner, each skipped in
			// the other shop. Any other mode leaves newBanner null, and SetLayer then receives
			// null.
			if (item.mode == 1) {
				if (shop_type != ui_shop_GB.ShopType.GoldenBall) {
					continue;
				}
				newBanner = NGUITools.AddChild(shopBannerParent, Resources.Load("Prefabs/UI_Parts/Shop/ProductBanner") as GameObject);
			}
			else if (item.mode == 2) {
				if (shop_type != ui_shop_GB.ShopType.MemberShip) {
					continue;
				}
				newBanner = NGUITools.AddChild(shopBannerParent, Resources.Load("Prefabs/UI_Parts/Shop/ProductBanner_PremiumMembership") as GameObject);
			}

			NGUITools.SetLayer(newBanner, shopBannerParent.layer);
			newBanner.transform.localPosition = new Vector3(0f, posY, 0f);
			ProductBanner newProductBanner = newBanner.GetComponent<ProductBanner>();
			newProductBanner.Init(item, onPurchase, onTimeLimitError, onTouchBenefitDetailButton, shop_type, onTapPurchaseButton, onTouchBonusDetailButton);

			//user情報からpurchaseボタンを無効化の有無を見る
			if (!ignore_user_premiummember_check) {
				if (ldb_user.PremiumMemberUnderReservation && item.mode == 2) {
					newProductBanner.GrayoutPurchaseButton();
				}

				LdbUser.PREMIUM_MEMBERSHIP_INFO shopItemInfo = ldb_user.GetPremiumMemberShipInfo(item.membership_id);
				LdbUser.PREMIUM_MEMBERSHIP_INFO userInfo = ldb_user.GetUserPremiumMemberShipInfo(true);
				//ランクが同じ -> 残り日数で延長がつくか判断
				//ランクが低い -> 無効化
				if( null != shopItemInfo &&
				    null != userInfo &&
				    item.mode == 2 &&
				    shopItemInfo.rank <= userInfo.rank )
				{
					// temp_remain is whole days from now until the user's membership ends,
					// negative once it has expired. At equal rank, renewal is offered when it lies
					// between -continue_day_after and continue_day_before; for before 7 and after
					// 3 that is -3 to 7 days, and a negative value still greys the button.
					int temp_remain = (ldb_user.PremiumMemberLimit - ldb_user.GetNow()).Days;
					if( shopItemInfo.rank == userInfo.rank &&
					    ldb_user.premium_membership_constant_info.continue_day_before >= temp_remain &&
					    ldb_user.premium_membership_constant_info.continue_day_after >= -temp_remain )
					{
						// 延長が付けられる.
						GameObject temp_go;
						temp_go = newProductBanner.purchaseButton.transform.Find( "Image" ).gameObject;
						temp_go.GetComponent<UISprite>().spriteName = "btn_keizoku_gbpass";

						if( temp_remain < 0 ){
							newProductBanner.GrayoutPurchaseButton();
						}

					} else {
						// Lower-rank items, or same-rank items outside the renewal window, are
						// greyed out.
						newProductBanner.GrayoutPurchaseButton();
					}
				}
			}
			disp_item_count++;
			// The next banner starts 2 units below this one's measured height.
			posY -=  NGUIMath.CalculateRelativeWidgetBounds(newBanner.transform).size.y + 2f;
		}

		//購入できるアイテムがなかったらその旨の表示を行う
		if (disp_item_count <= 0) {
			GameObject dispObject = NGUITools.AddChild(shopBannerParent, Resources.Load("Prefabs/UI_Parts/Shop/ProductNonItemBanner") as GameObject);

			posY = posY - (NGUIMath.CalculateRelativeWidgetBounds(dispObject.transform).size.y * 5f + 10f);	// 調整はこんな感じ...
			dispObject.transform.localPosition = new Vector3(0f, posY, 0f);
			posY = posY - (NGUIMath.CalculateRelativeWidgetBounds(dispObject.transform).size.y * 2f + 4f);		// 調整はこんな感じ...

			// 文字を追加で設定する
			string temp_text = string.Format( "現在{0}の販売は行っておりません",
			                                 ( shop_type !=  ui_shop_GB.ShopType.MemberShip ? "ゴールデンボール" : "プレミアムパス" ) );

			UILabel temp_ui_label = dispObject.GetComponentInChildren<UILabel>();
			temp_ui_label.text = temp_text;

			temp_ui_label.transform.SetLocalPositionX( temp_ui_label.transform.localPosition.x + 3.0f);


			if( null != membershipNotice ){
				membershipNotice.gameObject.SetActive( false );
			}
		} else {
			if( null != membershipNotice ){
				if( shop_type ==  ui_shop_GB.ShopType.MemberShip ){
					membershipNotice.localPosition = new Vector3( membershipNotice.localPosition.x , posY , membershipNotice.localPosition.z );
					membershipNotice.gameObject.SetActive( true );
				}
			}
		}
		
		
		// The collider height matches the content bounds and its center sits half that height
		// below the origin, since banners stack downward from y 0.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider != null) {
			Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(transform);
			boxCollider.size = new Vector3(boxCollider.size.x, bound.size.y, boxCollider.size.z);
			boxCollider.center = new Vector3(boxCollider.center.x, -bound.size.y * 0.5f, boxCollider.center.z);;
		}
		
	}

	/// <summary>
	/// Checks the purchase error.
	/// </summary>
	/// <returns>the error message, or null.</returns>
	public string CheckPurchaseError(LdbShop.ShopItem item) {
		// Returns null when there is no PurchaseListener ancestor or no limit is hit. With a cap
		// of 99999, holding 99990 and buying 20 gives the limit-over message with 9 as the
		// remaining room.
		string message = null;

		PurchaseListener listener = NGUITools.FindInParents<PurchaseListener>(gameObject);
		if (listener != null) {
			LdbUser ldbUser = LDBManager.Instance.GetComponent<LdbUser>();

			if (!listener.IsInitSucceeded) {
				message = PurchaseManager.Instance.TEXT_PURCHASE_FAILED;
			}
			else if (ldbUser.Golden_ball >= 99999) {
				message = PurchaseManager.Instance.TEXT_GB_IS_ALREADY_MAX;
			}
			else if (ldbUser.Golden_ball + item.item_num > 99999) {
				message = string.Format(
					PurchaseManager.Instance.TEXT_GB_LIMIT_OVER, 
					99999 - ldbUser.Golden_ball);
			}
		}

		return message;
	}

	/// <summary>
	/// Purchase the specified productId.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public void Purchase(LdbShop.ShopItem _item) {
		// Started by name with one argument, which StartCoroutine(string, object) allows.
		StartCoroutine("_purchace" ,_item);
	}

	private IEnumerator _purchace(LdbShop.ShopItem _item) {
		PurchaseListener listener = NGUITools.FindInParents<PurchaseListener>(gameObject);
		if (listener != null) {
			// Without a PurchaseListener ancestor nothing happens and no popup appears.
			PurchaseManager.Instance.ShowConnectingPopup(transform.parent.gameObject, new Vector3(0f, 0f, transform.localPosition.z - 10f));
			
			while (listener.IsReadyToPurchase == false) {
				// touch event can be double-processed, it must wait until one is finished
				yield return null;
			}
			
			PurchaseManager.Instance.Purchase(_item);
		}
	}

	/// <summary>
	///果物課金中であるフラグを立てる
	///</summary>
	public static void StartPurchaseing() {
		isPurchasing = true;
	}

	/// <summary>
	///果物課金中であるフラグを倒す
	///</summary>
	public static void EndPurchaseing() {
		isPurchasing = false;
	}
	
	/// <summary>
	///果物課金中かの判定
	///</summary>
	public static bool IsPurchaseing() {
		return isPurchasing;
	}

	#endregion

	#region "private"
	/// <summary>
	/// Static, so one value is shared by every manager and banner; only StartPurchaseing and
	/// EndPurchaseing change it.
	/// </summary>
	private static bool isPurchasing = false;
	#endregion

}
