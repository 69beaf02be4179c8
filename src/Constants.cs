/*
 * Collects the game's fixed values in one static holder. These include package, store, ad,
 * purchase and analytics identifiers, and integer codes for events, input types, results, foods
 * and enemies. It also holds language codes, lookup key names, object hierarchy paths, scene names
 * and gameplay totals. C# copies const values into each place that uses them at compile time, so
 * callers see a new value only after they are recompiled. The two colors are properties because a
 * Color struct cannot be declared const.
 */
using UnityEngine;

public class Constants
{

	public const string APP_ANDROID_PACKAGE = "com.example.hedgy";

	/// <summary>
	/// The store link ends with the same package id as APP_ANDROID_PACKAGE, so the two must change
	/// together.
	/// </summary>
	public const string APP_GOOGLE_PLAY_URL = "http://play.google.com/store/apps/details?id=com.example.hedgy";
	public const string APP_PRIVACY_URL = "http://www.studio.example/privacy.html";

	public const string APP_HASHTAG = "#hedgehoggoeshome";
	/// <summary>
	/// A bracketed marker string, kept separate from the hashtag text in APP_HASHTAG.
	/// </summary>
	public const string HASHTAG = "[HASHTAG]";
	
	public const string PLAY_APP_SLINGSHOT = "com.example.slingshot";
	
	/// <summary>
	/// Components are RGBA floats in the 0 to 1 range. Each read returns a new value, so a caller
	/// changing its copy does not affect other callers.
	/// </summary>
	public static Color COLOR_FONT {
		get{ return new Color(0.118f, 0.8f, 0.894f, 1f); }
	}
	
	/// <summary>
	/// Mid gray with alpha 0.5, so anything drawn in this color is half transparent.
	/// </summary>
	public static Color COLOR_GRAY_DISABLED {
		get{ return new Color(0.5f, 0.5f, 0.5f, 0.5f); }
	}

	/// <summary>
	/// Identifiers for ad, purchase and test-device setup, held as plain strings in source.
	/// PRODUCT_REMOVE_ADS is the package id with a suffix appended.
	/// </summary>
	public const string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_ID";
	public const string ADMOB_VIDEO_REWARD_ID = "YOUR_ADMOB_VIDEO_REWARD_ID";
	public const string ADBUDDIZ_KEY = "YOUR_ADBUDDIZ_KEY";
	public const string AD_REVMOB_KEY = "YOUR_REVMOB_KEY";
	public const string DEVICE_ID = "YOUR_TEST_DEVICE_ID";
	public const string ADMOB_FAMILIES = "is_designed_for_families";
	public const string PRODUCT_REMOVE_ADS = "com.example.hedgy.no_ads";
	public const string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	
	/// <summary>
	/// These serve as keys for EventManager, whose dictionary is keyed by int. Two events given the
	/// same number would share one listener list.
	/// </summary>
	public const int EVENT_VIDEO_AD_STARTED = 4;
	public const int EVENT_VIDEO_AD_FINISHED = 5;

