using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: sets up the host (data folders, the five scenes), loads MainMenu and plays as a player
// would: the map, level 1 (comic, control chooser, tilting the phone to roll along the food to
// the exit), the results, next, and back on the map with level 2 open. Prints the log and the
// steps reached. "make-levels" writes the level files instead.
public static class Program {
	static List<string> reached = new List<string>();

	public static int Main(string[] args) {
		for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) { Application.dataPath = Path.Combine(d.FullName, "src"); break; }
		if (args.Length > 0 && args[0] == "make-levels") return LevelMaker.MakeAll(Application.dataPath) ? 0 : 1;

		string data = Path.Combine(Path.GetTempPath(), "game-start-" + Environment.ProcessId);
		Scenes.Setup(data);
		bool ok = Play();
		PrintLog();
		Console.WriteLine("Reached: " + string.Join(" > ", reached));
		Console.WriteLine(ok ? "The play-through reached the map with level 2 open." : "The play-through stopped early.");
		Host.Reset();
		Directory.Delete(data, true);
		return ok ? 0 : 1;
	}

	static bool Play() {
		GameManager gm = null;
		Host.LoadScene(Constants.SCENE_MAIN);
		Host.RunSeconds(1f);
		if (!Step("main menu", Scene(Constants.SCENE_MAIN))) return false;
		gm = GameManager.Instance;
		if (!Step("map", Click("PlayButton") && Host.RunUntil(() => Scene(Constants.SCENE_MAP), 10f))) return false;
		Host.RunSeconds(1f);
		if (!Step("comic", Click("PlayButton") && Host.RunUntil(() => Scene(Constants.SCENE_INTRO), 10f))) return false;
		if (!Step("level 1", Host.RunUntil(() => Scene(Constants.SCENE_LEVEL) && GameObject.Find("PreloadScreen") == null, 90f))) return false;
		Host.RunSeconds(1f);
		if (!Step("control chooser", Click("InitControlsPanel/Gyro") && Click("InitControlsPanel/OK"))) return false;
		Host.RunSeconds(4.5f);
		// Tilting the phone away rolls the hedgehog ahead, along the food to the exit.
		Input.acceleration = new Vector3(0f, 1f, 0f);
		bool won = Host.RunUntil(() => gm.gameResult == 1, 60f);
		Input.acceleration = Vector3.zero;
		if (!Step("exit (score " + gm.getLevelScore() + " of " + gm.getTotalLevelScore() + ", stars " + gm.getLevelStars(1) + ")", won)) return false;
		if (!Step("results", Host.RunUntil(() => Scene(Constants.SCENE_OVER), 10f))) return false;
		Host.RunSeconds(5f);
		if (!Step("next", Click("NextButton") && Host.RunUntil(() => Scene(Constants.SCENE_MAP), 15f))) return false;
		Host.RunSeconds(1f);
		return Step("map with level 2 open", gm.maxUnlockedLevel == 2 && gm.currLevel == 2);
	}

	static bool Scene(string name) { return SceneManager.GetActiveScene().name == name; }

	static bool Click(string path) {
		GameObject go = GameObject.Find(path);
		if (go == null) Console.WriteLine("Not found: " + path);
		else Host.Click(go);
		return go != null;
	}

	static bool Step(string name, bool ok) {
		if (ok) reached.Add(name);
		else Console.WriteLine("Failed at: " + name + " (scene " + SceneManager.GetActiveScene().name + ")");
		return ok;
	}

	// The log, with lines repeated many times (the ad retries) shown twice and then counted.
	static void PrintLog() {
		Dictionary<string, int> seen = new Dictionary<string, int>();
		int left = 0;
		foreach (string line in Host.Log) {
			int n;
			seen.TryGetValue(line, out n);
			seen[line] = ++n;
			if (n <= 2) Console.WriteLine(line);
			else left++;
		}
		Console.WriteLine("(" + left + " repeated log lines not shown)");
	}
}
