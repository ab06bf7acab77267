// Stand-in for UnityEngine (Unity 4 API): GameObject — not the real engine; keeps state, draws nothing.
// Placeholder rules (scenes are not written):
// - GameObject.Find(name or path) returns the active match; if nothing of that name/path exists at all it makes a placeholder
//   (with the missing parents of the path) which later look-ups find; an existing but inactive match gives null, as in Unity.
// - FindWithTag/FindGameObjectWithTag make a placeholder named after the tag when no active object has it;
//   they are found again after.
// - Transform.Find/FindChild on a placeholder make the missing child, except a numbered name (ending in digits) numbered 10 or
//   more, so loops like `for (i < t.childCount) t.Find("Item" + i)` end; on other objects a miss is null.
// - A placeholder answers GetComponent<T>/GetComponent(Type)/GetComponentInChildren with a blank T added to itself when it has
//   none (not for abstract types or interfaces); plural GetComponents* only return what exists. Other objects answer null.
// - A placeholder at the root asked for transform.parent gets a placeholder parent (one level only, so walks up end).
// - Placeholders made while the boot scene (GameStart) is loaded stand for its UI, which the game keeps under its kept roots:
//   they survive level loads.
// - {dataPath}/Scenes/<level>.txt and {dataPath}/Scenes/<level>/*.txt, where present, lists the objects of that scene that the scripts reach without a look-up by
//   name (children they enumerate, objects whose own Awake registers them) and the inspector values the scripts read: one
//   `path[: Component ...]` or `path: Component.member = value` a line, made as placeholders when the level loads (Engine).
// - A .prefab file holds the same lines for the prefab's tree; an empty one is a blank prefab.
// - Prefabs from Resources/AssetBundle are placeholder assets (outside the scene); their Instantiate copies are placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Placeholder, m_Asset, m_KeepOnLoad, m_TopPlaceholder, m_Boot;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			var tr = new Transform();
			tr.m_GameObject = this;
			m_Components.Add(tr);
			if (!asset) Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (var t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Asset) return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			Engine.ChangeActive(this, () => m_ActiveSelf = value);
		}

		internal List<GameObject> Tree(bool includeInactive)
		{
			var list = new List<GameObject>();
			Collect(transform, list, includeInactive);
			return list;
		}
		static void Collect(Transform t, List<GameObject> list, bool includeInactive)
		{
			if (!includeInactive && !t.m_GameObject.m_ActiveSelf) return;
			list.Add(t.m_GameObject);
			foreach (var c in t.m_Children.ToArray()) Collect(c, list, includeInactive);
		}

		// --- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			var t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Own(rc.m_Type) == null && !rc.m_Type.IsAbstract) AddComponent(rc.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		Component Own(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		internal Component Blank(Type type)
		{
			if (!m_Placeholder || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
				|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return AddComponent(type);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Own(type) ?? Blank(type); }
		public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }
		public Component[] GetComponents(Type type) { return ToArray(type, new List<GameObject> { this }); }

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (activeInHierarchy || m_Asset) foreach (var g in Tree(false)) { var c = g.Own(type); if (c != null) return c; }
			return Blank(type);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return (T[])GetComponentsInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return ToArray(type, includeInactive ? Tree(true) : activeInHierarchy || m_Asset ? Tree(false) : new List<GameObject>());
		}
		static Component[] ToArray(Type type, List<GameObject> objs)
		{
			var list = new List<Component>();
			foreach (var g in objs) foreach (var c in g.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			var arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (Component[])arr;
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// --- messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(new List<GameObject> { this }, methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(Tree(false), methodName, parameter, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		// --- look-ups
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			var found = FindPath(name, true);
			if (found != null) return found;
			if (FindPath(name, false) != null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			GameObject root = null;
			foreach (var g in Engine.SceneObjects()) if (g.name == parts[0] && g.activeInHierarchy && (!rooted || g.transform.m_Parent == null)) { root = g; break; }
			if (root == null) root = Placeholder(parts[0], null);
			var t = root.transform;
			for (int i = 1; i < parts.Length; i++) t = t.FindExisting(parts[i]) ?? Placeholder(parts[i], t).transform;
			return t.m_GameObject;
		}
		internal static GameObject FindPath(string name, bool active)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (var g in Engine.SceneObjects())
			{
				if (g.name != parts[0] || (rooted && g.transform.m_Parent != null)) continue;
				var t = parts.Length > 1 ? g.transform.FindExisting(parts[1]) : g.transform;
				if (t != null && (!active || t.m_GameObject.activeInHierarchy)) return t.m_GameObject;
			}
			return null;
		}
		internal static GameObject Placeholder(string name, Transform parent)
		{
			var g = new GameObject(name, parent != null && parent.m_GameObject.m_Asset) { m_Placeholder = true, m_Boot = Application.s_Level == 0 };
			if (parent != null) { g.transform.m_Parent = parent; parent.m_Children.Add(g.transform); }
			return g;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (var g in Engine.SceneObjects()) if (g.m_Tag == tag && g.activeInHierarchy) return g;
			return new GameObject(tag) { m_Placeholder = true, tag = tag };
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		// Copies a hierarchy without calling anything; map gets original -> copy for every object and component.
		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf, m_Placeholder = src.m_Placeholder, m_Tag = src.m_Tag, layer = src.layer };
			map[src] = g;
			var st = src.transform; var t = g.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = g;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				g.m_Components.Add(n);
				map[c] = n;
			}
			foreach (var ch in st.m_Children) CloneTree(ch.m_GameObject, t, map);
			return g;
		}
	}
}
