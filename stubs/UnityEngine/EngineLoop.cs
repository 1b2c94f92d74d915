// Stand-in for the Unity engine: the frame loop Unity runs (lifecycle calls, coroutines, Invoke, destroys), SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Each frame moves the clock by this fixed step, where Unity's frame time follows the real
		/// time the frame took.
		/// </summary>
		public const float FrameStep = 1f / 30f;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_routines = new List<Coroutine>();
		static readonly List<InvokeItem> s_invokes = new List<InvokeItem>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, int, Type), MethodInfo> s_methods = new Dictionary<(Type, string, int, Type), MethodInfo>();
		internal static readonly List<Func<bool>> s_pending = new List<Func<bool>>();

		sealed class InvokeItem { public MonoBehaviour mb; public string method; public float at, repeat; }

		// ---- the frame ----

		public static void RunFrame()
		{
			// Unity never holds a frame for web requests; here every frame first waits up to 100
			// ms of real time for the pending ones to finish.
			WaitForPending(100);
			Time.Advance(FrameStep);
			RunStarts();
			// This loop calls no FixedUpdate or OnGUI, both of which Unity calls in its frame
			// loop.
			foreach (var mb in LiveBehaviours()) if (mb.m_started && Alive(mb)) CallMethod(mb, "Update");
			RunInvokes();
			StepRoutines(false);
			foreach (var mb in LiveBehaviours()) if (mb.m_started && Alive(mb)) CallMethod(mb, "LateUpdate");
			StepRoutines(true);
			RunDestroys();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				RunFrame();
			}
			return done();
		}

		// set by the host: builds the objects of a scene that Application.LoadLevel loads
		public static Action<string> LevelLoader;
		// set by the host or a test: gives the asset for a Resources.Load path and type (null: a blank placeholder)
		public static Func<string, Type, Object> ResourceProvider;

		/// <summary>
		/// Objects are destroyed and the loader runs at once, inside the call, while Unity does not
		/// finish a level load within the call that asks for it.
		/// </summary>
		internal static void LoadLevel(string name)
		{
			foreach (var go in s_objects.ToArray())
				if (go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
			if (LevelLoader != null) LevelLoader(name);
		}

		public static void Reset()
		{
			foreach (var go in s_objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			foreach (var go in s_objects.ToArray()) DestroyNow(go);
			s_objects.Clear(); s_routines.Clear(); s_invokes.Clear(); s_destroys.Clear();
			lock (s_pending) s_pending.Clear();
			Time.ResetClock();
			Resources.Clear();
			Application.ResetPaths();
		}

		// let web requests that are in flight finish, up to ms milliseconds
		static void WaitForPending(int ms)
		{
			var until = DateTime.UtcNow.AddMilliseconds(ms);
			while (DateTime.UtcNow < until)
			{
				lock (s_pending)
				{
					s_pending.RemoveAll(f => f());
					if (s_pending.Count == 0) return;
				}
				System.Threading.Thread.Sleep(1);
			}
		}

		static bool Alive(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.m_activeInHierarchy; }

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in s_objects.ToArray())
				if (go.m_activeInHierarchy && !go.m_destroyed)
					foreach (var c in go.m_components)
						if (c is MonoBehaviour mb && Alive(mb)) list.Add(mb);
			return list;
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (var mb in LiveBehaviours())
				{
					if (mb.m_started || !Alive(mb)) continue;
					mb.m_started = any = true;
					CallLifecycle(mb, "Start");
				}
				if (!any) break;
			}
		}

		// ---- lifecycle ----

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static void Unregister(GameObject go) { s_objects.Remove(go); }
		internal static IEnumerable<GameObject> AllGameObjects() { return s_objects.ToArray(); }

		// the active scene's objects of the type
		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			foreach (var go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.m_activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && c.m_gameObject.m_activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_awoken) { mb.m_awoken = true; CallLifecycle(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.m_gameObject.m_activeInHierarchy)
			{
				mb.m_enableCalled = true;
				CallLifecycle(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb, bool stopRoutines)
		{
			if (stopRoutines) StopRoutines(mb, r => true);
			if (mb.m_enableCalled) { mb.m_enableCalled = false; CallLifecycle(mb, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.m_gameObject != null && mb.m_gameObject.m_activeInHierarchy)
			{
				if (mb.m_enabled) Activate(mb); else Deactivate(mb, false);
			}
		}

		// recompute activeInHierarchy of go and its children; Awake/OnEnable or OnDisable as it changes
		internal static void UpdateActive(GameObject go)
		{
			var p = go.transform.m_parent;
			bool want = go.m_activeSelf && !go.m_destroyed && (p == null || p.m_gameObject.m_activeInHierarchy);
			if (want == go.m_activeInHierarchy) return;
			go.m_activeInHierarchy = want;
			foreach (var c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed)
				{
					if (want) Activate(mb); else Deactivate(mb, true);
				}
			foreach (var child in go.transform.m_children.ToArray()) UpdateActive(child.m_gameObject);
		}

		internal static void QueueDestroy(Object obj, float t) { s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		static void RunDestroys()
		{
			var due = s_destroys.FindAll(d => d.Value <= Time.time);
			s_destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (var d in due) if (!d.Key.m_destroyed) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is Transform tr) { obj = tr.m_gameObject; if (obj == null) return; }
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Subtree(go, all);
				foreach (var g in all)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour mb) Deactivate(mb, true);
				foreach (var g in all)
					foreach (var c in g.m_components.ToArray())
						if (c is MonoBehaviour mb) EndBehaviour(mb);
				var p = go.transform.m_parent;
				if (p != null) p.m_children.Remove(go.transform);
				foreach (var g in all) { s_objects.Remove(g); g.m_activeInHierarchy = false; g.OnEngineDestroy(); }
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { Deactivate(mb, true); EndBehaviour(mb); }
				if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
				c.OnEngineDestroy();
			}
			else obj.OnEngineDestroy();
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			s_invokes.RemoveAll(i => i.mb == (object)mb);
			if (mb.m_awoken && !mb.m_destroyed) CallLifecycle(mb, "OnDestroy");
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.m_children.ToArray()) Subtree(child.m_gameObject, into);
		}

		// ---- reflection calls ----

		// a method by name on the type or its bases, public or not, with argc parameters (taking arg when argc is 1)
		internal static MethodInfo FindMethod(Type type, string name, int argc, object arg)
		{
			var key = (type, name, argc, arg == null ? null : arg.GetType());
			MethodInfo found;
			lock (s_methods)
			{
				if (s_methods.TryGetValue(key, out found)) return found;
				for (var t = type; t != null && found == null; t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						var ps = m.GetParameters();
						if (ps.Length != argc) continue;
						if (argc == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
						if (argc == 1 && arg == null && ps[0].ParameterType.IsValueType) continue;
						found = m; break;
					}
				s_methods[key] = found;
			}
			return found;
		}

		internal static bool CallMethod(object target, string name)
		{
			var m = FindMethod(target.GetType(), name, 0, null);
			if (m == null) return false;
			Call(m, target, null);
			return true;
		}

		// a lifecycle message; an IEnumerator result runs as a coroutine
		static void CallLifecycle(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0, null);
			if (m == null) return;
			if (Call(m, mb, null) is IEnumerator e && name == "Start") StartRoutine(mb, e, null);
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string methodName)
		{
			if (e == null) return null;
			if (mb.m_gameObject == null || !mb.m_gameObject.m_activeInHierarchy || mb.m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var r = new Coroutine { owner = mb, root = e, methodName = methodName };
			r.stack.Push(e);
			s_routines.Add(r);
			Advance(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (var r in s_routines.ToArray())
				if (r.owner == (object)mb && which(r)) { r.done = true; s_routines.Remove(r); }
		}

		// run the routine until it yields something to wait for
		static void Advance(Coroutine r)
		{
			while (!r.done)
			{
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; r.stack.Clear(); }
				if (!more)
				{
					if (r.stack.Count > 0) r.stack.Pop();
					if (r.stack.Count == 0) { r.done = true; s_routines.Remove(r); }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator inner) { r.stack.Push(inner); continue; }
				r.wait = y;
				r.waitFrame = Time.frameCount;
				if (y is WaitForSeconds w) r.waitUntil = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine r, bool endOfFrame)
		{
			var y = r.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y is WaitForSeconds) return Time.time >= r.waitUntil;
			if (y is Coroutine c) return c.done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation op) return op.isDone;
			return r.waitFrame < Time.frameCount;
		}

		static void StepRoutines(bool endOfFrame)
		{
			foreach (var r in s_routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner.m_destroyed || !r.owner.m_gameObject.m_activeInHierarchy) { r.done = true; s_routines.Remove(r); continue; }
				if (Ready(r, endOfFrame)) Advance(r);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeItem { mb = mb, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			s_invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_invokes.Exists(i => i.mb == (object)mb && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (var i in s_invokes.ToArray())
			{
				if (i.at > Time.time || !s_invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.at += i.repeat; else s_invokes.Remove(i);
				if (!i.mb.m_destroyed && i.mb.m_gameObject.m_activeInHierarchy) CallMethod(i.mb, i.method);
			}
		}
	}

	static class Messages
	{
		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool any = false;
			var list = new List<GameObject>();
			Collect(go, list);
			foreach (var g in list) any |= Deliver(g, method, value, hasValue);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			if (!go.activeInHierarchy) return;
			into.Add(go);
			foreach (var c in go.transform.m_children.ToArray()) Collect(c.m_gameObject, into);
		}

		static bool Deliver(GameObject go, string method, object value, bool hasValue)
		{
			bool any = false;
			if (go == null || go.m_destroyed || !go.m_activeInHierarchy) return false;
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				MethodInfo m = hasValue ? EngineLoop.FindMethod(c.GetType(), method, 1, value) : null;
				object[] args = null;
				if (m != null) args = new[] { value };
				else m = EngineLoop.FindMethod(c.GetType(), method, 0, null);
				if (m == null) continue;
				any = true;
				var result = EngineLoop.Call(m, c, args);
				if (result is IEnumerator e) EngineLoop.StartRoutine((MonoBehaviour)c, e, null);
			}
			return any;
		}
	}
}
