/*
 * Routes the native SktPlugin's log text into Unity's console by handing the plugin a function
 * pointer to a Debug.Log delegate.
 */
using UnityEngine;
using System.Runtime.InteropServices;
 
public class NativePluginDebugLog
{
    [DllImport("SktPlugin", EntryPoint = "Plugin_SetDebugLog")]
    public  static extern void Plugin_SetDebugLog(System.IntPtr logFunction);
  	

	private const string LIB = "SktPlugin";
	static System.Action<string> al;
	private delegate void DebugLogCallback(string text);
	static DebugLogCallback nativeCallback;
		
	public static void SetDebugLog()
	{
		System.Action<string> callback = delegate(string text) {
			Debug.Log(text);
		};
		al = callback;
		// Stored statically so the delegate isn't collected while native code still holds its
		// pointer.
		nativeCallback = new DebugLogCallback( callback );

		Plugin_SetDebugLog( Marshal.GetFunctionPointerForDelegate( nativeCallback ) );
	}
}