	/// <summary>
	/// The EVENT_* values name analytics events. ANALYTIC_EVENT_NAME_LEVEL and
	/// ANALYTIC_EVENT_NAME_STARS name the values sent with them (level number and star count).
	/// </summary>
	public const string ANALYTIC_EVENT_LEVEL_FAILED = "levelFailed";
	public const string ANALYTIC_EVENT_LEVEL_START = "levelStart";
	public const string ANALYTIC_EVENT_NAME_LEVEL = "levelNum";
	public const string ANALYTIC_EVENT_LEVEL_FINISHED = "levelFinished";
	public const string ANALYTIC_EVENT_NAME_STARS = "starsCount";
	/// <summary>
	/// There is one id per level from 1 to 50, and each suffix matches the constant's own number. A
	/// level beyond 50 has no constant here.
	/// </summary>
	public const string ANALYTIC_BEAT_LEVEL_1 = "beatLevel_1";
	public const string ANALYTIC_BEAT_LEVEL_2 = "beatLevel_2";
	public const string ANALYTIC_BEAT_LEVEL_3 = "beatLevel_3";
	public const string ANALYTIC_BEAT_LEVEL_4 = "beatLevel_4";
	public const string ANALYTIC_BEAT_LEVEL_5 = "beatLevel_5";
	public const string ANALYTIC_BEAT_LEVEL_6 = "beatLevel_6";
	public const string ANALYTIC_BEAT_LEVEL_7 = "beatLevel_7";
	public const string ANALYTIC_BEAT_LEVEL_8 = "beatLevel_8";
	public const string ANALYTIC_BEAT_LEVEL_9 = "beatLevel_9";
	public const string ANALYTIC_BEAT_LEVEL_10 = "beatLevel_10";
	public const string ANALYTIC_BEAT_LEVEL_11 = "beatLevel_11";
	public const string ANALYTIC_BEAT_LEVEL_12 = "beatLevel_12";
	public const string ANALYTIC_BEAT_LEVEL_13 = "beatLevel_13";
	public const string ANALYTIC_BEAT_LEVEL_14 = "beatLevel_14";
	public const string ANALYTIC_BEAT_LEVEL_15 = "beatLevel_15";
	public const string ANALYTIC_BEAT_LEVEL_16 = "beatLevel_16";
	public const string ANALYTIC_BEAT_LEVEL_17 = "beatLevel_17";
	public const string ANALYTIC_BEAT_LEVEL_18 = "beatLevel_18";
	public const string ANALYTIC_BEAT_LEVEL_19 = "beatLevel_19";
	public const string ANALYTIC_BEAT_LEVEL_20 = "beatLevel_20";
	public const string ANALYTIC_BEAT_LEVEL_21 = "beatLevel_21";
	public const string ANALYTIC_BEAT_LEVEL_22 = "beatLevel_22";
	public const string ANALYTIC_BEAT_LEVEL_23 = "beatLevel_23";
	public const string ANALYTIC_BEAT_LEVEL_24 = "beatLevel_24";
	public const string ANALYTIC_BEAT_LEVEL_25 = "beatLevel_25";
	public const string ANALYTIC_BEAT_LEVEL_26 = "beatLevel_26";
	public const string ANALYTIC_BEAT_LEVEL_27 = "beatLevel_27";
	public const string ANALYTIC_BEAT_LEVEL_28 = "beatLevel_28";
	public const string ANALYTIC_BEAT_LEVEL_29 = "beatLevel_29";
	public const string ANALYTIC_BEAT_LEVEL_30 = "beatLevel_30";

	public const string ANALYTIC_BEAT_LEVEL_31 = "beatLevel_31";
	public const string ANALYTIC_BEAT_LEVEL_32 = "beatLevel_32";
	public const string ANALYTIC_BEAT_LEVEL_33 = "beatLevel_33";
	public const string ANALYTIC_BEAT_LEVEL_34 = "beatLevel_34";
	public const string ANALYTIC_BEAT_LEVEL_35 = "beatLevel_35";
	public const string ANALYTIC_BEAT_LEVEL_36 = "beatLevel_36";
	public const string ANALYTIC_BEAT_LEVEL_37 = "beatLevel_37";
	public const string ANALYTIC_BEAT_LEVEL_38 = "beatLevel_38";
	public const string ANALYTIC_BEAT_LEVEL_39 = "beatLevel_39";
	public const string ANALYTIC_BEAT_LEVEL_40 = "beatLevel_40";
	public const string ANALYTIC_BEAT_LEVEL_41 = "beatLevel_41";
	public const string ANALYTIC_BEAT_LEVEL_42 = "beatLevel_42";
	public const string ANALYTIC_BEAT_LEVEL_43 = "beatLevel_43";
	public const string ANALYTIC_BEAT_LEVEL_44 = "beatLevel_44";
	public const string ANALYTIC_BEAT_LEVEL_45 = "beatLevel_45";
	public const string ANALYTIC_BEAT_LEVEL_46 = "beatLevel_46";
	public const string ANALYTIC_BEAT_LEVEL_47 = "beatLevel_47";
	public const string ANALYTIC_BEAT_LEVEL_48 = "beatLevel_48";
	public const string ANALYTIC_BEAT_LEVEL_49 = "beatLevel_49";
	public const string ANALYTIC_BEAT_LEVEL_50 = "beatLevel_50";

	/// <summary>
	/// Further analytics event names, in short lower-case form unlike the camel-case names above.
	/// </summary>
	public const string ANALYTIC_EVENT_NO_INTER_AD = "no_inter";
	public const string ANALYTIC_EVENT_NO_VIDEO = "no_video";
	public const string ANALYTIC_EVENT_PHOTO = "photo";
	public const string ANALYTIC_EVENT_SHARED = "shared";
	public const string ANALYTIC_EVENT_GP_LOGIN_FAILURE = "gp_login_fail";
	public const string ANALYTIC_EVENT_GP_ACHIEVE_FAILURE = "gp_achieve_fail";

