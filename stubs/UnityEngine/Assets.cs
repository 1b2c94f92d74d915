// Stand-in for the Unity engine: Resources, AssetBundle, TextAsset and Caching; what the project does not hold loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		// a path without a type: a texture when the path names a texture folder, else a GameObject
		public static Object Load(string path)
		{
			return Load(path, path.IndexOf("Texture", StringComparison.OrdinalIgnoreCase) >= 0 ? typeof(Texture2D) : typeof(GameObject));
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object o;
			if (s_cache.TryGetValue(key, out o) && o) return o;
			o = EngineLoop.ResourceProvider != null ? EngineLoop.ResourceProvider(path, systemTypeInstance) : null;
			if (o == null) o = Assets.Placeholder(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
			s_cache[key] = o;
			return o;
		}
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		internal static void Clear() { s_cache.Clear(); }
	}

	public class AssetBundle : Object
	{
		internal readonly List<Object> m_assets = new List<Object>();

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		// a named asset of the bundle, else a blank one of the type asked for (a GameObject for Object)
		public Object LoadAsset(string name, Type type)
		{
			string bare = Path.GetFileNameWithoutExtension(name ?? "");
			foreach (var a in m_assets)
				if (type.IsInstanceOfType(a) && (a.name == name || a.name == bare)) return a;
			var o = Assets.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, bare);
			m_assets.Add(o);
			return o;
		}
		public Object[] LoadAllAssets(Type type) { return Lookup.Typed<Object>(m_assets.FindAll(a => type.IsInstanceOfType(a)), type); }
		public T[] LoadAllAssets<T>() where T : Object { return (T[])LoadAllAssets(typeof(T)); }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var a in m_assets) EngineLoop.DestroyNow(a);
			m_assets.Clear();
			m_destroyed = true;
		}

		// A bundle's bytes, as the stand-in reads them: a JSON array (or {"assets": [...]}) of assets, each
		// {"type": "<class>", "name": "<name>", "<field>": <value>, ...}; a TextAsset takes "text". Other bytes: an empty bundle.
		internal static AssetBundle FromBytes(byte[] data)
		{
			var ab = new AssetBundle();
			if (data == null || data.Length == 0) return ab;
			try
			{
				using (var doc = JsonDocument.Parse(data))
				{
					var root = doc.RootElement;
					if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("assets", out var list)) root = list;
					if (root.ValueKind != JsonValueKind.Array) return ab;
					foreach (var e in root.EnumerateArray())
					{
						var type = Assets.TypeByName(e.TryGetProperty("type", out var t) ? t.GetString() : "TextAsset");
						if (type == null) continue;
						var o = Assets.Placeholder(type, e.TryGetProperty("name", out var n) ? n.GetString() : "");
						foreach (var p in e.EnumerateObject())
						{
							if (p.Name == "type" || p.Name == "name") continue;
							if (o is TextAsset ta && p.Name == "text") { ta.m_bytes = Encoding.UTF8.GetBytes(p.Value.GetString() ?? ""); continue; }
							var f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
							if (f != null) { f.SetValue(o, p.Value.Deserialize(f.FieldType, Assets.JsonOptions)); continue; }
							var pr = type.GetProperty(p.Name);
							if (pr != null && pr.CanWrite) pr.SetValue(o, p.Value.Deserialize(pr.PropertyType, Assets.JsonOptions));
						}
						ab.m_assets.Add(o);
					}
				}
			}
			catch (JsonException) { }
			return ab;
		}
	}

	public static class Caching
	{
		public static int expirationDelay { get; set; }
		public static bool IsVersionCached(string url, int version) { return File.Exists(Assets.CacheFile(url, version)); }
	}

	static class Assets
	{
		internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

		// a blank asset of the type: a GameObject kept out of the scene, a blank texture, an empty text, a new ScriptableObject
		internal static Object Placeholder(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, true);
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true).AddComponent(type);
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		internal static Type TypeByName(string name)
		{
			if (name == null) return null;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name, false) ?? asm.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Object).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static string CacheFile(string url, int version)
		{
			var hash = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(url ?? "")));
			return Path.Combine(Application.temporaryCachePath, "bundles", hash + "_" + version);
		}
	}
}
