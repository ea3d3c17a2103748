// Stand-in for Unity 4's UnityEngine.Transform: the hierarchy, local and world pose (Y-up, left-handed, degrees), Find (which fills in placeholders), Rotate and friends.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps parent and child links in m_Parent and m_Children and stores only the local pose.
	/// World position, rotation and lossy scale are composed up the parent chain on each read and
	/// inverted on each write.
	/// </summary>
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == m_Parent) return;
				// 和 Unity 一样保持世界坐标不变
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool inScene = gameObject.inScene;
				Engine.ChangeActive(gameObject, () =>
				{
					if (m_Parent != null) m_Parent.m_Children.Remove(this);
					m_Parent = value;
					if (value != null) value.m_Children.Add(this);
					else gameObject.m_bInScene = inScene;
				});
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : Divide(scale, value.lossyScale);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Scale(localScale, p);
			return m_Parent == null ? v : m_Parent.TransformPoint(v);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_Parent == null ? localScale : Scale(m_Parent.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		// 占位物体下, 没有的子物体第一次被找时造出来
		public Transform Find(string name)
		{
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			Transform child = m_Children.Find(c => c.gameObject.name == first);
			// Unity's Find returns null for a missing child, but under a placeholder object this
			// creates the child instead.
			if (child == null && gameObject.m_bPlaceholder)
				child = GameObject.Placeholder(first, this, false).transform;
			if (child == null || slash < 0) return child;
			return child.Find(name.Substring(slash + 1));
		}
	}
}
