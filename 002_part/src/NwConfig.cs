using System;

/// <summary>
/// Network settings: the game server's address, the client version and the asset paths, and the
/// keys for signing and encryption. Each is read from an environment variable; none is built in.
/// </summary>
public class NwConfig
{
	// GAME_SERVER_URL: scheme, host, port and path of the game server
	static readonly Uri server_uri = new Uri(Setting("GAME_SERVER_URL", "http://127.0.0.1:8080/"));

	public static string scheme = server_uri.Scheme;
	// host (and port) with a trailing "/", as "https://" + host + "resources/" reads it
	public static string host = server_uri.Authority + server_uri.AbsolutePath.TrimEnd('/') + "/";

	public static string client_ver_string = Setting("GAME_CLIENT_VERSION", "1.0.0");

	public static string ASSETBUNDLE_URL = Setting("GAME_ASSETBUNDLE_URL", scheme + "://" + host);
	public static string cdn_path = Setting("GAME_CDN_PATH", "cdn");

	// 署名と暗号の鍵
	public static string hash_key = Setting("GAME_HASH_KEY", string.Empty);
	public static string rj256_key = Setting("GAME_RJ256_KEY", string.Empty);
	public static string rj256_iv = Setting("GAME_RJ256_IV", string.Empty);
	public static string atom_secret_key = Setting("GAME_ATOM_SECRET_KEY", string.Empty);

	static string Setting(string name, string default_value)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? default_value : value;
	}
}
