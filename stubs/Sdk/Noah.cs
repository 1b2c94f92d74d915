// Stand-in for the NoahUnity ad/reward SDK and its JSON helper NewJSON: nothing is shown, nothing is earned, and a
// Connect reports a network error to the scene's NoahHandlerInterface objects on a later frame.
using System;
using System.Collections;
using System.Text.Json;
using UnityEngine;

namespace NoahUnity
{
	public interface NoahHandlerInterface
	{
		void OnConnect(string arg);
	}

	public class Noah
	{
		public enum ResultState { SUCCESS, SEVER_ERROR, NETWORK_ERROR, INTERNAL_SERVER_ERROR, PARAMETER_ERROR, NO_RESPONSE, NO_ADVERTISE, FIEXIBLE_CLOSE, CLOSE, GOOD, BAD }
		public enum BannerSize { BANNER_SIZE_320_50, BANNER_SIZE_728_90 }
		public enum BannerEffect { EFFECT_FADE_OUT }
		public enum Orientation { LANDSCAPE, Landscape = LANDSCAPE }

		static Noah s_instance;
		public static Noah Instance { get { return s_instance ?? (s_instance = new Noah()); } }

		public Action<Hashtable> widgetStatusCallback;
		public Action<Hashtable> widgetCallback;
		public Action<Hashtable> glossomVideoAvailabilityChangeCallBack;
		public Action<Hashtable> glossomVideoPlayCallBack;
		public Action<Hashtable> glossomVideoRewardCallBack;

		public static ResultState ConvertResultState(int result) { return (ResultState)result; }

		public void SetDebugMode(bool debug) { }
		public void SetSSLConnectFlag(bool ssl) { }

		public void Connect(string consumerKey, string secretKey, string actionId)
		{
			string arg = "{\"result\":" + (int)ResultState.NETWORK_ERROR + "}";
			SdkCallbacks.Later(() =>
			{
				foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
					if (mb is NoahHandlerInterface handler) handler.OnConnect(arg);
			});
		}

		public void Suspend() { }
		public void Resume() { }
		public void Close() { }
		public string GetNoahID() { return string.Empty; }
		public void SetGUID(string guid, Action<Hashtable> callback) { }
		public bool GetOfferFlag() { return false; }
		public int GetRewardNum() { return 0; }
		public void SetOfferWebViewOrientation(Orientation orientation) { }
		public void OfferGlobalOrientation(string guid, Action<Hashtable> callback) { }
		public void OfferFromBanner() { }
		public void WidgetView() { }
		public void Review(Action<Hashtable> callback) { }
		public Vector2 GetBannerSize(BannerSize size) { return size == BannerSize.BANNER_SIZE_728_90 ? new Vector2(728f, 90f) : new Vector2(320f, 50f); }
		public void ShowBannerView(BannerSize size, float x, float y, Action<Hashtable> callback) { }
		public void SetBannerEffect(BannerEffect effect) { }
		public void CloseBanner() { }
	}
}

// the SDK's JSON reader: objects become Hashtable, arrays ArrayList, numbers double (long when whole)
public static class NewJSON
{
	public static object JsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json)) return null;
		try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
		catch (JsonException) { return null; }
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var h = new Hashtable();
				foreach (var p in e.EnumerateObject()) h[p.Name] = Convert(p.Value);
				return h;
			case JsonValueKind.Array:
				var a = new ArrayList();
				foreach (var v in e.EnumerateArray()) a.Add(Convert(v));
				return a;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
