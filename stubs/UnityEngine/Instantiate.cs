// Stand-in for the Unity engine: Instantiate, a copy of an object tree with its components' serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcRoot == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var map1 = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance) { { original, copy } };
				CopyFields(original, copy, map1, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(srcRoot, map, true);
			foreach (var pair in map)
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map, 0);
					if (pair.Key is Behaviour b) ((Behaviour)pair.Value).m_enabled = b.m_enabled;
				}
			root.name = srcRoot.name + "(Clone)";
			if (parent != null) root.transform.SetParent(parent, worldStays);
			if (place != null) place(root.transform);
			root.m_activeSelf = srcRoot.m_activeSelf;
			EngineLoop.UpdateActive(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool isRoot)
		{
			var go = new GameObject(src.name);
			go.m_activeSelf = !isRoot && src.m_activeSelf;
			go.m_activeInHierarchy = false;
			go.layer = src.layer; go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = go;
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in src.transform.m_children.ToArray())
			{
				var cc = CopyTree(child.m_gameObject, map, false);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		static readonly Assembly s_engine = typeof(Object).Assembly;

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == s_engine;
					if (!serialized) continue;
					object v = f.GetValue(src);
					if (Copy(f.FieldType, v, map, depth, out object nv)) f.SetValue(dst, nv);
				}
		}

		// the copied value of a field: Objects of the tree map to their copies, lists and arrays are new, plain serializable classes deep
		static bool Copy(Type type, object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null || type.IsPrimitive || type.IsEnum || v is string) return true;
			if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
			if (type.IsValueType) return true;
			if (depth > 7) return false;
			if (v is Array arr)
			{
				if (arr.Rank != 1) return false;	// the engine serializes no multi-dimensional array
				var et = arr.GetType().GetElementType();
				if (et.IsValueType || et == typeof(string)) { result = arr.Clone(); return true; }
				var na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) { Copy(et, arr.GetValue(i), map, depth + 1, out object e); na.SetValue(e, i); }
				result = na; return true;
			}
			var vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = vt.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (var e in (IList)v) { Copy(et, e, map, depth + 1, out object ne); nl.Add(ne); }
				result = nl; return true;
			}
			if (vt.Namespace != null && vt.Namespace.StartsWith("System")) return false;
			if (vt.IsDefined(typeof(SerializableAttribute), false) && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map, depth + 1);
				result = n; return true;
			}
			// An object of any other class, one without [Serializable] for instance, is shared by
			// reference with the clone here, whereas Unity does not serialize such a field, so the
			// clone keeps whatever its own field initializer gives.
			return true;
		}
	}
}
