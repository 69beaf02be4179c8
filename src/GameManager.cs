/*
 * Keeps a single persistent GameManager that holds player progress, settings, translated strings,
 * ad plumbing and cloud-save hooks across scene loads. Awake, or the first Instance access, runs
 * Initialize. Initialize builds one LevelInfo per level, fills the static score, max-score and
 * star arrays from PlayerPrefs, and then starts the ad networks, whose no_ads checks depend on
 * that load. Progress lives in two places: the parallel int arrays that go to PlayerPrefs, and the
 * LevelInfo objects that the getters read. PopulateLevelInfo copies the arrays into the objects
 * after each bulk load, local or from the cloud. currLevel is 1-based and indexes those arrays as
 * currLevel - 1, and interstitials randomly pick which of two networks to try first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using System.Net;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using GoogleMobileAds.Api;


/// <summary>
/// MonoBehaviour singleton. The copy that claims instance first is kept, and any later copy
/// destroys its own GameObject in Awake.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by Awake or by the Instance getter, and cleared by OnApplicationQuit.
	/// </summary>
	private static GameManager instance = null;

	/// <summary>
	/// Serializes concurrent Instance getter calls; Awake assigns instance without taking it.
	/// </summary>
	private static object _lock = new object ();
	
	public enum GameLoadStatus {Started, Success, Failed}

	private float musicVolume;
	private float sfxVolume;
	private bool soundEnabled;
	private int inputType;//1 - normal pro mobil, 2 pro PC, 3-hw mobil  
	private int inputPosition; //1-left, 2-center,  3- right
	
	/// <summary>
	/// Each of these strings is a PlayerPrefs key; the three volume keys are also passed to the
	/// AudioMixer as parameter names by the volume setters.
	/// </summary>
	public const string MUSIC_VOLUME = "musicVol";
	public const string SFX_VOLUME = "sfxVol";
	public const string SND_ENABLED = "masterVol";
	public const string CURR_LEVEL = "curr_level";
	public const string MAX_UNLOCKED_LEVEL = "max_level";
	public const string INPUT_TYPE = "inputType";
	public const string LANGUAGE = "language";
	public const string INPUT_POSITION = "inputPos";

	public const string LEVEL_SCORES = "level_scores";
	public const string LEVEL_MAXSCORES = "level_maxscores";
	public const string LEVEL_STARS = "level_stars";

	public const string RATED = "rated";
	public const string NO_ADS = "no_ads";
	public const string SAVE_COUNTER = "save_counter";
	public const string GPLAY_CONNECTED = "gplay_connected";

	/// <summary>
	/// Sizes every per-level array, so level numbers run 1..MAX_LEVEL while indices run
	/// 0..MAX_LEVEL-1.
	/// </summary>
	public const int MAX_LEVEL = 50;
	/// <summary>
	/// LoadPlayerPrefs sets this true when PlayerPrefs already holds SAVE_COUNTER; while it is
	/// false, SaveGameToGPGCloud deletes the named old cloud save once before saving.
	/// </summary>
	public bool oldSaveDeleted = false;
	
	//Language support
	private static string defaultLang = "en";
	/// <summary>
	/// Stays empty until SetLang runs, and LoadI18N builds its resource path from it, so SetLang
	/// has to come first.
	/// </summary>
	public static string gameLang = String.Empty;

	/// <summary>
	/// The keys are the only language codes SetLang accepts; any other code falls back to
	/// defaultLang.
	/// </summary>
	private static Hashtable langs
		= new Hashtable () {
			{ "en", "English" },
			{ "de", "German" },
			{ "ru", "Russian" },
			{ "es", "Spanish" },
			{ "fr", "French" },
			{ "pt", "Portuguese" },
			{ "sv", "Swedish" },
			{ "da", "Danish" },
			{ "nl", "Dutch" },
			{ "cs", "Czech" },
			{ "pl", "Polish" },
			{ "tr", "Turkish" },
			{ "it", "Italian" },
			{ "zh-cn", "Chinese - Simplified" },
			{ "zh-tw", "Chinese - Traditional" },
			{ "ja", "Japanese" },
			{ "ko", "Korean - South Korea" }
		};

	/// <summary>
	/// Holds one LevelInfo per level, with index i serving level i+1; PopulateLevelInfo and the
	/// score setters keep it in step with the three arrays below.
	/// </summary>
	private static LevelInfo[] levelInfo;
	
	//tĜídící body za dokonþení levelu, každý level musí mít v poli hodnotu v rozsahu 0 až (MAX POINTS)
	private static int[] levelScores;
	//maximální body dosažené v jednom levelu -> statický pomocí PlayerPrefsx
	private static int[] levelMaxScores; 
	//druh hodnocení 0, 1, 2
	private static int[] levelStars;

	/// <summary>
	/// Maps integer message ids to translated text; each LoadI18N call replaces it with a new
	/// table.
	/// </summary>
	public static Hashtable I18N;

	
	private InterstitialAd interstitial;
	private BannerView bannerView;
	private AdRequest request;
	private AdRequest bannerRequest;

	//ADMOB rewarded video
	private RewardBasedVideoAd rewardBasedVideo;

	//Google Play save system
	private GPG_CloudSaveSystem gpgSaveSystem;

	/// <summary>
	/// Has to be assigned before any volume or sound setter runs, because each one writes a mixer
	/// parameter.
	/// </summary>
	public AudioMixer mixer;

	public bool GPActivated = false;
	
	/// <summary>
	/// Changes only through SetGameState, which also raises OnStateChange.
	/// </summary>
	public GameState gameState { get; private set; }

	[HideInInspector]
	public int currLevel = 0; //order in the game map, not actual game scene index 
	[HideInInspector]
	public int maxUnlockedLevel = 0;
	[HideInInspector]
	public int gameResult; //nastavovat z levelu -> 0 defaultní, 1 úspěch, 2 neúspěch
	[HideInInspector]
	public bool defenceActive;
	[HideInInspector]
	public bool waterActive;
	[HideInInspector]
	public bool mapActive;
	[HideInInspector]
	public bool mapEndReached;
	[HideInInspector]
	public bool rated; //if user gave a rating
	[HideInInspector]
	public bool no_ads; //interstitial ads disabled
	[HideInInspector]
	public int adsResult; // -1 nezkuseno, 0 neukazano, 1 ukazano

	/// <summary>
	/// Cleared by RequestAdmobRewardedVideo and by failed loads; set only by the loaded callback.
	/// </summary>
	[HideInInspector]
	public bool AdMobRewardReady; 
	/// <summary>
	/// Set only by the rewarded callback. Both the request and the video start clear it, so once
	/// the ad closes it tells whether the rewarded event fired during that showing.
	/// </summary>
	[HideInInspector]
	public bool AdMobRewardSuccess;
	
	/// <summary>
	/// Also serves as the loop condition of CheckInternetConnection.
	/// </summary>
	[HideInInspector]
	public bool unityAdsInitialized;
	[HideInInspector]
	public bool internet;
	
	[HideInInspector]
	public GameLoadStatus gameLoadStatus;


	[HideInInspector]
	public bool gPlayConnected;
	
	protected GameManager () { }
	
	/// <summary>
	/// Lazy accessor: if nothing has claimed instance yet, it searches the scene for a GameManager
	/// and runs Initialize on it, so the first caller triggers the whole load.
	/// </summary>
	public static GameManager Instance {
		get {
			lock (_lock) {
				if (instance == null) {
					instance = FindObjectOfType(typeof (GameManager)) as GameManager;
					Initialize ();
				}
				return instance;
			}
		}
	}
	/// <summary>
	/// Raised by SetGameState after gameState has been updated.
	/// </summary>
	public event OnStateChangeHandler OnStateChange;

	/// <summary>
	/// Requires instance to be set. Level arrays are allocated before LoadPlayerPrefs, which writes
	/// into them, and ads are started last because they read no_ads loaded there.
	/// </summary>
	private static void Initialize(){
		// Keeps this object alive across scene loads, so its fields and ad objects survive level
		// changes.
		DontDestroyOnLoad (instance.gameObject);
		levelInfo = new LevelInfo[MAX_LEVEL];
		levelMaxScores = new int[MAX_LEVEL];
		levelScores = new int[MAX_LEVEL];
		levelStars = new int[MAX_LEVEL];

		Debug.Log ("Initialize() - levelInfo.Length = " + levelInfo.Length);
		for (int i = 0; i < levelInfo.Length; i++) {
			// LevelInfo receives the 1-based level number, so index 0 is built as level 1.
			levelInfo[i] = new LevelInfo(i+1);
		}

		instance.LoadPlayerPrefs();
		instance.InitAds();

	}

	/// <summary>
	/// Init the Ad systems.
	/// </summary>
	private void InitAds()
	{
		// Runs as a coroutine on this object and keeps retrying until Unity Ads is initialized;
		// the set-ups below do not wait for it.
		StartCoroutine(CheckInternetConnection());  // Internet Connection
		// The rewarded video is set up even when no_ads is true, because InitAdMobRewardedVideo
		// does not check that flag.
		InitAdMobRewardedVideo();  // AdMob
		RequestInterstitial();
		InitAdBuddiz();  // AdBuddiz
		InitAppLovin (); // AppLovin
	}
	
	//------------------------------
	/* gp cloud data load */
	//------------------------------
	public void ProcessDataFromGPCloud(SaveGameData data){

		Debug.Log ("data.levelScores.Length = " + data.levelScores.Length);
		Debug.Log ("data.currLevel = " + data.currLevel);
		Debug.Log ("data.maxUnlockedLevel = " + data.maxUnlockedLevel);
		
		// When the lengths match, the local array is replaced by the cloud array object itself, so
		// later writes through the setters land in that same array.
		if (levelScores.Length == data.levelScores.Length) {
			levelScores = data.levelScores;
		}
		if (levelStars.Length == data.levelStars.Length) {
			levelStars = data.levelStars;
		}
		if (levelMaxScores.Length == data.levelMaxScores.Length) {
			levelMaxScores = data.levelMaxScores;
		}
		
		this.currLevel = data.currLevel;
		this.maxUnlockedLevel = data.maxUnlockedLevel;
		
		// Handles a cloud save that has fewer entries than MAX_LEVEL in any of its three arrays.
		if (data.levelScores.Length < levelScores.Length || data.levelStars.Length < levelStars.Length || data.levelMaxScores.Length < levelMaxScores.Length) {
			// If the saved current level was the last one the cloud arrays cover, both level
			// counters move one step. For example, cloud arrays of length 40 with currLevel 40
			// give currLevel 41 and maxUnlockedLevel 41.
			if (this.currLevel == data.levelScores.Length) {
				this.currLevel++;
				this.maxUnlockedLevel++;
			}
			// Copies cloud values into the existing MAX_LEVEL-sized arrays and sets -1 stars at
			// every index past the cloud star array. With 40 cloud entries, indices 40..49 get -1
			// stars and keep their current scores.
			for (int i=0; i<MAX_LEVEL; i++) {
				if (i >= data.levelStars.Length) {
					levelStars[i] = -1;
				}
				else {
					if (i < data.levelMaxScores.Length) {
						levelMaxScores[i] = data.levelMaxScores[i];
					}
					
					if (i < data.levelScores.Length) {
						levelScores[i] = data.levelScores[i];
					}
					if (i < data.levelStars.Length) {
						levelStars[i] = data.levelStars[i];
					}
				}
			}
		}

		// Pushes the merged arrays into LevelInfo, writes everything to PlayerPrefs and flushes
		// with Save, so the next start loads the cloud state locally.
		PopulateLevelInfo ();
		PlayerPrefs.SetInt(CURR_LEVEL, currLevel);
		PlayerPrefs.SetInt (MAX_UNLOCKED_LEVEL, maxUnlockedLevel);
		PlayerPrefsX.SetIntArray (LEVEL_SCORES, levelScores);
		PlayerPrefsX.SetIntArray (LEVEL_STARS, levelStars);
		PlayerPrefsX.SetIntArray (LEVEL_MAXSCORES, levelMaxScores);
		PlayerPrefs.Save();
		
		gameLoadStatus = GameLoadStatus.Success;
	}

	public void Reset()
	{
		// Clears only the per-level flags; currLevel, the scores and mapEndReached are left alone.
		gameResult = Constants.RESULT_UNKNOWN;
		defenceActive = false;
		mapActive = false;
		waterActive = false;
	}

	public int getFirstStarPoints()
	{
		// Like the getters and setters below, this needs currLevel in 1..MAX_LEVEL, or the array
		// index is out of range.
		return levelInfo[currLevel-1].getFirstPart ();
	}
	public int getSecondStarPoints()
	{
		return levelInfo[currLevel-1].getSecondPart ();
	}

	public int getLevelScore()
	{
		return levelInfo[currLevel-1].getLevelScore();
	}

	public void setLevelScore(int score)
	{
		// The star count is read from LevelInfo after the new score has been set on it. Both the
		// score and star arrays are then written back to PlayerPrefs.
		levelInfo[currLevel-1].setLevelScore(score);
		levelScores[currLevel-1] = score;
		levelStars[currLevel-1] = levelInfo[currLevel-1].getStarsCount();
		PlayerPrefsX.SetIntArray (LEVEL_SCORES, levelScores);
		PlayerPrefsX.SetIntArray (LEVEL_STARS, levelStars);
	}

	public int getTotalLevelScore()
	{
		return levelInfo[currLevel-1].getTotalScore();
	}

	public void setTotalLevelScore(int score)
	{
		// Updates the LevelInfo and the max-score array together so PopulateLevelInfo reproduces
		// the same state on the next load.
		levelInfo [currLevel - 1].setTotalScore (score);
		levelMaxScores[currLevel-1] = score;
		PlayerPrefsX.SetIntArray(LEVEL_MAXSCORES, levelMaxScores);
	}

	public int getLevelStars(int levelNum)
	{
		// Unlike the getters above, this takes a 1-based level number instead of using currLevel.
		return levelInfo[levelNum-1].getStarsCount ();
	}

	public void DecrementLevel()
    {
        // Clamps at level 1, and maxUnlockedLevel is not lowered.
        currLevel--;
        if (currLevel < 1)
            currLevel = 1;
        PlayerPrefs.SetInt(CURR_LEVEL, currLevel);
    }
	
	public void IncrementLevel()
	{
		// Unlocking happens only when playing the furthest unlocked level. For example, at
		// currLevel 50 = maxUnlockedLevel 50, the unlocked level becomes 51 and is clamped to 50.
		// currLevel also clamps to 50 and sets mapEndReached.
		if (currLevel == maxUnlockedLevel) {
				maxUnlockedLevel++;
		}
		if (maxUnlockedLevel > MAX_LEVEL) {
				maxUnlockedLevel = MAX_LEVEL;
		}
		
		currLevel++;
		if (currLevel > MAX_LEVEL) {
			currLevel = MAX_LEVEL;
			this.mapEndReached = true;
		}

		PlayerPrefs.SetInt (CURR_LEVEL, currLevel);
		PlayerPrefs.SetInt (MAX_UNLOCKED_LEVEL, maxUnlockedLevel);
	}

	private void Awake()
	{
		// The first Awake claims the singleton and initializes; if the Instance getter already did
		// so, only duplicate copies reach the Destroy branch.
		if (instance == null) {
			instance = this;
			Initialize();
		}
		else if (this != instance) {
			Destroy (gameObject);
		}
	}

	// language checking
	public static void CheckAndSetSystemLanguage()
    {
		// Maps the device language to a code in langs. Generic Chinese is treated as simplified,
		// and any unlisted language gets "en".
		switch(Application.systemLanguage) {
		case SystemLanguage.English: SetLang("en");
			break;
		case SystemLanguage.German: SetLang("de");
			break;
		case SystemLanguage.Russian: SetLang("ru");
			break;
		case SystemLanguage.Spanish: SetLang("es");
			break;
		case SystemLanguage.French: SetLang("fr");
			break;
		case SystemLanguage.Italian: SetLang("it");
			break;
		case SystemLanguage.Portuguese: SetLang("pt");
			break;
		case SystemLanguage.Swedish: SetLang("sv");
			break;
		case SystemLanguage.Danish: SetLang("da");
			break;
		case SystemLanguage.Dutch: SetLang("nl");
			break;
		case SystemLanguage.Czech: SetLang("cs");
			break;
		case SystemLanguage.Polish: SetLang("pl");
			break;
		case SystemLanguage.Turkish: SetLang("tr");
			break;
		case SystemLanguage.Chinese: SetLang("zh-cn");
			break;
		case SystemLanguage.ChineseSimplified: SetLang("zh-cn");
			break;
		case SystemLanguage.ChineseTraditional: SetLang("zh-tw");
			break;
		case SystemLanguage.Japanese: SetLang("ja");
			break;
		case SystemLanguage.Korean: SetLang("ko");
			break;
		default: SetLang("en");
			break;
		}
		LoadI18N();
	}
	
	private static void LoadI18N()
	{
		I18N = new Hashtable();
		// Loads Resources/locale/<code>/i18n_<code> as a TextAsset and parses its text as XML.
		TextAsset text = Resources.Load("locale/"+gameLang+"/i18n_"+gameLang, typeof(TextAsset)) as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(text.text);
		
		var root = xmlDocument.DocumentElement;
		// Only the first "messages" element is used, and each child of it must carry "id" and
		// "text" attributes.
		var translations = root.SelectNodes("messages");
		translations = translations[0].ChildNodes;
		int i = 0;
		XmlNode node;
		for (int j = 0; j < translations.Count; j++)
		{
			node = translations [j];
			// When TryParse fails it sets i to 0, so such an entry is stored under id 0.
			// Hashtable.Add throws on a repeated id.
			Int32.TryParse (node.Attributes ["id"].Value, out i);
			I18N.Add (i, node.Attributes ["text"].Value);
		}
	}
	
	public static void SetLang(string lang)
	{
		if (langs.ContainsKey(lang)) {
			gameLang = lang;
		} else {
			gameLang = defaultLang;
		}
	}

	/// <summary>
	/// Initialize and provide event listner for AdMob rewarded videos.
	/// </summary>
	private void InitAdMobRewardedVideo()
	{
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: InitAdMobRewardedVideo()");

		// Takes the shared rewarded-video object and attaches the handlers. This is called once
		// from InitAds, since each call would attach them again.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// The reward handler is attached through SubscribeToRewardedVideo, so callers can later
		// detach it with false.
		SubscribeToRewardedVideo (true);
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	/// <summary>
	/// suscribe/unsuscribe to rewarded video event
	/// </summary>
	/// <param name="val">If set to <c>true</c> val.</param>
	public void SubscribeToRewardedVideo(bool val)
	{
		// Each call with true adds another subscription of the same handler, and each call with
		// false removes one.
		if (val) {
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		} else {
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		}
	}

	/// <summary>
	/// Request AdMob rewarded video .
	/// </summary>
	public void RequestAdmobRewardedVideo()
	{
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: RequestAdmobRewardedVideo()");

		// Both flags are cleared before loading, so a reward or ready state left over from an
		// earlier video is not read as current.
		AdMobRewardReady = false;
		AdMobRewardSuccess = false;
		RequestRewardedVideo();
	}

	private void RequestRewardedVideo()
	{
		AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_AD_UNIT_ID");
    }

	private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		AdMobRewardReady = true;
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoLoaded event received");
	}

	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// Clears both flags and immediately requests again through RequestAdmobRewardedVideo.
		AdMobRewardReady = false;
		AdMobRewardSuccess = false;
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		RequestAdmobRewardedVideo ();
	}
	
	private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		Debug.Log("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoOpened event received");
	}
	
	private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoStarted event received");
		// Clears the success flag at the start of each video and pauses the game through the event
		// system until the close handler resumes it.
		AdMobRewardSuccess = false;
		EventManager.TriggerEvent (EventType.VM_PAUSED);
	}

	private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoClosed event received");
		// By the time the resume event goes out, AdMobRewardSuccess already holds whether the
		// rewarded callback ran.
		EventManager.TriggerEvent (EventType.VM_RESUMED);
		Debug.Log ("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoClosed -  AdMobRewardSuccess = " + AdMobRewardSuccess);
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		Debug.Log("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
		// This is the only place that sets the success flag.
		AdMobRewardSuccess = true;
	}
	
	private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		Debug.Log("============== HEDGY ============== ADMOB REWARD::: HandleRewardBasedVideoLeftApplication event received");
	}

	/// <summary>
	/// Shows Admob rewarded ad.
	/// </summary>
	public void ShowAdMobRewardedVideo()
	{
		// Does nothing if no video is loaded, so callers can check IsAdMobRewardedVideoLoaded
		// first.
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		}
	}

	/// <summary>
	/// returns information if AdMob rewarded video ad is ready for showing
	/// </summary>
	/// <returns><c>true</c>, if ad mob rewarded video loaded <c>false</c> otherwise.</returns>
	public bool IsAdMobRewardedVideoLoaded()
	{
		return rewardBasedVideo.IsLoaded ();
	}

	/* INTERSTITIAL and BANNER */
	private void RequestInterstitial()
	{
		// With no_ads set, no interstitial object is created, and later calls find it null. The ad
		// is built but not loaded here; LoadInterstitial does the loading.
		if (no_ads)
			return;
		
		interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
		
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleOnInterLoaded;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleOnInterClosed;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleOnInterFailedToLoad;
		//Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleOnInterLeavingApplication;
		//Called when the interstitial ad is opened.
		interstitial.OnAdOpening += HandleOnInterOpened;
		
		// The request is built here with each interstitial and reused by LoadInterstitial for its loads.
		request = new AdRequest.Builder()
			.TagForChildDirectedTreatment(true)
			.AddExtra("is_designed_for_families", "true")
			.AddTestDevice("TEST_DEVICE_ID")
				.Build();

		Debug.Log("============== HEDGY ==============::: LoaDING INTER");
	}
	
	public void HandleOnInterLoaded(object sender, EventArgs args)
	{
		AdMobReady = true;
		Debug.Log("============== HEDGY ==============::: INTER Loaded");
	}

	public void HandleOnInterClosed(object sender, EventArgs args)
	{
		Debug.Log("============== HEDGY ==============::: INTER Closed");
		// An interstitial is shown only once, so the next load needs a new one.
		interstitial.Destroy();
		// The replacement ad is only built, not loaded, so LoadInterstitial has to run again
		// before it can show. If no_ads is set, no replacement is created.
		RequestInterstitial();
	}
	
	public void HandleOnInterFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		AdMobReady = false;
		Debug.Log("============== HEDGY ==============::: INTER Failed to Load");
		Debug.Log("============== HEDGY ==============::: Message --- " + args.Message);
	}
	public void HandleOnInterLeavingApplication(object sender, EventArgs args)
	{
		Debug.Log("============== HEDGY ==============::: INTER Leaving APP");
	}
	
	public void HandleOnInterOpened(object sender, EventArgs args)
	{
		Debug.Log("============== HEDGY ==============::: INTER Opened");
	}
	
	public void LoadInterstitial()
	{
		if (no_ads)
			return;
		// Null when no_ads was set at the time of RequestInterstitial.
		if (interstitial != null) {
			interstitial.LoadAd(request);
		}
	}
	
	bool AdMobReady = false;
	bool AdMobBannerReady = false;
	bool AppLovinReady = false;
	
	public void ShowInterstitialAdvertisement()
	{
		if (no_ads)
			return;
		
		bool showAppLovinFirst = false;
		bool showAdMobFirst = false;
		// Range(0, 100) yields 0..99. Values 0..50 (51 of them) try AdMob first and 51..99 try
		// AppLovin first.
		int rand = UnityEngine.Random.Range (0, 100);
		if (rand < 51) {
			showAdMobFirst  = true;
		} else {
			showAppLovinFirst = true;
		}
		
		// Each branch falls back to the other network and ends in NoInterstitial when neither has
		// an ad ready.
		if (showAppLovinFirst) {
			if (AppLovin.HasPreloadedInterstitial()){
				ShowAppLovinInterstitial();
			}
			//ADMOB: If an ad is loaded, then we show it.
			else if (interstitial != null && interstitial.IsLoaded()) {
				ShowAdMobInterstitial();
			} else {
				NoInterstitial();
			}
		} else if(showAdMobFirst) {
			if (interstitial != null && interstitial.IsLoaded()) {
				ShowAdMobInterstitial();
			}
				//APPLOVIN
			else if (AppLovin.HasPreloadedInterstitial()){
				ShowAppLovinInterstitial();
			}

			else
			{
				NoInterstitial();
			}
		}
	}

	void NoInterstitial()
	{
		Debug.Log("NO INTERSTITIAL AD TO SHOW!");
		// Records the missed showing with the current level number as a Unity Analytics custom
		// event.
		Analytics.CustomEvent ("no_inter", new Dictionary<string, object> {
			{"levelNum", currLevel}
		});
	}
	
	private void ShowAdMobInterstitial()
	{
		if (no_ads) {
			return;
		}
		// Checks IsLoaded again so that a direct call cannot show an ad that has not loaded.
		if (interstitial.IsLoaded ()) {
			Debug.Log("ADMOB INTERSTITIAL!");
			interstitial.Show();
		}
	}
	
	/// <summary>
	/// Banners go only through AppLovin, and no_ads suppresses both showing and hiding.
	/// </summary>
	public void ShowBanner() {
		if (!no_ads) ShowApplovinBanner ();
	}
	
	public void HideBanner()
	{
		if (!no_ads) HideApplovinBanner ();
	}

	private void ShowApplovinBanner()
	{
		Debug.Log("APPLOVIN BANNER!");
		AppLovin.ShowAd(-10000, -50000);
	}
	
	private void HideApplovinBanner()
	{
		AppLovin.HideAd();
	}
	
	public void RequestBanner()
	{
	}
	
	public void HandleOnAdLoaded(object sender, EventArgs args) {
		AdMobBannerReady = true;
		Debug.Log("============== HEDGY ==============::: AD Loaded ");
	}
	
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		AdMobBannerReady = false;
		Debug.Log("============== HEDGY ==============::: AD Failed to load " + args.GetType() );
		Debug.Log("============== HEDGY ==============::: AD MESSAGE --- " + args.Message );
	}
	
	public void HandleOnAdOpened(object sender, EventArgs args) {
		Debug.Log("============== HEDGY ==============::: AD Opened");
	}

	public void HandleOnAdClosed(object sender, EventArgs args) {
		Debug.Log("============== HEDGY ==============::: AD Closed");
	}
	
	public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
		Debug.Log("============== HEDGY ==============::: AD Leaving Application");
	}

	
	public void SetGameState(GameState state){
		gameState = state;
		// The null check skips raising the event when it has no subscribers.
		if (OnStateChange != null) OnStateChange();
	}

	public void OnApplicationQuit(){
		// Drops the static reference; a later Instance access would search the scene and run
		// Initialize again.
		instance = null;
	}
	
	public IEnumerator CheckInternetConnection()
	{
		const float timeCheck = 2f;
		// Each pass makes one web request; the loop ends only after a successful one has
		// initialized Unity Ads.
		while (!unityAdsInitialized)
		{
			Debug.Log(" ---- CheckInternetConnection() ----- ");
			WWW www = new WWW("https://google.com");
			float t1 = Time.fixedTime;
			yield return www;
			// A request counts as success only if it finished and downloaded at least one byte;
			// then Unity Ads is initialized and both flags are set.
			if (www.isDone && www.bytesDownloaded > 0)
			{
				Debug.Log("Internet seems to be working!");
				Utilz.InitializeUnityADs();
				unityAdsInitialized = true;
				internet = true;
				www.Dispose();
				break;
			}
			Debug.Log("Internet ERROR!: " + www.error);
			www.Dispose();
			// Spaces attempts at least 2 seconds apart. For example, a request that fails after
			// 0.5 s is followed by a 1.5 s wait, and one that took 3 s is retried at once.
			var t2 = Time.fixedTime - t1;
			if (t2 < timeCheck) {
				yield return new WaitForSeconds(timeCheck - t2);
			}
		}
	}
	
	private string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
					{
						char[] cs = new char[80];
						sr.Read(cs, 0, cs.Length);
						foreach (char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch
		{
			return string.Empty;
		}
		return html;
	}

	
	private void LoadPlayerPrefs(){
		// Runs inside Initialize after the level arrays are allocated, and fills those arrays in
		// place.
		Debug.Log (" ===================== SYSINFO DEVICE ID: " + SystemInfo.deviceUniqueIdentifier);
		
		// Length-1 arrays mark missing data: the copy below needs more than one entry, so an
		// absent key leaves the level arrays at their defaults.
		int[] storedScores 	= new int[1];
		int[] storedMaxScores 	= new int[1];
		int[] storedStars 	= new int[1];

		// Missing keys fall back to 0 for both volumes and to sound enabled.
		if (PlayerPrefs.HasKey (MUSIC_VOLUME)) {
			this.musicVolume = PlayerPrefs.GetFloat (MUSIC_VOLUME);
		} else {
			this.musicVolume = 0f;
		}
		
		if (PlayerPrefs.HasKey (SFX_VOLUME)) {
			this.sfxVolume = PlayerPrefs.GetFloat (SFX_VOLUME);
		} else {
			this.sfxVolume = 0f;
		}
		
		if (PlayerPrefs.HasKey (SND_ENABLED)) {
			this.soundEnabled = PlayerPrefs.GetInt (SND_ENABLED) == 0 ? false: true;
		} else {
			this.soundEnabled = true;
		}
		
		if (PlayerPrefs.HasKey (CURR_LEVEL)) {
			// MAX_UNLOCKED_LEVEL is read only when CURR_LEVEL exists, and both values are clamped
			// to MAX_LEVEL.
			this.currLevel = PlayerPrefs.GetInt (CURR_LEVEL);
			if (currLevel > MAX_LEVEL) {
				currLevel = MAX_LEVEL;
			}
			this.maxUnlockedLevel = PlayerPrefs.GetInt (MAX_UNLOCKED_LEVEL);
			if (maxUnlockedLevel > MAX_LEVEL) {
				maxUnlockedLevel = MAX_LEVEL;
			}
		} else {
			this.currLevel = 1;
			this.maxUnlockedLevel = this.currLevel;
		}
		
		//Load players data
		if (PlayerPrefs.HasKey (LEVEL_MAXSCORES)) {
			storedMaxScores = PlayerPrefsX.GetIntArray (LEVEL_MAXSCORES);
		}

		if (PlayerPrefs.HasKey (LEVEL_SCORES)) {
			storedScores = PlayerPrefsX.GetIntArray (LEVEL_SCORES);
		}

		if (PlayerPrefs.HasKey (LEVEL_STARS)) {
			storedStars = PlayerPrefsX.GetIntArray (LEVEL_STARS);
		} else {
			// With no stored stars, every level starts at -1.
			for (int i=0; i < MAX_LEVEL; i++) {
				levelStars[i] = -1;
			}
		}

		// A stored score array shorter than MAX_LEVEL whose last level is the current one moves
		// both counters one step. For example, 30 stored scores with currLevel 30 give currLevel
		// 31.
		if (storedScores.Length > 1 && storedScores.Length < levelScores.Length && this.currLevel == storedScores.Length) {
			this.currLevel++;
			this.maxUnlockedLevel++;
		}
		
		// Copies only when all three stored arrays have more than one entry. Indices past the
		// stored star array get -1 stars and keep their default scores.
		if (storedMaxScores.Length > 1 && storedScores.Length > 1 && storedStars.Length > 1) {
			for (int i=0; i<MAX_LEVEL; i++) {
				if (i >= storedStars.Length) {
					levelStars[i] = -1;
				}
				else {
					if (i < storedMaxScores.Length) {
						levelMaxScores[i] = storedMaxScores[i];
					}
					
					if (i < storedScores.Length) {
						levelScores[i] = storedScores[i];
					}
					if (i < storedStars.Length) {
						levelStars[i] = storedStars[i];
					}
				}
			}
		}
		
		storedMaxScores = null;
		storedScores = null;
		storedStars = null;

		// Load rated
		if (PlayerPrefs.HasKey (RATED)) {
			rated = PlayerPrefsX.GetBool (RATED);
		} else {
			rated = false;
		}

		// Load no_ads
		if (PlayerPrefs.HasKey (NO_ADS)) {
			no_ads = PlayerPrefsX.GetBool (NO_ADS);
		} else {
			no_ads = false;
		}

		// Gplay connection load
		if (PlayerPrefs.HasKey(GPLAY_CONNECTED)) {
			gPlayConnected = PlayerPrefsX.GetBool (GPLAY_CONNECTED);
		} else {
			gPlayConnected = false;
		}

		// Runs after the arrays are final so that LevelInfo and mapEndReached reflect the loaded
		// data.
		PopulateLevelInfo ();
		
		//SaveGame counter
		if (PlayerPrefs.HasKey (SAVE_COUNTER)) {
			// Finding this key also marks the old cloud save as handled; without it the counter
			// starts at 1.
			saveCounter = PlayerPrefs.GetInt (SAVE_COUNTER);
			oldSaveDeleted = true;
		} else {
			oldSaveDeleted = false;
			saveCounter = 1;
		}
		
		if (PlayerPrefs.HasKey (INPUT_TYPE)) {
			inputType = PlayerPrefs.GetInt(INPUT_TYPE);
		} else {
			inputType = Constants.INPUT_TYPE_TOUCH;
		}
		
		if (PlayerPrefs.HasKey (LANGUAGE)) {
			// Both branches end up calling LoadI18N, so I18N is filled after any load.
			SetLanguage (PlayerPrefs.GetString(LANGUAGE));
		} else {
			CheckAndSetSystemLanguage();
		}
		
		if (PlayerPrefs.HasKey (INPUT_POSITION)) {
			inputPosition = PlayerPrefs.GetInt(INPUT_POSITION);
		} else {
			inputPosition = Constants.INPUT_POS_RIGHT;
		}
	}
	
	private int saveCounter;
	public void IncrementSaveCounter()
	{
		// Counts 1..Constants.MAX_SAVE_COUNT and wraps back to 1 after the maximum. The new value
		// is not written to PlayerPrefs here.
		saveCounter += 1;
		if (saveCounter > Constants.MAX_SAVE_COUNT)
			saveCounter = 1;
	}
	
	public int SaveCounter()
	{
		return saveCounter;
	}
	
	private void PopulateLevelInfo()
	{
		// Copies the three arrays into each LevelInfo; the arrays must already have all MAX_LEVEL
		// entries.
		for (int i=0; i<MAX_LEVEL; i++) {
			levelInfo [i].setLevelScore (levelScores [i]);
			levelInfo [i].setTotalScore (levelMaxScores [i]);
			levelInfo [i].setStarsCount (levelStars [i]);
			// Index MAX_LEVEL - 1 is the last level; any star value of 0 or more there
			// means the map end was already reached.
			if (i == MAX_LEVEL - 1 && levelStars[i] >= 0) {
					this.mapEndReached = true;
			}
		}
	}
	
	//Sound & input
	
	public void SetAllSounds(){
		// Pushes the loaded values to the mixer and writes them back to PlayerPrefs. This needs
		// mixer to be assigned and runs after LoadPlayerPrefs.
		SetMusicVolume (musicVolume);
		SetSfxVolume (sfxVolume);
		SetSoundEnabled (soundEnabled);
		SetInputType (inputType);
		SetInputPosition (inputPosition);
	}
	
	public float GetMusicVolume(){ return musicVolume; }

	public void SetMusicVolume(float vol){
		this.musicVolume = vol;
		// The same key string names both the mixer parameter and the PlayerPrefs entry.
		mixer.SetFloat(MUSIC_VOLUME, vol);
		PlayerPrefs.SetFloat(MUSIC_VOLUME, vol);
	}
	
	public float GetSfxVolume(){ return sfxVolume; }
	
	public void SetSfxVolume(float vol) {
		this.sfxVolume = vol;
		mixer.SetFloat(SFX_VOLUME, vol);
		PlayerPrefs.SetFloat(SFX_VOLUME, vol);
	}
	
	public void SetInputType(int type){
		this.inputType = type;
		PlayerPrefs.SetInt(INPUT_TYPE, this.inputType);
	}
	
	public int GetInputType(){
		return this.inputType;
	}
	
	public void SetInputPosition(int pos){
		this.inputPosition = pos;
		PlayerPrefs.SetInt(INPUT_POSITION, this.inputPosition);
	}
	
	public int GetInputPosition(){
		return this.inputPosition;
	}
	
	public bool IsSoundEnabled(){ return this.soundEnabled; }

	public void SetSoundEnabled(bool val) {
		this.soundEnabled = val;
		// The mixer gets Constants.MAX_VOLUME or MIN_VOLUME, while PlayerPrefs stores 1 or 0.
		// LoadPlayerPrefs reads 0 back as disabled.
		if (val) {
			mixer.SetFloat(SND_ENABLED, Constants.MAX_VOLUME);
		} else {
			mixer.SetFloat(SND_ENABLED, Constants.MIN_VOLUME);
		}
		if (val) {
			PlayerPrefs.SetInt(SND_ENABLED, 1);
		} else {
			PlayerPrefs.SetInt(SND_ENABLED, 0);
		}
	}
	//END of Sound & input
	
	public void SetLanguage(string lang)
	{
		SetLang(lang);
		LoadI18N();
		// Stores the code exactly as given, even when SetLang fell back to the default. The next
		// load passes it through SetLang again.
		PlayerPrefs.SetString (LANGUAGE , lang);
	}

	public void InitSaveSystem()
	{
		// Must run before SaveGameToGPGCloud, ShowSavedGames or DeleteSavedGame; the first returns
		// early without it, and the other two call through gpgSaveSystem.
		gpgSaveSystem = GPG_CloudSaveSystem.Instance;
		gpgSaveSystem.gameManager = this;
	}

	public void SaveGameToGPGCloud()
	{
		if (gpgSaveSystem == null) {
			return;
		}
		if (!oldSaveDeleted) {
			// The old save is deleted only once. After that, oldSaveDeleted stays true for the
			// rest of the run.
			DeleteSavedGame("Hedgy_Saved_Game");
			oldSaveDeleted = true;
		}
		// Builds a new SaveGameData from the current arrays, MAX_LEVEL and both level counters on
		// every save.
		gpgSaveSystem.saveData = new SaveGameData(levelScores, levelStars, levelMaxScores, MAX_LEVEL, currLevel, maxUnlockedLevel);
		gpgSaveSystem.SaveToCloud();
	}

	public void LoadSavedGame()
	{
		// Uses GPG_CloudSaveSystem.Instance directly and passes this manager, so it does not
		// depend on InitSaveSystem.
		GPG_CloudSaveSystem.Instance.LoadFromCloud (this);
	}

	public void ShowSavedGames()
	{
		gpgSaveSystem.showUI ();
	}
	
	public void DeleteSavedGame(string gameName)
	{
		gpgSaveSystem.DeleteSavedGame (gameName);
	}
	
	/* 
	 * APPLOVIN
	 */
	
	private void InitAppLovin(){
		if (no_ads)
			return;
		
		Debug.Log ("INIT APPLOVIN...");
		// Skipped entirely when no_ads is set. Otherwise it initializes the SDK, registers "GM" as
		// the ad listener and preloads the first interstitial.
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener ("GM");
		AppLovin.PreloadInterstitial ();
	}
	
	private void onAppLovinEventReceived(string ev)
	{
		// Events are matched by substring, except the load failure, which needs an exact match.
		if (ev.Contains ("DISPLAYEDINTER")) {
			Debug.Log("*** APPLOVIN *** ADS WERE SHOWN");
		} else if (ev.Contains ("HIDDENINTER")) {
			Debug.Log("*** APPLOVIN *** ADS WERE CLOSED");
			// Preloads the next interstitial as soon as one closes, so the AppLovin branch in
			// ShowInterstitialAdvertisement can find it ready.
			AppLovin.PreloadInterstitial ();
		} else if (ev.Contains ("LOADEDINTER")) {
			AppLovinReady = true;
			Debug.Log("*** APPLOVIN *** ADS LOADED");
		} else if (string.Equals (ev, "LOADINTERFAILED")) {
			AppLovinReady = false;
			Debug.Log("*** APPLOVIN *** ADS FAILES TO LOAD");
		}
	}
	
	void ShowAppLovinInterstitial()
	{
		if (no_ads)
			return;

		Debug.Log ("APPLOVIN INTERSTITIAL!");
		// Does nothing when no interstitial is preloaded.
		if (AppLovin.HasPreloadedInterstitial ()) {
			AppLovin.ShowInterstitial ();
		}
	}
	
	/*
	 * AD BUDDIZ
	 */
	
	private void InitAdBuddiz(){
		
		if (no_ads)
			return;
		
		Debug.Log ("INIT ADBUDDIZ...");
		//subscribe to AdBuddiz events
		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didCacheAd += DidCacheAd;
		AdBuddizManager.didShowAd += DidShowAd;
		AdBuddizManager.didClick += DidClick;
		AdBuddizManager.didHideAd += DidHideAd;
		
		// The handlers above only log. Caching starts after the log level and key are set.
		AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
		AdBuddizBinding.SetAndroidPublisherKey("ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();
	}
	
	private void DidFailToShowAd(string adBuddizError)
	{
		Debug.Log("*** ADBUDDIZ ***  DidFailToShowAd: " + adBuddizError);
	}

	private void DidCacheAd()
	{
		Debug.Log("*** ADBUDDIZ *** Unity: DidCacheAd");
	}
	
	private void DidShowAd()
	{
		Debug.Log("*** ADBUDDIZ *** Unity: DidShowAd");
	}
	
	private void DidClick()
	{
		Debug.Log("*** ADBUDDIZ *** Unity: DidClick");
	}
	
	private void DidHideAd()
	{		
		Debug.Log("*** ADBUDDIZ *** Unity: DidHideAd");
	}
	
	void ShowAdBuddizInterstitial()
	{
		
		if (no_ads)
			return;
		
		
		Debug.Log ("ADBUDDIZ INTERSTITIAL!");
		if (AdBuddizBinding.IsReadyToShowAd ()) {
			AdBuddizBinding.ShowAd();
		}
	}

}
