/*
 * Builds a level scene from a stored level description and prepares its interface. On Start the
 * controller hands the current level number to LevelManager, fills and styles the UI captions,
 * shows the preload screen and starts a coroutine that reads the level's binary file. The
 * coroutine deserializes the file into a GameLevelBinHolder and clones one prefab per stored
 * object under that type's parent transform. An XML reader follows the same per-type path through
 * ParseCoordNode into the shared InstantiateObject, InstantiateHint and
 * InstantiateObjectWithWaypoints helpers. Once objects exist, InitStart totals the food score,
 * hides the preload screen, starts music, shows a banner and sends an analytics event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Prefab fields are paired with parent fields of similar names: the loaders clone the prefab and
/// attach the clone to the matching parent when one is set.
/// </summary>
public class LevelController : MonoBehaviour {

	/// <summary>
	/// Member names double as XML element names, because CreateObjectsByName passes type.ToString()
	/// as its XPath query, so renaming a member changes which element is read. The binary loaders
	/// use the members only to pick a switch case.
	/// </summary>
	private enum ObjectType {
		walls,
		cubes,
		rocks,
		sands,
		swamps,
		rivers,
		logs,
		stone_planes,
		flower1s,
		flower2s,
		players,
		stumps,
		grasses,
		bushes,
		firs,
		fir2s,
		tree1s,
		tree2s,
		butterflies,
		burs,
		stone5s,
		stone6s,
		stone7s,
		amanitas,
		boletuses,
		apples,
		pears,
		boards,
		bears,
		wolfs,
		shore1s,
		shore2s,
		waters,
		springboards,
		holeexits,
		magics_defence,
		magics_water,
		magics_map,
		hints,
		holestarts
	};

	/// <summary>
	/// Placement for one object, read from either level format. rotName is "self" to rotate the
	/// clone itself, or otherwise the name of a child to rotate. A zero scaleX leaves the prefab's
	/// own scale in place, and Id carries a hint's message number.
	/// </summary>
	private struct Coord {
		public float posX;
		public float posY;
		public float posZ;
		
		public string rotName;
		public float rotX;
		public float rotY;
		public float rotZ;
		
		public float scaleX;
		public float scaleY;
		public float scaleZ;

		public int Id;
	}

	/// <summary>
	/// Position only; used for enemy patrol waypoints.
	/// </summary>
	private struct SimpleCoord {
		public float posX;
		public float posY;
		public float posZ;
	}
	
	/// <summary>
	/// GameManager singleton fetched in Awake; it supplies the current level, the game state, the
	/// banner and the total score.
	/// </summary>
	private GameManager GM;
	public LevelManager levelManager;
	
	/// <summary>
	/// Shown in Start before the level loads and hidden again once the objects exist.
	/// </summary>
	public GameObject preloadScreen;
	
	/// <summary>
	/// Root whose children group food pickups by kind; CountFoods reads this hierarchy.
	/// </summary>
	[HideInInspector]
	public GameObject foods;
	
	/// <summary>
	/// Prefabs cloned by the loaders, one per object type. player and holeExit are the exceptions:
	/// they are existing scene objects that are moved rather than cloned.
	/// </summary>
	[HideInInspector]
	public Transform wall;
	
	[HideInInspector]
	public Transform cube;
	
	[HideInInspector]
	public Transform rock;
	
	[HideInInspector]
	public Transform sand;
	
	[HideInInspector]
	public Transform stoneplane;
	
	[HideInInspector]
	public Transform player;
	
	[HideInInspector]
	public Transform house;
	
	[HideInInspector]
	public Transform swamp;
	
	[HideInInspector]
	public Transform river;
	
	[HideInInspector]
	public Transform log;
	
	[HideInInspector]
	public Transform stump;
	
	[HideInInspector]
	public Transform grass;
	
	[HideInInspector]
	public Transform bush;
	
	[HideInInspector]
	public Transform fir;
	
	[HideInInspector]
	public Transform fir2;
	
	[HideInInspector]
	public Transform tree1;
	
	[HideInInspector]
	public Transform tree2;
	
	[HideInInspector]
	public Transform butterfly;
	
	[HideInInspector]
	public Transform bur;
	
	[HideInInspector]
	public Transform stone6;
	[HideInInspector]
	public Transform stone7;

	[HideInInspector]
	public Transform stone5;
	
	[HideInInspector]
	public Transform amanita;
	
	[HideInInspector]
	public Transform boletus;
	
	[HideInInspector]
	public Transform apple;
	
	[HideInInspector]
	public Transform pear;
	
	[HideInInspector]
	public Transform board;
	
	[HideInInspector]
	public Transform flower1;
	
	[HideInInspector]
	public Transform flower2;
	
	[HideInInspector]
	public Transform bear;
	
	[HideInInspector]
	public Transform wolf;

	[HideInInspector]
	public Transform shore1;
	
	[HideInInspector]
	public Transform shore2;

	[HideInInspector]
	public Transform water;
	
	[HideInInspector]
	public Transform springBoard;
	
	[HideInInspector]
	public Transform holeExit;
	
	public Transform magicPlaceDefence;
	public Transform magicPlaceWater;
	public Transform magicPlaceMap;

	[HideInInspector]
	public Transform hint;
	
	[HideInInspector]
	public Transform holeStart;
	
	// Parents	
	[HideInInspector]
	public Transform walls;
	
	[HideInInspector]
	public Transform cubes;
	
	[HideInInspector]
	public Transform rocks;
	
	[HideInInspector]
	public Transform sands;
	
	[HideInInspector]
	public Transform swamps;
	
	[HideInInspector]
	public Transform rivers;
	
	[HideInInspector]
	public Transform logs;
	
	[HideInInspector]
	public Transform stoneplanes;
	
	[HideInInspector]
	public Transform stumps;
	
	[HideInInspector]
	public Transform grasses;
	
	[HideInInspector]
	public Transform bushes;

	[HideInInspector]
	public Transform firs;
	
	[HideInInspector]
	public Transform fir2s;

	
	[HideInInspector]
	public Transform tree1s;

	[HideInInspector]
	public Transform tree2s;
	
	[HideInInspector]
	public Transform butterflies;
	
	[HideInInspector]
	public Transform burs;
	
	[HideInInspector]
	public Transform stone5s;

	[HideInInspector]
	public Transform stone6s;
	[HideInInspector]
	public Transform stone7s;

	[HideInInspector]
	public Transform amanitas;
	
	[HideInInspector]
	public Transform boletuses;
	
	
	[HideInInspector]
	public Transform apples;
	
	[HideInInspector]
	public Transform pears;
	
	[HideInInspector]
	public Transform boards;
	
	[HideInInspector]
	public Transform flower1s;
	
	[HideInInspector]
	public Transform flower2s;
	
	[HideInInspector]
	public Transform bears;
	
	[HideInInspector]
	public Transform wolfs;

	[HideInInspector]
	public Transform shore1s;
	
	[HideInInspector]
	public Transform shore2s;

	[HideInInspector]
	public Transform waters;
	
	[HideInInspector]
	public Transform springBoards;
	
	public Transform magicPlacesDefence;
	public Transform magicPlacesWater;
	public Transform magicPlacesMap;
	
	[HideInInspector]
	public Transform hints;
	
	[HideInInspector]
	public Transform holeStarts;

	/// <summary>
	/// UI captions. SetTexts assigns their localized strings and SetFonts assigns their font.
	/// </summary>
	[HideInInspector]
	public Text loadingCaption;
	
	[HideInInspector]
	public Text pauseCaption;
	
	[HideInInspector]
	public Text musicCaption;
	
	[HideInInspector]
	public Text soundCaption;
	
	[HideInInspector]
	public Text controlCaption;
	
	[HideInInspector]
	public Text touchCaption;
	
	[HideInInspector]
	public Text gyroCaption;
	
	[HideInInspector]
	public Text joyCaption;
	
	[HideInInspector]
	public Text buttonsCaption;
	
	[HideInInspector]
	public Text continueCaption;
	
	[HideInInspector]
	public Text reloadCaption;
	
	[HideInInspector]
	public Text quitCaption;
	
	[HideInInspector]
	public Text rightCaption;
	
	[HideInInspector]
	public Text leftCaption;

	[HideInInspector]
	public Text initCaption;
	
	[HideInInspector]
	public Text itouchCaption;
	
	[HideInInspector]
	public Text ijoyCaption;
	
	[HideInInspector]
	public Text ibuttonsCaption;
	
	[HideInInspector]
	public Text igyroCaption;
	
	/// <summary>
	/// Receives a font from SetFonts but no text from SetTexts.
	/// </summary>
	public Text magicCaption;
	
	/// <summary>
	/// Font sets that SetFonts chooses from GameManager.gameLang; normalFont covers every language
	/// that no other branch matches.
	/// </summary>
	public Font normalFont;
	public Font cnFont;
	public Font jaFont;
	public Font koFont;

	
	/// <summary>
	/// Runs before Start, so both singletons are in place when Start and InitStart use them. The
	/// handler added here is removed in OnDestroy.
	/// </summary>
	void Awake() {
		GM = GameManager.Instance;
		GM.OnStateChange += HandleOnStateChange;
		
		MUSIC = MusicHandler.Instance;
	}
	
	/// <summary>
	/// Music singleton fetched in Awake and started in InitStart once the level is built.
	/// </summary>
	private MusicHandler MUSIC;
	
	/// <summary>
	/// While this controller exists, any state change announced by GameManager sets the state to
	/// GAME.
	/// </summary>
	private void HandleOnStateChange() {
		GM.SetGameState(GameState.GAME);
	}
	
	// GameManager outlives the scene, so the handler leaves with this controller.
	void OnDestroy() {
		GM.OnStateChange -= HandleOnStateChange;
	}

	
	/// <summary>
	/// Looks up each caption's string in GameManager.I18N by message key. The in-game captions and
	/// the initial control-choice captions share the TOUCHPAD, JOYSTICK, BUTTONS and GYROSCOPE
	/// keys. Fonts are set last so that the new text renders in a font for the current language.
	/// </summary>
	private void SetTexts() {
		loadingCaption.text = GameManager.I18N[Messages.LOADING].ToString();
		pauseCaption.text = GameManager.I18N[Messages.PAUSED].ToString();
		musicCaption.text = GameManager.I18N[Messages.MUSIC_VOLUME].ToString();
		soundCaption.text = GameManager.I18N[Messages.EFFECTS_VOLUME].ToString();
		controlCaption.text = GameManager.I18N[Messages.CONTROL_TYPE].ToString();
		touchCaption.text = GameManager.I18N[Messages.TOUCHPAD].ToString();
		
		gyroCaption.text = GameManager.I18N[Messages.GYROSCOPE].ToString();
		joyCaption.text = GameManager.I18N[Messages.JOYSTICK].ToString();
		buttonsCaption.text = GameManager.I18N[Messages.BUTTONS].ToString();
		continueCaption.text = GameManager.I18N[Messages.CONTINUE].ToString();
		
		reloadCaption.text = GameManager.I18N[Messages.RESTART].ToString();
		quitCaption.text = GameManager.I18N[Messages.QUIT].ToString();
		rightCaption.text = GameManager.I18N[Messages.RIGHT].ToString();
		leftCaption.text = GameManager.I18N[Messages.LEFT].ToString();
		
		initCaption.text = GameManager.I18N[Messages.CHOOSE_CONTROL].ToString();
		itouchCaption.text = GameManager.I18N[Messages.TOUCHPAD].ToString();
		ijoyCaption.text = GameManager.I18N[Messages.JOYSTICK].ToString();
		ibuttonsCaption.text = GameManager.I18N[Messages.BUTTONS].ToString();
		igyroCaption.text = GameManager.I18N[Messages.GYROSCOPE].ToString();
		
		SetFonts();
	}

	/// <summary>
	/// Both zh-cn and zh-tw take cnFont, ja takes jaFont and ko takes koFont; any other gameLang
	/// value falls through to normalFont. Each of the four branches sets the same twenty captions,
	/// so a new caption must be added to all of them.
	/// </summary>
	private void SetFonts() {
		if (GameManager.gameLang == "zh-cn" || GameManager.gameLang == "zh-tw") {
			loadingCaption.font = cnFont;
			pauseCaption.font = cnFont;
			musicCaption.font = cnFont;
			soundCaption.font = cnFont;
			controlCaption.font = cnFont;
			touchCaption.font = cnFont;
		
			gyroCaption.font = cnFont;
			joyCaption.font = cnFont;
			buttonsCaption.font = cnFont;
			continueCaption.font = cnFont;
		
			reloadCaption.font = cnFont;
			quitCaption.font = cnFont;
			rightCaption.font = cnFont;
			leftCaption.font = cnFont;
			
			initCaption.font = cnFont;
			itouchCaption.font = cnFont;
			ijoyCaption.font = cnFont;
			ibuttonsCaption.font = cnFont;
			igyroCaption.font = cnFont;
			magicCaption.font = cnFont;
		}
		else if (GameManager.gameLang == "ja") {
			loadingCaption.font = jaFont;
			pauseCaption.font = jaFont;
			musicCaption.font = jaFont;
			soundCaption.font = jaFont;
			controlCaption.font = jaFont;
			touchCaption.font = jaFont;
			
			gyroCaption.font = jaFont;
			joyCaption.font = jaFont;
			buttonsCaption.font = jaFont;
			continueCaption.font = jaFont;
			
			reloadCaption.font = jaFont;
			quitCaption.font = jaFont;
			rightCaption.font = jaFont;
			leftCaption.font = jaFont;
			
			initCaption.font = jaFont;
			itouchCaption.font = jaFont;
			ijoyCaption.font = jaFont;
			ibuttonsCaption.font = jaFont;
			igyroCaption.font = jaFont;
			magicCaption.font = jaFont;
		}
		else if (GameManager.gameLang == "ko") {
			loadingCaption.font = koFont;
			pauseCaption.font = koFont;
			musicCaption.font = koFont;
			soundCaption.font = koFont;
			controlCaption.font = koFont;
			touchCaption.font = koFont;
			
			gyroCaption.font = koFont;
			joyCaption.font = koFont;
			buttonsCaption.font = koFont;
			continueCaption.font = koFont;
			
			reloadCaption.font = koFont;
			quitCaption.font = koFont;
			rightCaption.font = koFont;
			leftCaption.font = koFont;
			
			initCaption.font = koFont;
			itouchCaption.font = koFont;
			ijoyCaption.font = koFont;
			ibuttonsCaption.font = koFont;
			igyroCaption.font = koFont;
			magicCaption.font = koFont;
		}
		else {
			loadingCaption.font = normalFont;
			pauseCaption.font = normalFont;
			musicCaption.font = normalFont;
			soundCaption.font = normalFont;
			controlCaption.font = normalFont;
			touchCaption.font = normalFont;
		
			gyroCaption.font = normalFont;
			joyCaption.font = normalFont;
			buttonsCaption.font = normalFont;
			continueCaption.font = normalFont;
		
			reloadCaption.font = normalFont;
			quitCaption.font = normalFont;
			rightCaption.font = normalFont;
			leftCaption.font = normalFont;
			
			initCaption.font = normalFont;
			itouchCaption.font = normalFont;
			ijoyCaption.font = normalFont;
			ibuttonsCaption.font = normalFont;
			igyroCaption.font = normalFont;
			magicCaption.font = normalFont;
		}
	}
	
	/// <summary>
	/// The level number goes to LevelManager before the texts are set and loading begins. The
	/// preload screen is shown before the coroutine starts because the coroutine yields frames
	/// while the file loads, and only InitStart hides the screen again.
	/// </summary>
	void Start() {
		levelManager.level = GM.currLevel;
		levelManager.SetCurrentLevel();
		// set ingame texts
		SetTexts();
		
		preloadScreen.SetActive(true);
	
		StartCoroutine(LoadBinaryLevelOnAndroid());
		
	}

	/// <summary>
	/// Called once all objects exist. CountFoods reads the food hierarchy as it stands at this
	/// moment, so it has to run after creation. The preload screen then hides, music plays, the
	/// banner shows, and a levelStart analytics event is sent carrying the level number.
	/// </summary>
	void InitStart() {
		CountFoods();
		preloadScreen.SetActive(false);

		
		MUSIC.Play();
		
		// Show banner
		GM.ShowBanner();
		
		string event_name = "levelStart";
		
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("levelNum", GM.currLevel);
		
		// Send custom event.
		Analytics.CustomEvent(event_name, parameters);
	}
	
	/// <summary>
	/// On Android the level file sits inside the app package, so it is read through WWW with a
	/// jar:file URL instead of File. The coroutine yields one frame at a time until the load is
	/// done, deserializes the bytes, creates each object type in a fixed order and then calls
	/// InitStart.
	/// </summary>
	IEnumerator LoadBinaryLevelOnAndroid()
	{
		// The file name is Level, followed by Utilz.LevelNumString of the current level, followed
		// by .dat, inside the package's assets folder.
		string filePath = "jar:file://" + Application.dataPath + "!/assets/"+"Level"+ Utilz.LevelNumString(GM.currLevel) +".dat";
		
		WWW file = new WWW(filePath);
		
		// Wait until it is loaded
		while (!file.isDone)
		{
			yield return null;
		}
		
		// The error is known only once the load has finished.
		if(!string.IsNullOrEmpty(file.error)) {
			// Throwing ends the coroutine, so no objects are created and InitStart does not run.
			throw new Exception("No level file found!");
		}
		
		// The bytes are wrapped in a MemoryStream, and the WWW object is disposed before
		// deserialization starts.
		MemoryStream ms = new MemoryStream(file.bytes);
		file.Dispose();
		
		//Now load the level and create objects
		BinaryFormatter bf = new BinaryFormatter();
		
		// The cast requires the stream to hold a serialized GameLevelBinHolder; any other type
		// throws InvalidCastException.
		GameLevelBinHolder levelHolder = (GameLevelBinHolder) bf.Deserialize(ms);
		ms.Close();
		
		// Each call handles one list under its own type, and the calls share no state, so their
		// order only sets the creation sequence.
		CreateBinObjectsByName(levelHolder.walls, ObjectType.walls);
		CreateBinObjectsByName(levelHolder.cubes, ObjectType.cubes);
		CreateBinObjectsByName(levelHolder.rocks, ObjectType.rocks);
		CreateBinObjectsByName(levelHolder.swamps, ObjectType.swamps);
		CreateBinObjectsByName(levelHolder.rivers, ObjectType.rivers);
		CreateBinObjectsByName(levelHolder.logs, ObjectType.logs);
		CreateBinObjectsByName(levelHolder.sands, ObjectType.sands);
		CreateBinObjectsByName(levelHolder.stone_planes, ObjectType.stone_planes);
		CreateBinObjectsByName(levelHolder.flower1s, ObjectType.flower1s);
		CreateBinObjectsByName(levelHolder.flower2s, ObjectType.flower2s);
		CreateBinObjectsByName(levelHolder.stumps, ObjectType.stumps);
		CreateBinObjectsByName(levelHolder.grasses, ObjectType.grasses);
		CreateBinObjectsByName(levelHolder.bushes, ObjectType.bushes);
		CreateBinObjectsByName(levelHolder.firs, ObjectType.firs);
		CreateBinObjectsByName(levelHolder.fir2s, ObjectType.fir2s);
		CreateBinObjectsByName(levelHolder.tree1s, ObjectType.tree1s);
		CreateBinObjectsByName(levelHolder.tree2s, ObjectType.tree2s);
		CreateBinObjectsByName(levelHolder.butterflies, ObjectType.butterflies);
		CreateBinObjectsByName(levelHolder.burs, ObjectType.burs);
		CreateBinObjectsByName(levelHolder.stone5s, ObjectType.stone5s);
		CreateBinObjectsByName(levelHolder.stone6s, ObjectType.stone6s);
		CreateBinObjectsByName(levelHolder.stone7s, ObjectType.stone7s);
		CreateBinObjectsByName(levelHolder.amanitas, ObjectType.amanitas);
		CreateBinObjectsByName(levelHolder.boletuses, ObjectType.boletuses);
		CreateBinObjectsByName(levelHolder.apples, ObjectType.apples);
		CreateBinObjectsByName(levelHolder.pears, ObjectType.pears);
		CreateBinObjectsByName(levelHolder.boards, ObjectType.boards);
		CreateBinObjectsByName(levelHolder.bears, ObjectType.bears);
		CreateBinObjectsByName(levelHolder.wolfs, ObjectType.wolfs);
		CreateBinObjectsByName(levelHolder.shore1s, ObjectType.shore1s);
		CreateBinObjectsByName(levelHolder.shore2s, ObjectType.shore2s);
		CreateBinObjectsByName(levelHolder.waters, ObjectType.waters);
		CreateBinObjectsByName(levelHolder.springboards, ObjectType.springboards);
		CreateBinObjectsByName(levelHolder.holeexits, ObjectType.holeexits);
		CreateBinObjectsByName(levelHolder.magicsDefence, ObjectType.magics_defence);
		CreateBinObjectsByName(levelHolder.magicsWater, ObjectType.magics_water);
		CreateBinObjectsByName(levelHolder.magicsMap, ObjectType.magics_map);
		CreateBinObjectsByName(levelHolder.hints, ObjectType.hints);
		CreateBinObjectsByName(levelHolder.holestarts, ObjectType.holestarts);
		
		
		InitStart();
		
	}
	
	/// <summary>
	/// Reads the same binary format with File I/O from the project's Resources/Levels folder,
	/// creates objects in the same order as the Android path and then calls InitStart. A missing
	/// file throws before anything is created.
	/// </summary>
	void LoadBinaryLevel() {
		string filePath = Application.dataPath+"/Resources/Levels/"+"Level"+ Utilz.LevelNumString(GM.currLevel) +".dat";
		
		if(File.Exists(filePath))
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(filePath, FileMode.Open);
			GameLevelBinHolder levelHolder = (GameLevelBinHolder) bf.Deserialize(file);
			
			file.Close();
			
			CreateBinObjectsByName(levelHolder.walls, ObjectType.walls);
			CreateBinObjectsByName(levelHolder.cubes, ObjectType.cubes);
			CreateBinObjectsByName(levelHolder.rocks, ObjectType.rocks);
			CreateBinObjectsByName(levelHolder.swamps, ObjectType.swamps);
			CreateBinObjectsByName(levelHolder.rivers, ObjectType.rivers);
			CreateBinObjectsByName(levelHolder.logs, ObjectType.logs);
			CreateBinObjectsByName(levelHolder.sands, ObjectType.sands);
			CreateBinObjectsByName(levelHolder.stone_planes, ObjectType.stone_planes);
			CreateBinObjectsByName(levelHolder.flower1s, ObjectType.flower1s);
			CreateBinObjectsByName(levelHolder.flower2s, ObjectType.flower2s);
			CreateBinObjectsByName(levelHolder.stumps, ObjectType.stumps);
			CreateBinObjectsByName(levelHolder.grasses, ObjectType.grasses);
			CreateBinObjectsByName(levelHolder.bushes, ObjectType.bushes);
			CreateBinObjectsByName(levelHolder.firs, ObjectType.firs);
			CreateBinObjectsByName(levelHolder.fir2s, ObjectType.fir2s);
			CreateBinObjectsByName(levelHolder.tree1s, ObjectType.tree1s);
			CreateBinObjectsByName(levelHolder.tree2s, ObjectType.tree2s);
			CreateBinObjectsByName(levelHolder.butterflies, ObjectType.butterflies);
			CreateBinObjectsByName(levelHolder.burs, ObjectType.burs);
			CreateBinObjectsByName(levelHolder.stone5s, ObjectType.stone5s);
			CreateBinObjectsByName(levelHolder.stone6s, ObjectType.stone6s);
			CreateBinObjectsByName(levelHolder.stone7s, ObjectType.stone7s);
			CreateBinObjectsByName(levelHolder.amanitas, ObjectType.amanitas);
			CreateBinObjectsByName(levelHolder.boletuses, ObjectType.boletuses);
			CreateBinObjectsByName(levelHolder.apples, ObjectType.apples);
			CreateBinObjectsByName(levelHolder.pears, ObjectType.pears);
			CreateBinObjectsByName(levelHolder.boards, ObjectType.boards);
			CreateBinObjectsByName(levelHolder.bears, ObjectType.bears);
			CreateBinObjectsByName(levelHolder.wolfs, ObjectType.wolfs);
			CreateBinObjectsByName(levelHolder.shore1s, ObjectType.shore1s);
			CreateBinObjectsByName(levelHolder.shore2s, ObjectType.shore2s);
			CreateBinObjectsByName(levelHolder.waters, ObjectType.waters);
			CreateBinObjectsByName(levelHolder.springboards, ObjectType.springboards);
			CreateBinObjectsByName(levelHolder.holeexits, ObjectType.holeexits);
			CreateBinObjectsByName(levelHolder.magicsDefence, ObjectType.magics_defence);
			CreateBinObjectsByName(levelHolder.magicsWater, ObjectType.magics_water);
			CreateBinObjectsByName(levelHolder.magicsMap, ObjectType.magics_map);
			CreateBinObjectsByName(levelHolder.hints, ObjectType.hints);
			CreateBinObjectsByName(levelHolder.holestarts, ObjectType.holestarts);
			
		}
		else throw new Exception("No level file found!");
		
		InitStart();
		
	}

	/// <summary>
	/// Loads the level as a TextAsset from Resources/Levels/level plus the level number string,
	/// finds the environment element under the root, and creates each object type from its child
	/// element. Unlike the binary loaders it includes players, which moves the player. It hides the
	/// preload screen itself rather than calling InitStart.
	/// </summary>
	private void LoadLevelFromXML() {
		string levelNum = Utilz.LevelNumString(GM.currLevel);
		
		// Load the XML level Config file.
		TextAsset levelFile = (TextAsset)Resources.Load("Levels/level" + levelNum, typeof(TextAsset));
		
		// Parse the xml file
		XmlDocument docLevel = new XmlDocument();
		docLevel.LoadXml(levelFile.text);
		
		XmlNode docEl = docLevel.DocumentElement;
		// Every CreateObjectsByName call below searches only inside this element.
		XmlNode env = docEl.SelectSingleNode("environment");
		
		// Read Graphics part of the level
		CreateObjectsByName(env, ObjectType.walls);
		CreateObjectsByName(env, ObjectType.cubes);
		CreateObjectsByName(env, ObjectType.rocks);
		CreateObjectsByName(env, ObjectType.swamps);
		CreateObjectsByName(env, ObjectType.rivers);
		CreateObjectsByName(env, ObjectType.logs);
		CreateObjectsByName(env, ObjectType.sands);
		CreateObjectsByName(env, ObjectType.stone_planes);
		CreateObjectsByName(env, ObjectType.flower1s);
		CreateObjectsByName(env, ObjectType.flower2s);
		CreateObjectsByName(env, ObjectType.players);
		CreateObjectsByName(env, ObjectType.stumps);
		CreateObjectsByName(env, ObjectType.grasses);
		CreateObjectsByName(env, ObjectType.bushes);
		CreateObjectsByName(env, ObjectType.firs);
		CreateObjectsByName(env, ObjectType.fir2s);
		CreateObjectsByName(env, ObjectType.tree1s);
		CreateObjectsByName(env, ObjectType.tree2s);
		CreateObjectsByName(env, ObjectType.butterflies);
		CreateObjectsByName(env, ObjectType.burs);
		CreateObjectsByName(env, ObjectType.stone5s);
		CreateObjectsByName(env, ObjectType.stone6s);
		CreateObjectsByName(env, ObjectType.stone7s);
		CreateObjectsByName(env, ObjectType.amanitas);
		CreateObjectsByName(env, ObjectType.boletuses);
		CreateObjectsByName(env, ObjectType.apples);
		CreateObjectsByName(env, ObjectType.pears);
		CreateObjectsByName(env, ObjectType.boards);
		CreateObjectsByName(env, ObjectType.bears);
		CreateObjectsByName(env, ObjectType.wolfs);
		CreateObjectsByName(env, ObjectType.shore1s);
		CreateObjectsByName(env, ObjectType.shore2s);
		CreateObjectsByName(env, ObjectType.waters);
		CreateObjectsByName(env, ObjectType.springboards);
		CreateObjectsByName(env, ObjectType.holeexits);
		CreateObjectsByName(env, ObjectType.magics_defence);
		CreateObjectsByName(env, ObjectType.magics_water);
		CreateObjectsByName(env, ObjectType.magics_map);
		CreateObjectsByName(env, ObjectType.hints);
		CreateObjectsByName(env, ObjectType.holestarts);
	
		preloadScreen.SetActive(false);
	}

	/// <summary>
	/// Converts each LevelObject of one type into a Coord, plus waypoints when it has any, and
	/// dispatches on type to the matching prefab and parent. An empty array returns at once.
	/// </summary>
	private void CreateBinObjectsByName(LevelObject[] levelObjs, ObjectType type) {
		if (levelObjs.Length == 0) return;
		LevelObject levelObj;
		// Reused across iterations. Only bears and wolves with waypoints read it, and in that case
		// it has just been rebuilt for the current object.
		SimpleCoord[] coordsW = new SimpleCoord[0];
		for (int nodeIndex = 0; nodeIndex < levelObjs.Length; nodeIndex++) {
			levelObj = levelObjs[nodeIndex];

			Coord coord = new Coord();
			
			if(levelObj == null)
				Debug.Log("levelObj is NULL for TYPE: " +type);
			
			coord.Id = levelObj.id;
			
			coord.posX = levelObj.posX;
			coord.posY = levelObj.posY;
			coord.posZ = levelObj.posZ;
			
			coord.rotName = levelObj.rotationName;
			coord.rotX = levelObj.rotX;
			coord.rotY = levelObj.rotY;
			coord.rotZ = levelObj.rotZ;
			
			// A uniform scale above float.Epsilon overrides the per-axis values. For scale 1.5 the
			// clone gets (1.5, 1.5, 1.5). For scale 0 the per-axis scaleX, scaleY and scaleZ are
			// used instead, and if those are 0 as well, InstantiateObject keeps the prefab scale.
			if(levelObj.scale > float.Epsilon)
			{
				coord.scaleX = levelObj.scale;
				coord.scaleY = levelObj.scale;
				coord.scaleZ = levelObj.scale;
			} else {
				coord.scaleX = levelObj.scaleX;
				coord.scaleY = levelObj.scaleY;
				coord.scaleZ = levelObj.scaleZ;
			}
			
			// Waypoints are copied in stored order, which is the order they later take in
			// EnemyAI.patrolWayPoints.
			if(levelObj.waypoints != null && levelObj.waypoints.Length > 0) {
				coordsW = new SimpleCoord[levelObj.waypoints.Length];
				
				for (int w = 0; w < levelObj.waypoints.Length; w++) {
					 
					SimpleCoord coordW = new SimpleCoord();
					
					Waypoint wayPoint = levelObj.waypoints[w];
					
					coordW.posX = wayPoint.posX;
					coordW.posY = wayPoint.posY;
					coordW.posZ = wayPoint.posZ;
					
					coordsW[w] = coordW;
				}
			}
			
			switch (type) {
			case ObjectType.walls:
				InstantiateObject(coord, wall, walls);
				
				break;
				
			case ObjectType.cubes:
				InstantiateObject(coord, cube, cubes);
				
				break;
				
			case ObjectType.rocks:
				InstantiateObject(coord, rock, rocks);
				
				break;
				
			case ObjectType.swamps:
				InstantiateObject(coord, swamp, swamps);
				break;
				
			case ObjectType.rivers:
				InstantiateObject(coord, river, rivers);
				break;
				
			case ObjectType.logs:
				InstantiateObject(coord, log, logs);
				break;
				
			case ObjectType.sands:
				InstantiateObject(coord, sand, sands);
				break;
				
			case ObjectType.stone_planes:
				InstantiateObject(coord, stoneplane, stoneplanes);
				break;
				
			case ObjectType.flower1s:
				InstantiateObject(coord, flower1, flower1s);
				break;
				
			case ObjectType.flower2s:
				InstantiateObject(coord, flower2, flower2s);
				break;
				
			case ObjectType.players:
				SetPlayerCoords(coord);
				break;
				
			case ObjectType.stumps:
				InstantiateObject(coord, stump, stumps);
				break;
				
			case ObjectType.grasses:
				InstantiateObject(coord, grass, grasses);
				break;
				
			case ObjectType.bushes:
				InstantiateObject(coord, bush, bushes);
				break;
				
			case ObjectType.firs:
				InstantiateObject(coord, fir, firs);
				break;
				
			case ObjectType.fir2s:
				InstantiateObject(coord, fir2, fir2s);
				break;
				
			case ObjectType.tree1s:
				InstantiateObject(coord, tree1, tree1s);
				break;
				
			case ObjectType.tree2s:
				InstantiateObject(coord, tree2, tree2s);
				break;
				
			case ObjectType.butterflies:
				InstantiateObject(coord, butterfly, butterflies);
				break;
				
			case ObjectType.burs:
				InstantiateObject(coord, bur, burs);
				break;
				
			case ObjectType.stone5s:
				InstantiateObject(coord, stone5, stone5s);
				break;

			case ObjectType.stone6s:
				InstantiateObject(coord, stone6, stone6s);
				break;
				
			case ObjectType.stone7s:
				InstantiateObject(coord, stone7, stone7s);
				break;

			case ObjectType.amanitas:
				InstantiateObject(coord, amanita, amanitas);
				break;
				
			case ObjectType.boletuses:
				InstantiateObject(coord, boletus, boletuses);
				break;
				
			case ObjectType.apples:
				InstantiateObject(coord, apple, apples);
				break;
				
			case ObjectType.pears:
				InstantiateObject(coord, pear, pears);
				break;
				
			case ObjectType.boards:
				InstantiateObject(coord, board, boards);
				break;
				
			case ObjectType.shore1s:
				InstantiateObject(coord, shore1, shore1s);
				break;
				
			case ObjectType.shore2s:
				InstantiateObject(coord, shore2, shore2s);
				break;
				
			case ObjectType.waters:
				InstantiateObject(coord, water, waters);
				break;
				
			case ObjectType.springboards:
				InstantiateObject(coord, springBoard, springBoards);
				break;
	
			case ObjectType.holeexits:
				// The exit is a single scene object, so each holeexits entry moves it; with
				// several entries, the last one wins.
				SetExitCoords(coord);
				break;
				
			case ObjectType.holestarts:
				InstantiateObject(coord, holeStart, holeStarts);
				
				break;
				
			case ObjectType.magics_defence:
				InstantiateObject(coord, magicPlaceDefence, magicPlacesDefence);
				
				break;
			case ObjectType.magics_water:
				InstantiateObject(coord, magicPlaceWater, magicPlacesWater);
				
				break;
			case ObjectType.magics_map:
				InstantiateObject(coord, magicPlaceMap, magicPlacesMap);
				
				break;
				
			case ObjectType.hints:
				// Hints go through InstantiateHint so that the Id reaches the Hint component.
				InstantiateHint(coord, hint, hints);
				
				break;
				
			case ObjectType.bears:
				// Only a non-empty waypoint list produces a patrolling enemy.
				// InstantiateObjectWithWaypoints puts the rotation on the root and sets no scale,
				// whereas the plain InstantiateObject path honours both rotName and scale.
				if(levelObj.waypoints != null && levelObj.waypoints.Length > 0) {
					InstantiateObjectWithWaypoints(coord, bear, bears, coordsW);
				}
				else {
					InstantiateObject(coord, bear, bears);
				}
				
				break;
				
			case ObjectType.wolfs:
				if(levelObj.waypoints != null && levelObj.waypoints.Length > 0) {
					InstantiateObjectWithWaypoints(coord, wolf, wolfs, coordsW);
				}
				else {
					InstantiateObject(coord, wolf, wolfs);
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Reads the first element named after the type inside env and treats each of its children as
	/// one object. Each child needs posx, posy, posz and a rotation element, and may have scale,
	/// msg_id and waypoints. Each object is created as soon as it parses. A parse failure stops the
	/// loop and the exception comes after it, so objects created before the bad node remain in the
	/// scene.
	/// </summary>
	private void CreateObjectsByName(XmlNode env, ObjectType type) {
		bool res = true;
		XmlNodeList nodes = env.SelectNodes(type.ToString());
		XmlNode wayPointNode, posNode, idNode;
		XmlNodeList wayPointNodes;
		XmlNode node, wayPoint;
		SimpleCoord[] coordsW = new SimpleCoord[0];
		
		// A level without this element simply has no objects of this type.
		if(nodes.Count == 0) return;
		
		// Only the first matching element is used; later elements with the same name are not read.
		nodes = nodes[0].ChildNodes;
		
		Coord coord;
		
		// Get the objects
		for(int nodeIndex = 0; nodeIndex < nodes.Count; nodeIndex++) {
			node = nodes[nodeIndex];
			
			// XML comments between objects are skipped rather than parsed as objects.
			if (node is XmlComment) {
				continue;
			}
			
			coord = new Coord();
			
			if (!ParseCoordNode(node, out coord)) {
				res = false;
				break;
			}
			
			idNode = node.SelectSingleNode("msg_id");
			
			// msg_id is optional, and Id stays 0 when it is absent. A msg_id whose text is not an
			// integer counts as a parse failure.
			if ((idNode != null) && !int.TryParse(idNode.InnerText, out coord.Id)) {
				res = false;
				break;
			}
			
			wayPointNode = node.SelectSingleNode("waypoints");
			
			// When a waypoints element exists, coordsW is rebuilt for this object. Without one, it
			// still holds the previous object's array, but only bears and wolves that have a
			// waypoints element read it.
			if(wayPointNode != null) {
				// Only the element children are taken, so a comment leaves no empty slot.
				wayPointNodes = wayPointNode.SelectNodes("*"); 
				
				coordsW = new SimpleCoord[wayPointNodes.Count];
				
				for (int w = 0; w < wayPointNodes.Count; w++) {
					 
					SimpleCoord coordW = new SimpleCoord();
					
					wayPoint = wayPointNodes[w];
					
					if (wayPoint is XmlComment) {
						continue;
					}
					
					if (!ParseSimpleCoordNode(wayPoint, out coordW)) {
						res = false;
						break;
					}
					coordsW[w] = coordW;
				}
			}
			
			switch (type) {
			case ObjectType.walls:
				InstantiateObject(coord, wall, walls);
				
				break;
				
			case ObjectType.cubes:
				InstantiateObject(coord, cube, cubes);
				
				break;
				
			case ObjectType.rocks:
				InstantiateObject(coord, rock, rocks);
				
				break;
				
			case ObjectType.swamps:
				InstantiateObject(coord, swamp, swamps);
				break;
				
			case ObjectType.rivers:
				InstantiateObject(coord, river, rivers);
				break;
				
			case ObjectType.logs:
				InstantiateObject(coord, log, logs);
				break;
				
			case ObjectType.sands:
				InstantiateObject(coord, sand, sands);
				break;
				
			case ObjectType.stone_planes:
				InstantiateObject(coord, stoneplane, stoneplanes);
				break;
				
			case ObjectType.flower1s:
				InstantiateObject(coord, flower1, flower1s);
				break;
				
			case ObjectType.flower2s:
				InstantiateObject(coord, flower2, flower2s);
				break;
				
			case ObjectType.players:
				SetPlayerCoords(coord);
				break;
				
			case ObjectType.stumps:
				InstantiateObject(coord, stump, stumps);
				break;
				
			case ObjectType.grasses:
				InstantiateObject(coord, grass, grasses);
				break;
				
			case ObjectType.bushes:
				InstantiateObject(coord, bush, bushes);
				break;
				
			case ObjectType.firs:
				InstantiateObject(coord, fir, firs);
				break;
				
			case ObjectType.fir2s:
				InstantiateObject(coord, fir2, fir2s);
				break;
				
			case ObjectType.tree1s:
				InstantiateObject(coord, tree1, tree1s);
				break;
				
			case ObjectType.tree2s:
				InstantiateObject(coord, tree2, tree2s);
				break;
				
			case ObjectType.butterflies:
				InstantiateObject(coord, butterfly, butterflies);
				break;
				
			case ObjectType.burs:
				InstantiateObject(coord, bur, burs);
				break;
				
			case ObjectType.stone5s:
				InstantiateObject(coord, stone5, stone5s);
				break;

			case ObjectType.stone6s:
				InstantiateObject(coord, stone6, stone6s);
				break;
				
			case ObjectType.stone7s:
				InstantiateObject(coord, stone7, stone7s);
				break;

			case ObjectType.amanitas:
				InstantiateObject(coord, amanita, amanitas);
				break;
				
			case ObjectType.boletuses:
				InstantiateObject(coord, boletus, boletuses);
				break;
				
			case ObjectType.apples:
				InstantiateObject(coord, apple, apples);
				break;
				
			case ObjectType.pears:
				InstantiateObject(coord, pear, pears);
				break;
				
			case ObjectType.boards:
				InstantiateObject(coord, board, boards);
				break;
				
			case ObjectType.shore1s:
				InstantiateObject(coord, shore1, shore1s);
				break;
				
			case ObjectType.shore2s:
				InstantiateObject(coord, shore2, shore2s);
				break;
				
			case ObjectType.waters:
				InstantiateObject(coord, water, waters);
				break;
				
			case ObjectType.springboards:
				InstantiateObject(coord, springBoard, springBoards);
				break;
	
			case ObjectType.holeexits:
				SetExitCoords(coord);
				break;
				
			case ObjectType.holestarts:
				InstantiateObject(coord, holeStart, holeStarts);
				
				break;
				
			case ObjectType.magics_defence:
				InstantiateObject(coord, magicPlaceDefence, magicPlacesDefence);
				
				break;
			case ObjectType.magics_water:
				InstantiateObject(coord, magicPlaceWater, magicPlacesWater);
				
				break;
			case ObjectType.magics_map:
				InstantiateObject(coord, magicPlaceMap, magicPlacesMap);
				
				break;
				
			case ObjectType.hints:
				InstantiateHint(coord, hint, hints);
				
				break;
				
			case ObjectType.bears:
				// Here the mere presence of a waypoints element decides the path. An empty element
				// still takes the waypoint path and gives the enemy an empty patrol array.
				if(wayPointNode != null) {
					InstantiateObjectWithWaypoints(coord, bear, bears, coordsW);
				}
				else {
					InstantiateObject(coord, bear, bears);
				}
				
				break;
				
			case ObjectType.wolfs:
				if(wayPointNode != null) {
					InstantiateObjectWithWaypoints(coord, wolf, wolfs, coordsW);
				}
				else {
					InstantiateObject(coord, wolf, wolfs);
				}
				
				break;
			}
		}
		
		// Thrown only after the loop, so a level that fails to parse is left partly built.
		if (!res) throw new Exception("Error while reading level config file!");
	}
	
	/// <summary>
	/// Moves the existing player transform; rotation and scale from the file are ignored.
	/// </summary>
	private void SetPlayerCoords(Coord coord) {
		player.position = new Vector3(coord.posX, coord.posY, coord.posZ);
	}
	
	/// <summary>
	/// Moves and rotates the single exit object, ignoring rotName and scale.
	/// </summary>
	private void SetExitCoords(Coord coord) {
		holeExit.position = new Vector3(coord.posX, coord.posY, coord.posZ);
		holeExit.rotation = Quaternion.Euler(coord.rotX, coord.rotY, coord.rotZ);
	}
	
	/// <summary>
	/// Clones an enemy prefab with its rotation on the root and parents it when a parent is set. It
	/// then copies the waypoints into the clone's EnemyAI component as Vector3 values in the same
	/// order. rotName and scale are not used. The prefab must carry an EnemyAI component for the
	/// copy to work.
	/// </summary>
	private void InstantiateObjectWithWaypoints(
			Coord coord, 
			Transform objectToInstantiate, 
			Transform parentObject, 
			SimpleCoord[] wpoints
		)
	{
		Transform enemy = null;
		
		enemy =
			Transform.Instantiate(
					//Initialization parameters
				objectToInstantiate, 
				new Vector3(coord.posX, coord.posY, coord.posZ), 
				Quaternion.Euler(coord.rotX, coord.rotY, coord.rotZ)
			);
		if(enemy && parentObject) {
			enemy.parent = parentObject.transform;
		}
		EnemyAI enemyAI = enemy.GetComponent<EnemyAI>();
		
		enemyAI.patrolWayPoints = new Vector3[wpoints.Length];
		SimpleCoord point;
		for(int w = 0; w < wpoints.Length; w++) {
			point = wpoints[w];
			
			enemyAI.patrolWayPoints[w] = new Vector3(point.posX, point.posY, point.posZ);
		
		}
	}
	
	/// <summary>
	/// Clones a hint with its rotation on the root and gives the Coord Id to the Hint component as
	/// its message ID. That Id comes from msg_id in XML or from the object id in binary data. The
	/// prefab needs a Hint component.
	/// </summary>
	private void InstantiateHint(
				Coord coord, 
				Transform objectToInstantiate, 
				Transform parentObject
		) 
	{
		Transform hintObj =
		Transform.Instantiate(
				//Initialization parameters
				objectToInstantiate, 
				new Vector3(coord.posX, coord.posY, coord.posZ), 
				Quaternion.Euler(coord.rotX, coord.rotY, coord.rotZ)
		);
		
		Hint hintComp = hintObj.gameObject.GetComponent<Hint>();
		
		hintComp.messageID = coord.Id;
		
		if(hintObj && parentObject) {
			hintObj.parent = parentObject.transform;
		}
	}
	
	/// <summary>
	/// Clones one prefab at the given position and returns the clone. With rotName "self" the
	/// rotation goes on the clone itself. With any other name the clone stays unrotated, and the
	/// child found by that name receives the rotation as its local rotation, so the name has to
	/// match a child of the prefab.
	/// </summary>
	private Transform InstantiateObject(
				Coord coord, 
				Transform objectToInstantiate, 
				Transform parentObject
		) {
		Transform go = null;
		if(coord.rotName == "self") {
			go =
				Transform.Instantiate(
					//Initialization parameters
					objectToInstantiate, 
					new Vector3(coord.posX, coord.posY, coord.posZ), 
					Quaternion.Euler(coord.rotX, coord.rotY, coord.rotZ)
				);
		} else {
			go =
			Transform.Instantiate(
				//Initialization parameters
				objectToInstantiate, 
				new Vector3(coord.posX, coord.posY, coord.posZ), 
				Quaternion.Euler(0f, 0f, 0f)
			);
			
			// Find looks up the child by name, or by slash-separated path, relative to the clone.
			Transform rotatedChild = go.Find(coord.rotName);
			rotatedChild.localRotation = Quaternion.Euler(coord.rotX, coord.rotY, coord.rotZ);
		}

		// localScale is set after parenting, so the stored scale is relative to the parent. Scale
		// is applied only when a parent is set and scaleX is positive. A scaleX of 0, as XML
		// objects without a scale element get, keeps the prefab's scale.
		if(go && parentObject) {
			go.parent = parentObject.transform;
			if(coord.scaleX > 0f) {
				go.localScale = new Vector3(
					coord.scaleX, 
					coord.scaleY, 
					coord.scaleZ
				);
			}
		}
		
		return go;
	}
	
	/// <summary>
	/// Reads the texts of posx, posy and posz as floats. The first failure skips the remaining
	/// parses through short-circuit evaluation and returns false. The fields start at 0 so that
	/// coord is definitely assigned even when calls are skipped.
	/// </summary>
	private bool ParseSimpleCoordNode(XmlNode node, out SimpleCoord coord) {
		bool res = true;
		
		coord.posX = 0f;
		coord.posY = 0f;
		coord.posZ = 0f;
		
		if (
			!float.TryParse(node.SelectSingleNode("posx").InnerText, out coord.posX) ||
			!float.TryParse(node.SelectSingleNode("posy").InnerText, out coord.posY) ||
			!float.TryParse(node.SelectSingleNode("posz").InnerText, out coord.posZ)
		) {
			res = false;
			
		}
		
		return res;
	}
	
	/// <summary>
	/// Fills a Coord from one XML object node in three stages: position, then rotation, then scale,
	/// each run only if the previous stage succeeded. Every field is preset so the out parameter is
	/// definitely assigned whatever the short-circuit skips. An absent scale stays 0, which means
	/// keep the prefab scale.
	/// </summary>
	private bool ParseCoordNode(XmlNode node, out Coord coord) {
		bool res = true;
		
		coord.posX = 0f;
		coord.posY = 0f;
		coord.posZ = 0f;
		
		coord.rotName = string.Empty;
		coord.rotX = 0f;
		coord.rotY = 0f;
		coord.rotZ = 0f;
		
		coord.scaleX = 0f;
		coord.scaleY = 0f;
		coord.scaleZ = 0f;
		
		coord.Id = 0;
		
		if (
			!float.TryParse(node.SelectSingleNode("posx").InnerText, out coord.posX) ||
			!float.TryParse(node.SelectSingleNode("posy").InnerText, out coord.posY) ||
			!float.TryParse(node.SelectSingleNode("posz").InnerText, out coord.posZ)
		) {
			res = false;
		}
		
		if (res && !ParseRotationNode(
				node, 
				out coord.rotName, 
				out coord.rotX, 
				out coord.rotY, 
				out coord.rotZ)
		) {
			res = false;
		}
		
		// Scale comes in three forms. With x, y and z children, each axis is parsed separately.
		// Otherwise the element text gives a uniform value, or min and max attributes give a
		// random uniform value. For <scale min="0.8" max="1.2"/>, val stays 0 and Random.Range
		// picks a value such as 1.05 for all three axes. For text 1.5, all three axes become 1.5.
		if (res) {
			XmlNode scaleNode = node.SelectSingleNode("scale");
			float max = 0f;
			float min = 0f;
			float val = 0f;
			
			if(scaleNode != null) {
				
				XmlNode scaleNodeX = scaleNode.SelectSingleNode("x");
				XmlNode scaleNodeY = scaleNode.SelectSingleNode("y");
				XmlNode scaleNodeZ = scaleNode.SelectSingleNode("z");
				if(scaleNodeX != null && scaleNodeY != null && scaleNodeZ != null) {
					
					if (
						!float.TryParse(scaleNodeX.InnerText, out coord.scaleX) ||
						!float.TryParse(scaleNodeY.InnerText, out coord.scaleY) ||
						!float.TryParse(scaleNodeZ.InnerText, out coord.scaleZ)
					) {
						res = false;
					}
					
				}
				else {
					if ((scaleNode.Attributes["max"]) == null) {
						if (!float.TryParse(scaleNode.InnerText, out val)) {
							res = false;
						}
					} else {
						if (
							!float.TryParse(scaleNode.Attributes["max"].Value, out max) ||
							!float.TryParse(scaleNode.Attributes["min"].Value, out min)
						) {
							res = false;
						}
					}
					
					// A text value of 0 or below also lands here. With min and max both 0 this
					// yields 0, which InstantiateObject reads as keep the prefab scale.
					if (val <= float.Epsilon) {
						val = UnityEngine.Random.Range(min, max);
					}
					
					coord.scaleX = val;
					coord.scaleY = coord.scaleX;
					coord.scaleZ = coord.scaleX;
				}
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// Reads the trimmed name attribute of the rotation element and its rotx, roty and rotz fields.
	/// rotY and rotZ are preset because the &amp;&amp; chain stops at the first failing field and
	/// would otherwise leave them unassigned. rotX needs no preset, since its call always runs.
	/// </summary>
	private bool ParseRotationNode(XmlNode node, out string rotName, out float rotX, out float rotY, out float rotZ) {
		bool res = false;
		
		XmlNode rot = node.SelectSingleNode("rotation");
		
		rotName = rot.Attributes["name"].Value.Trim();

		rotY = 0f;
		rotZ = 0f;

		res = 
			ParseRotationField(rot, "rotx", out rotX) &&
			ParseRotationField(rot, "roty", out rotY) &&
			ParseRotationField(rot, "rotz", out rotZ);
		
		return res;
	}
	
	/// <summary>
	/// A field is either a number or the word rand with min and max attributes. For &lt;roty
	/// min="0" max="360"&gt;rand&lt;/roty&gt; the angle comes from Random.Range(0, 360), so each
	/// load can face the object differently.
	/// </summary>
	private bool ParseRotationField(XmlNode node, string name, out float value) {
		bool res = false;
		
		// Trim lets whitespace around rand still select the random branch. Numbers are parsed from
		// the untrimmed text, which float.TryParse accepts with surrounding whitespace.
		if (node.SelectSingleNode(name).InnerText.Trim() == "rand") {
			float max = 0f;
			float min = 0f;
			
			res = 
				float.TryParse(node.SelectSingleNode(name).Attributes["min"].Value, out min) &&
				float.TryParse(node.SelectSingleNode(name).Attributes["max"].Value, out max);
			
			// This draws even when parsing min or max failed. The result is still reported as
			// failure through res, so the caller stops loading.
			value = UnityEngine.Random.Range(min, max);
		} else {
			res = float.TryParse(node.SelectSingleNode(name).InnerText, out value);
		}
		
		return res;
	}
	
	/// <summary>
	/// Totals the level's score by treating every child of foods as a group of same-value pickups.
	/// Each group adds the first grandchild's FoodPickup.scorePoints times the group's child count.
	/// With one group of 3 pickups worth 10 points and one group of 4 worth 15, the total is 3×10 +
	/// 4×15 = 90, which is passed to GameManager.
	/// </summary>
	private void CountFoods() {
		FoodPickup food;
		GameObject foodCh;
		int totalScore = 0;
		
		// First child of foods contains a type(quality) of food
		// Then we check how many child of that child exists. These are food objects of current type
		/*
		 * For example:
		 * 		Foods => GameObject
		 * 			Food0 => GameObject // Possible properties scorePoints = 10
		 * 				Food0.0 => GameObject
		 * 				Food0.1 => GameObject
		 * 				Food0.2 => GameObject
		 * 
		 * 			Food1 => GameObject // Potential properties scorePoints = 15
		 * 				Food1.0 => GameObject
		 * 				Food1.1 => GameObject
		 * 				Food1.2 => GameObject
		 * 				Food1.3 => GameObject
		 * so on
		 * 
		 * */
		for (int foodType = 0; foodType < foods.transform.childCount; foodType++) {
			// A group with no children is skipped, so an empty group adds nothing.
			if (foods.transform.GetChild(foodType).transform.childCount == 0) continue;

			foodCh = foods.transform.GetChild(foodType).GetChild(0).gameObject;
			
			if (foodCh.Equals(null)) continue;
			
			food = foodCh.GetComponent<FoodPickup>();
			// Count all foods and multiply by foodpickup score
			totalScore += food.scorePoints * foods.transform.GetChild(foodType).childCount;
		}
		
		Debug.Log("TOTAL score = " + totalScore);
		GM.setTotalLevelScore(totalScore);
	}
	
}
