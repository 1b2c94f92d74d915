using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Pnote管理クラス
/// </summary>
public class PnoteManager : MonoBehaviour
{
	// PnoteのID
	public static readonly string	DEBUG_SUFFIX = "D";
	private static readonly string	APP_ID		= "YOUR_APP_ID";
	private static readonly string	SECRET_KEY	= "YOUR_SECRET_KEY";

	// インスタンス
	private static PnoteManager instance;

	// デバイストークン
	private string deviceToken = string.Empty;

	// Android用変数
#if UNITY_ANDROID
	private AndroidJavaClass jcFcmUtil;
#endif

	public static PnoteManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;

		Dorbetor.PnoteUnity.PnoteHandler.deviceTokenReceivedDelegate			= new Dorbetor.PnoteUnity.PnoteHandler.DeviceTokenReceived(OnDeviceTokenReceived);
		Dorbetor.PnoteUnity.PnoteHandler.deviceTokenReceiveErrorDelegate		= new Dorbetor.PnoteUnity.PnoteHandler.DeviceTokenReceiveError(OnDeviceTokenReceiveError);
		Dorbetor.PnoteUnity.PnoteHandler.deviceTokenRegisteredDelegate			= new Dorbetor.PnoteUnity.PnoteHandler.DeviceTokenRegistered(OnDeviceTokenRegistered);
		Dorbetor.PnoteUnity.PnoteHandler.remoteNotificationReceivedDelegate		= new Dorbetor.PnoteUnity.PnoteHandler.RemoteNotificationReceived(OnRemoteNotificationReceived);
		Dorbetor.PnoteUnity.PnoteHandler.pnoteDebugMessageDelegate				= new Dorbetor.PnoteUnity.PnoteHandler.PnoteDebugMessage(OnPnoteDebugMessage);

		//-------------------------------------------------
		// androidの場合頭出しをする
		//-------------------------------------------------
#if UNITY_ANDROID
		AndroidJavaClass jcUPlayer	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo	= jcUPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		jcFcmUtil				= new AndroidJavaClass("com.dorbetor.sktksfcmutil.FirebaseUtil");
		jcFcmUtil.CallStatic("init", jo);	
#endif

	}

	void Start()
	{
	}

	/**
	* デバイストークン受信リスナー
	 */
	private void OnDeviceTokenReceived(string deviceToken)
	{
		this.deviceToken = deviceToken;
	}

	/**
	* デバイストークン受信エラーリスナー
	 */
	private void OnDeviceTokenReceiveError(string response)
	{
	}

	/**
	* デバイストークン登録成功リスナー
	 */
	private void OnDeviceTokenRegistered(string response)
	{
	}

	/**
	* リモート通知受信リスナー
	 */
	private void OnRemoteNotificationReceived(string userInfoJson)
	{
	}

	/**
	* デバッグメッセージ受信リスナー
	 */
	private void OnPnoteDebugMessage(string response)
	{
	}

	/**
	 * プッシュサーバーにデバイス登録
	 **/
	public void Regist(string guid)
	{
		Dorbetor.PnoteUnity.Pnote.Instance.DeviceRegist(deviceToken, APP_ID, SECRET_KEY, guid, NetworkManager.Instance.noah_id);
	}
	/**
	 * プッシュサーバーからデバイス解除
	 **/
	public void Unregist()
	{
		Dorbetor.PnoteUnity.Pnote.Instance.DeviceUnregist();
	}
	/**
	 * プッシュサーバーからのメッセージ登録
	 **/
	public void SendMessage(string message, string guidFrom, string guidTo)
	{
		Dorbetor.PnoteUnity.Pnote.Instance.MessageRegist(guidFrom, guidTo, message, "1");
	}

    /**
    * ローカルのプッシュ通知を予約
    **/
    public void RegisterLocalPush(int pushId, string message,DateTime pushTime,string sound= null, int badge= 0)
    {
        Dorbetor.PnoteUnity.Pnote.Instance.RegisterLocalPush(pushId, message, pushTime,sound,badge);
    }
}
