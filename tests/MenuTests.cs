/*
 * Tests the main menu by clicking UI objects by path, then checking GameManager, the audio mixer,
 * PlayerPrefs and the host log. Restart stands for a second launch: the GameManager instance is
 * replaced, so values asserted afterwards must come back from stored preferences or save files.
 * Expected captions are read by Msg from the locale XML, so caption checks track the translation
 * files rather than fixed strings. Settings controls are used only after OpenSettings has clicked
 * the button and run 0.1 s of simulated time.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu: progress and settings kept, language, panels and back key, Play Games, cloud save.
public class MenuTests : GameTest {
	/// <summary>
	/// Loads Resources/locale/&lt;lang&gt;/i18n_&lt;lang&gt;.xml under Application.dataPath and
	/// returns the text attribute of the first message element whose id attribute equals id. First
	/// throws if no message has that id, which fails the test.
	/// </summary>
	static string Msg(string lang, int id) {
		XDocument x = XDocument.Load(Path.Combine(Application.dataPath, "Resources", "locale", lang, "i18n_" + lang + ".xml"));
		return x.Descendants("message").First(m => (string)m.Attribute("id") == id.ToString()).Attribute("text").Value;
	}

	/// <summary>
	/// Looked up on every access rather than cached, so it finds the controller of whichever main
	/// scene is loaded now.
	/// </summary>
	static MenuController Menu { get { return Find<MenuController>("MenuController"); } }

	static void OpenSettings() {
		Click("Canvas/SettingsButton");
		Host.RunSeconds(0.1f);
	}

	[Fact]
	public void Job01_ProgressAndSettingsSurviveASecondStart() {
		Load(Constants.SCENE_MAIN);
		GameManager gm = GM;
		// Level 1 is scored 60 of 90, then IncrementLevel moves to level 2. After the restart this
		// shows as current and max level 2 and two stars for level 1, while the unplayed level 2
		// reports -1.
		gm.setTotalLevelScore(90);
		gm.setLevelScore(60);
		gm.IncrementLevel();
		gm.SetMusicVolume(-12f);
		gm.SetSfxVolume(-30f);
		gm.SetSoundEnabled(false);
		gm.SetInputType(4);
		gm.SetInputPosition(2);
		gm.SetLanguage("fr");
		// Confirming the rate dialog sets rated, which must also survive the restart.
		Click("Canvas/RateButton");
		Click("Canvas/RatePanel/OKButton");
		// Loading another scene keeps the same GameManager, and no second copy appears.
		Load(Constants.SCENE_MAP);
		Assert.Same(gm, GM);
		Assert.Single(Object.FindObjectsOfType<GameManager>());

		Restart();
		Load(Constants.SCENE_MAIN);
		Assert.NotSame(gm, GM);
		Assert.Equal(2, GM.currLevel);
		Assert.Equal(2, GM.maxUnlockedLevel);
		// getLevelScore and getTotalLevelScore read the current level, so it is set back to 1
		// before they are checked.
		GM.currLevel = 1;
		Assert.Equal(60, GM.getLevelScore());
		Assert.Equal(90, GM.getTotalLevelScore());
		Assert.Equal(2, GM.getLevelStars(1));
		Assert.Equal(-1, GM.getLevelStars(2));
		Assert.Equal(-12f, GM.GetMusicVolume());
		Assert.Equal(-30f, GM.GetSfxVolume());
		Assert.False(GM.IsSoundEnabled());
		Assert.Equal(4, GM.GetInputType());
		Assert.Equal(2, GM.GetInputPosition());
		Assert.Equal("fr", GameManager.gameLang);
		Assert.True(GM.rated);
		Assert.False(GM.no_ads);
		Assert.False(GM.gPlayConnected);
		// With sound disabled, the mixer's enabled parameter is set to -80 at start, not only when
		// the toggle is clicked.
		float v;
		Assert.True(GM.mixer.GetFloat(GameManager.SND_ENABLED, out v));
		Assert.Equal(-80f, v);
	}

	[Fact]
	public void Job02_CaptionsInSystemLanguageAndOneMusic() {
		// The system language is set before the first load, and the menu then starts with ja
		// captions, a font named Japanese and the ja toggle on.
		Application.systemLanguage = SystemLanguage.Japanese;
		Load(Constants.SCENE_MAIN);
		Assert.Equal(Msg("ja", 2), Menu.settingsCaption.text);
		Assert.Equal(Msg("ja", 46), Menu.shopText.text);
		Assert.Equal("Japanese", Menu.quitCaption.font.name);
		Assert.True(Menu.jaToggle.isOn);
		// One music handler carries from menu to map and keeps playing; in the intro it is still
		// that single instance, but silent.
		MusicHandler music = MusicHandler.Instance;
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
		Load(Constants.SCENE_MAP);
		Assert.Same(music, MusicHandler.Instance);
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(Msg("ja", 35), Find<MapController>("MapController").continueText.text);
		Load(Constants.SCENE_INTRO);
		Assert.Same(music, MusicHandler.Instance);
		Assert.Single(Object.FindObjectsOfType<MusicHandler>());
		Assert.False(music.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Job03_SettingsReachMixerAndPrefs() {
		// Without a gyroscope the gyro toggle is disabled; with the default touch input the side
		// toggles are disabled as well.
		SystemInfo.supportsGyroscope = false;
		Load(Constants.SCENE_MAIN);
		OpenSettings();
		Settings st = Find<Settings>("Canvas/SettingsPanel");
		Assert.True(st.touchToggle.isOn);
		Assert.False(st.gyroToggle.interactable);
		Assert.False(st.leftToggle.interactable);
		// Setting slider values is enough to reach both the mixer and PlayerPrefs. The sound
		// toggle turned off writes -80 to the mixer and 0 to prefs.
		st.musicSlider.value = -20f;
		st.sfxSlider.value = -35f;
		Click("Canvas/SettingsPanel/SoundToggle");
		float v;
		GM.mixer.GetFloat(GameManager.MUSIC_VOLUME, out v);
		Assert.Equal(-20f, v);
		GM.mixer.GetFloat(GameManager.SFX_VOLUME, out v);
		Assert.Equal(-35f, v);
		GM.mixer.GetFloat(GameManager.SND_ENABLED, out v);
		Assert.Equal(-80f, v);
		Assert.Equal(-20f, PlayerPrefs.GetFloat(GameManager.MUSIC_VOLUME));
		Assert.Equal(-35f, PlayerPrefs.GetFloat(GameManager.SFX_VOLUME));
		Assert.Equal(0, PlayerPrefs.GetInt(GameManager.SND_ENABLED));

		// Clicking the disabled gyro toggle leaves the type at 1, the touch value. Joystick gives
		// 2 and enables the side toggles, and left then gives position 2 and clears right. Buttons
		// stores 4, and touch returns to 1 and disables the side toggles again.
		Click("Canvas/SettingsPanel/ControlToggles/GyroToggle");
		Assert.Equal(1, GM.GetInputType());
		Click("Canvas/SettingsPanel/ControlToggles/JoystickToggle");
		Assert.Equal(2, GM.GetInputType());
		Assert.False(st.touchToggle.isOn);
		Assert.True(st.leftToggle.interactable);
		Click("Canvas/SettingsPanel/SideToggles/LeftToggle");
		Assert.Equal(2, GM.GetInputPosition());
		Assert.False(st.rightToggle.isOn);
		Click("Canvas/SettingsPanel/ControlToggles/ButtonsToggle");
		Assert.Equal(4, PlayerPrefs.GetInt(GameManager.INPUT_TYPE));
		Click("Canvas/SettingsPanel/ControlToggles/TouchToggle");
		Assert.Equal(1, GM.GetInputType());
		Assert.False(st.rightToggle.interactable);

		// After the restart the gyro toggle is interactable, the music slider shows the stored
		// -20, and gyro selects 3.
		Restart();
		Load(Constants.SCENE_MAIN);
		OpenSettings();
		st = Find<Settings>("Canvas/SettingsPanel");
		Assert.True(st.gyroToggle.interactable);
		Assert.Equal(-20f, st.musicSlider.value);
		Click("Canvas/SettingsPanel/ControlToggles/GyroToggle");
		Assert.Equal(3, GM.GetInputType());
	}

	[Fact]
	public void Job04_PickingALanguageChangesCaptionsAndIsKept() {
		Load(Constants.SCENE_MAIN);
		Assert.Equal(Msg("en", 2), Menu.settingsCaption.text);
		OpenSettings();
		// Picking Korean loads its strings into I18N at once and recaptions the open menus, the
		// language window included, in a font named Korean. Picking zh-tw does the same with a
		// font named Chinese. Closing the language panel returns to settings, and the last choice
		// is kept in PlayerPrefs.
		Click("Canvas/SettingsPanel/LanguageButton");
		Assert.True(Menu.languagePanel.activeSelf);
		Click("Canvas/LanguagePanel/LanguageToggles/Toggle_ko");
		Assert.Equal("ko", GameManager.gameLang);
		Assert.Equal(Msg("ko", 42), GameManager.I18N[42]);
		Assert.Equal(Msg("ko", 5), Menu.languageCaption.text);
		Assert.Equal(Menu.languageCaption.text, Menu.languageWindowCaption.text);
		Assert.Equal("Korean", Menu.settingsCaption.font.name);
		Assert.False(Menu.engToggle.isOn);
		Click("Canvas/LanguagePanel/LanguageToggles/Toggle_zh-tw");
		Assert.Equal(Msg("zh-tw", 10), Menu.creditsCaption.text);
		Assert.Equal("Chinese", Menu.creditsCaption.font.name);
		Click("Canvas/LanguagePanel/CloseButton");
		Assert.True(Menu.settingsPanel.activeSelf);
		Assert.Equal("zh-tw", PlayerPrefs.GetString(GameManager.LANGUAGE));
	}

	[Fact]
	public void Job05_MenuPanelsAndLinks() {
		Load(Constants.SCENE_MAIN);
		OpenSettings();
		// The map button is hidden while settings are open and shows again 0.5 s after settings
		// close.
		Assert.False(Menu.mapButton.gameObject.activeSelf);
		Click("Canvas/SettingsPanel/CreditsButton");
		Assert.True(Menu.creditsPanel.activeSelf);
		Click("Canvas/CreditsPanel/CloseButton");
		Click("Canvas/SettingsPanel/PrivacyButton");
		// Link buttons are checked through OpenURL lines in the host log.
		Assert.Contains("OpenURL: http://www.studio.example/privacy.html", Host.Log);
		Click("Canvas/SettingsPanel/CloseButton");
		Host.RunSeconds(0.5f);
		Assert.False(Menu.settingsPanel.activeSelf);
		Assert.True(Menu.mapButton.gameObject.activeSelf);

		Click("Canvas/ShopButton");
		Assert.True(Menu.shopPanel.activeSelf);
		Assert.True(Menu.blurImage.activeSelf);
		Click("Canvas/ShopPanel/CancelButton");
		Assert.True(Menu.shopButton.gameObject.activeSelf);

		// The slingshot button is hidden, so its panel is opened by calling the handler directly.
		Assert.False(Menu.slingshotButton.gameObject.activeSelf);
		Menu.SlingshotButtonClicked();
		Click("Canvas/SlingshotPanel/OpenButton");
		Assert.False(Menu.slingshotPanel.activeSelf);
		Assert.Contains("OpenURL: market://details?id=com.example.slingshot", Host.Log);

		// Cancel leaves the RATED key unset; only OK stores it and opens the store link.
		Click("Canvas/RateButton");
		Click("Canvas/RatePanel/CancelButton");
		Assert.False(PlayerPrefs.HasKey(GameManager.RATED));
		Click("Canvas/RateButton");
		Click("Canvas/RatePanel/OKButton");
		Assert.True(PlayerPrefsX.GetBool(GameManager.RATED));
		Assert.Contains("OpenURL: market://details?id=com.example.hedgy", Host.Log);

		// Escape with no panel open shows the quit dialog. Yes only logs Quit, so the dialog is
		// still there for No to close.
		Press(KeyCode.Escape);
		Assert.True(Menu.quit.activeSelf);
		Click("Canvas/Quit/QuitPanel/YesButton");
		Assert.Contains("Quit", Host.Log);
		Click("Canvas/Quit/QuitPanel/NoButton");
		Host.RunSeconds(0.5f);
		Assert.False(Menu.quit.activeSelf);

		Click("Canvas/PlayButton");
		Assert.True(Until(() => Scene == Constants.SCENE_MAP));
	}

	// Escape closes the first open panel in the controller's order, else asks to quit; never while loading.
	[Fact]
	public void EscapeClosesPanelsInOrder() {
		Load(Constants.SCENE_MAIN);
		MenuController mc = Menu;
		// With settings and rate both open, Escape closes settings first, and neither press brings
		// up the quit dialog.
		mc.settingsPanel.SetActive(true);
		mc.ratePanel.SetActive(true);
		Press(KeyCode.Escape);
		Host.RunSeconds(0.5f);
		Assert.False(mc.settingsPanel.activeSelf);
		Assert.True(mc.ratePanel.activeSelf);
		Assert.False(mc.quit.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(mc.ratePanel.activeSelf);

		// Language and credits open over settings: Escape closes only the top panel and leaves
		// settings open, and the next press closes settings.
		mc.LanguageButtonClicked();
		Press(KeyCode.Escape);
		Assert.False(mc.languagePanel.activeSelf);
		Assert.True(mc.settingsPanel.activeSelf);
		mc.CreditsButtonClicked();
		Press(KeyCode.Escape);
		Assert.True(mc.settingsPanel.activeSelf);
		Assert.False(mc.creditsPanel.activeSelf);
		Press(KeyCode.Escape);
		Host.RunSeconds(0.5f);

		// Shop closes before slingshot. With nothing left open, Escape shows the quit dialog and
		// hides the map button.
		mc.shopPanel.SetActive(true);
		mc.slingshotPanel.SetActive(true);
		Press(KeyCode.Escape);
		Assert.False(mc.shopPanel.activeSelf);
		Assert.True(mc.slingshotPanel.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(mc.slingshotPanel.activeSelf);
		Assert.False(mc.quit.activeSelf);
		Press(KeyCode.Escape);
		Assert.True(mc.quit.activeSelf);
		Assert.False(mc.mapButton.gameObject.activeSelf);

		mc.CancelQuit();
		Host.RunSeconds(0.5f);
		mc.MapButtonClicked();
		Press(KeyCode.Escape);
		Assert.False(mc.quit.activeSelf);
	}

	[Fact]
	public void Job06_PlayGamesSignInAndOutRemembered() {
		Load(Constants.SCENE_MAIN);
		// The button sprite and the load button follow the connection. Signing in sets GPActivated
		// and gPlayConnected and authenticates the local user; that survives a restart. Signing
		// out clears all three, and that also survives a restart.
		Assert.Equal("gplay_off", Find<Image>("Canvas/GPlayButton").sprite.name);
		Assert.False(Menu.gPlayLoadButton.interactable);
		Click("Canvas/GPlayButton");
		Assert.True(GM.GPActivated && GM.gPlayConnected);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("gplay_on", Find<Image>("Canvas/GPlayButton").sprite.name);
		Assert.True(Menu.gPlayLoadButton.interactable);

		Restart();
		Load(Constants.SCENE_MAIN);
		Assert.True(GM.gPlayConnected && GM.GPActivated);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("gplay_on", Find<Image>("Canvas/GPlayButton").sprite.name);
		Click("Canvas/GPlayButton");
		Assert.False(GM.gPlayConnected || GM.GPActivated);
		Assert.False(Social.localUser.authenticated);
		Assert.Equal("gplay_off", Find<Image>("Canvas/GPlayButton").sprite.name);

		Restart();
		Load(Constants.SCENE_MAIN);
		Assert.False(GM.gPlayConnected);
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void Job07_CloudSaveLoadShowAndOldSaveDeleted() {
		// A save under the old file name is placed in the host's savedgames folder, and Online
		// must let GM.internet become true before Play Games sign-in.
		string saves = Path.Combine(Dir, "savedgames");
		Directory.CreateDirectory(saves);
		File.WriteAllBytes(Path.Combine(saves, "Hedgy_Saved_Game.bin"), new byte[] { 1 });
		Online();
		Load(Constants.SCENE_MAIN);
		Assert.True(Until(() => GM.internet));
		Click("Canvas/GPlayButton");
		GM.setTotalLevelScore(30);
		GM.setLevelScore(30);
		// With level 1 scored 30 of 30 and gameResult 1, the game-over scene advances to level 2,
		// writes Progress.bin, and deletes the old file with exactly one log line.
		GM.gameResult = 1;
		Load(Constants.SCENE_OVER, 4f);
		Assert.Equal(2, GM.currLevel);
		Assert.True(File.Exists(Path.Combine(saves, "Progress.bin")));
		Assert.False(File.Exists(Path.Combine(saves, "Hedgy_Saved_Game.bin")));
		Assert.Equal(1, Host.Log.Count(l => l.Contains("deleted saved game")));

		Load(Constants.SCENE_MAIN);
		// Local progress is reset, then loading the cloud save restores level 2 and three stars
		// for level 1, and shows an OK message.
		GM.currLevel = 1;
		GM.maxUnlockedLevel = 1;
		GM.setTotalLevelScore(0);
		OpenSettings();
		Click("Canvas/SettingsPanel/LoadSavedGameButton");
		Assert.True(Until(() => Menu.okMessageButton.gameObject.activeSelf));
		Assert.Equal("OK!", Menu.messageText.text);
		Assert.Equal(2, GM.currLevel);
		Assert.Equal(2, GM.maxUnlockedLevel);
		Assert.Equal(3, GM.getLevelStars(1));
		Click("Canvas/MessagePanel/OKButton");
		Assert.False(Menu.messagePanel.activeSelf);

		GM.currLevel = 1;
		// NextSelection chooses the save named Progress in the saved-games picker. Its description
		// is logged, progress returns to level 2, and only one .bin file remains.
		SavedGameClient.NextSelection = "Progress";
		OpenSettings();
		Click("Canvas/SettingsPanel/SavedGamesButton");
		Assert.True(Logged("Progress (Level 2 of 50)"));
		Assert.Equal(2, GM.currLevel);
		Assert.Single(Directory.GetFiles(saves, "*.bin"));

		Restart();
		// Clearing HttpBase takes the game offline. oldSaveDeleted is still set after the restart,
		// and loading then shows message 42 with an OK button.
		Host.HttpBase = null;
		Load(Constants.SCENE_MAIN);
		Assert.True(GM.oldSaveDeleted);
		OpenSettings();
		Click("Canvas/SettingsPanel/LoadSavedGameButton");
		Assert.Equal(Msg("en", 42), Menu.messageText.text);
		Assert.True(Menu.okMessageButton.gameObject.activeSelf);
	}
}
