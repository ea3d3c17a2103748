// Stand-in for Unity 4's UnityEngine.GameObject: active flags, layer, components (also by type name), SendMessage, Find, and the placeholders that stand for prefab content.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bInScene;       // 只对根物体有意义: 在场景里 (Resources 的预制体不在)
		internal bool m_bPlaceholder;   // 代替预制体内容: Find 和 GetComponent 缺什么就补什么
		Transform m_Transform;

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_bInScene = inScene;
			m_Transform = new Transform();
			Attach(m_Transform);
			Engine.s_Objects.Add(this);
		}

		internal static GameObject Placeholder(string name, Transform parent, bool inScene)
		{
			GameObject go = new GameObject(name, inScene);
			go.m_bPlaceholder = true;
			if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
			return go;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Register(c);
		}

		internal void Kill()
		{
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.Kill();
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, "OnDestroy");
				Engine.Forget(c);
			}
			m_bDestroyed = true;
			Engine.s_Objects.Remove(this);
		}

		internal bool inScene
		{
			get
			{
				Transform t = m_Transform;
				while (t.m_Parent != null) t = t.m_Parent;
				return t.gameObject.m_bInScene;
			}
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_bActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == m_bActiveSelf) return;
			Engine.ChangeActive(this, () => m_bActiveSelf = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no script named " + className);
				return null;
			}
			return AddComponent(t);
		}

		internal Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (c is MonoBehaviour) Engine.Awaken((MonoBehaviour)c);
			return c;
		}

		internal Component Get(Type t)
		{
			foreach (Component c in m_Components)
				if (t.IsInstanceOfType(c)) return c;
			// On a placeholder, a missing non-abstract component other than Transform is added and
			// returned, and GetComponentInChildren does the same. Unity returns null when the
			// component is absent.
			if (m_bPlaceholder && !t.IsAbstract && t != typeof(Transform)) return AddComponent(t);
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)Get(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		internal void Collect(Type t, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (firstOnly && list.Count > 0) return;
				if (t.IsInstanceOfType(c)) list.Add(c);
			}
			foreach (Transform child in m_Transform.m_Children)
				child.gameObject.Collect(t, includeInactive, list, firstOnly);
		}

		internal Component GetInChildren(Type t)
		{
			var list = new List<Component>();
			Collect(t, m_bPlaceholder, list, true);
			if (list.Count > 0) return list[0];
			return m_bPlaceholder && !t.IsAbstract ? AddComponent(t) : null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, list, false);
			return list.ConvertAll(c => (T)c).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_bDestroyed) Engine.Call((MonoBehaviour)c, methodName, value);
		}

		// Unity 4 的快捷属性
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			// When no active scene object matches, this stub builds a placeholder, also for a
			// path's top object, instead of returning null as Unity's Find does.
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.s_Objects)
				if (go.inScene && go.activeInHierarchy && go.Matches(parts)) return go;
			// 场景里没有: 当作场景里的占位物体造出来
			if (parts.Length == 1) return Placeholder(name, null, true);
			GameObject top = Find(parts[0]);
			if (!top.m_bPlaceholder) top = Placeholder(parts[0], null, true);
			return top.transform.Find(name.Substring(parts[0].Length + 1)).gameObject;
		}

		bool Matches(string[] parts)
		{
			Transform t = m_Transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
				if (t == null || t.gameObject.name != parts[i]) return false;
			return true;
		}
	}
}
