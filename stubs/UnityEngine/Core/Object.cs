// Stand-in for UnityEngine (Unity 4 API): Object, with Unity's "fake null", Instantiate, Destroy — not the real engine; keeps state, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal bool m_Destroyed;
		string m_Name;
		readonly int m_Id = ++s_NextId;

		public string name
		{
			get { var c = this as Component; return c != null ? (c.gameObject != null ? c.gameObject.name : "") : (m_Name ?? ""); }
			set { var c = this as Component; if (c != null) { if (c.gameObject != null) c.gameObject.name = value; } else m_Name = value; }
		}

		/// <summary>
		/// IDs here count up from 1 in creation order for every object, while Unity gives objects
		/// made at run time negative IDs; only that each ID differs within one run holds for both.
		/// </summary>
		public int GetInstanceID() { return m_Id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
		public override int GetHashCode() { return m_Id; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var clone = GameObject.CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			clone.transform.m_LocalPosition = go.transform.position;
			clone.transform.m_LocalRotation = go.transform.rotation;
			foreach (var kv in map)
				if (kv.Key is Component src && !(src is Transform))
				{
					CopyFields(src, kv.Value, map, src.GetType().Namespace == "UnityEngine");
					((Component)kv.Value).AfterClone(src);
				}
			Engine.AddTree(clone);
			return original is GameObject ? (Object)clone : map[original];
		}

		// Unity copies the serialized fields of scripts (public or [SerializeField]) and all state of built-in components;
		// references into the cloned hierarchy are pointed at their copies.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object v = f.GetValue(src);
					if (CopyValue(ref v, f.FieldType, map, all, 0)) f.SetValue(dst, v);
				}
		}

		static bool CopyValue(ref object v, Type type, Dictionary<Object, Object> map, bool all, int depth)
		{
			if (v == null) return true;
			if (v is Object o) { if (map != null && map.TryGetValue(o, out var c)) v = c; return true; }
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
			if (depth > 8) return false;
			if (v is Array arr && arr.Rank == 1)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) { object e = arr.GetValue(i); if (CopyValue(ref e, t.GetElementType(), map, all, depth + 1)) na.SetValue(e, i); }
				v = na; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e0 in (IList)v) { object e = e0; if (CopyValue(ref e, t.GetGenericArguments()[0], map, all, depth + 1)) nl.Add(e); }
				v = nl; return true;
			}
			if (t.IsSerializable && !(v is IEnumerable) && !(v is Delegate) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(t);
				CopyFields(v, n, map, all);
				v = n; return true;
			}
			return all;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.m_KeepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				else foreach (var c in go.m_Components) if (type.IsInstanceOfType(c) && Alive(c)) list.Add(c);
			}
			var arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (Object[])arr;
		}
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
	}
}