	public const int BIG_CYCLE_NUMBER = 10000000;
	public const float TIME_DELTA = 0.000001f;
	public const float MIN_VOLUME = -80f;
	public const float MAX_VOLUME = 0f;

	/// <summary>
	/// The input types are numbered 1 to 4, and none of them uses 0.
	/// </summary>
	public const int INPUT_TYPE_TOUCH = 1;
	public const int INPUT_TYPE_JOYSTICK = 2;
	public const int INPUT_TYPE_GYRO = 3;
	public const int INPUT_TYPE_BUTTONS = 4;

	public const float CLOSE_WIN_WAIT = 0.2f;
	
	/// <summary>
	/// There are 17 language codes, all in lower case. Only the two Chinese variants carry a region
	/// suffix after a hyphen.
	/// </summary>
	public const string LANG_EN = "en";
	public const string LANG_DE = "de";
	public const string LANG_RU = "ru";
	public const string LANG_CS = "cs";
	public const string LANG_DA = "da";
	public const string LANG_NL = "nl";
	public const string LANG_ES = "es";
	public const string LANG_FR = "fr";
	public const string LANG_IT = "it";
	public const string LANG_PL = "pl";
	public const string LANG_PT = "pt";
	public const string LANG_SV = "sv";
	public const string LANG_TR = "tr";
	public const string LANG_ZH_CN = "zh-cn";
	public const string LANG_ZH_TW = "zh-tw";
	public const string LANG_JA = "ja";
	public const string LANG_KO = "ko";
	
	/// <summary>
	/// Like the input types, the side positions start at 1.
	/// </summary>
	public const int INPUT_POS_RIGHT = 1;
	public const int INPUT_POS_LEFT = 2;
	
	/// <summary>
	/// Each of these lower-case constants has a value equal to its own name. A lookup through
	/// Constants.x and one through the literal "x" therefore use the same key.
	/// </summary>
	public const string rand = "rand";
	public const string self = "self";
	public const string min = "min";
	public const string max = "max";
	public const string scale = "scale";
	public const string rotation = "rotation";
	public const string posx = "posx";
	public const string posy = "posy";
	public const string posz = "posz";
	public const string rotx = "rotx";
	public const string roty = "roty";
	public const string rotz = "rotz";
	public const string name = "name";
	public const string waypoints = "waypoints";
	public const string waypoint = "waypoint";
	public const string msg_id = "msg_id";
	public const string x = "x";
	public const string y = "y";
	public const string z = "z";

