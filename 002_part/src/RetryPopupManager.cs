/*
 * Retry or give-up popup shown after a loss, run as a small state machine. Action plays the intro
 * (AnimRetry), then switches to the Retry view. The no button toggles between the Retry and Giveup
 * views, and Reset redraws whichever view is active. Yes in Retry either opens the
 * lack-of-golden-ball popup or starts a network continue and _animRetryCount, which waits for the
 * callback and destroys the popup with isRetry true. Yes in Giveup destroys it with isRetry false.
 * OnDestroy reports isRetry to onFinished. Child popups call back into this object by method name.
 */
using UnityEngine;
using System.Collections;

public class RetryPopupManager : MonoBehaviour
{
    /// <summary>
    /// Receives true only when the popup closed after a successful continue.
    /// </summary>
    public delegate void OnFinished( bool isRetry );

    enum State
    {
        None,
        AnimRetry,
        Retry,
        Giveup,
        AnimGoldenBall,
        Finish,
    }

    public OnFinished onFinished;
    public GameObject title;
    public GameObject youLoseEffect;
    public GameObject windowPanel;
    public GameObject backgroundPanel;
    public GameObject infoWindow;
    public UILabel expNum;
    public UILabel coinNum;
    public GameObject title_retry;
    public GameObject title_giveup;
    public UILabel message_retry_gb;
    public UILabel message_retry_ticket;
    public UILabel message_retry_premium_member;
    public UILabel message_giveup;
    public GameObject iconRoot;
    public GameObject goldenBall;
    public GameObject goldenBallEffect;
    public GameObject ticket;
    public GameObject ticketEffect;
    public DisplayRetryCount retryCount;
    public float waitYouLoseTime;

    public string[] TEXT_RETRY_TEMPLETE;

    /// <summary>
    /// Stays None until Action is called. TouchYesButton acts only in Retry or Giveup, so its taps
    /// are ignored while the animations run.
    /// </summary>
    private State state = State.None;
    private bool isRetry = false;
    /// <summary>
    /// Set by OnNetworkContinueFinish and polled each frame by _animRetryCount.
    /// </summary>
    private bool isNetworkContinueFinish = false;
    private PanelStockBoxManager stockBoxManager;

	/// <summary>
	/// Cleared while a child popup is open, so Escape does not act on this popup underneath it.
	/// </summary>
	private bool				canReturnByHWButton = true;

	private LdbUser				ldb_user						= null;
	private LdbGame 			ldb_game						= null;
	private LdbUser.PREMIUM_MEMBERSHIP_INFO user_premium_member_info = null;
	/// <summary>
	/// Once true, premium retry is no longer offered and the expiry warning is not shown again.
	/// Action reloads it from ldb_game, so the refusal carries over to later popups.
	/// </summary>
	private bool refuse_premiummember_continue_on_expired		= false;

    void Awake()
    {
		// Without LDBManager the ldb fields stay null. Action reads ldb_game unguarded, so it
		// expects the manager to exist.
		if (LDBManager.Instance) {
			ldb_game = LDBManager.Instance.GetTable<LdbGame>();
			expNum.text = ldb_game.win_exp.ToString();
			coinNum.text = ldb_game.win_money.ToString();
			ldb_user = LDBManager.Instance.GetTable<LdbUser>();
			user_premium_member_info = ldb_user.GetUserPremiumMemberShipInfo( false );
		}
    }

