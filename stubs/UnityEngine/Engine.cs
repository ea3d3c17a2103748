// Stand-in for the Unity 4 player loop and its small static services: Engine (the loop, not a Unity type), Time, Resources, Application, Screen, Input, KeyCode, PlayerPrefs, Debug, Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer { internal MonoBehaviour m_Owner; internal string m_strMethod; internal float m_fTime; internal float m_fRepeat; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Collider> s_Colliders = new List<Collider>();
		internal static List<Timer> s_Timers = new List<Timer>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<string> s_OrderAnswers = new List<string>();
		internal static int s_nFrame;
		static Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		// 一帧: 时间前进, Start, Update, FixedUpdate, Invoke, 协程, 安卓回调
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			s_nFrame++;
			Input.BeginFrame();
			List<string> answers = s_OrderAnswers;
			s_OrderAnswers = new List<string>();
			MonoBehaviour[] list = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (Runs(b)) EnsureStarted(b);
			foreach (MonoBehaviour b in list)
				if (Runs(b)) { EnsureStarted(b); Call(b, "Update"); }
			// In this stub, FixedUpdate runs exactly once per Step, after every Update, with the
			// same time step. Unity runs it on its own fixed timestep, zero or more times per
			// frame, before Update.
			foreach (MonoBehaviour b in list)
				if (Runs(b)) { EnsureStarted(b); Call(b, "FixedUpdate"); }
			foreach (Timer t in s_Timers.ToArray())
			{
				if (t.m_Owner.m_bDestroyed) { s_Timers.Remove(t); continue; }
				if (!s_Timers.Contains(t) || Time.time < t.m_fTime) continue;
				if (t.m_fRepeat > 0f) t.m_fTime += t.m_fRepeat;
				else s_Timers.Remove(t);
				Call(t.m_Owner, t.m_strMethod);
			}
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Owner.m_bDestroyed) { s_Coroutines.Remove(c); continue; }
				if (c.m_nFrame >= s_nFrame || Time.time < c.m_fResumeTime || !s_Coroutines.Contains(c)) continue;
				if (!c.Step()) s_Coroutines.Remove(c);
			}
			// 支付 SDK 的应答, 像 UnitySendMessage 一样发给场景里的物体
			foreach (string answer in answers)
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_bDestroyed && go.inScene && go.activeInHierarchy) go.SendMessage("OrderBack", answer);
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects) go.m_bDestroyed = true;
			foreach (MonoBehaviour b in s_Behaviours) b.m_bDestroyed = true;
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Colliders.Clear();
			s_Timers.Clear();
			s_Coroutines.Clear();
			s_OrderAnswers.Clear();
			s_nFrame = 0;
			Resources.Clear();
			PlayerPrefs.Clear();
			Input.Clear();
			Time.Clear();
			Application.quitRequested = false;
		}

		static bool Runs(MonoBehaviour b) { return !b.m_bDestroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene; }

		static void EnsureStarted(MonoBehaviour b)
		{
			if (b.m_bStarted) return;
			b.m_bStarted = true;
			Call(b, "Start");
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
			if (c is Collider) s_Colliders.Add((Collider)c);
		}

		internal static void Forget(Component c)
		{
			c.m_bDestroyed = true;
			if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
			if (c is Collider) s_Colliders.Remove((Collider)c);
		}

		// AddComponent 和 Instantiate 之后: Awake, 活动时再 OnEnable
		internal static void Awaken(MonoBehaviour b)
		{
			Call(b, "Awake");
			if (!b.m_bDestroyed && b.isActiveAndEnabled) Call(b, "OnEnable");
		}

		// 改变层级的活动状态, 对状态变了的脚本发 OnEnable / OnDisable
		internal static void ChangeActive(GameObject root, Action change)
		{
			var list = new List<Component>();
			root.Collect(typeof(MonoBehaviour), true, list, false);
			bool[] before = list.ConvertAll(c => ((MonoBehaviour)c).isActiveAndEnabled).ToArray();
			change();
			for (int i = 0; i < list.Count; i++)
			{
				MonoBehaviour b = (MonoBehaviour)list[i];
				if (b.m_bDestroyed || before[i] == b.isActiveAndEnabled) continue;
				if (before[i])
				{
					if (!b.gameObject.activeInHierarchy) s_Coroutines.RemoveAll(c => c.m_Owner == b);
					Call(b, "OnDisable");
				}
				else Call(b, "OnEnable");
			}
		}

		internal static void AddTimer(MonoBehaviour b, string method, float time, float repeat)
		{
			s_Timers.Add(new Timer { m_Owner = b, m_strMethod = method, m_fTime = Time.time + time, m_fRepeat = repeat });
		}

		// 按名字调用脚本的消息 (私有或公有, 0 或 1 个参数); 异常写到控制台, 游戏继续
		internal static void Call(MonoBehaviour b, string name, object arg = null)
		{
			Type type = b.GetType();
			if (!s_Messages.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				s_Messages[(type, name)] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (Exception e)
			{
				Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
			if (found != null) s_Types[name] = found;
			return found;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float dt) { deltaTime = dt; time += dt; realtimeSinceStartup += dt; }
		internal static void Clear() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static Dictionary<string, Object> s_Given = new Dictionary<string, Object>();

		// 没有资源包: 返回以路径最后一段命名的空占位物体 (不在场景里), 或调用者交来的物体
		public static Object Load(string path)
		{
			if (s_Given.TryGetValue(path, out Object obj) || s_Cache.TryGetValue(path, out obj)) return obj;
			// A path with no given object yields a new empty placeholder named after its last
			// segment, cached per path. Unity's Resources.Load returns null for a missing asset.
			obj = GameObject.Placeholder(path.Substring(path.LastIndexOf('/') + 1), null, false);
			s_Cache[path] = obj;
			return obj;
		}

		public static Object Load(string path, Type type)
		{
			if (typeof(AudioClip).IsAssignableFrom(type)) return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
			Object obj = Load(path);
			return type.IsInstanceOfType(obj) ? obj : null;
		}

		// 交来的物体当作资源, 不再在场景里
		public static void Set(string path, Object obj)
		{
			s_Given[path] = obj;
			GameObject go = obj as GameObject;
			if (go != null && go.transform.parent == null) go.m_bInScene = false;
		}

		internal static void Clear() { s_Cache.Clear(); s_Given.Clear(); }
	}

	public static class Application
	{
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }
		public static bool quitRequested;

		/// <summary>
		/// Quit only raises quitRequested here; Unity closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1280 by 720 in this stub; Unity reports the actual screen
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		public static void SetKeyDown(KeyCode key) { s_Next.Add(key); }
		public static void SetAcceleration(Vector3 v) { acceleration = v; }

		internal static void BeginFrame() { s_Down = s_Next; s_Next = new HashSet<KeyCode>(); }
		internal static void EndFrame() { s_Down.Clear(); }
		internal static void Clear() { s_Next.Clear(); s_Down.Clear(); acceleration = Vector3.zero; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static string s_strPath;

		public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return s_Values.TryGetValue(key, out object v) && v is string ? (string)v : ""; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		/// <summary>
		/// Each set rewrites the whole file at once when a path was opened. Unity keeps changes in
		/// memory until PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, object value) { s_Values[key] = value; Save(); }

		// 进度文件: 每行 key\t类型\t值
		public static void Open(string path)
		{
			s_strPath = path;
			s_Values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[0]), val = Unescape(f[2]);
				s_Values[key] = f[1] == "int" ? int.Parse(val, CultureInfo.InvariantCulture) : (object)val;
			}
		}

		public static void Save()
		{
			if (s_strPath == null) return;
			var sb = new StringBuilder();
			foreach (var kv in s_Values)
			{
				string type = kv.Value is int ? "int" : "string";
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(s_strPath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		internal static void Clear() { s_Values.Clear(); s_strPath = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Handheld
	{
		/// <summary>
		/// Does nothing in this stub; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { }
	}
}