	/// <summary>
	/// These are slash-separated hierarchy paths. Every one starts under Environment except
	/// OBJ_PATH_FALLDUST.
	/// </summary>
	public const string OBJ_PATH_WALLS = "Environment/Walls";
	public const string OBJ_PATH_STUMPS = "Environment/Stumps";
	public const string OBJ_PATH_GRASSES = "Environment/Grass";
	public const string OBJ_PATH_BUSHES = "Environment/Bushes";
	public const string OBJ_PATH_FIRS = "Environment/Trees/Firs";
	public const string OBJ_PATH_FIR2S = "Environment/Trees/Fir2s";
	public const string OBJ_PATH_TREE1S = "Environment/Trees/Tree1s";
	public const string OBJ_PATH_TREE2S = "Environment/Trees/Tree2s";
	public const string OBJ_PATH_BUTTERFLIES = "Environment/Butterflies";
	public const string OBJ_PATH_BURS = "Environment/Burs";
	public const string OBJ_PATH_STONES1 = "Environment/Stones/Stone1s";
	public const string OBJ_PATH_STONES2 = "Environment/Stones/Stone2s";
	public const string OBJ_PATH_STONES3 = "Environment/Stones/Stone3s";
	public const string OBJ_PATH_STONES4 = "Environment/Stones/Stone4s";
	public const string OBJ_PATH_STONES5 = "Environment/Stones/Stone5s";
	public const string OBJ_PATH_STONES6 = "Environment/Stones/Stone6s";
	public const string OBJ_PATH_STONES7 = "Environment/Stones/Stone7s";
	public const string OBJ_PATH_AMANITAS = "Environment/Foods/Amanitas";
	public const string OBJ_PATH_BOLETUSES = "Environment/Foods/Boletuses";
	public const string OBJ_PATH_APPLES = "Environment/Foods/Apples";
	public const string OBJ_PATH_PEARS = "Environment/Foods/Pears";
	public const string OBJ_PATH_BOARDS = "Environment/Boards";
	public const string OBJ_PATH_SANDS = "Environment/Sands";
	public const string OBJ_PATH_LANDSTONES = "Environment/Landstones";
	public const string OBJ_PATH_FALLDUST = "FallDust";
	public const string OBJ_PATH_FLOWERS1 = "Environment/Flowers/Flower1s";
	public const string OBJ_PATH_FLOWERS2 = "Environment/Flowers/Flower2s";
	public const string OBJ_PATH_SWAMPS = "Environment/Swamps";
	public const string OBJ_PATH_RIVERS = "Environment/Rivers";
	public const string OBJ_PATH_LOGS = "Environment/Logs";
	public const string OBJ_PATH_CUBES = "Environment/Cubes";
	public const string OBJ_PATH_ROCKS = "Environment/Rocks";
	public const string OBJ_PATH_BEARS = "Environment/Bears";
	public const string OBJ_PATH_WOLFS = "Environment/Wolfs";
	public const string OBJ_PATH_SHORE1S = "Environment/Shore1s";
	public const string OBJ_PATH_SHORE2S = "Environment/Shore2s";
	public const string OBJ_PATH_WATERS = "Environment/Waters";
	public const string OBJ_PATH_SPRINGBOARDS = "Environment/SpringBoards";
	public const string OBJ_PATH_EXIT = "Environment/Exit";
	public const string OBJ_PATH_START = "Environment/Holestart";
	public const string OBJ_PATH_MAGIC_DEFENCE = "Environment/Magics/Defence";
	public const string OBJ_PATH_MAGIC_WATER = "Environment/Magics/Water";
	public const string OBJ_PATH_MAGIC_MAP = "Environment/Magics/Map";
	public const string OBJ_PATH_HINTS = "Environment/Hints";
	
	/// <summary>
	/// RESULT_UNKNOWN is 0, the default of any int field, so a result that was never assigned reads
	/// as unknown.
	/// </summary>
	public const int RESULT_UNKNOWN = 0;
	public const int RESULT_VICTORY = 1;
	public const int RESULT_FAIL = 2;
	
	/// <summary>
	/// The food, ad-result and enemy sets below reuse the same small numbers. A bare int therefore
	/// cannot show which set it came from, and each set must be compared only with its own
	/// constants.
	/// </summary>
	public const int FOOD_TYPE_AMANITA = 1;
	public const int FOOD_TYPE_BOLETUS = 2;
	public const int FOOD_TYPE_APPLE = 3;
	public const int FOOD_TYPE_PEAR = 4;

	public const int ADS_RES_FINISHED = 1;
	public const int ADS_RES_SKIPPED = 2;
	public const int ADS_RES_FAILED = 3;
	public const int ADS_RES_NO_INTERNET = 4;
	
	public const int ENEMY_BUR = 1;
	public const int ENEMY_BEAR = 2;
	public const int ENEMY_WOLF = 3;

	public const int MAX_SAVE_COUNT = 4;
	
	public const float HINT_DELAY = 6f;
	
	/// <summary>
	/// Scenes are loaded by these names; ComicsController loads SCENE_LEVEL. Each name must match a
	/// scene included in the build, including its case.
	/// </summary>
	public const string SCENE_MAIN = "MainMenu";
	public const string SCENE_INTRO = "Comics";
	public const string SCENE_LEVEL = "Level";
	public const string SCENE_MAP = "Map";
	public const string SCENE_OVER = "GameOver";
	
	/// <summary>
	/// All three totals are 100.
	/// </summary>
	public const float DEFENCE_TOTAL = 100f;
	public const float WATER_TOTAL = 100f;
	public const float MAP_TOTAL = 100f;

 	/// <summary>
 	/// Against a total of 100, WATER_DELTA = 2 fits 50 times and MAP_DELTA = 10 fits 10 times.
 	/// </summary>
 	public const float WATER_DELTA = 2f;
	public const float MAP_DELTA = 10f;
	public const float JUMP_WATER_FORCE = 400f;
}
