/*
 * Builds the Level scene: the persistent GM and music come first, then Objects runs inside
 * B.Scene, so everything it makes waits under the inactive holder until it is all wired. Objects
 * makes the ground and the four tagged border colliders, the Environment group parents, the exit,
 * the player, the cameras and the UI. It then stores references among them in the components'
 * public fields. The Environment groups are reached through Env, which finds a path before making
 * it, so the parents made from the groups list are the same transforms later handed to
 * LevelController. The field bounds and PlayerStart are public so LevelMaker can lay levels out on
 * the same field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using B = Build;

// The Level scene: managers, player, cameras, UI, and the Environment parents that LevelController
// fills from the level file and PauseManager.SaveLevelBinary reads back.
public static class LevelScene {
	// Every level shares one field inside the tagged border walls; the player starts where the
	// level files put the start hole.
	public const float MinX = 0f, MaxX = 100f, MinZ = -10f, MaxZ = 35f;
	/// <summary>
	/// LevelMaker uses only its x and z for the start hole; the player stands 0.5 above the
	/// ground's top face.
	/// </summary>
	public static readonly Vector3 PlayerStart = new Vector3(8f, 0.5f, 11.1f);

	/// <summary>
	/// Each entry becomes a path under Environment before anything else is built; an entry with a
	/// slash also makes its parent, such as Flowers, which PauseManager later gets as pm.flowers.
	/// </summary>
	static readonly string[] groups = {
		"Walls", "Cubes", "Rocks", "Sands", "Swamps", "Rivers", "Logs", "Landstones", "Flowers/Flower1s",
		"Flowers/Flower2s", "Magics/Defence", "Magics/Water", "Magics/Map", "Stumps", "Grass", "Bushes",
		"Trees/Firs", "Trees/Fir2s", "Trees/Tree1s", "Trees/Tree2s", "Butterflies", "Burs", "Stones/Stone5s",
		"Stones/Stone6s", "Stones/Stone7s", "Boards", "Foods/Amanitas", "Foods/Boletuses", "Foods/Apples",
		"Foods/Pears", "Bears", "Wolfs", "SpringBoards", "Hints", "Shore1s", "Shore2s", "Waters", "Exit", "Holestart"
	};

	static Transform env;
	/// <summary>
	/// Valid only once Objects has set env; since B.Path reuses a child found by name, a second
	/// call with the same path returns the same transform.
	/// </summary>
	static Transform Env(string path) { return B.Path(env, path); }

	public static void Build() {
		// GM and music are made before B.Scene, outside the holder, and are reused when they
		// already exist.
		B.GM();
		B.Music();
		B.Scene(Objects);
	}

	static void Objects() {
		B.New<EventSystem>("EventSystem");
		B.New<EventManager>("EventManager");
		HashIDs hash = B.New<HashIDs>("GameController", null, Tags.gameController);

		// The ground's top face is at y 0, and its 130 by 80 box spans x -15 to 115 and z -27.5 to
		// 52.5, past every border.
		B.Box(B.Obj("Ground", null, new Vector3(50f, -0.5f, 12.5f), "Floor"), new Vector3(130f, 1f, 80f));
		// Bottom and top walls are 100 long at z -10 and 35; the side walls at x 0 and 100 are 45
		// long, centred on z 12.5 between MinZ and MaxZ. Three of these colliders go to the map
		// camera.
		Collider down = Border(Tags.wallDown, new Vector3(50f, 1f, MinZ), new Vector3(MaxX - MinX, 2f, 1f));
		Border(Tags.wallUp, new Vector3(50f, 1f, MaxZ), new Vector3(MaxX - MinX, 2f, 1f));
		Collider left = Border(Tags.wallLeft, new Vector3(MinX, 1f, 12.5f), new Vector3(1f, 2f, MaxZ - MinZ));
		Collider right = Border(Tags.wallRight, new Vector3(MaxX, 1f, 12.5f), new Vector3(1f, 2f, MaxZ - MinZ));
		B.New<ParticleSystem>("FallDust");

		env = B.Obj("Environment").transform;
		// Makes every group up front, so the Environment layout exists even for groups a level
		// leaves empty.
		foreach (string g in groups) Env(g);

		// The exit hole: the loader moves it to the level's exit.
		GameObject exit = B.Obj("HoleExit", Env("Exit"), new Vector3(83.51f, 0f, 11.1f));
		// A 1.5 by 1.5 trigger, so the exit registers contact without blocking the player.
		B.Box(exit, new Vector3(1.5f, 1f, 1.5f), true);
		B.Audio(exit, B.Clip("hedgehog"));
		// The exit carries two audio sources: a one-second clip and a three-second one.
		B.Audio(exit, B.Clip("end", 3f));
		// This view camera sits 2 above the hole and 3 along its z, tilted 30 degrees down.
		B.Obj("ViewCam", exit.transform, new Vector3(0f, 2f, 3f)).transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
		GoalManager goal = B.Add<GoalManager>(exit);
		goal.pullForce = 5f;
		goal.shadowAnim = B.New<Animator>("Shadow", exit.transform);

		// Player
		GameObject player = B.Obj("Player", null, PlayerStart, Tags.player);
		B.Add<Rigidbody>(player);
		B.Box(player, Vector3.one);
		B.Add<Animator>(player);
		B.Audio(player);
		// Three 0.3-second step clips; besides the plain source added above, the player gets a
		// second, looping source for rolling.
		B.Add<RandomSound>(player).clips = new AudioClip[] { B.Clip("step1", 0.3f), B.Clip("step2", 0.3f), B.Clip("step3", 0.3f) };
		AudioSource roll = B.Audio(player, B.Clip("roll"));
		roll.loop = true;
		B.Obj("ViewCam", player.transform, new Vector3(0f, 1.2f, 3f));
		GameObject foodFx = B.Obj("FoodEffect", player.transform);
		B.Audio(foodFx);
		// FoodEffect gets two audio sources, a particle system and two 0.5-second eating clips.
		B.Audio(foodFx);
		B.Add<ParticleSystem>(foodFx);
		FoodEffect foodEffect = B.Add<FoodEffect>(foodFx);
		foodEffect.sounds = new AudioClip[] { B.Clip("eat1", 0.5f), B.Clip("eat2", 0.5f) };
		// Placed 2 along the player's z and 0.8 up, then turned 180 degrees about y and 10 down,
		// so it looks back at the player.
		Camera faceCam = B.New<Camera>("FaceCamera", player.transform, Tags.FaceCamera);
		faceCam.transform.localPosition = new Vector3(0f, 0.8f, 2f);
		faceCam.transform.localRotation = Quaternion.Euler(10f, 180f, 0f);
		PlayerHealth health = B.Add<PlayerHealth>(player);
		// The death clip and the death sound both last two seconds.
		health.deathClip = B.Anim("Death", 2f);
		health.deadSound = B.Clip("dead", 2f);

		// Cameras
		GameObject cam = B.Obj("Main Camera", null, PlayerStart + new Vector3(-8f, 7f, 0f), "MainCamera");
		cam.transform.rotation = Quaternion.Euler(40f, 90f, 0f);
		B.Add<Camera>(cam);
		B.Add<Blur>(cam).enabled = false;
		FollowPlayer follow = B.Add<FollowPlayer>(cam);
		follow.minX = MinX; follow.maxX = MaxX;
		// Follow bounds are x 0 to 100, z -20 to 35 and y 1 to 20; the lower z limit lies 10 past
		// the bottom wall. FollowPlayer starts disabled.
		follow.minZ = MinZ - 10f; follow.maxZ = MaxZ;
		follow.minY = 1f; follow.maxY = 20f;
		follow.enabled = false;
		CameraFly camFly = B.Add<CameraFly>(cam);

		// Inactive at build, 20 above the field's centre and pitched straight down.
		GameObject mapCam = B.Obj("MapCamera", null, new Vector3(50f, 20f, 12.5f), null, false);
		mapCam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		MapCamera map = B.Add<MapCamera>(mapCam);
		map.mapCamera = B.Add<Camera>(mapCam);
		map.wallDownCollider = down;
		map.wallLeftCollider = left;
		map.wallRightCollider = right;
		map.player = player;

		// UI
		Transform canvas = B.New<Canvas>("Canvas").transform;
		GameObject ui = B.Obj("UI", canvas);
		Text score = B.Text("Score", ui.transform);
		B.Add<Animator>(score.gameObject);
		ScoreManager scores = B.Add<ScoreManager>(score.gameObject);
		// All three stars start hidden.
		scores.firstStar = B.Image("Star1", ui.transform, false).gameObject;
		scores.secondStar = B.Image("Star2", ui.transform, false).gameObject;
		scores.thirdStar = B.Image("Star3", ui.transform, false).gameObject;
		Text levelText = B.Text("Level", ui.transform);
		LevelManager levelManager = B.Add<LevelManager>(levelText.gameObject);
		// Health starts full at 100 of 100; defence, water and map start at 0 of 100.
		health.healthSlider = B.Slider("Health", ui.transform, 100f, 100f);
		health.defenceSlider = B.Slider("Defence", ui.transform, 100f, 0f);
		health.waterSlider = B.Slider("Water", ui.transform, 100f, 0f);
		health.mapSlider = B.Slider("Map", ui.transform, 100f, 0f);
		health.defenceIcon = B.Image("DefenceIcon", ui.transform, false).gameObject;
		health.waterIcon = B.Image("WaterIcon", ui.transform, false).gameObject;
		health.mapIcon = B.Image("MapIcon", ui.transform, false).gameObject;
		health.damageImage = B.Image("Damage", canvas);
		// Clear, so the damage overlay shows nothing until its colour is changed.
		health.damageImage.color = Color.clear;
		SimpleTouchPad touchPad = B.New<SimpleTouchPad>("TouchPad", canvas);
		GameObject joystick = B.Obj("Joystick", canvas);
		Joystick stick = B.New<Joystick>("Knob", joystick.transform);
		GameObject buttons = B.Obj("Buttons", canvas);
		Buttons arrows = B.Add<Buttons>(buttons);
		Arrow("Left", buttons.transform, arrows.Left);
		Arrow("Right", buttons.transform, arrows.Right);
		Arrow("Up", buttons.transform, arrows.Up);
		Arrow("Down", buttons.transform, arrows.Down);
		GameObject spot = B.Image("DirectionalSpot", canvas, false).gameObject;
		GameObject line = B.Image("DirectionLine", canvas, false).gameObject;
		camFly.hint = B.Text("HintText", canvas, "", false).gameObject;

		// PauseManager, PhotoCamera and InitControls are made before the buttons because each
		// button's listener is a delegate bound to one of these instances, which must exist when
		// B.Button adds it.
		GameObject pmGo = B.Obj("PauseManager");
		PauseManager pm = B.Add<PauseManager>(pmGo);
		GameObject photoGo = B.Obj("PhotoCamera");
		PhotoCamera photo = B.Add<PhotoCamera>(photoGo);
		GameObject initGo = B.Obj("InitControls");
		InitControls init = B.Add<InitControls>(initGo);

		GameObject pauseButton = B.Button("PauseButton", canvas, pm.PauseGame).gameObject;
		GameObject photoButton = B.Button("PhotoButton", canvas, photo.TakeAPic).gameObject;
		// The map button starts hidden; it and CloseMap both call MapButtonClicked.
		health.mapButton = B.Button("MapButton", canvas, pm.MapButtonClicked, false).gameObject;
		GameObject mapUI = B.Obj("MapUI", canvas, null, false);
		B.Button("CloseMap", mapUI.transform, pm.MapButtonClicked);
		map.touchPad = B.New<SimpleTouchPad>("MapTouchPad", mapUI.transform);

		// Pause menu
		GameObject settings = B.Obj("Settings", canvas, null, false);
		Transform st = settings.transform;
		Settings set = B.Add<Settings>(settings);
		set.musicSlider = B.Slider("Music", st, 0f, 0f);
		set.musicSlider.onValueChanged.AddListener(set.SetMusicVol);
		set.sfxSlider = B.Slider("Effects", st, 0f, 0f);
		set.sfxSlider.onValueChanged.AddListener(set.SetSfxVol);
		// Each ToggleGroup lets at most one of its toggles be on: one control scheme, one side.
		ToggleGroup controls = B.New<ToggleGroup>("Controls", st);
		set.touchToggle = Choice("Touch", st, controls, set.ToggleTouch);
		set.joystickToggle = Choice("Joystick", st, controls, set.ToggleJoystick);
		set.gyroToggle = Choice("Gyro", st, controls, set.ToggleGyro);
		set.buttonsToggle = Choice("ButtonsControl", st, controls, set.ToggleButtons);
		ToggleGroup sides = B.New<ToggleGroup>("Sides", st);
		set.leftToggle = Choice("Left", st, sides, set.ToggleLeft);
		set.rightToggle = Choice("Right", st, sides, set.ToggleRight);
		B.Button("Continue", st, pm.Continue);
		B.Button("Reload", st, pm.ReloadLevel);
		B.Button("Quit", st, pm.QuitLevel);
		// The designer's level tools.
		B.Button("CheatLevel", st, pm.CheatLevel);
		B.Button("WriteLevelMap", st, pm.WriteLevelMap);
		B.Button("WriteRnadomLevelMap", st, pm.WriteRnadomLevelMap);
		// The same save that LevelMaker calls to write the level files.
		B.Button("SaveLevelBinary", st, pm.SaveLevelBinary);
		B.Button("SaveLevelAssets", st, pm.SaveLevelAssets);
		pm.pauseCaption = B.Text("PauseCaption", st);
		pm.continueCaption = B.Text("ContinueCaption", st);
		pm.restartCaption = B.Text("RestartCaption", st);
		pm.exitCaption = B.Text("ExitCaption", st);
		pm.musicCaption = B.Text("MusicCaption", st);
		pm.effectsCaption = B.Text("EffectsCaption", st);
		pm.controlCaption = B.Text("ControlCaption", st);
		pm.touchCaption = B.Text("TouchCaption", st);
		pm.joyCaption = B.Text("JoyCaption", st);
		pm.gyroCaption = B.Text("GyroCaption", st);
		pm.buttonsCaption = B.Text("ButtonsCaption", st);
		pm.leftCaption = B.Text("LeftCaption", st);
		pm.rightCaption = B.Text("RightCaption", st);

		// The preload panel starts hidden while PreloadScreen starts shown; LevelMaker.Check
		// counts a level as loaded only once PreloadScreen is gone.
		GameObject preloadPanel = B.Obj("PreloadPanel", canvas, null, false);
		pm.preloadText = B.Text("PreloadText", preloadPanel.transform);
		GameObject preloadScreen = B.Obj("PreloadScreen", canvas);

		// Control chooser of the first level
		GameObject initPanel = B.Obj("InitControlsPanel", canvas, null, false);
		Transform ip = initPanel.transform;
		ToggleGroup initGroup = B.New<ToggleGroup>("Group", ip);
		// Touch is the only toggle of this panel that starts on.
		init.touchToggle = Choice("Touch", ip, initGroup, init.ToggleTouch, true);
		init.joystickToggle = Choice("Joystick", ip, initGroup, init.ToggleJoystick);
		init.buttonsToggle = Choice("Buttons", ip, initGroup, init.ToggleButtons);
		init.gyroToggle = Choice("Gyro", ip, initGroup, init.ToggleGyro);
		B.Button("OK", ip, init.OKButton);
		init.initControlsPanel = initPanel;
		init.player = player;
		init.mainUI = ui;
		init.pauseButton = pauseButton;

		// Magic dialog
		GameObject magicGo = B.Obj("MagicPanel", canvas);
		MagicPanel magic = B.Add<MagicPanel>(magicGo);
		// The dialog's panel starts inactive under an active MagicPanel holder, so MagicPanel
		// itself wakes while the dialog stays hidden.
		magic.magicPanel = B.Obj("Panel", magicGo.transform, null, false);
		Transform mp = magic.magicPanel.transform;
		magic.pauseButton = pauseButton;
		magic.magicPanelText = B.Text("Text", mp);
		magic.message = B.Text("Message", mp, "", false);
		magic.magicOKButton = B.Button("OK", mp, magic.OKButton);
		magic.magicCancelButton = B.Button("Cancel", mp, magic.CancelButton);
		// The result button starts hidden, unlike OK and Cancel.
		magic.magicResultButton = B.Button("Result", mp, magic.OKResultButton, false);
		magic.panelImage = B.Image("Image", mp);

		// Photo panel
		photo.photoPanel = B.Obj("PhotoPanel", canvas, null, false);
		photo.photoImage = B.New<RawImage>("Photo", photo.photoPanel.transform);
		B.Add<RectTransform>(photo.photoImage.gameObject);
		B.Button("Share", photo.photoPanel.transform, photo.SharePhoto);
		B.Button("Close", photo.photoPanel.transform, photo.ClosePhotoPanel);
		photo.pauseManager = pm;

		// Managers
		LevelController lc = B.New<LevelController>("LevelController");
		Prefabs.Make(lc);
		health.angel = Prefabs.Angel;
		// A second grass filler, set up with the prefab of lc.grass, the Environment/Grass path, a
		// maximum of 20, the field inset by 1 (x 1 to 99, z -9 to 34) and scales 0.5 to 1.
		PlaceRandomObjects grass = B.New<PlaceRandomObjects>("PlaceRandomObjects");
		grass.prefab = lc.grass;
		grass.objectsPath = "Environment/Grass";
		grass.rotationName = "bush/grass_bush 1";
		grass.maxObjects = 20;
		grass.minX = MinX + 1f; grass.maxX = MaxX - 1f;
		grass.minZ = MinZ + 1f; grass.maxZ = MaxZ - 1f;
		grass.scaleMin = 0.5f; grass.scaleMax = 1f;
		health.pauseManager = pm;
		goal.pauseManager = pm;
		lc.levelManager = levelManager;
		lc.preloadScreen = preloadScreen;
		// Foods is the parent of the four food groups; the same object goes to pm.foods below.
		lc.foods = Env("Foods").gameObject;
		lc.holeExit = exit.transform;
		// Env finds the groups made at the start, so these fields point at the very transforms
		// LevelMaker fills.
		lc.walls = Env("Walls"); lc.cubes = Env("Cubes"); lc.rocks = Env("Rocks"); lc.sands = Env("Sands");
		lc.swamps = Env("Swamps"); lc.rivers = Env("Rivers"); lc.logs = Env("Logs"); lc.stoneplanes = Env("Landstones");
		lc.flower1s = Env("Flowers/Flower1s"); lc.flower2s = Env("Flowers/Flower2s");
		lc.magicPlacesDefence = Env("Magics/Defence"); lc.magicPlacesWater = Env("Magics/Water"); lc.magicPlacesMap = Env("Magics/Map");
		lc.stumps = Env("Stumps"); lc.grasses = Env("Grass"); lc.bushes = Env("Bushes");
		lc.firs = Env("Trees/Firs"); lc.fir2s = Env("Trees/Fir2s"); lc.tree1s = Env("Trees/Tree1s"); lc.tree2s = Env("Trees/Tree2s");
		lc.butterflies = Env("Butterflies"); lc.burs = Env("Burs");
		lc.stone5s = Env("Stones/Stone5s"); lc.stone6s = Env("Stones/Stone6s"); lc.stone7s = Env("Stones/Stone7s");
		lc.boards = Env("Boards"); lc.amanitas = Env("Foods/Amanitas"); lc.boletuses = Env("Foods/Boletuses");
		lc.apples = Env("Foods/Apples"); lc.pears = Env("Foods/Pears"); lc.bears = Env("Bears"); lc.wolfs = Env("Wolfs");
		lc.springBoards = Env("SpringBoards"); lc.hints = Env("Hints"); lc.shore1s = Env("Shore1s"); lc.shore2s = Env("Shore2s");
		lc.waters = Env("Waters"); lc.holeStarts = Env("Holestart");
		Transform pc = preloadScreen.transform;
		lc.loadingCaption = B.Text("LoadingCaption", pc);
		// These pause captions are the same Text objects pm holds, with reloadCaption being pm's
		// restartCaption; quitCaption is instead a new Text under Settings, separate from
		// pm.exitCaption.
		lc.pauseCaption = pm.pauseCaption; lc.musicCaption = pm.musicCaption; lc.soundCaption = pm.effectsCaption;
		lc.controlCaption = pm.controlCaption; lc.touchCaption = pm.touchCaption; lc.gyroCaption = pm.gyroCaption;
		lc.joyCaption = pm.joyCaption; lc.buttonsCaption = pm.buttonsCaption; lc.continueCaption = pm.continueCaption;
		lc.reloadCaption = pm.restartCaption; lc.quitCaption = B.Text("QuitCaption", st);
		lc.rightCaption = pm.rightCaption; lc.leftCaption = pm.leftCaption;
		// The init panel's captions are new Texts, separate from its toggles' objects.
		lc.initCaption = B.Text("InitCaption", ip); lc.itouchCaption = B.Text("TouchCaption", ip);
		lc.ijoyCaption = B.Text("JoyCaption", ip); lc.ibuttonsCaption = B.Text("ButtonsCaption", ip);
		lc.igyroCaption = B.Text("GyroCaption", ip);
		// The magic caption is the dialog's own text, shared with MagicPanel.
		lc.magicCaption = magic.magicPanelText;

		pm.settings = settings;
		pm.joyStick = joystick;
		pm.buttons = buttons;
		pm.UI_Panel = ui;
		pm.pauseButton = pauseButton;
		pm.photoButton = photoButton;
		pm.mapButton = health.mapButton;
		pm.mapUI = mapUI;
		pm.player = player;
		pm.directionalSpot = spot;
		pm.directionLine = line;
		pm.preloadPanel = preloadPanel;
		// MapEffect starts hidden on the canvas.
		pm.mapEffect = B.Obj("MapEffect", canvas, null, false);
		pm.exit = exit;
		pm.flowers = Env("Flowers").gameObject;
		pm.grasses = Env("Grass").gameObject;
		pm.foods = lc.foods;
		pm.mapCamera = map.mapCamera;
		pm.mainCamera = cam.GetComponent<Camera>();
		// A clip of 0.5 seconds, paired with the Animator added to MapUI.
		pm.mapClip = B.Anim("MapIn", 0.5f);
		pm.mapAnim = B.Add<Animator>(mapUI);
		pm.hash = hash;
		pm.playerHealth = health;

		// PlayerController goes on the player last; its fields point at the control objects, UI
		// and effects made above.
		PlayerController ctrl = B.Add<PlayerController>(player);
		ctrl.touchControl = touchPad.gameObject;
		ctrl.joystickControl = joystick;
		ctrl.buttonsControl = buttons;
		ctrl.directionalSpot = spot;
		ctrl.directionLine = line;
		ctrl.mainUI = ui;
		ctrl.pauseButton = pauseButton;
		ctrl.cameraButton = photoButton;
		ctrl.faceCamera = faceCam.gameObject;
		ctrl.scoreManager = scores;
		ctrl.foodEffect = foodEffect;
		ctrl.magicPanel = magic;
		ctrl.rollAudio = roll;
		// The shutter sound plays from a source on the main camera rather than on the player.
		ctrl.cameraAudio = B.Audio(cam, B.Clip("shutter", 0.5f));
	}

	static Collider Border(string tag, Vector3 pos, Vector3 size) {
		// The border object is named and tagged with the same string.
		return B.Box(B.Obj(tag, null, pos, tag), size);
	}

	// An arrow whose pointer down and up call press with true and false.
	static void Arrow(string name, Transform parent, UnityEngine.Events.UnityAction<bool> press) {
		// The Image gives the arrow a graphic on the canvas for the pointer events to land on.
		EventTrigger trigger = B.Add<EventTrigger>(B.Image(name, parent).gameObject);
		foreach (EventTriggerType type in new EventTriggerType[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp }) {
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
			// down is declared inside the loop, so each lambda captures its own copy: true for the
			// PointerDown entry and false for PointerUp.
			bool down = type == EventTriggerType.PointerDown;
			entry.callback.AddListener(data => press(down));
			trigger.triggers.Add(entry);
		}
	}

	static Toggle Choice(string name, Transform parent, ToggleGroup group, UnityEngine.Events.UnityAction<bool> onChange, bool on = false) {
		// B.Toggle sets isOn before adding onChange, so the starting state does not call it.
		Toggle t = B.Toggle(name, parent, on, onChange);
		t.group = group;
		return t;
	}
}
