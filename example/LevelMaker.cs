/*
 * Builds every level file from 1 to GameManager.MAX_LEVEL, then reloads each one to see that it
 * loads. For each level, MakeAll resets the host, loads the Level scene and disables its
 * LevelController. Layout then places copies of the controller's prefab fields into the matching
 * group parents. The save runs with Application.dataPath pointed at a temporary folder, and the
 * written file is copied into src. The fields lc, start, exit and rnd are shared by Layout, Place,
 * Free, Scatter and Enemy, so those helpers only work after MakeAll and Layout have set them for
 * the current level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using B = Build;

// Writes src/StreamingAssets/LevelNN.dat for levels 1 to 50 with the game's own
// PauseManager.SaveLevelBinary: each plain layout is placed in a Level scene under the Environment
// parents, as a designer would, then saved. Level 1 runs straight from the start to the exit that
// CameraFly.ShowTarget shows; later levels add hazards and enemies beside the way.
public static class LevelMaker {
	/// <summary>
	/// The controller of the scene loaded for the current level: Place copies its prefab fields and
	/// parents the copies to its group transforms.
	/// </summary>
	static LevelController lc;
	static Vector3 start, exit;
	/// <summary>
	/// Seeded with the level number in Layout, so the same level always gets the same layout.
	/// </summary>
	static System.Random rnd;

	public static bool MakeAll(string src) {
		// Working folder for the save, named per process; it is deleted once all levels are
		// checked.
		string tmp = Path.Combine(Path.GetTempPath(), "levelmaker-" + Environment.ProcessId);
		Directory.CreateDirectory(Path.Combine(tmp, "Resources", "Levels"));
		Directory.CreateDirectory(Path.Combine(src, "StreamingAssets"));
		Application.persistentDataPath = Path.Combine(tmp, "persistent");
		for (int n = 1; n <= GameManager.MAX_LEVEL; n++) {
			Host.Reset();
			Application.dataPath = src;
			Host.RegisterScene("Level", LevelScene.Build);
			Host.LoadScene("Level");
			lc = (LevelController)UnityEngine.Object.FindObjectOfType(typeof(LevelController));
			// Kept disabled while the layout is placed and saved; Check, which leaves it enabled,
			// is where it loads a level.
			lc.enabled = false;
			GameManager.Instance.currLevel = n;
			Layout(n);
			// Redirected only for the save, whose file the next lines expect under
			// tmp/Resources/Levels; the loads keep src as their data path.
			Application.dataPath = tmp;
			((PauseManager)UnityEngine.Object.FindObjectOfType(typeof(PauseManager))).SaveLevelBinary();
			string name = "Level" + Utilz.LevelNumString(n) + ".dat";
			File.Copy(Path.Combine(tmp, "Resources", "Levels", name), Path.Combine(src, "StreamingAssets", name), true);
		}
		Application.dataPath = src;
		bool ok = true;
		// &= rather than && so every level is still checked after one fails.
		for (int n = 1; n <= GameManager.MAX_LEVEL; n++) ok &= Check(n);
		Host.Reset();
		Directory.Delete(tmp, true);
		return ok;
	}

	// Loads the level file back through the Level scene and tells what it holds.
	public static bool Check(int n) {
		Host.Reset();
		Host.RegisterScene("Level", LevelScene.Build);
		Host.LoadScene("Level");
		GameManager.Instance.currLevel = n;
		// The controller stays enabled here, so these frames let it fill Environment from the
		// level file as the game would.
		Host.Frames(5);
		int count = 0;
		foreach (Transform t in GameObject.Find("Environment").GetComponentsInChildren<Transform>())
			if (t.name.EndsWith("(Clone)")) count++;
		List<string> errors = Host.Log.FindAll(l => l.StartsWith("Exception") || l.Contains("Error"));
		// A level passes only with no logged exception or error and with PreloadScreen gone from
		// the scene.
		bool ok = errors.Count == 0 && GameObject.Find("PreloadScreen") == null;
		Console.WriteLine("Level " + Utilz.LevelNumString(n) + ": " + count + " objects, total score " + GameManager.Instance.getTotalLevelScore() + (ok ? "" : " FAILED " + string.Join("; ", errors)));
		return ok;
	}

	static void Layout(int n) {
		rnd = new System.Random(n);
		start = new Vector3(LevelScene.PlayerStart.x, 0f, LevelScene.PlayerStart.z);
		// Level 1 keeps the exit where LevelScene puts it; other levels move it within x 60 to 94
		// and z -4 to 29, e.g. level 2 gives (74, 0, 22) and level 5 gives (60, 0, 27).
		exit = n == 1 ? new Vector3(83.51f, 0f, 11.1f) : new Vector3(60f + (n * 7) % 35, 0f, -4f + (n * 13) % 34);
		lc.holeExit.position = exit;
		Place(lc.holeStart, lc.holeStarts, start, 0f);

		// Border walls, 10 long each
		for (float x = 5f; x < 100f; x += 10f) {
			Place(lc.wall, lc.walls, new Vector3(x, 1f, LevelScene.MinZ), 0f);
			Place(lc.wall, lc.walls, new Vector3(x, 1f, LevelScene.MaxZ), 0f);
		}
		for (float z = -5f; z < 40f; z += 10f) {
			// z runs -5 to 35 and Min caps the last wall at 30, so its 10-long span ends at MaxZ
			// (35) instead of 40; each side gets five walls, turned along z by the 90 degrees.
			Place(lc.wall, lc.walls, new Vector3(LevelScene.MinX, 1f, Mathf.Min(z, 30f)), 90f);
			Place(lc.wall, lc.walls, new Vector3(LevelScene.MaxX, 1f, Mathf.Min(z, 30f)), 90f);
		}

		// Food of every kind along the way
		Transform[] foods = { lc.amanita, lc.boletus, lc.apple, lc.pear };
		Transform[] foodGroups = { lc.amanitas, lc.boletuses, lc.apples, lc.pears };
		// Eight foods on levels 1 to 4, one more every five levels, up to 18 at level 50.
		int count = 8 + n / 5;
		for (int i = 0; i < count; i++) {
			// The fraction (i + 1) / (count + 1) spaces them evenly and keeps them off both ends;
			// with 8 foods they sit at 1/9 to 8/9 of the way.
			Vector3 p = Vector3.Lerp(start, exit, (i + 1f) / (count + 1f));
			p.y = 0.5f;
			Place(foods[i % 4], foodGroups[i % 4], p, 0f);
		}
		Place(lc.hint, lc.hints, Vector3.Lerp(start, exit, 0.08f), 0f).GetComponent<Hint>().messageID = 26;

		Scatter(lc.flower1, lc.flower1s, 6, 0f);
		Scatter(lc.flower2, lc.flower2s, 6, 0f);
		Scatter(lc.grass, lc.grasses, 5, 0f);
		Scatter(lc.fir, lc.firs, 3, 0f);
		Scatter(lc.tree1, lc.tree1s, 2, 0f);
		if (n == 1) return;

		Scatter(lc.fir2, lc.fir2s, 2, 0f);
		Scatter(lc.tree2, lc.tree2s, 2, 0f);
		Scatter(lc.bush, lc.bushes, 3, 0f);
		Scatter(lc.stump, lc.stumps, 2, 0f);
		Scatter(lc.stone5, lc.stone5s, 1, 0f);
		Scatter(lc.stone6, lc.stone6s, 1, 0f);
		Scatter(lc.stone7, lc.stone7s, 1, 0f);
		Scatter(lc.rock, lc.rocks, 2, 0.75f);
		Scatter(lc.sand, lc.sands, 2, 0f);
		Scatter(lc.stoneplane, lc.stoneplanes, 2, 0f);
		Scatter(lc.cube, lc.cubes, 2, 0.5f);
		Scatter(lc.log, lc.logs, 1, 0.5f);
		Scatter(lc.butterfly, lc.butterflies, 2, 1.5f);
		if (n >= 3) {
			Scatter(lc.bur, lc.burs, 2 + n / 10, 0.5f);
			Scatter(lc.swamp, lc.swamps, 1, 0f);
			Hint(24);
		}
		if (n >= 4) {
			// A river beside the way, its shores, the water surface and a board across it
			Vector3 r = Free(8f);
			Place(lc.river, lc.rivers, r, 0f);
			Place(lc.shore1, lc.shore1s, r + new Vector3(-2f, 0f, 0f), 0f);
			Place(lc.shore2, lc.shore2s, r + new Vector3(2f, 0f, 0f), 0f);
			Place(lc.water, lc.waters, r, 0f).localScale = new Vector3(3f, 1f, 12f);
			Place(lc.board, lc.boards, r + new Vector3(0f, 0.3f, 0f), 90f);
			Hint(25);
		}
		if (n >= 5) {
			Place(lc.springBoard, lc.springBoards, Free(4f), (float)rnd.Next(4) * 90f);
			Hint(22);
			Place(lc.magicPlaceDefence, lc.magicPlacesDefence, Free(4f), 0f);
			Place(lc.magicPlaceWater, lc.magicPlacesWater, Free(4f), 0f);
			Place(lc.magicPlaceMap, lc.magicPlacesMap, Free(4f), 0f);
		}
		if (n >= 6) {
			Enemy(lc.bear, lc.bears);
			Hint(21);
		}
		if (n >= 8) {
			Enemy(lc.wolf, lc.wolfs);
			Hint(23);
		}
	}

	static Transform Place(Transform prefab, Transform group, Vector3 pos, float rotY) {
		Transform t = (Transform)UnityEngine.Object.Instantiate(prefab, pos, Quaternion.Euler(0f, rotY, 0f));
		// Setting the parent after Instantiate keeps the world position and rotation just given.
		t.parent = group;
		return t;
	}

	static void Hint(int id) {
		Place(lc.hint, lc.hints, Free(4f), 0f).GetComponent<Hint>().messageID = id;
	}

	// A random point at least clear away from the straight way between start and exit.
	static Vector3 Free(float clear) {
		// Draws until a point fits, with no limit on tries: x from 5 to 95, z from -6 to 31. The
		// point is projected onto the start-exit segment with t clamped to 0..1, and must lie at
		// least clear from that segment and more than clear + 2 from the start.
		for (;;) {
			Vector3 p = new Vector3(5f + (float)rnd.NextDouble() * 90f, 0f, LevelScene.MinZ + 4f + (float)rnd.NextDouble() * 37f);
			Vector3 d = exit - start;
			float t = Mathf.Clamp01(Vector3.Dot(p - start, d) / d.sqrMagnitude);
			if (Vector3.Distance(p, start + d * t) >= clear && Vector3.Distance(p, start) > clear + 2f) return p;
		}
	}

	static void Scatter(Transform prefab, Transform group, int count, float y) {
		for (int i = 0; i < count; i++) {
			Vector3 p = Free(4f);
			p.y = y;
			Place(prefab, group, p, 0f);
		}
	}

	static void Enemy(Transform prefab, Transform group) {
		// Patrols parallel to the way, so it never crosses it
		Vector3 dir = (exit - start).normalized * 8f;
		Vector3 a = Free(7f), b = a + dir;
		// If the far end leaves the field (x over 95, or z within 3 of either border), the patrol
		// runs the other way from a instead.
		if (b.x > 95f || b.z > LevelScene.MaxZ - 3f || b.z < LevelScene.MinZ + 3f) b = a - dir;
		Transform t = Place(prefab, group, a, 0f);
		t.GetComponent<EnemyAI>().patrolWayPoints = new Vector3[] { a, b };
	}
}
