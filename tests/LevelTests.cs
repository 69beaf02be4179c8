/*
 * Plays the Level scene end to end on the test host. Open writes the save prefs, asks the host to
 * load the scene, checks that the preload screen is up after one frame, then waits for it to go.
 * Ready then binds the player, PlayerController, PlayerHealth and Rigidbody fields that every
 * later helper and assertion reads. Tests drive the game with taps, pointer events, tilt and by
 * teleporting the player with Put, then check game state, UI, logs and written files. Where one
 * test plays several scenarios, Restart comes between them and Open or Play runs again, because
 * the bound fields still point into the previous scene until Ready runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The Level scene (jobs 12-26) played from its builder: a level opened from the save as the map
// opens it, then taps, touches, rolls and the level's own buttons.
public class LevelTests : GameTest {
	/// <summary>
	/// The dataPath the host had when the test was built; Open puts it back before every load,
	/// since some tests point Application.dataPath at a scratch folder.
	/// </summary>
	readonly string src;
	/// <summary>
	/// Set only by Ready, so after Restart or a Reload these refer to destroyed objects until Ready
	/// runs again.
	/// </summary>
	GameObject player;
	PlayerController pc;
	PlayerHealth hp;
	Rigidbody rb;

	public LevelTests() { src = Application.dataPath; }

	// Opens level n from a save that reached it (files read from dataDir, src by default).
	void Open(int n, int input = 1, string dataDir = null) {
		// The current level and the highest unlocked level are both n, so the save counts as
		// having reached it; input types 1 to 4 are passed by the control test.
		PlayerPrefs.SetInt(GameManager.CURR_LEVEL, n);
		PlayerPrefs.SetInt(GameManager.MAX_UNLOCKED_LEVEL, n);
		PlayerPrefs.SetInt(GameManager.INPUT_TYPE, input);
		// dataPath goes back to src before the load request and switches to dataDir only after it,
		// ahead of the first frame, so a level file placed under dataDir is the one the scene
		// reads, as the loader and tools tests rely on.
		Application.dataPath = src;
		Host.LoadScene(Constants.SCENE_LEVEL);
		if (dataDir != null) Application.dataPath = dataDir;
		// One frame runs the requested load, and the preload screen must already be showing at
		// that point.
		Host.Frame();
		Assert.True(Find("PreloadScreen").activeSelf);
		Ready();
	}

	// Waits until the level's objects stand and the preload screen is gone.
	void Ready() {
		// Polls for up to 5 seconds until the preload screen can no longer be found by name.
		Assert.True(Until(() => GameObject.Find("PreloadScreen") == null, 5f));
		// The player is found by tag and the three components are taken from it, so every helper
		// after Ready works on the newly built player.
		player = GameObject.FindGameObjectWithTag(Tags.player);
		pc = player.GetComponent<PlayerController>();
		hp = player.GetComponent<PlayerHealth>();
		rb = player.GetComponent<Rigidbody>();
	}

	// Opens level n and taps to start.
	void Play(int n, int input = 1) {
		Open(n, input);
		// The Mouse0 press is the tap that ends the camera intro; 1.2 seconds lets control pass to
		// the player, as the intro test checks.
		Press(KeyCode.Mouse0);
		Host.RunSeconds(1.2f);
	}

	// The player moved onto that ground point (as if rolled there), then a few frames.
	void Put(Vector3 p) {
		// Velocity is cleared so the teleport carries no old momentum; the player is set half a
		// unit above the given point, which is why callers pass an object's position minus 0.5 in
		// y. Three frames let triggers and collisions react.
		rb.velocity = Vector3.zero;
		player.transform.position = p + new Vector3(0f, 0.5f, 0f);
		Host.Frames(3);
	}

	// An object by path below an active root, found even while inactive.
	static GameObject Child(string path) {
		// Splits at the first slash: the root is found with Find and the rest with Transform.Find,
		// which also reaches inactive children. For example "Canvas/Buttons/Up" gives root
		// "Canvas" and path "Buttons/Up". The path needs at least one slash.
		int i = path.IndexOf('/');
		Transform t = Find(path.Substring(0, i)).transform.Find(path.Substring(i + 1));
		Assert.True(t != null, "not found: " + path);
		return t.gameObject;
	}

	/// <summary>
	/// Obj("Magics/Map") is the first child of Environment/Magics/Map; Kids returns all children in
	/// sibling order, which the layout test matches index by index to the order in the file.
	/// </summary>
	static Transform Obj(string group, int i = 0) { return Find("Environment/" + group).transform.GetChild(i); }
	static Transform[] Kids(string group) { return Find("Environment/" + group).transform.Cast<Transform>().ToArray(); }
	/// <summary>
	/// Reads an Animator parameter by hashed id; triggers are also read this way in these tests.
	/// </summary>
	bool Anim(int id) { return player.GetComponent<Animator>().GetBool(id); }
	static HashIDs Hash { get { return Find<HashIDs>("GameController"); } }
	/// <summary>
	/// The localized message with that id, as the UI shows it.
	/// </summary>
	static string Msg(int id) { return GameManager.I18N[id].ToString(); }
	/// <summary>
	/// Positions match within 0.01 units by default and rotations within 0.1 degrees.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b, float d = 0.01f) { return Vector3.Distance(a, b) < d; }
	static bool Same(Quaternion a, Quaternion b) { return Quaternion.Angle(a, b) < 0.1f; }

	// Job 12, over all the level files: each loads with food to eat, and every object type is in some level.
	[Fact]
	public void EveryLevelFileLoadsAndTogetherTheyHoldEveryObjectType() {
		// Collects the names of the LevelObject[] fields that are non-empty in at least one level
		// file.
		HashSet<string> types = new HashSet<string>();
		for (int n = 1; n <= GameManager.MAX_LEVEL; n++) {
			// The map picks the level on the running game after the first.
			if (n > 1) GM.currLevel = n;
			Open(n);
			Assert.Equal(n, GM.currLevel);
			// A positive total score means the level holds food to eat.
			Assert.True(GM.getTotalLevelScore() > 0, "level " + n);
			// No host log line may start with "Exception" during the load.
			Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
			// The same file the level loaded, named through Utilz.LevelNumString, which the other
			// tests spell Level08.dat for level 8.
			using (FileStream f = File.OpenRead(Path.Combine(src, "StreamingAssets", "Level" + Utilz.LevelNumString(n) + ".dat"))) {
				GameLevelBinHolder level = (GameLevelBinHolder)new BinaryFormatter().Deserialize(f);
				foreach (FieldInfo fi in typeof(GameLevelBinHolder).GetFields().Where(fi => fi.FieldType == typeof(LevelObject[])))
					if (((LevelObject[])fi.GetValue(level)).Length > 0) types.Add(fi.Name);
			}
		}
		// The number of collected names must equal the number of LevelObject[] fields, so every
		// object type is used by some level.
		Assert.Equal(typeof(GameLevelBinHolder).GetFields().Count(fi => fi.FieldType == typeof(LevelObject[])), types.Count);
	}

	// Job 12
	[Fact]
	public void LevelFilePlacesEveryObjectWithItsPoseAndCountsFood() {
		Open(8);
		GameLevelBinHolder file;
		using (FileStream s = File.OpenRead(Path.Combine(src, "StreamingAssets", "Level08.dat")))
			file = (GameLevelBinHolder)new BinaryFormatter().Deserialize(s);
		// Each entry is "field name=group path under Environment"; the two halves are split apart
		// below.
		string[] groups = { "walls=Walls", "cubes=Cubes", "rocks=Rocks", "swamps=Swamps", "rivers=Rivers", "logs=Logs",
			"sands=Sands", "stone_planes=Landstones", "flower1s=Flowers/Flower1s", "flower2s=Flowers/Flower2s",
			"magicsDefence=Magics/Defence", "magicsWater=Magics/Water", "magicsMap=Magics/Map", "stumps=Stumps", "grasses=Grass",
			"bushes=Bushes", "firs=Trees/Firs", "fir2s=Trees/Fir2s", "tree1s=Trees/Tree1s", "tree2s=Trees/Tree2s",
			"butterflies=Butterflies", "burs=Burs", "stone5s=Stones/Stone5s", "stone6s=Stones/Stone6s", "stone7s=Stones/Stone7s",
			"boards=Boards", "amanitas=Foods/Amanitas", "boletuses=Foods/Boletuses", "apples=Foods/Apples", "pears=Foods/Pears",
			"bears=Bears", "wolfs=Wolfs", "springboards=SpringBoards", "hints=Hints", "shore1s=Shore1s", "shore2s=Shore2s",
			"waters=Waters", "holestarts=Holestart" };
		foreach (string g in groups) {
			LevelObject[] objs = (LevelObject[])typeof(GameLevelBinHolder).GetField(g.Split('=')[0]).GetValue(file);
			Transform[] placed = Kids(g.Split('=')[1]);
			Assert.True(objs.Length > 0, g);
			// One placed child per object in the file, in the same order.
			Assert.Equal(objs.Length, placed.Length);
			for (int i = 0; i < objs.Length; i++) {
				LevelObject lo = objs[i];
				Transform t = placed[i];
				Quaternion rot = Quaternion.Euler(lo.rotX, lo.rotY, lo.rotZ);
				Assert.True(Near(t.position, new Vector3(lo.posX, lo.posY, lo.posZ)), g);
				// With rotationName "self" the placed root takes the rotation; any other name is a
				// child path, in which case the root stays unrotated and that child gets the
				// rotation as its local rotation.
				Assert.True(lo.rotationName == "self" ? Same(t.rotation, rot) : Same(t.rotation, Quaternion.identity) && Same(t.Find(lo.rotationName).localRotation, rot), g);
				// A uniform scale above zero wins, otherwise per-axis scale when scaleX is above
				// zero, otherwise one; for instance scale 3 with scaleX 1 gives (3,3,3), as the
				// loader test checks.
				Vector3 scale = lo.scale > 0f ? Vector3.one * lo.scale : lo.scaleX > 0f ? new Vector3(lo.scaleX, lo.scaleY, lo.scaleZ) : Vector3.one;
				Assert.True(Near(t.localScale, scale), g);
				if (lo.waypoints != null && lo.waypoints.Length > 0)
					Assert.Equal(lo.waypoints.Select(w => new Vector3(w.posX, w.posY, w.posZ)), t.GetComponent<EnemyAI>().patrolWayPoints);
				if (g.StartsWith("hints")) Assert.Equal(lo.id, t.GetComponent<Hint>().messageID);
			}
		}
		// The exit stands at the first holeexits entry of the file.
		Assert.True(Near(Find("Environment/Exit/HoleExit").transform.position, new Vector3(file.holeexits[0].posX, file.holeexits[0].posY, file.holeexits[0].posZ)));
		Assert.True(Kids("Bears")[0].GetComponent<EnemyAI>().patrolWayPoints.Length == 2);
		// The food total decides the star thresholds with integer division: a total of 50 gives 16
		// for the first star and 32 for the second, not 33.
		int total = Find("Environment/Foods").GetComponentsInChildren<FoodPickup>().Sum(f => f.scorePoints);
		Assert.True(total > 0);
		Assert.Equal(total, GM.getTotalLevelScore());
		Assert.Equal(total / 3, GM.getFirstStarPoints());
		Assert.Equal(total / 3 * 2, GM.getSecondStarPoints());
		// The level label is message 16 followed by the level number.
		Assert.Equal(Msg(16) + 8, Child("Canvas/UI/Level").GetComponent<Text>().text);
	}

	// Job 13
	[Fact]
	public void CameraIntroWaitsForTapAndFirstLevelChoosesControlsAndShowsTarget() {
		// Level 2 opened without a tap: after 30 frames the intro still holds the player paused,
		// with the HUD hidden, FollowPlayer off and the camera yaw at 270.
		Open(2);
		Camera cam = Camera.main;
		Host.Frames(30);
		Assert.True(pc.paused);
		Assert.False(Find("Canvas").transform.Find("UI").gameObject.activeSelf);
		Assert.False(cam.GetComponent<FollowPlayer>().enabled);
		Assert.Equal(270f, cam.transform.eulerAngles.y, 1);
		// The tap ends the intro: play starts, the camera follows at yaw 90 and the HUD buttons
		// appear.
		Press(KeyCode.Mouse0);
		Host.RunSeconds(1.2f);
		Assert.False(pc.paused);
		Assert.True(cam.GetComponent<FollowPlayer>().enabled);
		Assert.True(Find("Canvas/UI").activeSelf && Find("Canvas/PauseButton").activeSelf && Find("Canvas/PhotoButton").activeSelf);
		Assert.Equal(90f, cam.transform.eulerAngles.y, 1);

		Restart();
		// Without a gyroscope the Gyro choice on the first-level panel must not be interactable.
		SystemInfo.supportsGyroscope = false;
		Open(1);
		cam = Camera.main;
		// The first level shows the controls panel with the camera blurred behind it.
		Assert.True(Find("InitControlsPanel").activeSelf);
		Assert.True(cam.GetComponent<Blur>().enabled);
		Assert.False(Find<Toggle>("InitControlsPanel/Gyro").interactable);
		Press(KeyCode.Mouse0);
		Host.RunSeconds(1f);
		// After the intro tap the first level stays paused with firstLevel set until a control is
		// chosen.
		Assert.True(pc.paused && pc.firstLevel);
		// Choosing Joystick and pressing OK stores input type 2 and removes the panel and the
		// blur.
		Click("InitControlsPanel/Joystick");
		Click("InitControlsPanel/OK");
		Assert.Equal(2, GM.GetInputType());
		Assert.Null(GameObject.Find("InitControlsPanel"));
		Assert.False(cam.GetComponent<Blur>().enabled);
		Host.RunSeconds(2f);
		// Two seconds later the target hint (message 45) shows while the camera looks at a point
		// east of x 75 near z 11.1, with the player still paused.
		Assert.Equal(Msg(45), Find<Text>("Canvas/HintText").text);
		Assert.True(cam.transform.position.x > 75f && Mathf.Abs(cam.transform.position.z - 11.1f) < 1f);
		Assert.True(pc.paused);
		Host.RunSeconds(1.5f);
		// After 1.5 more seconds the first-level state ends, the joystick is shown and the touch
		// pad is not.
		Assert.False(pc.paused || pc.firstLevel);
		Assert.True(Find("Canvas/Joystick").activeSelf);
		Assert.Null(GameObject.Find("Canvas/TouchPad"));
	}

	// Job 14
	[Fact]
	public void EachControlTypeRollsThePlayerAndTheCameraFollows() {
		// At makes a pointer event at a screen point; Arrow fetches an arrow button's
		// EventTrigger, which may be inactive.
		PointerEventData At(float x, float y) { return new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }; }
		EventTrigger Arrow(string name) { return Child("Canvas/Buttons/" + name).GetComponent<EventTrigger>(); }
		// Input types: 1 touch pad, 2 joystick, 3 tilt, 4 arrow buttons, matching the branches
		// below.
		for (int type = 1; type <= 4; type++) {
			Restart();
			Play(2, type);
			Camera cam = Camera.main;
			Vector3 p0 = player.transform.position, c0 = cam.transform.position;
			// Both controls are fetched with Child because the one not in use is inactive.
			SimpleTouchPad pad = Child("Canvas/TouchPad").GetComponent<SimpleTouchPad>();
			Joystick stick = Child("Canvas/Joystick/Knob").GetComponent<Joystick>();
			// An upward drag on the pad or stick, a forward tilt, or a press on the Up arrow; each
			// must move the player more than 2 units toward +x within 1.5 seconds.
			if (type == 1) { pad.OnPointerDown(At(0f, 0f)); pad.OnDrag(At(0f, 50f)); }
			if (type == 2) { stick.OnPointerDown(At(0f, 0f)); stick.OnDrag(At(0f, 100f)); }
			if (type == 3) Input.acceleration = new Vector3(0f, 1f, 0f);
			if (type == 4) Arrow("Up").OnPointerDown(At(0f, 0f));
			Host.RunSeconds(1.5f);
			Assert.True(player.transform.position.x > p0.x + 2f, "type " + type);
			Assert.True(Anim(Hash.rollingBool) && pc.rollAudio.isPlaying, "type " + type);
			Assert.True(cam.transform.position.x > c0.x + 1f, "type " + type);
			if (type == 3) {
				// At top speed a tilt the other way still brakes.
				Assert.True(rb.velocity.magnitude >= pc.maxSpeed);
				Input.acceleration = new Vector3(0f, -1f, 0f);
				Host.RunSeconds(0.5f);
				Assert.True(rb.velocity.x < -1f);
			}
			// The directional spot shows only for the touch pad, placed ahead of the player in x.
			Assert.Equal(type == 1, Child("Canvas/DirectionalSpot").activeSelf);
			if (type == 1) Assert.True(Find("Canvas/DirectionalSpot").transform.position.x > player.transform.position.x);
			// Pausing stops the roll animation and sound; for the joystick and the arrow buttons
			// the held direction must be back at zero.
			Host.Click(Find("Canvas/PauseButton"));
			Host.RunSeconds(1f);
			Assert.False(Anim(Hash.rollingBool) || pc.rollAudio.isPlaying);
			Assert.Equal(Vector2.zero, type == 2 ? stick.GetDirection() : type == 4 ? Child("Canvas/Buttons").GetComponent<Buttons>().GetDirection() : Vector2.zero);
			// The tilt is cleared so the next pass starts with no input.
			Input.acceleration = Vector3.zero;
		}
		// The other arrows, each pressed and lifted as a pointer: it rolls that way, then the push stops.
		Click("Canvas/Settings/Continue");
		// Continue resumes from the pause left by the last pass, which used the arrow buttons.
		Host.RunSeconds(1f);
		// Right and Left are expected along the camera's right axis, Down along world -x.
		Vector3[] ways = { Camera.main.transform.right, -Camera.main.transform.right, Vector3.left };
		string[] names = { "Right", "Left", "Down" };
		for (int i = 0; i < 3; i++) {
			// Each arrow starts from the same point, 10 units east of the level start, at rest.
			Put(LevelScene.PlayerStart + new Vector3(10f, 0f, 0f));
			Arrow(names[i]).OnPointerDown(At(0f, 0f));
			Host.RunSeconds(0.3f);
			Arrow(names[i]).OnPointerUp(At(0f, 0f));
			Vector3 v = rb.velocity;
			// At release the velocity must run more than 3 units per second along the expected
			// way.
			Assert.True(Vector3.Dot(v, ways[i]) > 3f, names[i]);
			Host.RunSeconds(0.3f);
			// 0.3 seconds after release the speed is unchanged to three decimals.
			Assert.Equal(v.magnitude, rb.velocity.magnitude, 3);
		}
	}

	// Job 15
	[Fact]
	public void EatenFoodGoesScoreRisesAndStarsLightAtThresholds() {
		Play(2);
		ScoreManager sm = Find<ScoreManager>("Canvas/UI/Score");
		FoodEffect fx = player.GetComponentInChildren<FoodEffect>();
		// total is the level's food score; score and n are the running sum and count of eaten
		// food.
		int total = GM.getTotalLevelScore(), score = 0, n = 0;
		foreach (FoodPickup f in Find("Environment/Foods").GetComponentsInChildren<FoodPickup>()) {
			GameObject go = f.gameObject;
			int points = f.scorePoints;
			// Puts the player's centre on the food.
			Put(f.transform.position - new Vector3(0f, 0.5f, 0f));
			score += points;
			n++;
			// The eaten food object is destroyed, which Unity objects report as equal to null.
			Assert.True(go == null);
			Assert.Equal(score, pc.getScore());
			Assert.Equal(Msg(39) + score, sm.GetComponent<Text>().text);
			// Each star is lit exactly when the score has reached its threshold; the third at the
			// full total.
			Assert.Equal(score >= GM.getFirstStarPoints(), sm.firstStar.activeSelf);
			Assert.Equal(score >= GM.getSecondStarPoints(), sm.secondStar.activeSelf);
			Assert.Equal(score >= total, sm.thirdStar.activeSelf);
			Assert.Contains(fx.GetComponents<AudioSource>(), a => a.isPlaying);
			// Each food adds 20 particles, so after the third food the effect holds 60.
			Assert.Equal(20 * n, fx.GetComponent<ParticleSystem>().particleCount);
		}
		Assert.Equal(total, score);
	}

	// Job 16
	[Fact]
	public void BursBearsAndWolvesHurtAndKnockUntilDeathBringsFailScreen() {
		Play(8);
		Transform bear = Kids("Bears")[0], wolf = Kids("Wolfs")[0];
		Vector3[] way = bear.GetComponent<EnemyAI>().patrolWayPoints;
		// The bear patrols to its second point and back to its first, each within 10 seconds and
		// 0.6 units.
		Assert.True(Until(() => Near(bear.position, way[1], 0.6f), 10f));
		Assert.True(Until(() => Near(bear.position, way[0], 0.6f), 10f));

		// Touching the first bur from the side away from the river beside it.
		Put(Obj("Burs").position - new Vector3(0.7f, 0.5f, 0f));
		// One bur touch takes 10 from 100 health, and the slider shows the same value.
		Assert.Equal(90f, hp.currentHealth);
		Assert.Equal(90f, hp.healthSlider.value);
		Assert.True(Anim(Hash.damageTrigger));

		// Standing 3.5 units east of the bear for 0.4 seconds makes it strike: exactly one fist is
		// in its strike phase and the agent stops.
		Put(bear.position + new Vector3(3.5f, 0f, 0f));
		Host.RunSeconds(0.4f);
		BearStrike fist = bear.GetComponentsInChildren<BearStrike>().Single(s => s.strikePhase);
		Assert.True(bear.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
		// Touching the fist takes 20 more (90 to 70) and throws the player flying; the flight ends
		// within 3 seconds.
		Put(fist.transform.position - new Vector3(0f, 0.5f, 0f));
		Assert.Equal(70f, hp.currentHealth);
		Assert.True(pc.flying && rb.velocity.magnitude > 3f && Anim(Hash.hitTrigger));
		Host.RunSeconds(3f);
		Assert.False(pc.flying);

		// Each bite takes 25: from 70 the first leaves 45 and the second 20. More than three bites
		// fails the test.
		for (int bites = 0; !hp.isDead; bites++) {
			Assert.True(bites < 3);
			// 1.2 units in front of the wolf along its own forward axis.
			Put(wolf.TransformPoint(new Vector3(0f, 0f, 1.2f)));
			Assert.True(wolf.GetComponent<Animator>().GetBool(Hash.biteTrigger));
			Assert.True(rb.velocity.magnitude > 3f);
			Assert.Equal(45f - 25f * bites, hp.currentHealth);
			// Moving away and waiting a second lets the next touch count as a new bite.
			Put(new Vector3(10f, 0f, 30f));
			Host.RunSeconds(1f);
		}
		// Death plays, then the Over scene loads with gameResult 2, the value these tests expect
		// for a loss.
		Assert.True(Until(() => Anim(Hash.deathBool), 5f));
		Assert.True(Until(() => Scene == Constants.SCENE_OVER, 8f));
		Assert.Equal(2, GM.gameResult);
	}

	// Job 17
	[Fact]
	public void WaterDrownsUnlessWaterMagicSwimsToTheShore() {
		Play(8);
		// In the swamp the player is still alive at once and dead after 1.1 seconds.
		Put(Obj("Swamps").position);
		Assert.False(hp.isDead);
		Host.RunSeconds(1.1f);
		Assert.True(hp.isDead);
		Assert.True(Until(() => Scene == Constants.SCENE_OVER, 10f));
		Assert.Equal(2, GM.gameResult);

		Restart();
		// With NO_ADS set, a magic spot gives its gift at once without the video dialog, as the
		// last rules test checks.
		PlayerPrefsX.SetBool(GameManager.NO_ADS, true);
		Play(8);
		Put(Obj("Magics/Water").position);
		Assert.True(GM.waterActive);
		Transform river = Obj("Rivers");
		// Four units along z from the river's origin the player swims; water drains and the water
		// slider mirrors it.
		Put(river.position + new Vector3(0f, 0f, 4f));
		Host.RunSeconds(1f);
		Assert.True(pc.swimmingInRiver && !hp.isDead);
		Assert.True(hp.currentWater < Constants.WATER_TOTAL && hp.waterSlider.value == hp.currentWater);
		// 1.3 units east the river throws the player out flying; two seconds later the player is
		// out and no longer overlaps the river.
		Put(river.position + new Vector3(1.3f, 0f, 4f));
		Assert.True(pc.flying);
		Host.RunSeconds(2f);
		Assert.False(pc.swimmingInRiver || hp.isDead);
		Assert.False(river.GetComponent<Collider>().bounds.Intersects(player.GetComponent<Collider>().bounds));

		// A second crossing, rolled in over the west bank: swims across and is pushed out again.
		Put(river.position + new Vector3(-3.5f, 0f, 4f));
		// Rolling east at 3 units per second from west of the river carries the player into it.
		rb.velocity = new Vector3(3f, 0f, 0f);
		Assert.True(Until(() => pc.swimmingInRiver, 2f));
		// Water must fall during the crossing, measured from when swimming starts to when the
		// throw-out begins.
		float water = hp.currentWater;
		Assert.True(Until(() => pc.flying, 2f));
		Assert.True(hp.currentWater < water);
		Host.RunSeconds(2f);
		Assert.False(pc.swimmingInRiver || hp.isDead);
		// The player ends more than 3 units east of the river's centre and is still alive 10
		// seconds later.
		Assert.True(player.transform.position.x > river.position.x + 3f);
		Host.RunSeconds(10f);
		Assert.False(hp.isDead);
	}

	// Job 18
	[Fact]
	public void SpringBoardLaunchesAPlayerComingFastTheRightWay() {
		// Gyro input, so Input.acceleration alone rolls the player.
		Play(8, Constants.INPUT_TYPE_GYRO);
		Transform board = Obj("SpringBoards"), cam = Camera.main.transform;
		// The camera's forward plus up, flattened onto the ground: the world direction a forward
		// tilt rolls toward. Along turns the board's forward into a tilt with x along cam.right
		// and y along this direction.
		Vector3 ahead = Vector3.ProjectOnPlane(cam.forward + cam.up, Vector3.up).normalized;
		// The phone tilted so that the player rolls along the board's forward.
		Vector3 Along() { return new Vector3(Vector3.Dot(board.forward, cam.right), Vector3.Dot(board.forward, ahead), 0f); }
		// Rolling at the board from its front, against its forward: turned back, no launch.
		void TurnedBack() {
			Input.acceleration = Vector3.zero;
			// The log is cleared so the wrong-direction line must come from this attempt.
			Host.Log.Clear();
			Put(board.position + board.forward * 3f);
			Input.acceleration = -Along();
			Host.RunSeconds(1f);
			Assert.True(Logged("WRONG DIRECTION!!!"));
			Assert.False(pc.flying);
		}
		// Too slow: no launch.
		Put(board.position);
		// Resting on the board without speed does not launch.
		Host.RunSeconds(0.5f);
		Assert.False(pc.flying);
		// Starting 3 units behind the board and tilting along its forward launches the player
		// upward and forward, each faster than 3, with the board's sound.
		Put(board.position - board.forward * 3f);
		Input.acceleration = Along();
		Assert.True(Until(() => pc.flying, 3f));
		Assert.True(rb.velocity.y > 3f && Vector3.Dot(rb.velocity, board.forward) > 3f);
		Assert.True(board.GetComponent<AudioSource>().isPlaying);
		Input.acceleration = Vector3.zero;
		// Four seconds to land before the turned-back checks.
		Host.RunSeconds(4f);
		TurnedBack();

		// Turned round, the board also sends back a player whose speed runs the negative way.
		board.Rotate(0f, 180f, 0f);
		TurnedBack();

		// Turned across, the x check turns the wrong way back as well.
		board.Rotate(0f, 90f, 0f);
		TurnedBack();
	}

	// Job 19
	[Fact]
	public void MagicSpotDialogPlaysTheVideoThenGivesTheShieldAndRests() {
		// Online comes from the base test; the game must see a connection and a loaded rewarded
		// video within 5 seconds.
		Online();
		Play(8);
		Assert.True(Until(() => GM.internet && GM.IsAdMobRewardedVideoLoaded(), 5f));
		Transform spot = Obj("Magics/Defence");
		Put(spot.position);
		// The dialog shows the defence text and stops time.
		Assert.True(Find("Canvas/MagicPanel/Panel").activeSelf);
		Assert.Equal(Msg(Messages.MAGIC_DEFENCE), Find<Text>("Canvas/MagicPanel/Panel/Text").text);
		Assert.Equal(0f, Time.timeScale);
		// The stubbed ad reports a full watch for the next video shown.
		RewardBasedVideoAd.NextOutcome = RewardBasedVideoAd.Outcome.Watched;
		Click("Canvas/MagicPanel/Panel/OK");
		// Three frames after OK the shield is full, its icon on, the dialog gone and time and play
		// running again.
		Host.Frames(3);
		Assert.True(GM.defenceActive);
		Assert.Equal(Constants.DEFENCE_TOTAL, hp.currentDefense);
		Assert.True(hp.defenceIcon.activeSelf);
		Assert.Null(GameObject.Find("Canvas/MagicPanel/Panel"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.paused);
		// The spot's trigger stays off for more than 9 seconds and is back on by 10.5.
		Collider trigger = spot.GetComponent<Collider>();
		Assert.False(trigger.enabled);
		Host.RunSeconds(9f);
		Assert.False(trigger.enabled);
		Host.RunSeconds(1.5f);
		Assert.True(trigger.enabled);
	}

	// Job 20
	[Fact]
	public void MapButtonShowsTheMapWithinItsLimitsPausedAndCloses() {
		PlayerPrefsX.SetBool(GameManager.NO_ADS, true);
		Play(8);
		Put(Obj("Magics/Map").position);
		// The player is moved to a known point before opening the map.
		Put(new Vector3(20f, 0f, 8f));
		Click("Canvas/MapButton");
		Camera mapCam = Find<MapCamera>("MapCamera").mapCamera;
		// The map camera is on and Camera.main finds no camera; opening costs 10 map units and the
		// flowers are hidden.
		Assert.True(mapCam.gameObject.activeInHierarchy && !Camera.main);
		Assert.Equal(Constants.MAP_TOTAL - 10f, hp.currentMap);
		Assert.Null(GameObject.Find("Environment/Flowers"));
		Host.RunSeconds(1f);
		// Time stops within a second of opening.
		Assert.Equal(0f, Time.timeScale);
		// The map camera's view holds the bottom and left walls, and it sits east of the player.
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(mapCam);
		Assert.True(GeometryUtility.TestPlanesAABB(planes, GameObject.FindGameObjectWithTag(Tags.wallDown).GetComponent<Collider>().bounds));
		Assert.True(GeometryUtility.TestPlanesAABB(planes, GameObject.FindGameObjectWithTag(Tags.wallLeft).GetComponent<Collider>().bounds));
		Assert.True(mapCam.transform.position.x > player.transform.position.x);
		// The player does not move while the map is open.
		Vector3 at = player.transform.position;
		Host.RunSeconds(1f);
		Assert.Equal(at, player.transform.position);
		Click("Canvas/MapUI/CloseMap");
		Host.RunSeconds(1f);
		Assert.False(mapCam.gameObject.activeInHierarchy);
		Assert.True(Camera.main && GameObject.Find("Environment/Flowers") != null);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.paused);
		// Closed while still opening: play comes back all the same.
		Click("Canvas/MapButton");
		Click("Canvas/MapUI/CloseMap");
		Host.RunSeconds(2f);
		Assert.True(Camera.main && !mapCam.gameObject.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.paused);
	}

	// Job 21
	[Fact]
	public void PauseMenuFreezesContinuesRestartsAndQuitsToMap() {
		Play(2);
		Click("Canvas/PauseButton");
		// Pause shows the settings with blur and pauses the player; time stops within a second.
		Assert.True(Find("Canvas/Settings").activeSelf && Camera.main.GetComponent<Blur>().enabled);
		Assert.True(pc.paused);
		Host.RunSeconds(1f);
		Assert.Equal(0f, Time.timeScale);
		Click("Canvas/Settings/Continue");
		Host.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.paused || Camera.main.GetComponent<Blur>().enabled);
		Assert.Null(GameObject.Find("Canvas/Settings"));
		// Continue within the first half second: the freeze does not come after it.
		Click("Canvas/PauseButton");
		Click("Canvas/Settings/Continue");
		Host.RunSeconds(1f);
		Assert.Equal(1f, Time.timeScale);

		Click("Canvas/PauseButton");
		// Reload shows the preload panel, destroys the player and loads the Level scene again;
		// Ready binds the new player.
		Click("Canvas/Settings/Reload");
		Assert.True(Find("Canvas/PreloadPanel").activeSelf);
		Assert.True(Until(() => player == null, 2f));
		Assert.Equal(Constants.SCENE_LEVEL, Scene);
		Ready();
		// The tap starts play, then Quit leads to the Map scene with time running.
		Press(KeyCode.Mouse0);
		Assert.False(pc.paused);
		Click("Canvas/PauseButton");
		Click("Canvas/Settings/Quit");
		Assert.True(Until(() => Scene == Constants.SCENE_MAP, 2f));
		Assert.Equal(1f, Time.timeScale);
	}

	// Job 22
	[Fact]
	public void PhotoIsAJpegOnThePanelSharedAndDeletedOnClose() {
		Play(2);
		Click("Canvas/PhotoButton");
		Assert.True(Until(() => Find("Canvas").transform.Find("PhotoPanel").gameObject.activeSelf, 5f));
		// Dir is the base test's folder; the photo must be the only JPEG there.
		string[] files = Directory.GetFiles(Dir, "*.jpg");
		Assert.Single(files);
		byte[] jpg = File.ReadAllBytes(files[0]);
		// A JPEG file starts with the bytes FF D8.
		Assert.True(jpg[0] == 0xFF && jpg[1] == 0xD8);
		// The shown photo is as wide as the screen, and play and time are stopped while it is
		// open.
		Assert.Equal(Screen.width, Find<RawImage>("Canvas/PhotoPanel/Photo").texture.width);
		Assert.True(pc.photo);
		Assert.Equal(0f, Time.timeScale);
		Click("Canvas/PhotoPanel/Share");
		// Sharing goes through the logged Android chooser and startActivity calls, passing the
		// photo as a file URI.
		Assert.True(Logged("android.content.Intent.createChooser"));
		Assert.True(Logged("currentActivity.startActivity"));
		Assert.True(Logged("file://" + files[0]));
		// Close deletes the file, removes the panel and restarts play.
		Click("Canvas/PhotoPanel/Close");
		Host.Frames(2);
		Assert.False(File.Exists(files[0]));
		Assert.Null(GameObject.Find("Canvas/PhotoPanel"));
		Assert.False(pc.photo);
		Assert.Equal(1f, Time.timeScale);
	}

	// Job 23
	[Fact]
	public void HintShowsItsTextForSixSecondsOnce() {
		Play(2);
		Hint hint = Kids("Hints")[0].GetComponent<Hint>();
		Put(hint.transform.position);
		Text text = Find<Text>("Canvas/HintText");
		Assert.Equal(Msg(hint.messageID), text.text);
		// The hint is still up at 5.8 seconds and gone by 6.2.
		Host.RunSeconds(5.8f);
		Assert.True(text.gameObject.activeSelf);
		Host.RunSeconds(0.4f);
		Assert.False(text.gameObject.activeSelf);
		// Leaving and coming back does not show the hint again.
		Put(new Vector3(8f, 0f, 0f));
		Put(hint.transform.position);
		Assert.False(text.gameObject.activeSelf);
	}

	// Job 24: a camera shot turns the short way round and keeps its roll (yaw 90 to 350 is 100 degrees).
	[Fact]
	public void CameraShotTurnsTheShortWayAndKeepsItsRoll() {
		Play(2);
		Transform cam = Camera.main.transform;
		// The camera starts at yaw 90; the target is pitch 30, yaw 350, roll 5.
		Assert.Equal(90f, cam.eulerAngles.y, 1);
		cam.GetComponent<CameraFly>().ShowVictory(cam.position, new Vector3(30f, 350f, 5f));
		float turned = 0f;
		// Sums the angle turned each frame over 90 frames, the length of the path; the short way
		// from yaw 90 to 350 is 100 degrees against 260 the long way, and the pitch and roll
		// changes bring it to at most 115.
		for (int i = 0; i < 90; i++) {
			Quaternion was = cam.rotation;
			Host.Frame();
			turned += Quaternion.Angle(was, cam.rotation);
		}
		Assert.InRange(turned, 100f, 115f);
		// It ends on the full target rotation, roll included.
		Assert.True(Same(Quaternion.Euler(30f, 350f, 5f), cam.rotation));
	}

	// Job 24
	[Fact]
	public void ExitBringsVictoryKeepsScoreAndResultsAfterThreeSeconds() {
		Play(2);
		// Eats the first pear, which the test expects to be worth the 25 points kept by the win.
		Put(Obj("Foods/Pears").position - new Vector3(0f, 0.5f, 0f));
		Transform exit = Find("Environment/Exit/HoleExit").transform;
		// Half a unit west of the exit; the win gives gameResult 1, plays victory and hides the
		// HUD and camera follow.
		Put(exit.position + new Vector3(-0.5f, 0f, 0f));
		Assert.Equal(1, GM.gameResult);
		Assert.Equal(25, GM.getLevelScore());
		Assert.True(Anim(Hash.victoryTrigger));
		Assert.False(Child("Canvas/PauseButton").activeSelf || Child("Canvas/UI").activeSelf);
		Assert.False(Camera.main.GetComponent<FollowPlayer>().enabled);
		// At 2.8 seconds the level is still shown, the camera at the exit's ViewCam; by 3.1
		// seconds the Over scene is loaded.
		Host.RunSeconds(2.8f);
		Assert.Equal(Constants.SCENE_LEVEL, Scene);
		Assert.True(Near(Camera.main.transform.position, exit.Find("ViewCam").position, 0.5f));
		Host.RunSeconds(0.3f);
		Assert.Equal(Constants.SCENE_OVER, Scene);
	}

	// Job 25: each effect where its scene puts it.
	[Fact]
	public void SceneEffectsDoTheirVisibleThing() {
		// Main menu: the island widened to the screen, the hedgehog dancing about its feet.
		Screen.height = 1024;
		Load(Constants.SCENE_MAIN, 0.1f);
		// 1920/1080 × 1024 ≈ 1820.4, so the island's x scale must be about 0.703.
		Assert.Equal(1280f / (1920f / 1080f * 1024f), Find("Island").transform.localScale.x, 3);
		Transform hedgehog = Find("Hedgehog").transform;
		Vector3 pivot = hedgehog.GetComponent<SwayAnimation>().pivot;
		Vector3 stand = hedgehog.position;
		// Swaying about the pivot keeps the distance to it fixed; the hedgehog stays within 0.5 of
		// where it stood, tilts under 46 degrees and shows more than 5 rounded angles over 5
		// seconds.
		float feet = Vector3.Distance(stand, pivot);
		HashSet<float> angles = new HashSet<float>();
		for (int i = 0; i < 20; i++) {
			Host.RunSeconds(0.25f);
			Assert.Equal(feet, Vector3.Distance(hedgehog.position, pivot), 3);
			Assert.True(Vector3.Distance(hedgehog.position, stand) < 0.5f);
			Assert.True(Quaternion.Angle(Quaternion.identity, hedgehog.rotation) < 46f);
			angles.Add(Mathf.Round(hedgehog.eulerAngles.z));
		}
		Assert.True(angles.Count > 5);

		// Map: its Play button clicks with the map sound, Back with the button sound.
		Load(Constants.SCENE_MAP);
		ButtonSound sound = Find<ButtonSound>("ButtonSound");
		// Play plays the map click clip; Back, in a fresh Map scene after Restart, plays the
		// button clip.
		Host.Click(Find("Canvas/PlayButton"));
		Assert.True(sound.audio.isPlaying && sound.audio.clip == sound.mapClick);
		Restart();
		Load(Constants.SCENE_MAP);
		sound = Find<ButtonSound>("ButtonSound");
		Host.Click(Find("Canvas/BackButton"));
		Assert.True(sound.audio.isPlaying && sound.audio.clip == sound.clip);

		// Level: a random step sound, trees, jelly, water, rotator, butterflies and grass placed at random.
		Restart();
		Play(8);
		RandomSound steps = player.GetComponent<RandomSound>();
		// The step sound is one of the RandomSound clips.
		Assert.Contains(player.GetComponent<AudioSource>().clip, steps.clips);
		Transform fir = Obj("Trees/Firs");
		// A fir is hidden when the player is 1.1 units from it and shown, in its appear state, at
		// 5 units.
		Put(fir.position + new Vector3(1.1f, 0f, 0f));
		Assert.False(fir.GetComponent<Animator>().GetBool(Hash.visibleBool));
		Put(fir.position + new Vector3(5f, 0f, 0f));
		Assert.True(fir.GetComponent<Animator>().GetBool(Hash.visibleBool));
		Assert.True(fir.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash == Hash.treeAppearState);
		Put(fir.position + new Vector3(1.1f, 0f, 0f));
		Assert.False(fir.GetComponent<Animator>().GetBool(Hash.visibleBool));
		Put(fir.position + new Vector3(5f, 0f, 0f));

		// Snapshots of the bush and water vertices, the effect rotation and the butterfly
		// position, compared after a second to show each one animates.
		MeshFilter jelly = Obj("Bushes").Find("bush_main/bush 1").GetComponent<MeshFilter>(), water = Obj("Waters").GetComponent<MeshFilter>();
		Vector3[] jelly0 = jelly.mesh.vertices;
		float[] water0 = water.mesh.vertices.Select(v => v.y).ToArray();
		Transform effect = Obj("Magics/Defence").Find("Effect"), butterfly = Obj("Butterflies");
		Quaternion effect0 = effect.rotation;
		Vector3 butterfly0 = butterfly.position;
		PlaceRandomObjects place = Find<PlaceRandomObjects>("PlaceRandomObjects");
		int grass = Kids("Grass").Length;
		// PlaceObjects adds maxObjects grass children, logs that count and puts each inside the
		// level bounds.
		place.PlaceObjects();
		Assert.Equal(grass + place.maxObjects, Kids("Grass").Length);
		Assert.True(Logged("OBJECTS PLACED: " + place.maxObjects));
		foreach (Transform t in Kids("Grass").Skip(grass)) {
			Assert.InRange(t.position.x, LevelScene.MinX, LevelScene.MaxX);
			Assert.InRange(t.position.z, LevelScene.MinZ, LevelScene.MaxZ);
		}
		Host.RunSeconds(1f);
		// The defence effect turns about 90 degrees in one second.
		Assert.InRange(Quaternion.Angle(effect0, effect.rotation), 85f, 95f);
		Assert.False(Near(butterfly0, butterfly.position, 0.1f));
		Assert.NotEqual(jelly0, jelly.mesh.vertices);
		Assert.NotEqual(water0, water.mesh.vertices.Select(v => v.y));
		Host.RunSeconds(6f);
		// After six more seconds the butterfly is still within the level bounds.
		Assert.InRange(butterfly.position.x, LevelScene.MinX, LevelScene.MaxX);
		Assert.InRange(butterfly.position.z, LevelScene.MinZ, LevelScene.MaxZ);
	}

	// Job 26
	[Fact]
	public void LevelToolsWriteXmlBinaryAndAssetAndCheatToTheExit() {
		// A scratch data folder with Resources/Levels, where the tools write once dataPath points
		// there.
		string data = Path.Combine(Dir, "data");
		Directory.CreateDirectory(Path.Combine(data, "Resources", "Levels"));
		Open(8);
		// Escape opens the settings, where the tool buttons are.
		Press(KeyCode.Escape);
		// The layout as loaded from the shipped file, to compare after reloading from the tools'
		// output.
		List<string> before = Layout();
		Application.dataPath = data;
		foreach (string tool in new[] { "SaveLevelBinary", "WriteLevelMap", "WriteRnadomLevelMap", "SaveLevelAssets" })
			Click("Canvas/Settings/" + tool);

		XmlDocument exact = new XmlDocument(), random = new XmlDocument();
		exact.LoadXml(File.ReadAllText(Path.Combine(data, "SaveData.xml")));
		random.LoadXml(File.ReadAllText(Path.Combine(data, "SaveDataRand.xml")));
		// The exact map has one wall node per placed wall and the first fir's x and rotation child
		// name.
		Assert.Equal(Kids("Walls").Length, exact.SelectNodes("//walls/wall").Count);
		Assert.Equal(Kids("Trees/Firs")[0].position.x.ToString(), exact.SelectSingleNode("//firs/fir/posx").InnerText);
		Assert.Equal("fir_tree", exact.SelectSingleNode("//firs/fir/rotation/@name").Value);
		// The exact map holds no "rand" value; the random map marks the sand's y rotation as rand
		// between -359 and its max, and swamp scale between 2 and 3.
		Assert.Null(exact.SelectSingleNode("//*[text()='rand']"));
		XmlNode sandRot = random.SelectSingleNode("//sands/sand/rotation/roty");
		Assert.Equal("rand", sandRot.InnerText);
		Assert.Equal("-359", sandRot.Attributes["min"].Value);
		Assert.NotNull(random.SelectSingleNode("//swamps/swamp/scale[@min='2'][@max='3']"));

		// The asset is JSON text holding the level number and the rotation child names.
		string asset = File.ReadAllText(Path.Combine(data, "Resources", "Levels", "Level08.asset"));
		Assert.Contains("\"levelNo\": 8", asset);
		Assert.Contains("\"rotationName\": \"fir_tree\"", asset);

		// The binary under Resources/Levels is copied into StreamingAssets; Open with data makes
		// the scene read it, and the rebuilt layout must equal the original.
		Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
		File.Copy(Path.Combine(data, "Resources", "Levels", "Level08.dat"), Path.Combine(data, "StreamingAssets", "Level08.dat"));
		Restart();
		Open(8, 1, data);
		Assert.Equal(before, Layout());

		Press(KeyCode.Mouse0);
		Host.RunSeconds(1.2f);
		Transform exit = Find("Environment/Exit/HoleExit").transform;
		// CheatLevel, from the pause menu, moves the player to 2 units west and 1 north of the
		// exit, at the same height.
		Click("Canvas/PauseButton");
		float y = player.transform.position.y;
		Click("Canvas/Settings/CheatLevel");
		Assert.Equal(new Vector3(exit.position.x - 2f, y, exit.position.z + 1f), player.transform.position);
	}

	// Every placed object: its group, name, position, rotation and scale.
	static List<string> Layout() {
		// Clones and the exit only, each as parent/name followed by position, Euler angles and
		// scale; lists compare in order.
		return Find("Environment").GetComponentsInChildren<Transform>().Where(t => t.name.EndsWith("(Clone)") || t.name == "HoleExit")
			.Select(t => t.parent.name + "/" + t.name + t.position + t.rotation.eulerAngles + t.localScale).ToList();
	}

	// Rules: the loader's branches, on a level file that holds each case.
	[Fact]
	public void LoaderAppliesSelfAndNamedRotationsScalesPatrolsAndHintIds() {
		// Every group starts as an empty array, so the loader sees no null field.
		GameLevelBinHolder file = new GameLevelBinHolder { levelNo = 3 };
		foreach (FieldInfo f in typeof(GameLevelBinHolder).GetFields().Where(f => f.FieldType == typeof(LevelObject[])))
			f.SetValue(file, new LevelObject[0]);
		// O makes an object at x, z 5, with the given rotation target and y rotation.
		LevelObject O(float x, string rot = "self", float ry = 0f) { return new LevelObject { posX = x, posZ = 5f, rotationName = rot, rotY = ry }; }
		file.walls = new[] { O(50f, "self", 30f) };
		file.stumps = new[] { O(40f, "stump_main/stump 1", 45f) };
		// Three scale cases: uniform 2; per-axis 1, 2, 3; uniform 3 with per-axis 1s, where
		// uniform wins.
		file.cubes = new[] { O(20f), O(22f), O(24f) };
		file.cubes[0].scale = 2f;
		file.cubes[1].scaleX = 1f; file.cubes[1].scaleY = 2f; file.cubes[1].scaleZ = 3f;
		file.cubes[2].scale = 3f; file.cubes[2].scaleX = 1f; file.cubes[2].scaleY = 1f; file.cubes[2].scaleZ = 1f;
		file.bears = new[] { O(70f) };
		file.bears[0].waypoints = new[] { new Waypoint { posX = 70f, posZ = 5f }, new Waypoint { posX = 80f, posZ = 5f }, new Waypoint { posX = 80f, posZ = 15f } };
		file.wolfs = new[] { O(60f) };
		file.hints = new[] { O(30f), O(32f) };
		file.hints[0].id = 24;
		file.hints[1].id = 25;
		file.holeexits = new[] { O(90f, "self", 90f) };
		// Two amanitas and one pear give the total of 45 checked below, so the stars are at 15 and
		// 30.
		file.amanitas = new[] { O(12f), O(14f) };
		file.pears = new[] { O(16f) };
		string data = Path.Combine(Dir, "data");
		Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
		using (FileStream s = File.Create(Path.Combine(data, "StreamingAssets", "Level03.dat")))
			new BinaryFormatter().Serialize(s, file);
		// Level 3 is read from the scratch folder.
		Open(3, 1, data);

		Assert.True(Same(Obj("Walls").rotation, Quaternion.Euler(0f, 30f, 0f)));
		Transform stump = Obj("Stumps");
		Assert.True(Same(stump.rotation, Quaternion.identity) && Same(stump.Find("stump_main/stump 1").localRotation, Quaternion.Euler(0f, 45f, 0f)));
		Assert.Equal(new Vector3(2f, 2f, 2f), Obj("Cubes", 0).localScale);
		Assert.Equal(new Vector3(1f, 2f, 3f), Obj("Cubes", 1).localScale);
		Assert.Equal(new Vector3(3f, 3f, 3f), Obj("Cubes", 2).localScale);
		Assert.Equal(new[] { new Vector3(70f, 0f, 5f), new Vector3(80f, 0f, 5f), new Vector3(80f, 0f, 15f) }, Obj("Bears").GetComponent<EnemyAI>().patrolWayPoints);
		// A wolf without waypoints gets an empty patrol list.
		Assert.Empty(Obj("Wolfs").GetComponent<EnemyAI>().patrolWayPoints);
		Assert.Equal(new[] { 24, 25 }, Kids("Hints").Select(h => h.GetComponent<Hint>().messageID));
		Transform exit = Find("Environment/Exit/HoleExit").transform;
		Assert.True(Near(exit.position, new Vector3(90f, 0f, 5f)) && Same(exit.rotation, Quaternion.Euler(0f, 90f, 0f)));
		Assert.Equal(45, GM.getTotalLevelScore());
		Assert.Equal(15, GM.getFirstStarPoints());
		Assert.Equal(30, GM.getSecondStarPoints());
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
		// After the tap the bear walks its patrol to the last waypoint within 15 seconds.
		Press(KeyCode.Mouse0);
		Transform bear = Obj("Bears");
		Assert.True(Until(() => Near(bear.position, new Vector3(80f, 0f, 15f), 0.6f), 15f));
	}

	// Rules: the magic spot's ends without a gift (skipped, failed, offline) and the no_ads gift.
	[Fact]
	public void MagicSpotVideoSkippedFailedOfflineAndNoAdsGiftAtOnce() {
		Online();
		Play(8);
		Assert.True(Until(() => GM.internet && GM.IsAdMobRewardedVideoLoaded(), 5f));
		// A skipped video gives no shield, shows the skipped message, removes OK, and Result
		// closes the dialog with play resumed.
		RewardBasedVideoAd.NextOutcome = RewardBasedVideoAd.Outcome.Skipped;
		Put(Obj("Magics/Defence").position);
		Click("Canvas/MagicPanel/Panel/OK");
		Host.Frames(3);
		Assert.False(GM.defenceActive);
		Assert.Equal(Msg(Messages.SKIPPED), Find<Text>("Canvas/MagicPanel/Panel/Message").text);
		Assert.Null(GameObject.Find("Canvas/MagicPanel/Panel/OK"));
		Click("Canvas/MagicPanel/Panel/Result");
		Host.Frames(2);
		Assert.Null(GameObject.Find("Canvas/MagicPanel/Panel"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.paused);

		// The connection drops while a watched video plays: the next video never loads.
		RewardBasedVideoAd.NextOutcome = RewardBasedVideoAd.Outcome.Watched;
		Put(Obj("Magics/Water").position);
		Host.Click(Find("Canvas/MagicPanel/Panel/OK"));
		// Dropping the host's HTTP base cuts the connection while the watched video is playing;
		// the water gift still comes.
		Host.HttpBase = null;
		Host.Frames(3);
		Assert.True(GM.waterActive);
		// The next spot then reports failure and gives no map.
		Put(Obj("Magics/Map").position);
		Click("Canvas/MagicPanel/Panel/OK");
		Assert.Equal(Msg(Messages.FAILED), Find<Text>("Canvas/MagicPanel/Panel/Message").text);
		Assert.False(GM.mapActive);

		// Without Online the map spot reports no internet and gives nothing.
		Restart();
		Play(8);
		Put(Obj("Magics/Map").position);
		Click("Canvas/MagicPanel/Panel/OK");
		Assert.Equal(Msg(Messages.NO_INTERNET), Find<Text>("Canvas/MagicPanel/Panel/Message").text);
		Assert.False(GM.mapActive);

		Restart();
		// With NO_ADS the map comes at once: no dialog, the map button and icon on, the slider
		// full and the map animation triggered.
		PlayerPrefsX.SetBool(GameManager.NO_ADS, true);
		Play(8);
		Put(Obj("Magics/Map").position);
		Assert.Null(GameObject.Find("Canvas/MagicPanel/Panel"));
		Assert.True(GM.mapActive && hp.mapButton.activeSelf && hp.mapIcon.activeSelf);
		Assert.Equal(Constants.MAP_TOTAL, hp.mapSlider.value);
		Assert.True(player.GetComponent<Animator>().GetBool(Hash.magicMapTrigger));
	}

	// Rules: a shield takes every hit, at its share, until it is gone; only then health.
	[Fact]
	public void ShieldTakesHitsBeforeHealth() {
		PlayerPrefsX.SetBool(GameManager.NO_ADS, true);
		Play(8);
		Put(Obj("Magics/Defence").position);
		Assert.True(GM.defenceActive);
		Vector3 bur = Obj("Burs").position - new Vector3(0.7f, 0.5f, 0f);
		int hits = 0;
		// Each bur touch leaves health at 100 and takes 10 × shieldMulti from the shield; stepping
		// 3 units west and waiting 0.2 seconds lets the next touch count.
		while (GM.defenceActive) {
			Put(bur);
			hits++;
			Assert.Equal(100f, hp.currentHealth);
			Assert.Equal(Constants.DEFENCE_TOTAL - hits * 10f * hp.shieldMulti, hp.currentDefense, 3);
			Put(bur + new Vector3(-3f, 0f, 0f));
			Host.RunSeconds(0.2f);
		}
		// 40 hits means DEFENCE_TOTAL equals 40 × 10 × shieldMulti.
		Assert.Equal(40, hits);
		Assert.False(hp.defenceIcon.activeSelf);
		// With the shield gone, a bur touch takes 10 from health.
		Put(bur);
		Assert.Equal(90f, hp.currentHealth);
	}
}
