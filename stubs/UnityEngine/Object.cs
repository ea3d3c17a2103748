// Stand-in for Unity 4's UnityEngine.Object: name, Instantiate (copies a hierarchy), Destroy, Unity's "== null" after Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		string m_strName = "";

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_bDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			if (comp != null) go = comp.gameObject;

			// 先复制物体和组件, 再复制字段 (指向层级内部的引用换成副本), 最后放进场景
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyObjects(go, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.position;
			copy.transform.localRotation = go.transform.rotation;
			copy.m_bInScene = true;
			foreach (var pair in map)
			{
				MonoBehaviour b = pair.Value as MonoBehaviour;
				if (b != null) Engine.Awaken(b);
			}
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_bActiveSelf = src.m_bActiveSelf;
			dst.layer = src.layer;
			dst.m_bPlaceholder = src.m_bPlaceholder;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_Children.ToArray())
				CopyObjects(child.gameObject, dt, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				// 脚本只复制序列化的字段 (公有, 非委托), 引擎组件复制全部
				bool bScript = t.Assembly != typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!bScript || (f.IsPublic && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
						f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		/// <summary>
		/// The object is torn down at once here. Unity only marks it and destroys it after the
		/// current Update loop, so until then it still compares as non-null.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// Destroying a Transform removes the whole GameObject here, whereas Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (comp is Transform) go = comp.gameObject;
			if (go != null)
			{
				Engine.ChangeActive(go, () =>
				{
					if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
					go.m_bActiveSelf = false;
				});
				go.Kill();
			}
			else if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null && b.isActiveAndEnabled) Engine.Call(b, "OnDisable");
				if (b != null) Engine.Call(b, "OnDestroy");
				comp.gameObject.m_Components.Remove(comp);
				Engine.Forget(comp);
			}
			else obj.m_bDestroyed = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}
}
