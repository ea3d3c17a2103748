// The start: does the Unity player's part and no more. It builds the objects that the game's scene
// holds, names the PlayerPrefs file, runs the engine loop at 30 frames a second and reads commands:
// tap PATH, press PATH, release PATH, key NAME, wait SECONDS, look [PATH], quit.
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

	public static void Main(string[] args)
	{
		PlayerPrefs.Open(args.Length > 0 ? args[0] : "moto.prefs");
		BuildScene();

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
		long frames = 0;
		while (!Application.quitRequested)
		{
			Engine.Step(FRAME);
			frames++;
			string cmd;
			while (frames * FRAME >= waitUntil && lines.TryTake(out cmd))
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
		case "tap": GameObject.Find(arg).SendMessage("OnClick"); break;
		case "press": GameObject.Find(arg).SendMessage("OnPress", true); break;
		case "release": GameObject.Find(arg).SendMessage("OnPress", false); break;
		case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
		case "wait": waitUntil = now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture); break;
		case "look": Look(arg); break;
		case "quit": return false;
		case "": break;
		default: Console.WriteLine("? " + cmd); break;
		}
		Console.Out.Flush();
		return true;
	}

	// The screen's words: each active label below PATH as "path: text".
	public static void Look(string path)
	{
		GameObject top = GameObject.Find(path == "" ? "Anchor" : path);
		foreach (UILabel label in top.GetComponentsInChildren<UILabel>())
		{
			if (string.IsNullOrEmpty(label.text)) continue;
			string name = label.name;
			for (Transform t = label.transform.parent; t != null && t.name != "Anchor"; t = t.parent) name = t.name + "/" + name;
			Console.WriteLine(name + ": " + label.text.Replace("\n", " | "));
		}
	}
}
