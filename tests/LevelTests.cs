using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelTests : GameTest {
	readonly ITestOutputHelper o;
	public LevelTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Probe() {
		PlayerPrefs.SetInt(GameManager.CURR_LEVEL, 8);
		PlayerPrefs.SetInt(GameManager.MAX_UNLOCKED_LEVEL, 8);
		Host.LoadScene(Constants.SCENE_LEVEL);
		bool ok = Until(() => GameObject.Find("PreloadScreen") == null, 10f);
		o.WriteLine("loaded " + ok + " at " + Time.time + " level " + GM.currLevel);
		foreach (Transform t in GameObject.Find("Environment").GetComponentsInChildren<Transform>())
			if (t.name.EndsWith("(Clone)")) o.WriteLine(t.parent.name + "/" + t.name + " " + t.position + " rot " + t.rotation.eulerAngles + " sc " + t.localScale);
		foreach (string l in Host.Log) o.WriteLine(l);
	}
}
