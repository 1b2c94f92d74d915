// Stand-in for the small platform plugins: the FoxPlugin ad-tracking SDK (sends nothing) and the Android custom URL scheme
// plugin CustomUrlSchemeAndroid (the app was not started from a URL scheme, so both answer empty).
public static class FoxPlugin
{
	public static void sendConversion(string returnUrl) { }
	public static void sendStartSession() { }
	public static void sendLtv(int ltvId) { }
}

public static class CustomUrlSchemeAndroid
{
	public static string GetLaunchedUrlScheme(string schemeName, bool delete) { return string.Empty; }
	public static string GetLaunchedUrlQuery(string schemeName, bool delete) { return string.Empty; }
}
