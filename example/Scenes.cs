using System;
using System.IO;
using UnityEngine;

// The host's start: a clean engine, the save folder, and the five scenes in build order.
public static class Scenes {
	public static void Setup(string persistentDataPath = null) {
		Host.Reset();
		if (persistentDataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = persistentDataPath;
		Host.RegisterScene(Constants.SCENE_MAIN, MainMenuScene.Build);
		Host.RegisterScene(Constants.SCENE_INTRO, ComicsScene.Build);
		Host.RegisterScene(Constants.SCENE_MAP, MapScene.Build);
		Host.RegisterScene(Constants.SCENE_LEVEL, LevelScene.Build);
		Host.RegisterScene(Constants.SCENE_OVER, GameOverScene.Build);
	}
}
