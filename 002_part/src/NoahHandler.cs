/*
 * Connects to the Noah SDK and handles the callbacks it sends back as JSON strings. The handler is
 * kept across scene loads and shares static credentials and status flags with the rest of the
 * program. Every SDK call is gated on is_usable: Start connects, pausing suspends, resuming
 * reconnects and destroying closes. Each callback decodes its argument to a Hashtable and maps the
 * integer "result" to a Noah.ResultState. Only a few callbacks act on it: OnConnect updates the
 * flags and identifiers, OnReview records the review answer, and widget, video, banner-click and
 * widget-open events hand off to Noah.
 */
using System.Collections;
using System;
using UnityEngine;
using NoahUnity;
using LDB = LDBManager;


/// <summary>
/// The SDK delivers its events by calling these public methods with a JSON string argument.
/// </summary>
public class NoahHandler : MonoBehaviour, NoahUnity.NoahHandlerInterface {
	#region variable
	/// <summary>
	/// Passed to every Noah.Instance.Connect call in this class, together with secret_key and
	/// action_id.
	/// </summary>
	public static string consumer_key = "YOUR_CONSUMER_KEY";
	public static string secret_key = "YOUR_SECRET_KEY";
	public static string action_id = "YOUR_ACTION_ID";
	public static string	app_name = string.Empty;
	public static bool noahDebug = false;
	/// <summary>
	/// Set only by OnConnect, and cleared by Awake and ConnectStart, so other code can poll them to
	/// see how the last connect ended.
	/// </summary>
	public static bool is_connect = false;
	public static bool is_connect_err = false;
	/// <summary>
	/// Starts false, so no SDK call in this class runs unless other code sets it to true first.
	/// </summary>
	public static bool is_usable = false;
	
	#endregion


	#region  public method

	public void Awake()
	{
		// Keeps this object alive across scene changes, so the SDK's callbacks still find a
		// receiver.
		DontDestroyOnLoad(transform.gameObject);
		is_connect = false;
		is_connect_err = false;
	}

	/// <summary>
	/// Debug mode and SSL are set before Connect so that the connection uses them.
	/// </summary>
	public void Start( )
	{
		if(is_usable) {
			Noah.Instance.SetDebugMode(noahDebug);
			Noah.Instance.SetSSLConnectFlag(true);
			Noah.Instance.Connect(consumer_key, secret_key, action_id);
		}
	}
	
	/// <summary>
	/// Static so it can be called without the instance. It clears both flags first, so a caller can
	/// wait for one of them to become true after the new attempt.
	/// </summary>
	public static void ConnectStart()
	{
		is_connect = false;
		is_connect_err = false;
		if(is_usable) {
			Noah.Instance.SetDebugMode(noahDebug);
			Noah.Instance.SetSSLConnectFlag(true);
			Noah.Instance.Connect(consumer_key, secret_key, action_id);
		}
	}
	
	public void OnApplicationPause( bool flag)
	{
		if(is_usable) {
			// Unity passes true when the app goes to the background and false when it returns.
			if (flag) {
				// Closes the banner before suspending the SDK.
				Noah.Instance.CloseBanner ();

				Noah.Instance.Suspend ();
			} else {
				// Resumes the SDK, then connects again, which leads to another OnConnect. The
				// flags are not reset here, so they keep their values until that callback sets
				// them.
				Noah.Instance.Resume ();
				Noah.Instance.SetSSLConnectFlag(true);
				Noah.Instance.Connect(consumer_key, secret_key, action_id);
			}
		}
	}

	public void OnDestroy()
	{
		if(is_usable) {
			Noah.Instance.Suspend();
   			Noah.Instance.Close();
		}
	}
	
    #endregion


    #region  interface method.
   
    public void On15minutes()
	{
	}

	/// <summary>
	/// Decodes the argument and stops there on a non-object payload; no other action is taken.
	/// </summary>
	public void OnCommit(string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
	}

	public void OnConnect( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}

