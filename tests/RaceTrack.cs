// Test helper: races on the host's track, started and driven as a player does.
using System;
using System.IO;
using UnityEngine;

public static class RaceTrack
{
	// 控制台输出 (引擎把脚本的异常写在这里)
	public static StringWriter Log;

	// 一个新世界, 控制台输出记在 Log 里
	public static GameWorld World(Action prefs = null)
	{
		// A fresh writer per world, so Log holds only this world's output; the tests search it for
		// "Exception".
		Log = new StringWriter();
		Console.SetOut(Log);
		return new GameWorld(prefs);
	}

	// 教程之后的玩家, 第 nOpen 关及之前的关卡都已开启
	public static Action Player(int nGold, int nOpen)
	{
		return () => {
			GameWorld.Returning(nGold)();
			// Only keys 1 to 3 are written, after Returning's prefs. With nOpen 3, keys 1 and 2
			// get state 0 and key 3 gets 2.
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
		// This loop has no timeout: it clicks the dialog every frame until the tick leaves 3.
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
		// Steps at most fSeconds / Host.FRAME frames. done is checked again at the end, so a
		// success on the last frame still counts.
		for (int i = 0; i < fSeconds / Host.FRAME && !done(); i++) w.Step();
		return done();
	}
}