    /// <summary>
    /// Runs on every destroy path, so onFinished always gets a result, and that result is false
    /// unless _animRetryCount reached its end.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        if (onFinished != null) {
            onFinished(isRetry);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			if( !this.canReturnByHWButton ){ return; }
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonConfirm);
            TouchNoButton();
        }
    }

    public void Action( PanelStockBoxManager psbm ,int retryCount)
    {
		refuse_premiummember_continue_on_expired = false;
		if( ldb_game.retry_popup_continue_expired ){
			refuse_premiummember_continue_on_expired = true;
		}

        this.stockBoxManager = psbm;
        // Clamps to the last template. Example: with 3 templates, retryCount 1 uses index 1 and
        // retryCount 5 uses index 2.
        int i = (retryCount >= TEXT_RETRY_TEMPLETE.Length) ? TEXT_RETRY_TEMPLETE.Length - 1 : retryCount;
        // Each label's own text is the format string, and its {0} is filled with the chosen
        // template. After this call the placeholder is gone from the label.
        this.message_retry_gb.text = string.Format(this.message_retry_gb.text, TEXT_RETRY_TEMPLETE[i]);
        this.message_retry_ticket.text = string.Format(this.message_retry_ticket.text, TEXT_RETRY_TEMPLETE[i]);
        this.message_retry_premium_member.text = string.Format(this.message_retry_premium_member.text, TEXT_RETRY_TEMPLETE[i]);
        state = State.AnimRetry;
        StartCoroutine("_animRetry");
    }



    private void TouchYesButton()
    {
        if (state == State.Retry)
        {
			if (LDBManager.Instance)
			{

				// Shows the expiry warning instead of retrying when premium retry is still
				// accepted, the current membership reads EXPIRED, and the cached info at popup
				// start granted a match retry.
				if( !refuse_premiummember_continue_on_expired 
					&& ldb_user.GetUserPremiumMemberType( true ) == LdbUser.PremiumMemberType.EXPIRED 
					&& !refuse_premiummember_continue_on_expired
					&& user_premium_member_info != null 
					&& user_premium_member_info.match_retry == 1 ){
					ShowPremiummemberExpired();
					return;
				}

				// Premium retry applies when it has not been refused and the cached info has
				// match_retry 1. Otherwise a ticket or a golden ball is spent.
				bool is_premiummember = 
					!refuse_premiummember_continue_on_expired
					&& user_premium_member_info != null && user_premium_member_info.match_retry == 1;

				// No premium, no ticket and no golden ball: the lack popup opens and the state
				// stays Retry. Its yes opens the shop; its no only re-enables Escape.
				if( ( !is_premiummember && ldb_user.Continue_ticket == 0 && ldb_user.Golden_ball == 0 ) ){
					DisableBackButton();
					GameObject popupObj = Resources.Load("Prefabs/UI_Popup/ui_popup_lack_of_GB") as GameObject;
					GameObject ruleObj = NGUITools.AddChild(transform.parent.gameObject, popupObj);
					ruleObj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z-5);
					ruleObj.GetComponent<YesNoButtonPopup>().target = gameObject;
					ruleObj.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGB_YesButton";
					ruleObj.GetComponent<YesNoButtonPopup>().noFunctionName = "EnableBackButton";
					ruleObj.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
					ruleObj.GetComponent<SeqPopup>().OpenPopupFromSeqBase(null);
				}else{
					this.state = State.AnimGoldenBall;
					this.isNetworkContinueFinish = false;
					// The callback is registered before the request so _animRetryCount can wait on
					// it. The first argument passes whether any ticket is held.
					ldb_game.onNetworkContinueFinish = this.OnNetworkContinueFinish;
					ldb_game.NetworkContinue( ldb_user.Continue_ticket > 0, is_premiummember );
					StartCoroutine("_animRetryCount");
				}

			}
			else
			{
				// With no LDBManager no request is made, so the finish flag is set at once and the
				// animation ends in a retry.
				this.state = State.AnimGoldenBall;
				this.isNetworkContinueFinish = true;
				StartCoroutine("_animRetryCount");
			}
        }
        else if (state == State.Giveup)
        {
            // Giving up sets isRetry to false, so OnDestroy reports false.
            state = State.Finish;
            stockBoxManager.disapperImmidiate();
            isRetry = false;
            Destroy(gameObject);
        }
    }

    private void OnNetworkContinueFinish()
    {
        this.isNetworkContinueFinish = true;
    }

    /// <summary>
    /// Escape also lands here, so it flips between the two views rather than closing the popup.
    /// </summary>
    private void TouchNoButton()
    {
        if (state == State.Retry)
        {
            state = State.Giveup;
        }
        else if (state == State.Giveup)
        {
            state = State.Retry;
        }
        Reset();
    }
    #region LackOfGB
    /// <summary>
    /// Opens the golden ball shop. When it closes, TouchShopCloseButton re-enables Escape and Reset
    /// shows the icons and messages for the new counts.
    /// </summary>
    private void TouchLackOfGB_YesButton()
    {
        GameObject popupObj = Resources.Load("Prefabs/UI_Popup/ui_popup_shop") as GameObject;
        GameObject ruleObj = NGUITools.AddChild(transform.parent.gameObject, popupObj);
        ruleObj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z-5);
        ruleObj.GetComponent<ui_popup_shop>().Init( ui_shop_GB.ShopType.GbShop );
        ruleObj.GetComponent<OneButtonPopup>().onTouchButton = TouchShopCloseButton;
        ruleObj.GetComponent<SeqPopup>().OpenPopupFromSeqBase(null);
    }
    private void TouchShopCloseButton()
    {
		EnableBackButton();
        Reset();
    }
	
	/// <summary>
	/// Yes on the expiry warning opens the membership shop. Closing it re-reads the membership info
	/// and returns to the Retry view.
	/// </summary>
	private void TouchBuyPremiumPassYesButton(){
		GameObject popupObj = Resources.Load("Prefabs/UI_Popup/ui_popup_shop") as GameObject;
		GameObject ruleObj = NGUITools.AddChild(transform.parent.gameObject, popupObj);
		ruleObj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z-5);
		ruleObj.GetComponent<ui_popup_shop>().Init( ui_shop_GB.ShopType.MemberShip );
		ruleObj.GetComponent<OneButtonPopup>().onTouchButton = TouchPremiummemberShopCloseButton;
		ruleObj.GetComponent<SeqPopup>().OpenPopupFromSeqBase(null);
	}
	/// <summary>
	/// The refusal is stored both here and in ldb_game. Reset and later popups then skip premium
	/// retry and the warning, so the player pays with a ticket or golden ball.
	/// </summary>
	private void TouchBuyPremiumPassNoButton()
	{
		refuse_premiummember_continue_on_expired = true;
		ldb_game.retry_popup_continue_expired = true;
		EnableBackButton();
		state = State.Retry;
		Reset();
	}
	private void TouchPremiummemberShopCloseButton(){
		// Re-read so that Reset and TouchYesButton see any membership change made in the shop.
		user_premium_member_info = ldb_user.GetUserPremiumMemberShipInfo( false );
		EnableBackButton();
		state = State.Retry;
		Reset();
	}
	
    #endregion

    /// <summary>
    /// Redraws the current view. If the expiry warning is shown it returns first and leaves the
    /// view as it was. Without premium, the ticket icon shows when tickets are held and the golden
    /// ball icon otherwise; with premium, both icons are hidden.
    /// </summary>
    private void Reset()
    {
		if( !refuse_premiummember_continue_on_expired 
			&& ldb_user.GetUserPremiumMemberType( true ) == LdbUser.PremiumMemberType.EXPIRED 
			&& !refuse_premiummember_continue_on_expired
			&& user_premium_member_info != null && user_premium_member_info.match_retry == 1 ){
			ShowPremiummemberExpired();
			return;
		}
		
        bool is_ticket = ldb_user.Continue_ticket > 0;
		bool is_premiummember = 
			!refuse_premiummember_continue_on_expired 
			&& user_premium_member_info != null && user_premium_member_info.match_retry == 1;
		
		if( !is_premiummember ){
			if (is_ticket) {
				ticket.SetActive(true);
			} else {
				goldenBall.SetActive(true);
			}
		}else{
			ticket.SetActive(false);
			goldenBall.SetActive(false);
		}
		
        if (state == State.Retry)
        {
            
			if( is_premiummember ){
				iconRoot.SetActive(false);
			}else{
				iconRoot.SetActive(true);
			}
			title_retry.SetActive(true);
            title_giveup.SetActive(false);
            // Exactly one retry message is shown: premium when is_premiummember is true, ticket
            // when tickets are held, and golden ball otherwise.
            message_retry_gb.gameObject.SetActive(!is_premiummember && !is_ticket);
            message_retry_ticket.gameObject.SetActive(is_premiummember ? false : is_ticket);
            message_retry_premium_member.gameObject.SetActive(is_premiummember);
            message_giveup.gameObject.SetActive(false);
            retryCount.Reset();
            infoWindow.SetActive(false);
            // The Retry view hides the stock box and the info window; the Giveup view shows both.
            stockBoxManager.disappear(false);
        }
        else if (state == State.Giveup)
        {
            title_retry.SetActive(false);
            title_giveup.SetActive(true);
            message_retry_gb.gameObject.SetActive(false);
            message_retry_ticket.gameObject.SetActive(false);
            message_retry_premium_member.gameObject.SetActive(false);
            message_giveup.gameObject.SetActive(true);
            infoWindow.SetActive(true);
            stockBoxManager.appear();
        }
    }

    IEnumerator _animRetry()
    {
        // The title slides to local y 250 over 0.5 s, and the wait below matches it before the
        // panels appear.
        iTween.MoveTo(title, iTween.Hash("time", 0.5f, "y", 250f, "islocal", true));

        yield return new WaitForSeconds(0.5f);

        windowPanel.SetActive(true);
        backgroundPanel.SetActive(true);
        // pingPong makes the effect's alpha pulse between 0 and 1 until the popup is destroyed.
        iTween.ValueTo(youLoseEffect, iTween.Hash("time", 0.5f, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlpha", "onupdatetarget", youLoseEffect, "looptype", iTween.LoopType.pingPong));

        state = State.Retry;
        Reset();
    }

    IEnumerator _animRetryCount()
    {

        // A premium retry spends nothing, so no spend effect plays and the retry count is not
        // reduced.
        if( !refuse_premiummember_continue_on_expired 
			&& user_premium_member_info != null && user_premium_member_info.match_retry == 1 ){

			//何もしない
		}else{
			GameObject effect = goldenBallEffect;
			// Uses the same rule as Reset: the ticket effect when tickets are held, the golden
			// ball effect otherwise.
			if ( LDBManager.Instance && ldb_user.Continue_ticket > 0)
			{
				effect = ticketEffect;
			}

			effect.SetActive(true);
            iTween.MoveTo(effect, iTween.Hash("time", 0.8f, "y", 50.0f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
            iTween.ValueTo(effect, iTween.Hash("time", 0.8f, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", effect));
			
			// The 1 s wait outlasts the 0.8 s rise-and-fade tween.
			retryCount.Reduce();
			yield return new WaitForSeconds(1.0f);
		}

        while (!isNetworkContinueFinish)
        {
            yield return null;
        }

		// An error value of 2 on a premium retry shows the expiry warning instead. The coroutine
		// then ends, so the popup stays open and isRetry stays false.
		if( ldb_game.gameContinueError == 2
			&& !refuse_premiummember_continue_on_expired 
			&& user_premium_member_info != null && user_premium_member_info.match_retry == 1 ){
			ShowPremiummemberExpired();
			yield break;
		}

        isRetry = true;

        Destroy(gameObject);
    }

    /// <summary>
    /// Comparer that puts higher rarity first, then, within the same rarity, higher
    /// CalculatePlayerStrength. It returns 1 for any other case, including equal strength or a
    /// missing asset, and 0 when either manager is absent. Example: rarity 3 against rarity 2 gives
    /// -1.
    /// </summary>
    private int CompareStockPlayer(int pidA, int pidB)
    {
		if( LDBManager.Instance != null && PlayerMasterManager.Instance != null){
            PlayerMasterAsset pmaA = PlayerMasterManager.Instance.Get(pidA);
            PlayerMasterAsset pmaB = PlayerMasterManager.Instance.Get(pidB);
			if(pmaA != null && pmaB != null){
                if (pmaA.rarity > pmaB.rarity){
                    return -1;
                }
                if (pmaA.rarity == pmaB.rarity
                        && CalculatePlayerStrength(pmaA) > CalculatePlayerStrength(pmaB)){
                    return -1;
                }
                return 1;
            }
            return 1;
        }
        return 0;
    }

    private int CalculatePlayerStrength(PlayerMasterAsset pma)
    {
		// An unweighted sum of the fifteen p1_ stats.
		return pma.p1_shoot + pma.p1_dribble + pma.p1_pass + pma.p1_tackle + pma.p1_passcut + pma.p1_saving
			 + pma.p1_highball + pma.p1_pksave + pma.p1_feed + pma.p1_response + pma.p1_speed + pma.p1_power
			 + pma.p1_stamina + pma.p1_offense + pma.p1_defence;
    }

	public void EnableBackButton(){
		this.canReturnByHWButton = true;
	}
	public void DisableBackButton(){
		this.canReturnByHWButton = false;
	}

	
	/// <summary>
	/// Places the popup under the same parent, 5 units further along z, and blocks Escape. Its
	/// buttons call the two handlers by name on this object, so those method names must stay in
	/// step with the strings.
	/// </summary>
	private void ShowPremiummemberExpired(){
		DisableBackButton();
		
		GameObject popupObj = Resources.Load("Prefabs/UI_Popup/ui_popup_message_yesno") as GameObject;
		GameObject ruleObj = NGUITools.AddChild(transform.parent.gameObject, popupObj);
		ruleObj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z-5);
		ruleObj.GetComponent<ui_popup_message_yesno>().SetTitle("警告",0,0,true);
		ruleObj.GetComponent<ui_popup_message_yesno>().SetMessage("試合中にプレミアムパスの有効期限が切れました。\n継続してプレミアムパスを購入しますか？");
		ruleObj.GetComponent<YesNoButtonPopup>().target = gameObject;
		ruleObj.GetComponent<YesNoButtonPopup>().noFunctionName = "TouchBuyPremiumPassNoButton";
		ruleObj.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchBuyPremiumPassYesButton";
		ruleObj.GetComponent<ResizePopup>().SizeToFit();
		ruleObj.GetComponent<SeqPopup>().OpenPopupFromSeqBase(null);
	}
}
