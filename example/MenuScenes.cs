/*
 * SceneParts supplies the pieces the four scenes share: the camera, canvas and event system, image
 * panels, the four fonts and captioned toggles. Each scene class pairs a public Build with a
 * private Objects that B.Scene runs. Objects creates the scene's controller first, then builds
 * each panel and stores its buttons, texts and toggles in the controller's public fields, so the
 * controller holds every reference before it wakes. MapScene also exposes Points and
 * PointPosition, which place the level points and size the walls and map end from the last point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

// Builders of the MainMenu, Comics, Map and GameOver scenes. Each scene keeps the persistent GM and
// music made by the first scene that ran (B.GM, B.Music make them only once). The scene's controller
// sits on the object tagged GameController with its HashIDs, as the scripts look it up; buttons and
// toggles are wired to the scripts' public methods as the inspector wires them. B.Scene makes every
// object before the first Awake; the controller comes first, so its Start runs first.
static class SceneParts {
	/// <summary>
	/// Named and tagged as the main camera; with no parent given, it goes under the scene holder
	/// like the rest.
	/// </summary>
	public static Camera Cam(Vector3 pos, bool orthographic = false) {
		Camera c = B.New<Camera>("Main Camera", null, "MainCamera");
		c.transform.position = pos;
		c.orthographic = orthographic;
		return c;
	}

	public static Transform Canvas() {
		return B.New<Canvas>("Canvas").transform;
	}

	// A still camera, the UI canvas and its event system.
	public static Transform Basics() {
		// At z -10 and facing +z, the default, it looks toward the origin where the menu sprites
		// sit.
		Cam(new Vector3(0f, 0f, -10f));
		B.New<EventSystem>("EventSystem");
		return Canvas();
	}

	/// <summary>
	/// Panels start inactive unless asked; animated ones also get an Animator.
	/// </summary>
	public static GameObject Panel(string name, Transform parent, bool active = false, bool animated = false) {
		GameObject go = B.Obj(name, parent, null, active);
		B.Add<Image>(go);
		if (animated) B.Add<Animator>(go);
		return go;
	}

	// normal, Chinese, Japanese, Korean
	public static Font[] Fonts() {
		// New fonts are made on each call, and callers read them by index, so this order must
		// match the normal, cn, ja and ko fields they fill.
		return new Font[] { new Font("Normal"), new Font("Chinese"), new Font("Japanese"), new Font("Korean") };
	}

	/// <summary>
	/// The toggle gets a Background image as its target graphic, a Checkmark image as its on mark,
	/// and a Label text handed back through caption. onChange is attached last, after isOn and the
	/// group, so building the toggle does not call it.
	/// </summary>
	public static Toggle Toggle(string name, Transform parent, ToggleGroup group, bool isOn, UnityEngine.Events.UnityAction<bool> onChange, out Text caption) {
		Toggle t = B.Toggle(name, parent, isOn);
		t.group = group;
		t.targetGraphic = B.Image("Background", t.transform);
		t.graphic = B.Image("Checkmark", t.transform);
		caption = B.Text("Label", t.transform);
		t.onValueChanged.AddListener(onChange);
		return t;
	}
}

public static class MainMenuScene {
	/// <summary>
	/// Seventeen codes whose order is also the order of the toggle fields filled from lt: index 0
	/// is engToggle, 13 (zh-cn) cnToggle, 14 (zh-tw) twToggle and 16 koToggle.
	/// </summary>
	public static readonly string[] Languages = { "en", "de", "ru", "cs", "da", "nl", "es", "fr", "it", "pl", "pt", "sv", "tr", "zh-cn", "zh-tw", "ja", "ko" };

	public static void Build() {
		// gm is kept so its mixer can go to the MenuController built inside the scene.
		GameManager gm = B.GM();
		B.Music();
		B.Scene(() => Objects(gm));
	}

	static void Objects(GameManager gm) {
		Transform ui = SceneParts.Basics();
		// HashIDs sits with the controller on the GameController-tagged object and is added before
		// it.
		GameObject go = B.Obj("MenuController", null, "GameController");
		B.Add<HashIDs>(go);
		MenuController mc = B.Add<MenuController>(go);
		mc.mixer = gm.mixer;
		Font[] f = SceneParts.Fonts();
		mc.normalFont = f[0]; mc.cnFont = f[1]; mc.jaFont = f[2]; mc.koFont = f[3];
		mc.normImage = B.Image("Background", ui).gameObject;

		// The island sprite, widened to the screen, and the hedgehog dancing on it about its feet.
		B.Add<MultiResolution>(B.New<SpriteRenderer>("Island", null).gameObject).transform.position = new Vector3(0f, -3f, 0f);
		SwayAnimation sway = B.Add<SwayAnimation>(B.New<SpriteRenderer>("Hedgehog", null).gameObject);
		sway.transform.position = new Vector3(0f, -2f, 0f);
		// The sway pivot is 0.5 below the hedgehog's position.
		sway.pivot = new Vector3(0f, -2.5f, 0f);
		mc.blurImage = B.Image("BlurBackground", ui, false).gameObject;

		mc.mapButton = B.Button("PlayButton", ui, mc.MapButtonClicked);
		mc.configButton = B.Button("SettingsButton", ui, mc.ConfigButtonClicked);
		mc.rateButton = B.Button("RateButton", ui, mc.RateButtonClicked);
		mc.shopButton = B.Button("ShopButton", ui, mc.ShopButtonClicked);
		mc.slingshotButton = B.Button("SlingshotButton", ui, mc.SlingshotButtonClicked);
		// This button calls GPActivate(true) through a lambda; its ToggleButton carries two
		// sprites named for on and off.
		Button gp = B.Button("GPlayButton", ui, () => mc.GPActivate(true));
		mc.gPlayButton = B.Add<ToggleButton>(gp.gameObject);
		mc.gPlayButton.onSprite = new Sprite { name = "gplay_on" };
		mc.gPlayButton.offSprite = new Sprite { name = "gplay_off" };

		// Settings panel with the Settings script, its sliders and toggles.
		GameObject sp = mc.settingsPanel = SceneParts.Panel("SettingsPanel", ui, false, true);
		Settings st = B.Add<Settings>(sp);
		Transform s = sp.transform;
		mc.settingsCaption = B.Text("SettingsCaption", s);
		mc.musicCaption = B.Text("MusicCaption", s);
		st.musicSlider = B.Slider("MusicSlider", s, 0f, 0f);
		// B.Slider sets max and value to 0 first; lowering the floor to -80 afterwards gives a
		// range of -80 to 0 that starts at the top.
		st.musicSlider.minValue = -80f;
		st.musicSlider.onValueChanged.AddListener(st.SetMusicVol);
		mc.effectsCaption = B.Text("EffectsCaption", s);
		st.sfxSlider = B.Slider("EffectsSlider", s, 0f, 0f);
		st.sfxSlider.minValue = -80f;
		st.sfxSlider.onValueChanged.AddListener(st.SetSfxVol);
		// The sound toggle starts on and calls EnableSound when it changes.
		B.Toggle("SoundToggle", s, true, st.EnableSound);
		mc.controlCaption = B.Text("ControlCaption", s);
		ToggleGroup controls = B.New<ToggleGroup>("ControlToggles", s);
		// Each toggle hangs under its group's object, and its label goes straight into the
		// matching caption field through out.
		st.touchToggle = SceneParts.Toggle("TouchToggle", controls.transform, controls, false, st.ToggleTouch, out mc.touchCaption);
		st.joystickToggle = SceneParts.Toggle("JoystickToggle", controls.transform, controls, false, st.ToggleJoystick, out mc.joyCaption);
		st.gyroToggle = SceneParts.Toggle("GyroToggle", controls.transform, controls, false, st.ToggleGyro, out mc.gyroCaption);
		st.buttonsToggle = SceneParts.Toggle("ButtonsToggle", controls.transform, controls, false, st.ToggleButtons, out mc.buttonsCaption);
		ToggleGroup sides = B.New<ToggleGroup>("SideToggles", s);
		st.leftToggle = SceneParts.Toggle("LeftToggle", sides.transform, sides, false, st.ToggleLeft, out mc.leftCaption);
		// Right is the one side toggle that starts on.
		st.rightToggle = SceneParts.Toggle("RightToggle", sides.transform, sides, true, st.ToggleRight, out mc.rightCaption);
		// The button's child Label is what the controller gets as the caption.
		mc.languageCaption = B.Text("Label", B.Button("LanguageButton", s, mc.LanguageButtonClicked).transform);
		mc.credCaption = B.Text("Label", B.Button("CreditsButton", s, mc.CreditsButtonClicked).transform);
		mc.gPlayLoadButton = B.Button("LoadSavedGameButton", s, mc.LoadSavedGame);
		B.Button("SavedGamesButton", s, mc.ShowSavedGames);
		B.Button("PrivacyButton", s, mc.PrivacyButton);
		B.Button("CloseButton", s, mc.CloseSettings);

		// Language panel: one toggle per language, each calling LanguageSelected with its code.
		mc.languagePanel = SceneParts.Panel("LanguagePanel", ui);
		Transform lp = mc.languagePanel.transform;
		mc.languageWindowCaption = B.Text("LanguageCaption", lp);
		ToggleGroup lg = B.New<ToggleGroup>("LanguageToggles", lp);
		Toggle[] lt = new Toggle[Languages.Length];
		for (int i = 0; i < Languages.Length; i++) {
			// code is a fresh local on each pass, so each lambda passes its own language;
			// capturing i would leave every lambda with i past the end of the array.
			string code = Languages[i];
			Text label;
			lt[i] = SceneParts.Toggle("Toggle_" + code, lg.transform, lg, false, v => mc.LanguageSelected(code), out label);
			// The label shows the raw code.
			label.text = code;
		}
		// Assigned by position in Languages, so adding or moving a code means changing these lines
		// with it.
		mc.engToggle = lt[0]; mc.deToggle = lt[1]; mc.ruToggle = lt[2]; mc.csToggle = lt[3]; mc.daToggle = lt[4];
		mc.nlToggle = lt[5]; mc.esToggle = lt[6]; mc.frToggle = lt[7]; mc.itToggle = lt[8]; mc.plToggle = lt[9];
		mc.ptToggle = lt[10]; mc.svToggle = lt[11]; mc.trToggle = lt[12]; mc.cnToggle = lt[13]; mc.twToggle = lt[14];
		mc.jaToggle = lt[15]; mc.koToggle = lt[16];
		B.Button("CloseButton", lp, mc.CloseLanguages);

		// The credits, rate, shop, slingshot and message panels all start inactive, the default of
		// SceneParts.Panel.
		mc.creditsPanel = SceneParts.Panel("CreditsPanel", ui);
		Transform cp = mc.creditsPanel.transform;
		mc.creditsCaption = B.Text("CreditsCaption", cp);
		mc.progrCaption = B.Text("ProgrammingCaption", cp);
		mc.artCaption = B.Text("ArtCaption", cp);
		mc.musicianCaption = B.Text("MusicCaption", cp);
		mc.musicianDesc = B.Text("MusicDesc", cp);
		mc.sfxCaption = B.Text("SfxCaption", cp);
		mc.sfxDesc = B.Text("SfxDesc", cp);
		B.Button("CloseButton", cp, mc.CloseCredits);

		mc.ratePanel = SceneParts.Panel("RatePanel", ui);
		mc.rateCaption = B.Text("RateCaption", mc.ratePanel.transform);
		B.Button("OKButton", mc.ratePanel.transform, mc.RateOKButton);
		B.Button("CancelButton", mc.ratePanel.transform, mc.RateCancelButton);

		mc.shopPanel = SceneParts.Panel("ShopPanel", ui);
		mc.shopText = B.Text("ShopText", mc.shopPanel.transform);
		B.Button("CancelButton", mc.shopPanel.transform, mc.CancelShopButton);

		mc.slingshotPanel = SceneParts.Panel("SlingshotPanel", ui);
		B.Button("OpenButton", mc.slingshotPanel.transform, mc.OpenSlingShotPage);
		B.Button("CloseButton", mc.slingshotPanel.transform, mc.CloseSlingshotPanel);

		// The Quit holder starts inactive while the animated panel inside it is active, so the
		// holder alone decides when the panel shows.
		mc.quit = B.Obj("Quit", ui, null, false);
		mc.quitPanel = SceneParts.Panel("QuitPanel", mc.quit.transform, true, true);
		mc.quitCaption = B.Text("QuitCaption", mc.quitPanel.transform);
		B.Button("YesButton", mc.quitPanel.transform, mc.QuitGame);
		B.Button("NoButton", mc.quitPanel.transform, mc.CancelQuit);

		mc.messagePanel = SceneParts.Panel("MessagePanel", ui);
		mc.messageText = B.Text("MessageText", mc.messagePanel.transform);
		mc.okMessageButton = B.Button("OKButton", mc.messagePanel.transform, mc.CloseMessagePanel);

		// Unlike the other panels, the preload panel starts shown.
		mc.preloadPanel = SceneParts.Panel("PreloadPanel", ui, true);
		mc.loadingCaption = B.Text("LoadingCaption", mc.preloadPanel.transform);
		mc.preloadCaption = B.Text("PreloadCaption", mc.preloadPanel.transform);
	}
}

public static class ComicsScene {
	public static void Build() {
		B.GM();
		B.Music();
		B.Scene(Objects);
	}

	static void Objects() {
		Transform ui = SceneParts.Basics();
		GameObject go = B.Obj("ComicsController", null, "GameController");
		B.Add<HashIDs>(go);
		// The comic's clip lasts 47 seconds: 44100 × 47 samples at 44100 per second.
		AudioSource audio = B.Audio(go, AudioClip.Create("comics", 44100 * 47, 1, 44100, false));
		ComicsController cc = B.Add<ComicsController>(go);
		cc.preloadPanel = SceneParts.Panel("PreloadPanel", ui);
		cc.preloadCaption = B.Text("PreloadCaption", cc.preloadPanel.transform);
		cc.preloadText = B.Text("PreloadText", cc.preloadPanel.transform);
		audio.Play();	// the comic's own sound plays on awake

		// Nine panels in front of the dark plane; the first two show at once, the rest are switched
		// on by the timeline. The faded ones carry ObjectFadeOut.
		GameObject comics = B.Obj("Comics");
		B.Add<Animator>(comics);
		ComicsAnimation ca = B.Add<ComicsAnimation>(comics);
		// Ten slots so that plan[i] matches Plan1 to Plan9; slot 0 stays empty.
		GameObject[] plan = new GameObject[10];
		for (int i = 1; i <= 9; i++) {
			// z runs from 0.99 for Plan1 down to 0.91 for Plan9, so each later panel is nearer the
			// camera at z -10, and all are in front of DarkPlane at z 1; only Plan1 and Plan2
			// start active.
			plan[i] = B.Obj("Plan" + i, comics.transform, new Vector3(0f, 0f, 1f - i * 0.01f), null, i <= 2);
			B.Add<MeshRenderer>(plan[i]);
			if (i == 1 || i == 2 || i == 8) B.Add<ObjectFadeOut>(plan[i]);
		}
		ca.darkPlane = B.Obj("DarkPlane", comics.transform, new Vector3(0f, 0f, 1f));
		B.Add<MeshRenderer>(ca.darkPlane);
		B.Add<ObjectFadeOut>(ca.darkPlane);
		ca.plan1 = plan[1]; ca.plan2 = plan[2]; ca.plan3 = plan[3]; ca.plan4 = plan[4]; ca.plan5 = plan[5];
		ca.plan6 = plan[6]; ca.plan7 = plan[7]; ca.plan8 = plan[8]; ca.plan9 = plan[9];
	}
}

public static class MapScene {
	/// <summary>
	/// The number of level points; the last one also sets the map's right end.
	/// </summary>
	public const int Points = 50;

	// Level points run left to right in a wave; x from 2 by 2.5.
	public static Vector3 PointPosition(int level) {
		// Level 1 is at (2, 1.57, 0), level 2 at (4.5, 1.95, 0) and level 50 at (124.5, 1.70, 0);
		// y stays between -2 and 2.
		return new Vector3(2f + (level - 1) * 2.5f, 2f * Mathf.Sin(level * 0.9f), 0f);
	}

	public static void Build() {
		B.GM();
		B.Music();
		B.Scene(Objects);
	}

	static void Objects() {
		// The map uses its own orthographic camera, made below, instead of the still one from
		// Basics.
		Transform ui = SceneParts.Canvas();
		B.New<EventSystem>("EventSystem");
		GameObject go = B.Obj("MapController", null, "GameController");
		B.Add<HashIDs>(go);
		MapController mc = B.Add<MapController>(go);
		Font[] f = SceneParts.Fonts();
		mc.normalFont = f[0]; mc.cnFont = f[1]; mc.jaFont = f[2]; mc.koFont = f[3];
		mc.fullStar = Star("FullStar");
		mc.emptyStar = Star("EmptyStar");
		mc.levelPoints = B.Obj("LevelPoints");
		// Placed 6 past the last point, at x 130.5, and inactive at build.
		mc.mapEnd = B.Obj("MapEnd", null, PointPosition(Points) + new Vector3(6f, 0f, 0f), null, false);
		B.Add<SpriteRenderer>(mc.mapEnd);
		mc.continueText = B.Text("ContinueText", ui);
		mc.preloadPanel = SceneParts.Panel("PreloadPanel", ui);
		mc.loadingText = B.Text("LoadingText", mc.preloadPanel.transform);
		mc.preloadText = B.Text("PreloadText", mc.preloadPanel.transform);
		// One ButtonSound serves both buttons. Each button first calls the controller method added
		// by B.Button, then the sound added after it: the map click for Play and the plain click
		// for Back.
		ButtonSound sound = B.New<ButtonSound>("ButtonSound");
		sound.audio = B.Audio(sound.gameObject);
		sound.clip = B.Clip("button", 0.3f);
		sound.mapClick = B.Clip("mapClick", 0.3f);
		B.Button("PlayButton", ui, mc.PlayButtonClicked).onClick.AddListener(sound.PlayMapSound);
		B.Button("BackButton", ui, mc.BackButtonClicked).onClick.AddListener(sound.Play);

		// The camera scrolls right of the CameraInvisible marker at the map's left edge.
		B.Obj("MapLeftEdge", null, new Vector3(-0.5f, 0f, 0f), "CameraInvisible");
		// Starts orthographic at x 6, 10 back from the map plane.
		Camera cam = SceneParts.Cam(new Vector3(6f, 0f, -10f), true);
		CameraController cc = B.Add<CameraController>(cam.gameObject);
		// The camera controller's touch pad is an image on the canvas.
		cc.touchPad = B.Add<SimpleTouchPad>(B.Image("TouchPad", ui).gameObject);
		cc.levelPoints = mc.levelPoints;
		cc.mapEndText = mc.continueText;
		cc.moveIfInvisible = true;

		// z -0.1 puts the cursor just in front of the level points at z 0.
		GameObject cursor = B.Obj("Cursor", null, new Vector3(0f, 0f, -0.1f), "Cursor");
		B.Add<SpriteRenderer>(cursor);
		B.Add<Cursor>(cursor);

		for (int i = 1; i <= Points; i++) {
			// Named Level01 to Level50 by the "00" format, each at its PointPosition.
			GameObject p = B.Obj("Level" + i.ToString("00"), mc.levelPoints.transform, PointPosition(i));
			B.Add<SpriteRenderer>(p);
			B.Add<Animator>(p);
			// Each point carries a unit box collider, number and shadow text meshes, and a Lock
			// child with its own sprite.
			B.Box(p, new Vector3(1f, 1f, 1f));
			B.Add<TextMesh>(B.Obj("Number", p.transform));
			B.Add<TextMesh>(B.Obj("Shadow", p.transform));
			LevelClicker lc = B.Add<LevelClicker>(p);
			lc.levelNumber = i;
			lc.mapLock = B.Obj("Lock", p.transform);
			B.Add<SpriteRenderer>(lc.mapLock);
		}

		// Walls around the map, then the butterflies that fly inside them and rest on a touch.
		float right = PointPosition(Points).x + 8f;
		Wall("WallUp", new Vector3(right / 2f, 4.5f, 0f), new Vector3(right + 2f, 0.2f, 10f));
		Wall("WallDown", new Vector3(right / 2f, -4.5f, 0f), new Vector3(right + 2f, 0.2f, 10f));
		Wall("WallLeft", new Vector3(-1f, 0f, 0f), new Vector3(0.2f, 9.2f, 10f));
		Wall("WallRight", new Vector3(right, 0f, 0f), new Vector3(0.2f, 9.2f, 10f));
		for (int i = 0; i < 3; i++) {
			// Butterflies start at x 5, 17 and 29: the middle one low at y -3.2, the others high
			// at 3.2, all inside the walls. Their bodies ignore gravity and their boxes are
			// triggers.
			GameObject b = B.Obj("Butterfly", null, new Vector3(5f + i * 12f, i == 1 ? -3.2f : 3.2f, -0.5f), "Butterfly");
			Rigidbody r = B.Add<Rigidbody>(b);
			r.useGravity = false;
			B.Box(b, new Vector3(0.3f, 0.3f, 0.3f), true);
			B.Add<Animator>(b);
			ButterflyMap bm = B.Add<ButterflyMap>(b);
			bm.withPlayer = false;
			bm.maxIdleSeconds = 3f;
			bm.velocityMultiplier = 1f;
		}
	}

	// The star prefabs that LevelClicker.DrawStars copies.
	static Transform Star(string name) {
		GameObject s = Host.Prefab(name);
		s.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		B.Add<SpriteRenderer>(s);
		return s.transform;
	}

	static void Wall(string tag, Vector3 pos, Vector3 size) {
		// Walls are named and tagged with the same string and use trigger colliders.
		B.Box(B.Obj(tag, null, pos, tag), size, true);
	}
}

public static class GameOverScene {
	public static void Build() {
		B.GM();
		B.Music();
		B.Scene(Objects);
	}

	static void Objects() {
		Transform ui = SceneParts.Basics();
		GameObject go = B.Obj("GameOver", null, "GameController");
		B.Add<HashIDs>(go);
		// The GameOver object gets an AudioSource before the GameOver component itself.
		B.Audio(go);
		GameOver g = B.Add<GameOver>(go);
		// The victory and fail clips last three seconds, the counter clip one second.
		g.victory = AudioClip.Create("victory", 44100 * 3, 1, 44100, false);
		g.fail = AudioClip.Create("fail", 44100 * 3, 1, 44100, false);
		g.counter = AudioClip.Create("counter", 44100, 1, 44100, false);
		Font[] f = SceneParts.Fonts();
		g.normalFont = f[0]; g.cnFont = f[1]; g.jaFont = f[2]; g.koFont = f[3];

		// Both result screens and the preload panel start inactive.
		g.victoryScr = SceneParts.Panel("VictoryScreen", ui);
		Transform v = g.victoryScr.transform;
		g.victoryText = B.Text("VictoryText", v);
		g.starsAnim = B.Add<Animator>(B.Obj("Stars", v));
		g.scoreText = B.Text("ScoreText", v);
		g.nextButton = B.Button("NextButton", v, g.NextLevel);
		g.reloadButton = B.Button("RetryButton", v, g.ReloadSuccessLevel);
		B.Button("AchievementsButton", v, g.ShowAchievements);

		g.failScr = SceneParts.Panel("FailScreen", ui);
		Transform fs = g.failScr.transform;
		g.failText = B.Text("FailText", fs);
		g.levelFailText = B.Text("LevelFailText", fs);
		B.Button("RetryButton", fs, g.ReloadLevel);
		B.Button("ExitButton", fs, g.Exit);

		g.preloadPanel = SceneParts.Panel("PreloadPanel", ui);
		g.loadingText = B.Text("LoadingText", g.preloadPanel.transform);
		g.preloadText = B.Text("PreloadText", g.preloadPanel.transform);
	}
}
