// Test helper: the small straight test track of map 1, built with the engine's own calls (see DESIGN.md,
// "a race track is input that a caller builds"): a road collider on layer 8, the lane and item paths as
// iTweenPath prefabs that the race instantiates, and the prefabs whose layer and collider the raycasts need.
using System;
using System.IO;
using UnityEngine;

public static class RaceTrack
{
	public static readonly float[] LANES = { 989f, 993f, 997f, 1001f };
	public const float X = 995f, START = 20f, FINISH = 1500f;
	// 各关道具路线上道具的 z, 与 RoadTemplate.m_nItem_List 一一对应 (教程的道具紧跟在 UITutorial 的路标之后)
	public static readonly float[][] ITEM_Z = {
		new[] { START, 450f, 900f, 1390f, FINISH },
		new[] { START, 100f, 150f, 200f, 250f, 300f, FINISH },
		new[] { START, 100f, 300f, 500f, 700f, 900f, FINISH },
		new[] { START, 100f, 300f, 600f, 700f, 900f, FINISH },
	};

	// 控制台输出 (引擎把脚本的异常写在这里)
	public static StringWriter Log;

	// 一个有测试赛道的新世界
	public static GameWorld World(Action prefs = null)
	{
		Log = new StringWriter();
		Console.SetOut(Log);
		GameWorld w = new GameWorld(prefs);
		Build();
		return w;
	}

	// 教程之后的玩家, 第 nOpen 关及之前的关卡都已开启
	public static Action Player(int nGold, int nOpen)
	{
		return () => {
			GameWorld.Returning(nGold)();
			for (int i = 1; i < 4; i++) PlayerPrefs.SetString("moto_levelItem" + i, (i + 1) + "," + (i < nOpen ? 0 : 2) + ",0,0,0");
		};
	}

	// 像玩家一样开始第 nIndex 关: 主界面(选回第一辆摩托) → 地图 → 道具商店 → 开始, 点过剧情对话
	public static Scene Start(GameWorld w, int nIndex)
	{
		w.Tap("MainPanel/font");
		w.Tap("MainPanel/start");
		w.Tap("MapPanel/List/" + nIndex);
		w.Tap("BuyItemPanel/StarGame");
		return Begin(w);
	}

	// 新玩家: 领免费礼包, 跟着主界面教程买摩托和武器, 点开始就进入教程比赛
	public static Scene StartTutorial(GameWorld w)
	{
		w.Tap("UIPublicPanel/GiftInfo2/Info/Buy");
		w.Tap("TutorialPanel/lock(Clone)");
		w.Tap("TutorialPanel/Weapon(Clone)");
		w.Tap("TutorialPanel/Buy(Clone)");
		w.Tap("TutorialPanel/Return(Clone)");
		w.Tap("TutorialPanel/start(Clone)");
		return Begin(w);
	}

	// 等比赛场景建好, 点过剧情对话
	public static Scene Begin(GameWorld w)
	{
		Until(w, () => w.Client.m_SceneWin != null && w.Client.m_SceneWin.m_Scene != null, 2f);
		Scene s = w.Client.m_SceneWin.m_Scene;
		Until(w, () => s.m_StateCreate.m_nTick >= 3 || s.m_StateCreate.m_nTick < 0, 6f);
		while (s.m_StateCreate.m_nTick == 3)
		{
			GameObject dialog = Dialog(w);
			if (dialog != null) dialog.transform.Find("bg").gameObject.SendMessage("OnClick");
			w.Step();
		}
		return s;
	}

	// 开着的剧情/教程对话框 (有两个 DialogPanel, 只有一个开着)
	public static GameObject Dialog(GameWorld w)
	{
		Transform anchor = w.Client.m_UiAnchor.transform;
		for (int i = 0; i < anchor.childCount; i++)
			if (anchor.GetChild(i).name == "DialogPanel" && anchor.GetChild(i).gameObject.activeSelf) return anchor.GetChild(i).gameObject;
		return null;
	}

	// 一帧一帧跑, 直到 done (或超时); 返回 done
	public static bool Until(GameWorld w, Func<bool> done, float fSeconds = 90f)
	{
		for (int i = 0; i < fSeconds / Host.FRAME && !done(); i++) w.Step();
		return done();
	}

	// Call after the world has started (the level data is read from the client).
	public static void Build()
	{
		// 路面: 第8层, 顶面 y = 0, z -50..1650
		GameObject road = new GameObject("Road");
		road.layer = 8;
		road.transform.parent = GameObject.Find("Scene Root").transform;
		road.transform.position = new Vector3(X, -0.5f, 800f);
		road.AddComponent<BoxCollider>().size = new Vector3(24f, 1f, 1700f);

		// 车道路线: 每100一个路标
		for (int i = 0; i < 4; i++)
		{
			Vector3[] nodes = new Vector3[17];
			for (int j = 0; j < nodes.Length; j++) nodes[j] = new Vector3(LANES[i], 0f, j * 100f);
			Path("Map1_1_Path" + (i + 1), nodes, new int[0]);
		}

		// 道具路线: 各关道具的 z (起点线 START, 终点线 FINISH); 路障在第4车道, 其余在路中间
		foreach (RoadTemplate level in Client.GetInstance().m_RoadTemplateManager.m_List)
		{
			int[] ids = level.m_nItem_List[0];
			Vector3[] nodes = new Vector3[ids.Length];
			for (int j = 0; j < ids.Length; j++)
				nodes[j] = new Vector3(ids[j] == 9 || ids[j] == 10 ? LANES[3] : X, 0f, ITEM_Z[level.m_nId - 1][j]);
			Path("Map1_" + level.m_nId + "_Item1", nodes, ids);
		}

		// 道具 (有显示特效的, 碰撞盒在特效上) 与汽车在第14层; 导弹和武器不挨射线
		foreach (ItemTemplate item in Client.GetInstance().m_ItemManager.m_List)
		{
			if (item.m_nId == 15 || item.m_strMesh.StartsWith("weapon")) continue;
			Prefab("Perfabs/" + item.m_strMesh, 14, item.m_strMesh.StartsWith("car") ? new Vector3(3f, 3f, 5f) : Vector3.one, Vector3.zero);
			if (item.m_strShow_Effect != "") Prefab("effect/" + item.m_strShow_Effect, 14, Vector3.one, Vector3.zero);
		}
		// 摩托在第13层 (玩家的也是: 对手的攻击射线找它), 碰撞盒从路面下一点到头顶
		foreach (MotoTemplate moto in Client.GetInstance().m_MotoTemplateManager.m_List)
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
}
