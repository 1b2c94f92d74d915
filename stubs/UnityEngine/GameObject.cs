// Stand-in for the Unity engine: GameObject, Component, Behaviour and the component lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_activeSelf = true;
		[NonSerialized] internal bool m_activeInHierarchy;
		[NonSerialized] Transform m_transform;
		[NonSerialized] internal bool m_keepOnLoad;

		/// <summary>
		/// The layer is a plain field that takes any int, whereas Unity's layer property accepts
		/// only 0 to 31 and logs an error for other values.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be stored as the tag in this stub, while Unity throws a UnityException
		/// when a tag that is not defined in its tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			m_activeInHierarchy = true;
			EngineLoop.Register(this);
		}

		// an asset (a loaded prefab): kept out of the scene, never awake
		internal GameObject(string name, bool asset) : this(name)
		{
			EngineLoop.Unregister(this);
			m_activeInHierarchy = false;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			EngineLoop.UpdateActive(this);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return Lookup.First(this, type, 0, true); }
		public T GetComponent<T>() { return (T)(object)Lookup.First(this, typeof(T), 0, true); }
		public Component GetComponent(string type) { return Lookup.First(this, Lookup.TypeByName(type), 0, true); }
		public Component[] GetComponents(Type type) { return Lookup.Typed<Component>(Lookup.All(this, type, 0, true), type); }
		public T[] GetComponents<T>() { return Lookup.All(this, typeof(T), 0, true).ConvertAll(c => (T)(object)c).ToArray(); }
		public Component GetComponentInChildren(Type type) { return Lookup.First(this, type, 1, false); }
		public T GetComponentInChildren<T>() { return (T)(object)Lookup.First(this, typeof(T), 1, false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)Lookup.First(this, typeof(T), 1, includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return Lookup.Typed<Component>(Lookup.All(this, type, 1, false), type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Lookup.Typed<Component>(Lookup.All(this, type, 1, includeInactive), type); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Lookup.All(this, typeof(T), 1, includeInactive).ConvertAll(c => (T)(object)c).ToArray(); }
		public Component GetComponentInParent(Type type) { return Lookup.First(this, type, -1, false); }
		public T GetComponentInParent<T>() { return (T)(object)Lookup.First(this, typeof(T), -1, false); }

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Broadcast(this, methodName, parameter, true, options); }

		// Find an active object by name, or by a path "a/b" ("/a/b" from a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (var go in EngineLoop.AllGameObjects())
			{
				if (!go.m_activeInHierarchy || go.name != first) continue;
				if (rooted && go.transform.parent != null) continue;
				if (slash < 0) return go;
				var t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.m_activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined only gives an empty array in this stub, unlike Unity, which
		/// throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in EngineLoop.AllGameObjects()) if (go.m_activeInHierarchy && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		internal override void OnEngineDestroy()
		{
			base.OnEngineDestroy();
			foreach (var c in m_components) c.m_destroyed = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }
		public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; EngineLoop.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	// component searches: dir 0 = own object, 1 = own and children (depth first), -1 = own and parents
	static class Lookup
	{
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static Type TypeByName(string name)
		{
			Type t;
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out t)) return t;
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
					foreach (var x in types)
						if (x != null && x.Name == name && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
					if (t != null) break;
				}
				s_types[name] = t;
			}
			return t;
		}

		// an array of the asked type, as Unity gives (so that "as X[]" works)
		internal static T[] Typed<T>(System.Collections.IList list, Type type)
		{
			var arr = (T[])Array.CreateInstance(typeof(T).IsAssignableFrom(type) ? type : typeof(T), list.Count);
			list.CopyTo(arr, 0);
			return arr;
		}

		internal static Component First(GameObject go, Type type, int dir, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(go, type, dir, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}
		internal static List<Component> All(GameObject go, Type type, int dir, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(go, type, dir, includeInactive, list, false);
			return list;
		}
		static bool Collect(GameObject go, Type type, int dir, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (go == null || type == null) return false;
			if (dir == 0 || includeInactive || go.activeInHierarchy)
			{
				foreach (var c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (firstOnly) return true; }
			}
			if (dir > 0)
			{
				foreach (var child in go.transform.m_children.ToArray())
					if (Collect(child.gameObject, type, dir, includeInactive, list, firstOnly)) return true;
			}
			else if (dir < 0 && go.transform.parent != null)
				return Collect(go.transform.parent.gameObject, type, dir, includeInactive, list, firstOnly);
			return false;
		}
	}
}
