/*
 * Reads and writes the Android system clipboard as plain text through Unity's Java bridge,
 * starting from the current UnityPlayer activity. It relies on AndroidJavaClass, so it only works
 * on the Android runtime.
 */
using UnityEngine;

public class ClipboardHelper : MonoBehaviour 
{
	public static string value
	{
		get
		{
			AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
			//クリップボードを取得
			AndroidJavaObject objClipboard = objActivity.Call<AndroidJavaObject>("getSystemService","clipboard");
			AndroidJavaObject objClipData = objClipboard.Call<AndroidJavaObject>("getPrimaryClip");
			// The getter returns the text of the first item of the primary clip.
			AndroidJavaObject objClipItem = objClipData.Call<AndroidJavaObject>("getItemAt", 0);
			return objClipItem.Call<string>("getText");
		}
		set
		{
			AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
			// The setter posts its work to the activity's UI thread. There it builds a plain-text
			// ClipData labelled "simple text" from the captured value and sets it as the primary
			// clip.
			objActivity.Call ("runOnUiThread",new AndroidJavaRunnable(() => 
			{
				//クリップボードを取得
				AndroidJavaObject objClipboard = objActivity.Call<AndroidJavaObject>("getSystemService","clipboard");
				AndroidJavaClass clsClipData = new AndroidJavaClass("android.content.ClipData");
				AndroidJavaObject objSetValue = clsClipData.CallStatic<AndroidJavaObject>("newPlainText","simple text", value);
				objClipboard.Call("setPrimaryClip", objSetValue);
			}));
		}
	}
}
