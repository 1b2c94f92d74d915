/*
 * Holds fixed addresses for the game's web pages, all built once from one base. The base is the
 * GAME_WEB_URL environment variable when it is set; otherwise it is the game server's scheme and
 * host plus "web/".
 */
using System;

/// <summary>
/// ゲームのWebページのURL. 置き場所は設定 GAME_WEB_URL (無ければゲームサーバーの web/ 以下)
/// </summary>
public static class UrlInfo
{
	/// <summary>
	/// Paths are appended with no separator, so the base needs its own trailing slash.
	/// </summary>
	private static readonly string WEB = Environment.GetEnvironmentVariable("GAME_WEB_URL") ?? (NwConfig.scheme + "://" + NwConfig.host + "web/");

	public static readonly string TERMS_OF_SERVICE							= WEB + "terms";
	public static readonly string PRIVACY_POLICY							= WEB + "privacy";
	public static readonly string ACT_ON_SPECIFIED_COMMERCIAL_TRANSACTIONS	= WEB + "law";
	public static readonly string INVITE									= WEB + "invite?code=";	// 後ろに招待コード
	public static readonly string INVITE_CODE_ENTER							= WEB + "invite/enter";
	public static readonly string STORE										= WEB + "store";
	public static readonly string STORE_AMAZON								= WEB + "store/amazon";
	public static readonly string LINE										= "line://msg/text/";	// 後ろに送る文
}
