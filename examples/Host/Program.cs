// The start: does the Unity player's part and no more. It builds the objects that the game's scene
// holds and the race's map prefabs, names the PlayerPrefs file, runs the engine loop at 30 frames a
// second and reads commands, one a frame: tap PATH, press PATH, release PATH, key NAME, tilt X, wait SECONDS,
// look [PATH], quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Host
{
	public const float FRAME = 1f / 30f;

	// The game's scene: Scene Root (Directional light), the main camera (with its Skybox) under its parent,
	// UI Root/Camera (NGUI's UICamera)/Anchor, and the object that carries Client and RunSdk.
	public static GameObject BuildScene()
	{
		GameObject sceneRoot = new GameObject("Scene Root");
		GameObject light = new GameObject("Directional light");
		light.AddComponent<Light>();
		light.transform.parent = sceneRoot.transform;

		GameObject cameraRoot = new GameObject("Camera Root");
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<Skybox>();
		mainCamera.transform.parent = cameraRoot.transform;

		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		uiCamera.transform.parent = uiRoot.transform;
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = uiCamera.transform;

		GameObject main = new GameObject("Client");
		main.AddComponent<Client>();
		main.AddComponent<RunSdk>();
		return main;
	}

	// 地图预制体 (Unity 包在资源里的游戏数据, 这里用引擎自己的调用做成最朴素的可用形式): 沿 +z 的直路,
	// 路宽与终点线一样 (16); 车道路线与各关的道具路线; 射线要找的道具与汽车 (第14层) 和摩托 (第13层)
	public static readonly float[] LANES = { 989f, 993f, 997f, 1001f };
	public const float X = 995f, START = 20f, FINISH = 1500f;
	// 各关道具路线上道具的 z, 与 RoadTemplate.m_nItem_List 一一对应 (教程的道具紧跟在 UITutorial 的路标之后)
	public static readonly float[][] ITEM_Z = {
		new[] { START, 450f, 900f, 1390f, FINISH },
		new[] { START, 100f, 150f, 200f, 250f, 300f, FINISH },
		new[] { START, 100f, 300f, 500f, 700f, 900f, FINISH },
		new[] { START, 100f, 300f, 600f, 700f, 900f, FINISH },
	};

	// The game reads its level and item data in its first frame; the map prefabs are built from it.
	public static void Start()
	{
		BuildScene();
		Engine.Step(FRAME);
		Client client = Client.GetInstance();
		foreach (RoadTemplate level in client.m_RoadTemplateManager.m_List)
		{
			// 路面: SceneWin 实例化的地图, 第8层, 顶面 y = 0, z -50..1650
			GameObject road = new GameObject("Map" + level.m_nMapid);
			road.layer = 8;
			road.transform.position = new Vector3(X, -0.5f, 800f);
			road.AddComponent<BoxCollider>().size = new Vector3(16f, 1f, 1700f);
			Resources.Set("Perfabs/Map" + level.m_nMapid, road);

			// 车道路线: 每100一个路标
			for (int i = 0; i < 4; i++)
			{
				Vector3[] nodes = new Vector3[17];
				for (int j = 0; j < nodes.Length; j++) nodes[j] = new Vector3(LANES[i], 0f, j * 100f);
				Path("Map" + level.m_nMapid + "_" + level.m_nLanepathid + "_Path" + (i + 1), nodes, new int[0]);
			}

			// 道具路线: 起点线 START, 终点线 FINISH; 路障在第4车道, 其余在路中间
			int[] ids = level.m_nItem_List[0];
			Vector3[] items = new Vector3[ids.Length];
			for (int j = 0; j < ids.Length; j++)
				items[j] = new Vector3(ids[j] == 9 || ids[j] == 10 ? LANES[3] : X, 0f, ITEM_Z[level.m_nId - 1][j]);
			Path("Map" + level.m_nMapid + "_" + level.m_nItempathid + "_Item1", items, ids);
		}

		// 道具 (有显示特效的, 碰撞盒在特效上) 与汽车在第14层; 导弹和武器不挨射线
		foreach (ItemTemplate item in client.m_ItemManager.m_List)
		{
			if (item.m_nId == 15 || item.m_strMesh.StartsWith("weapon")) continue;
			Prefab("Perfabs/" + item.m_strMesh, 14, item.m_strMesh.StartsWith("car") ? new Vector3(3f, 3f, 5f) : Vector3.one, Vector3.zero);
			if (item.m_strShow_Effect != "") Prefab("effect/" + item.m_strShow_Effect, 14, Vector3.one, Vector3.zero);
		}
		// 摩托在第13层 (玩家的也是: 对手的攻击射线找它), 碰撞盒从路面下一点到头顶
		foreach (MotoTemplate moto in client.m_MotoTemplateManager.m_List)
			Prefab("Perfabs/" + moto.m_strMesh, 13, new Vector3(1.2f, 2f, 2.5f), new Vector3(0f, 0.5f, 0f));
	}

	// 路线预制体: 比赛实例化它时, 它以 name 登记
	static void Path(string name, Vector3[] nodes, int[] ids)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		iTweenPath path = obj.AddComponent<iTweenPath>();
		path.pathName = name;
		path.nodes.AddRange(nodes);
		path.itemIds.AddRange(ids);
		obj.SetActive(true);
		Resources.Set("Perfabs/" + name, obj);
	}

	// 占位预制体加上层和碰撞盒
	static void Prefab(string path, int layer, Vector3 size, Vector3 center)
	{
		GameObject obj = (GameObject)Resources.Load(path);
		obj.layer = layer;
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		Resources.Set(path, obj);
	}

	public static void Main(string[] args)
	{
		PlayerPrefs.Open(args.Length > 0 ? args[0] : "moto.prefs");
		Start();

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double waitUntil = 0;
		long frames = 1;
		while (!Application.quitRequested)
		{
			Engine.Step(FRAME);
			frames++;
			string cmd;
			if (frames * FRAME >= waitUntil && lines.TryTake(out cmd))
			{
				if (!Run(cmd.Trim(), ref waitUntil, frames * FRAME)) return;
			}
			int sleep = (int)(frames * FRAME * 1000 - clock.ElapsedMilliseconds);
			if (sleep > 0) Thread.Sleep(sleep);
		}
	}

	// One command; false ends the host.
	static bool Run(string cmd, ref double waitUntil, double now)
	{
		int space = cmd.IndexOf(' ');
		string verb = space < 0 ? cmd : cmd.Substring(0, space);
		string arg = space < 0 ? "" : cmd.Substring(space + 1).Trim();
		switch (verb)
		{
		case "tap": Touch(arg, "OnClick", null); break;
		case "press": Touch(arg, "OnPress", true); break;
		case "release": Touch(arg, "OnPress", false); break;
		case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
		case "tilt": Input.SetAcceleration(new Vector3(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), 0f, 0f)); break;
		case "wait": waitUntil = now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture); break;
		case "look": Look(arg); break;
		case "quit": return false;
		case "": break;
		default: Console.WriteLine("? " + cmd); break;
		}
		Console.Out.Flush();
		return true;
	}

	// 玩家只能点到屏幕上显示着的东西
	static void Touch(string path, string message, object value)
	{
		GameObject obj = Shown(path);
		if (obj == null) Console.WriteLine("not shown: " + path);
		else obj.SendMessage(message, value);
	}

	// 界面上显示着的、路径以 PATH 结尾的第一个物体 (不新建, 隐藏的不算)
	static GameObject Shown(string path)
	{
		foreach (Transform t in GameObject.Find("UI Root").GetComponentsInChildren<Transform>())
			if (("/" + PathName(t, null)).EndsWith("/" + path)) return t.gameObject;
		return null;
	}

	static string PathName(Transform t, Transform top)
	{
		string name = t.name;
		for (t = t.parent; t != null && t != top; t = t.parent) name = t.name + "/" + name;
		return name;
	}

	// 玩家看到的: PATH 下每个显示着的物体一行, "path: 文字 [图片名] [button]"
	public static void Look(string path)
	{
		Transform anchor = GameObject.Find("Anchor").transform;
		GameObject top = path == "" ? anchor.gameObject : Shown(path);
		if (top == null) { Console.WriteLine("not shown: " + path); return; }
		foreach (Transform t in top.GetComponentsInChildren<Transform>())
		{
			// 按类型名取, 不给占位物体补组件
			UILabel label = t.gameObject.GetComponent("UILabel") as UILabel;
			UISprite sprite = t.gameObject.GetComponent("UISprite") as UISprite;
			UIGameEvent button = t.gameObject.GetComponent("UIGameEvent") as UIGameEvent;
			string seen = (label != null && !string.IsNullOrEmpty(label.text) ? " " + label.text.Replace("\n", " | ") : "")
				+ (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) ? " [" + sprite.spriteName + "]" : "")
				+ (button != null && (button.onClick != null || button.onPress != null) ? " [button]" : "");
			if (seen != "") Console.WriteLine(PathName(t, anchor) + ":" + seen);
		}
	}
}
