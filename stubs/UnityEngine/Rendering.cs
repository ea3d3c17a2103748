// Stand-in for Unity 4's rendering, animation, audio and rigid-body components: they keep what the game sets and draw, play or simulate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// 场景里叫 "Main Camera" 的可用摄像机, 没有就是第一个摄像机
		public static Camera main
		{
			// The camera is chosen by object name here, and the fallback can be any camera, even a
			// disabled one. Unity selects only enabled cameras tagged MainCamera and gives null
			// when there is none.
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.s_Objects)
				{
					if (!go.inScene) continue;
					foreach (Component c in go.m_Components)
					{
						Camera cam = c as Camera;
						if (cam == null) continue;
						if (go.name == "Main Camera" && cam.enabled && go.activeInHierarchy) return cam;
						if (first == null) first = cam;
					}
				}
				return first;
			}
		}

		// 简单的正交映射: 摄像机局部坐标一个单位 = 半个屏幕高度, 屏幕中心对着摄像机
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// fieldOfView plays no part in this mapping. Unlike a perspective Unity camera, a
			// point's screen position does not move toward the centre as its depth grows.
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float k = Screen.height * 0.5f;
			return new Vector3(l.x * k + Screen.width * 0.5f, l.y * k + Screen.height * 0.5f, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = Screen.height * 0.5f;
			Vector3 l = new Vector3((position.x - Screen.width * 0.5f) / k, (position.y - Screen.height * 0.5f) / k, position.z);
			return transform.position + transform.rotation * l;
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public sealed class Skybox : Behaviour
	{
		public Material material;
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
	}

	public sealed class Shader : Object
	{
		public static int globalMaximumLOD { get; set; }
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;
		public Material material { get { return m_Material ?? (m_Material = new Material { name = name }); } set { m_Material = value; } }

		// 物体的 BoxCollider 大小 (没有就是单位立方体) 乘以缩放
		public Bounds bounds
		{
			get
			{
				BoxCollider box = null;
				foreach (Component c in gameObject.m_Components) if (c is BoxCollider) box = (BoxCollider)c;
				Vector3 size = box != null ? box.size : Vector3.one, s = transform.lossyScale;
				Vector3 center = transform.TransformPoint(box != null ? box.center : Vector3.zero);
				return new Bounds(center, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)));
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		public void Play() { }
	}

	// 动画不播放
	public sealed class Animation : Behaviour
	{
		public void CrossFade(string animation) { }
		public bool Play(string animation) { return true; }
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public void Play() { }
		public void Stop() { }
		public void Pause() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class Rigidbody : Component
	{
		public void AddForce(Vector3 force) { }
	}
}
