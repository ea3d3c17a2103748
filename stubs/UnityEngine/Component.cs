// Stand-in for Unity 4's UnityEngine.Component and Behaviour: the link to the GameObject, forwarded lookups, SendMessage, the Unity 4 shortcuts, enabled.
namespace UnityEngine
{
	/// <summary>
	/// Components reach their GameObject through m_GameObject, and transform, name, lookups and
	/// messages all forward to it.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		// Unity 4 的快捷属性
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (value == m_bEnabled) return;
				m_bEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && m_GameObject.activeInHierarchy) Engine.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool isActiveAndEnabled { get { return m_bEnabled && m_GameObject.activeInHierarchy; } }
	}
}
