// Stand-in for Unity 4's physics queries: Collider, BoxCollider, RaycastHit, Physics.Raycast against boxes, LayerMask.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// 射线 (世界坐标, dir 已归一化) 从外面打到的距离; 没打到返回 -1
		internal virtual float Hit(Vector3 origin, Vector3 dir, out Vector3 normal) { normal = Vector3.zero; return -1f; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override float Hit(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			// 把射线变到盒子的局部坐标里; 参数 t 仍是世界距离
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(origin) - center;
			Vector3 d = t.InverseTransformPoint(origin + dir) - center - o;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (Math.Abs(oo[i]) > half[i]) return -1f;
					continue;
				}
				float t1 = (-half[i] - oo[i]) / dd[i], t2 = (half[i] - oo[i]) / dd[i];
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > near) { near = t1; axis = i; sign = s; }
				far = Math.Min(far, t2);
			}
			if (axis < 0 || near > far || near < 0) return -1f;
			Vector3 n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
			Vector3 ls = t.lossyScale;
			normal = (t.rotation * new Vector3(n.x / ls.x, n.y / ls.y, n.z / ls.z)).normalized;
			return near;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool hit = false;
			foreach (Collider c in Engine.s_Colliders)
			{
				GameObject go = c.gameObject;
				if (!c.enabled || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy || !go.inScene) continue;
				float d = c.Hit(origin, dir, out Vector3 n);
				if (d < 0 || d > best) continue;
				best = d;
				hit = true;
				hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
			}
			return hit;
		}
	}

	public struct LayerMask
	{
		// Unity 4 的内置层
		public static int NameToLayer(string layerName)
		{
			// Only the built-in names resolve here. A layer name defined in the project's settings
			// gives -1, where Unity would return that layer's index.
			return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }, layerName);
		}
	}
}
