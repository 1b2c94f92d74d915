// Stand-in for the PnoteUnity push-notification SDK (Pnote, PnoteHandler, PnotePluginBinding): it keeps the handler delegates and registers nothing.
using System;

namespace Dorbetor.PnoteUnity
{
	public static class PnoteHandler
	{
		public delegate void DeviceTokenReceived(string deviceToken);
		public delegate void DeviceTokenReceiveError(string response);
		public delegate void DeviceTokenRegistered(string response);
		public delegate void RemoteNotificationReceived(string userInfoJson);
		public delegate void PnoteDebugMessage(string response);

		public static DeviceTokenReceived deviceTokenReceivedDelegate;
		public static DeviceTokenReceiveError deviceTokenReceiveErrorDelegate;
		public static DeviceTokenRegistered deviceTokenRegisteredDelegate;
		public static RemoteNotificationReceived remoteNotificationReceivedDelegate;
		public static PnoteDebugMessage pnoteDebugMessageDelegate;
	}

	public class Pnote
	{
		static Pnote s_instance;
		public static Pnote Instance { get { return s_instance ?? (s_instance = new Pnote()); } }

		public void DeviceRegist(string deviceToken, string appId, string secretKey, string guid, string noahId) { }
		public void DeviceUnregist() { }
		public void MessageRegist(string guidFrom, string guidTo, string message, string type) { }
		public void RegisterLocalPush(int pushId, string message, DateTime pushTime, string sound, int badge) { }
	}
}

// the push SDK's older static binding, called by the debug screen: registers nothing
public static class PnotePluginBinding
{
	public static void Regist(string guid) { }
	public static void Unregist() { }
	public static void SendMessage(string message, string guidFrom, string guidTo) { }
}
