// Test helper: a fresh engine world holding the host's scene and track, driven frame by frame as the host drives it.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine, the client and PlayerPrefs are shared by the whole process, so every world starts
/// from Engine.Reset and tests run one at a time.
/// </summary>
public class GameWorld
{
	public Client Client;

	// prefs: progress of a returning player, set before the game starts
	public GameWorld(Action prefs = null)
	{
		Engine.Reset();
		// Both generators are seeded with 1 so races repeat exactly, which the exact gold totals
		// in the race tests rely on.
		UnityEngine.Random.seed = 1;
		// Runs after the reset and before Host.Start, so start-up loads these values.
		if (prefs != null) prefs();
		Host.Start();
		Client = Client.GetInstance();
		// Replaced only once the client exists, after Host.Start.
		Client.m_Random = new System.Random(1);
		Wait(0.2f);
	}

	public PlayerBase Player { get { return Client.m_nPlayerBase; } }

	public void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++) Engine.Step(Host.FRAME);
	}

	/// <summary>
	/// Rounds up so a wait is never shorter than asked; zero gives no frames.
	/// </summary>
	public void Wait(float seconds) { Step((int)Math.Ceiling(seconds / Host.FRAME)); }

	// 界面上的对象 (在UI锚点下查找, 不新建)
	public GameObject Ui(string path) { return Client.m_UiAnchor.transform.Find(path).gameObject; }

	public void Tap(string path)
	{
		Ui(path).SendMessage("OnClick");
		// Lets the screen a tap opens run its first frames before anything is read.
		Wait(0.2f);
	}

	public void Press(string path, bool down) { Ui(path).SendMessage("OnPress", down); }

	public bool Active(string path) { return Ui(path).activeInHierarchy; }

	// 教程对话框 (开启中的那个)
	public string Dialog() { return GameObject.Find("DialogPanel/Panel1/text").GetComponent<UILabel>().text; }

	public string Text(string path) { return Ui(path).GetComponent<UILabel>().text; }

	// 新手教程已完成, 金币若干: 教程之后的玩家
	public static Action Returning(int nGold, int nPhysical = 10)
	{
		return () => {
			PlayerPrefs.SetInt("moto_tutroial_index", 1);
			PlayerPrefs.SetInt("moto_tutroialupdate_index", 1);
			PlayerPrefs.SetInt("moto_free_gift", 1);
			PlayerPrefs.SetInt("moto_currency_gold", nGold);
			PlayerPrefs.SetInt("moto_currency_physical", nPhysical);
			PlayerPrefs.SetInt("moto_init", 1);
			PlayerPrefs.SetInt("moto_item_count", 4);
			// State 2 on the first entry marks the one owned moto, as an unlock does.
			for (int i = 0; i < 4; i++) PlayerPrefs.SetString("moto_item_" + i, (i + 1) + "," + (i == 0 ? 2 : 0) + ",1,0");
			// 教程已通关, 第二关开启, 其余锁定
			PlayerPrefs.SetInt("moto_levelItem_count", 4);
			for (int i = 0; i < 4; i++) PlayerPrefs.SetString("moto_levelItem" + i, (i + 1) + "," + (i < 2 ? 0 : 2) + "," + (i == 0 ? "1,30,1" : "0,0,0"));
		};
	}
}