		// The payload must hold a "result" value whose text parses as an integer, or Int32.Parse
		// throws.
		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			// Both error states set only is_connect_err. Any state not listed leaves both flags
			// unchanged.
			is_connect_err	=	true;
			break;			
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			is_connect_err	=	true;
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			is_connect = true;
			// On success, the SDK's Noah ID is stored in NetworkManager. PnoteManager.Regist later
			// passes it to the push server. The login table's user id is registered with Noah as
			// the GUID.
			string noah_id = Noah.Instance.GetNoahID();
			LdbLogin	l_data = LDB.Instance.GetTable<LdbLogin>();
			Noah.Instance.SetGUID(l_data.User_id.ToString(),null);
			NetworkManager.Instance.noah_id	=	noah_id;
			break;
		}
	}
	
	/// <summary>
	/// Classifies the result, but none of the cases takes any action.
	/// </summary>
	public void OnDelete( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		}
	}
	
	/// <summary>
	/// Like OnDelete, the switch does nothing in any case.
	/// </summary>
	public void OnGetPoint( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}

		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		}
	}
	
	public void OnGUID( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		}
	}
	
	public void OnPurchased( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		}
	}
	
	/// <summary>
	/// Also lists INTERNAL_SERVER_ERROR and PARAMETER_ERROR, but no case takes any action.
	/// </summary>
	public void OnUsedPoint( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();

        Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		case Noah.ResultState.INTERNAL_SERVER_ERROR:	//内部エラー
			break;
		case Noah.ResultState.PARAMETER_ERROR:	//パラメータエラー
			break;
		}
	}
	/// <summary>
	/// There is no null check here, so a payload that is not an object is passed on as null.
	/// Nothing happens if no callback is registered on Noah.Instance.
	/// </summary>
	public void OnWidgetStatus( string arg )
	{

		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if (Noah.Instance.widgetStatusCallback != null) {
			Noah.Instance.widgetStatusCallback(obj);
		}
	}
	public void OnWidget( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if (Noah.Instance.widgetCallback != null) {
			Noah.Instance.widgetCallback(obj);
		}
	}
	
	/// <summary>
	/// Each video event is forwarded to its matching Noah callback if one is registered.
	/// </summary>
	public void OnGlossomVideoAvailabilityChange(string arg)
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if (Noah.Instance.glossomVideoAvailabilityChangeCallBack != null) {
			Noah.Instance.glossomVideoAvailabilityChangeCallBack(obj);
		}
	}
	
	public void OnGlossomVideoPlay(string arg)
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if (Noah.Instance.glossomVideoPlayCallBack != null) {
			Noah.Instance.glossomVideoPlayCallBack(obj);
		}
	}
	
	public void OnGlossomVideoReward(string arg)
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if (Noah.Instance.glossomVideoRewardCallBack != null) {
			Noah.Instance.glossomVideoRewardCallBack(obj);
		}
	}

	/// <summary>
	/// Lists the banner states, including no response, ads paused and closed by choice, but none of
	/// them triggers any action.
	/// </summary>
	public void OnBannerView( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		case Noah.ResultState.NO_RESPONSE:		//応答なし
			break;
		case Noah.ResultState.NO_ADVERTISE:		//広告掲載休止
			break;
		case Noah.ResultState.FIEXIBLE_CLOSE:	//任意により閉じる
			break;
		}
	}

	/// <summary>
	/// Only GOOD and BAD change anything; they record the review answer as true or false in the
	/// reward table.
	/// </summary>
	public void OnReview( string arg )
	{
		
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}

		string resultStr = obj["result"].ToString();
		// Fetched before the switch, even for results that do not use it.
		LdbReward l_data = LDB.Instance.GetTable<LdbReward>();
		Noah.ResultState result = Noah.ConvertResultState(System.Int32.Parse(resultStr));
		switch (result) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		case Noah.ResultState.GOOD:			//GOODボタンが押された
			l_data.ReviewDone(true);
			break;
		case Noah.ResultState.BAD:			//BADボタンが押された
			l_data.ReviewDone(false);
			break;
		}
	}
	
	public void OnRewardView( string arg )
	{
		
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}

		string resultStr = obj["result"].ToString();

		switch (Noah.ConvertResultState(System.Int32.Parse(resultStr))) {
		case Noah.ResultState.SEVER_ERROR:		// サーバーエラー
			break;
		case Noah.ResultState.NETWORK_ERROR:		// ネットワーク通信エラー
			break;
		case Noah.ResultState.SUCCESS:			//正常終了
			break;
		}
	}
	
	/// <summary>
	/// Handles only CLOSE and FIEXIBLE_CLOSE, and neither one acts.
	/// </summary>
	public void OnOffer( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}

		string resultStr = obj["result"].ToString();
        switch (Noah.ConvertResultState(System.Int32.Parse(resultStr))) {
		case Noah.ResultState.CLOSE:			//終了
			break;
		case Noah.ResultState.FIEXIBLE_CLOSE:	//任意により閉じる
			break;
		}
	}
	
	/// <summary>
	/// On CLOSE, the banner click goes on to Noah's offer screen. This method and OnWidgetOpenUnity
	/// have no null check on the decoded object.
	/// </summary>
	public void OnBannerClickOfferUnity( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;

		string resultStr = obj["result"].ToString();
		switch (Noah.ConvertResultState(System.Int32.Parse(resultStr))) {
		case Noah.ResultState.CLOSE:			//終了
			Noah.Instance.OfferFromBanner();
			break;
		}
	}
	/// <summary>
	/// On CLOSE, the widget view is opened.
	/// </summary>
	public void OnWidgetOpenUnity( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		
		string resultStr = obj["result"].ToString();
		switch (Noah.ConvertResultState(System.Int32.Parse(resultStr))) {
		case Noah.ResultState.CLOSE:			//終了
			Noah.Instance.WidgetView();
			break;
		}
	}
	public void OnShop( string arg )
	{
		Hashtable obj = NewJSON.JsonDecode(arg) as Hashtable;
		if( obj == null ) {
			return;
		}
		
		string resultStr = obj["result"].ToString();
		switch (Noah.ConvertResultState(System.Int32.Parse(resultStr))) {
		case Noah.ResultState.CLOSE:			//終了
			break;
		case Noah.ResultState.FIEXIBLE_CLOSE:	//任意により閉じる
			break;
		}
	}
	
	/// <summary>
	/// Empty; the callback is accepted and ignored.
	/// </summary>
	public void NoahBannerWallViewControllerDidFnish( string arg )
	{
	}
	public void NoahOfferViewControllerDidDisappear( string arg )
	{
	}
	#endregion
}
