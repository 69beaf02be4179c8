/*
 * Runs the in-level pause, settings and map screens, and separately exports the current scene's
 * level layout to XML, a binary file or an editor asset. Pausing goes through ActivateSettings or
 * PauseAllInGame, which hide the on-screen controls and top bar, and through the Pause coroutine,
 * which sets Time.timeScale once its wait ends. Opening and closing the map are coroutines that
 * swap the main and map cameras around the length of the map animation. Restart and quit start an
 * asynchronous scene load, after which Update only reports load progress. The export methods walk
 * fixed hierarchy paths under Environment, read each direct child's transform, and share one
 * mutable Rotation descriptor whose settings carry over from one call to the next.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Awake dereferences player, buttons, joyStick and mapClip straight away, and SetCameraBlur uses
/// the Blur component found on Camera.main, so these references must be present when the scene
/// starts.
/// </summary>
public class PauseManager : MonoBehaviour {
    /// <summary>
    /// PauseGame checks whether this panel is active in the hierarchy, which stops a second pause
    /// request from restarting the opening steps while the panel is already showing.
    /// </summary>
    public GameObject settings;

    public GameObject joyStick;
    public GameObject buttons;

    /// <summary>
    /// UI_Panel, pauseButton and photoButton make up the top UI that EnableUIElements shows and
    /// hides together.
    /// </summary>
    public GameObject UI_Panel;
    public GameObject pauseButton;
    public GameObject photoButton;
    public GameObject mapButton;
    /// <summary>
    /// Shown only while the map is open; EnableMap turns it on before its wait and DisableMap turns
    /// it off after the close animation.
    /// </summary>
    public GameObject mapUI;
    public GameObject player;
    public GameObject directionalSpot;
    public GameObject directionLine;
    public GameObject preloadPanel;
    public GameObject mapEffect;

    public GameObject exit;

    /// <summary>
    /// These three groups are hidden while the map is shown and made active again when it closes.
    /// </summary>
    public GameObject flowers;
    public GameObject grasses;
    public GameObject foods;

    public Text preloadText;

    /// <summary>
    /// Opening the map disables mainCamera and enables mapCamera; MapButtonClicked also uses
    /// mapCamera's active state to decide whether a click opens or closes the map.
    /// </summary>
    public Camera mapCamera;
    public Camera mainCamera;

    /// <summary>
    /// Its length sets mapClipWait, so both map coroutines wait exactly one play of this clip.
    /// </summary>
    public AnimationClip mapClip;
    public Animator mapAnim;
    /// <summary>
    /// Supplies the trigger id that DisableMap sends to mapAnim to start the closing animation.
    /// </summary>
    public HashIDs hash;

    public PlayerHealth playerHealth;

    /// <summary>
    /// All captions below are written only in SetTexts, which runs once from Start and reads the
    /// localized strings from GameManager.I18N.
    /// </summary>
    [HideInInspector]
    public Text pauseCaption;
    [HideInInspector]
    public Text continueCaption;
    [HideInInspector]
    public Text restartCaption;
    [HideInInspector]
    public Text exitCaption;
    [HideInInspector]
    public Text musicCaption;
    [HideInInspector]
    public Text effectsCaption;
    [HideInInspector]
    public Text controlCaption;
    [HideInInspector]
    public Text touchCaption;
    [HideInInspector]
    public Text joyCaption;
    [HideInInspector]
    public Text gyroCaption;
    [HideInInspector]
    public Text buttonsCaption;
    [HideInInspector]
    public Text leftCaption;
    [HideInInspector]
    public Text rightCaption;
    
    private PlayerController playerController;
    private Blur mainCameraBlur;

    private AsyncOperation async = null; // Reference to the Async Load Operation
    /// <summary>
    /// Set to true by ReloadLevel and QuitLevel and never set back in this class; the loaded scene
    /// replaces this object, and until then Update only shows progress.
    /// </summary>
    private bool loading = false;
    private int progress; // Minimum displayable progress is 1%
    private int currProgress; // Minimum displayable progress is 1%

    /// <summary>
    /// Cached singleton that supplies the input type, whether the map button may appear, and the
    /// current level number for exports.
    /// </summary>
    private GameManager GM;
    /// <summary>
    /// Scratch reference, refilled for each exported object and used to read patrol waypoints.
    /// </summary>
    private EnemyAI ai;
    /// <summary>
    /// Scratch reference used only when exporting hints, to read their message id.
    /// </summary>
    private Hint hintScript;

    // Level XML Data File

    /**


    <?xml version="1.0" encoding="utf-8"?>
    <leveldata>
        <tree1s>
            <tree1>
                <posx></posx>
                <posy></posy>
                <posz></posz>
                <rotx></rotx>
                <roty></roty>
                <rotz></rotz>
                <scale></scale>
            </tree1>
            <tree1>
                <posx></posx>
                <posy></posy>
                <posz></posz>
                <rotx></rotx>
                <roty></roty>
                <rotz></rotz>
                <scale></scale>
            </tree1>
        </tree1s>
    </leveldata>
    **/
    [Serializable]
    public class LevelData {
        /// <summary>
        /// Array of tree records in the shape of the XML sample above; SerializeObject builds its
        /// XmlSerializer for this type.
        /// </summary>
        public CoordData[] tree1s;

        // Describe an individual Tree.
        public struct CoordData {
            public float posx;
            public float posy;
            public float posz;
            public float rotx;
            public float roty;
            public float rotz;
            public float scale;
        }
    }

    /// <summary>
    /// Scratch fields shared by the export helpers; each helper call overwrites them, so their
    /// values mean something only while that call runs.
    /// </summary>
    private GameObject mainParent;
    private Transform[] objs;
    private LevelObject[] res;
    private GameObject parent;
    private Transform child;
    private Transform obj;
    private LevelObject levelObj;

    /// <summary>
    /// Set by WriteLevelMap and WriteRnadomLevelMap just before CreateXML reads all three.
    /// </summary>
    private string fileLocation;
    private string fileName;
    private string data;

    /// <summary>
    /// ResetPosition is called on both of these every time the on-screen controls are hidden.
    /// </summary>
    private Buttons buttonsScript;
    private Joystick joystickScript;
    
    // Utility class to get level object rotation via serialization
    public class Rotation {
        /// <summary>
        /// Either "self", which makes the exporters read the object's own world rotation, or a path
        /// that Transform.Find resolves under the object to read that descendant's local rotation.
        /// </summary>
        public string name;

        /// <summary>
        /// When a Rand flag is true, ParseObjectsToXML writes a "rand" element carrying the axis
        /// Min and Max values in place of the measured angle; the array and list builders never
        /// read the flags or ranges.
        /// </summary>
        public bool rotXRand = false;
        public float rotXMin = 0f;
        public float rotXMax = 0f;

        public bool rotYRand = false;
        public float rotYMin = 0f;
        public float rotYMax = 0f;

        public bool rotZRand = false;
        public float rotZMin = 0f;
        public float rotZMax = 0f;

        /// <summary>
        /// Resets to "self" with no randomization on any axis, the same values the field
        /// initializers give.
        /// </summary>
        public Rotation(){
            name = string.Empty;
            rotXRand = false;
            rotXMin = 0f;
            rotXMax = 0f;

            rotYRand = false;
            rotYMin = 0f;
            rotYMax = 0f;

            rotZRand = false;
            rotZMin = 0f;
            rotZMax = 0f;
        }
    }

    /// <summary>
    /// These waits are created once in Awake and reused: halfWait delays the settings freeze, and
    /// zeroWait is used where the time change should simply pass through the Pause coroutine.
    /// </summary>
    WaitForSeconds halfWait;
    WaitForSeconds zeroWait;
    /// <summary>
    /// Handle to the delayed freeze started on opening settings, kept so that closing the panel can
    /// stop it.
    /// </summary>
    Coroutine settingsPause;
    /// <summary>
    /// Handle to the running EnableMap coroutine, kept so that DisableMap can stop an opening that
    /// has not yet frozen time.
    /// </summary>
    Coroutine mapOpening;
    WaitForSeconds mapClipWait;
    
    /// <summary>
    /// Caches the components and waits that later calls rely on; every reference used here must
    /// already be set in the scene.
    /// </summary>
    void Awake() {
        GM = GameManager.Instance;
        playerController = player.GetComponent<PlayerController>();
        mainCameraBlur = Camera.main.GetComponent<Blur>();
        buttonsScript = buttons.GetComponentInChildren<Buttons>();
        joystickScript = joyStick.GetComponentInChildren<Joystick>();


        halfWait = new WaitForSeconds(0.5f);
        zeroWait = new WaitForSeconds(0f);

        // WaitForSeconds counts scaled time, so this wait only finishes while Time.timeScale is
        // above zero; the map coroutines rely on this ordering.
        mapClipWait = new WaitForSeconds(mapClip.length);
    }

    // Use this for initialization
    void Start () {
        // Captions are set only here, once at start.
        SetTexts ();
    }

    /// <summary>
    /// While a scene load is running, the frame is spent on the progress label and Escape is
    /// ignored; otherwise Escape opens the pause screen.
    /// </summary>
    void Update () {
        if(loading) {
            if(async != null) {
                // The load progress fraction becomes a whole percent, for example 0.457 becomes
                // floor(45.7) = 45 and is shown as "45 %". Only a rise updates the label, so the
                // text is not rewritten every frame and never goes backward.
                currProgress = (int)Mathf.Floor(async.progress * 100);

                if(progress < currProgress) {
                    progress = currProgress;
                    preloadText.text = progress.ToString() + " %";
                }
            }
            // Returning here keeps Escape from reopening the settings panel while the preload
            // panel is up.
            return;
        } else {
            // PauseGame ignores the key while the settings panel is already open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PauseGame();
            }
        }
        

    }

    // PUBLIC VOIDS
    public void PauseGame() {

        // A repeat request while settings are open does nothing, so the delayed freeze is not
        // started twice.
        if(settings.activeInHierarchy) {
            return;
        }
        
        // The face camera and camera button are switched off before the player is flagged as
        // paused and the panel opens.
        playerController.EnableFaceCamera(false);
        playerController.EnableCameraButton(false);
        
        // Cleared again when settings close in ActivateSettings or when the map closes in
        // DisableMap.
        playerController.paused = true;

        ActivateSettings(true);
    }
   
    // Initialize UI texts with the multilanguage support
    void SetTexts () {

        // Every caption is looked up by its Messages key and converted with ToString, so each key
        // must exist in GameManager.I18N.
        pauseCaption.text = GameManager.I18N[Messages.PAUSED].ToString();
        continueCaption.text = GameManager.I18N[Messages.CONTINUE].ToString();
        restartCaption.text = GameManager.I18N[Messages.RESTART].ToString();
        exitCaption.text = GameManager.I18N[Messages.EXIT].ToString();

        musicCaption.text = GameManager.I18N[Messages.MUSIC_VOLUME].ToString();
        effectsCaption.text = GameManager.I18N[Messages.EFFECTS_VOLUME].ToString();

        controlCaption.text = GameManager.I18N[Messages.CONTROL_TYPE].ToString();
        touchCaption.text = GameManager.I18N[Messages.TOUCHPAD].ToString();
        joyCaption.text = GameManager.I18N[Messages.JOYSTICK].ToString();
        gyroCaption.text = GameManager.I18N[Messages.GYROSCOPE].ToString();
        buttonsCaption.text = GameManager.I18N[Messages.BUTTONS].ToString();

        leftCaption.text = GameManager.I18N[Messages.LEFT].ToString();
        rightCaption.text = GameManager.I18N[Messages.RIGHT].ToString();
    }

    /// <summary>
    /// Sets Time.timeScale to 0 or 1 only after yielding waitTime, so even with zeroWait the change
    /// happens after the yield and not inside the call that starts the coroutine. Because halfWait
    /// counts scaled time, a freeze started while time is already stopped does not finish its wait.
    /// </summary>
    public IEnumerator Pause(bool pause, WaitForSeconds waitTime){
        yield return waitTime;
        if(pause){
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Freezes or unfreezes gameplay without the settings panel, the blur or the player's paused
    /// flag. Unlike closing settings, the false branch also turns the current input controls back
    /// on through EnableAllUI(true).
    /// </summary>
    public void PauseAllInGame(bool val){
         if(val){
            // Disable all game UI
            EnableAllUI(false);
            // Disable top UI
            EnableUIElements(false);
            // Reset buttons to their position
            buttonsScript.ResetPosition();
            // Reset joystick to its position
            joystickScript.ResetPosition();

            // The freeze goes through the coroutine with zeroWait, so it takes effect after the
            // yield rather than in this call.
            StartCoroutine(Pause(true, zeroWait));
        } else {
            // Enable all game UI
            EnableAllUI(true);
            // Enable top UI
            EnableUIElements(true);

            StartCoroutine(Pause(false, zeroWait));
        }
    }

    /// <summary>
    /// Turns the Blur effect cached from the main camera in Awake on or off.
    /// </summary>
    public void SetCameraBlur(bool val) {
        mainCameraBlur.enabled = val;
    }

    // Enable || Disable settings UI
    public void ActivateSettings (bool val) {

        // The panel is toggled first; PauseGame's guard reads this active state on later calls.
        settings.SetActive(val);

        // Settings is opened
        if(val) {
            // Disable all game UI
            EnableAllUI(false);
            // Disable top UI
            EnableUIElements(false);
            // Reset buttons to their position
            buttonsScript.ResetPosition();
            // Reset joystick to its position
            joystickScript.ResetPosition();
            // Blur background
            SetCameraBlur(true);
            
            // The game keeps running for half a second after the settings panel opens before time
            // is frozen; closing the panel sooner cancels the freeze.
            settingsPause = StartCoroutine(Pause(true, halfWait));
        // Settings is closed
        } else {
            // Remove background blur
            SetCameraBlur(false);
            // Cancels the delayed freeze if the half second has not passed; if time was already
            // frozen, the unfreeze below sets the scale back to 1.
            StopCoroutine(settingsPause);

            // Restores normal time through the same coroutine path as the freeze.
            StartCoroutine(Pause(false, zeroWait));

            // Writes preferences changed in the settings panel, such as volumes and control type,
            // to storage when the panel closes.
            PlayerPrefs.Save();

            // Set the current input type from PlayerPrefs, prevent from bugs
            playerController.setInputType();

            // Gives control back to the player only after the input type has been reapplied.
            playerController.paused = false;

            // Enable top UI
            EnableUIElements(true);
        }
    }

    /// <summary>
    /// Moves the player next to the exit while keeping the player's own height: with the exit at
    /// (10, 0, 5) and the player at height 1.2, the player ends at (8, 1.2, 6).
    /// </summary>
    public void CheatLevel () {
        player.transform.position = new Vector3(exit.transform.position.x - 2f, player.transform.position.y, exit.transform.position.z + 1f);
    }

    // Helper method.
    private void EnableUIElements ( bool val ) {
        // The pause and photo buttons and the top panel always follow val; the map button has its
        // own rule below.
        UI_Panel.SetActive(val);
        pauseButton.SetActive(val);
        photoButton.SetActive(val);

        // The map button is shown only when GameManager reports the map as active, and hidden only
        // if it is currently active in the hierarchy, so a disabled map button stays off when the
        // top UI returns.
        if(val && GM.mapActive) {
            mapButton.SetActive(val);
        } else if (!val &&  mapButton.activeInHierarchy) {
            mapButton.SetActive(val);
        }
    }

    /// <summary>
    /// Only the control set for the current input type is toggled: 2 is the joystick, 4 the
    /// buttons, 1 the touch spot and line. Any other type toggles nothing.
    /// </summary>
    public void EnableAllUI ( bool val ) {

        // Joystick input type
        if(GM.GetInputType() == Constants.INPUT_TYPE_JOYSTICK) {
            joyStick.SetActive(val);
        // Buttons input type
        } else if(GM.GetInputType() == Constants.INPUT_TYPE_BUTTONS) {
            buttons.SetActive(val);
        // Touch input type
        } else if (GM.GetInputType() == Constants.INPUT_TYPE_TOUCH) {
            directionalSpot.SetActive(val);
            directionLine.SetActive(val);
        }
    }

    // Display map screen
    public void MapButtonClicked () {

        // Disable map
        if(mapCamera.gameObject.activeInHierarchy) {
            // The map camera is still active while an opening is running and during the close
            // animation, so a click at either time takes this branch.
            StartCoroutine(DisableMap());
        // Enable map
        } else {
            // The handle is stored so that a close can stop this opening before it freezes time.
            mapOpening = StartCoroutine(EnableMap());
        }
    }

    // Coroutine to hide the map
    IEnumerator DisableMap () {

        // A map closed while still opening is not frozen after it.
        StopCoroutine(mapOpening);
        // The map effect is removed at once, before the closing animation starts.
        mapEffect.SetActive(false);

        // Time must run again before the wait below, because mapClipWait counts scaled time and
        // would not finish at a time scale of 0.
        StartCoroutine(Pause(false, zeroWait));
              
        // Starts the closing animation, whose length the following wait matches through mapClip.
        mapAnim.SetTrigger(hash.mapOutTrigger);

        yield return mapClipWait;

        // Escape mapcamera FOV
        mapCamera.gameObject.SetActive(false);

        // Re-shows the groups that EnableMap hid while the map was displayed.
        flowers.SetActive(true);
        grasses.SetActive(true);
        foods.SetActive(true);

        // Reset rendering after animation
        mainCamera.gameObject.SetActive(true);

        // Set the current input type from PlayerPrefs, prevent from bugs
        playerController.setInputType();

        // The player is released only after the input type has been reloaded from preferences.
        playerController.paused = false;

        // Enable top UI
        EnableUIElements(true);

        // The map UI is removed after the closing animation has played.
        mapUI.SetActive(false);

        // Resumes the player's fixed-step updates that EnableMap stopped.
        playerController.StopFixedUpdate(false);
    }

    // Coroutine to show map for Map Button
    IEnumerator EnableMap () {

        // Enable map screen
        flowers.SetActive(false);
        grasses.SetActive(false);
        foods.SetActive(false);

        // Each opening charges Constants.MAP_DELTA through playerHealth.DecreaseMap before any
        // wait, so a map closed mid-opening has still been paid for.
        playerHealth.DecreaseMap(Constants.MAP_DELTA);

        mapEffect.SetActive(true);

        // Stops the player's fixed-step updates for the whole time the map is shown; DisableMap
        // resumes them at its end.
        playerController.StopFixedUpdate(true);

        // Disable all scene UI
        EnableAllUI(false);
        // Reset buttons to their position
        buttonsScript.ResetPosition();
        // Reset joystick to its position
        joystickScript.ResetPosition();
        // Off rolling audio
        playerController.RollSound(false);
        // Disable top UI
        EnableUIElements(false);

        // The camera swap happens right away, so the map view is visible while the opening
        // animation plays.
        mapUI.SetActive(true);
        // Reset rendering
        mainCamera.gameObject.SetActive(false);
        // Reset - main render camera can be rendered
        mapCamera.gameObject.SetActive(true);

        // Waits one full length of mapClip in scaled time, which can only finish because time is
        // still running at this point.
        yield return mapClipWait;
        
        // Time is frozen only after the opening wait, so the map view is static once fully open.
        StartCoroutine(Pause(true, zeroWait));
    }

    /// <summary>
    /// Closing settings alone resumes play: blur off, preferences saved, input type reapplied,
    /// player released.
    /// </summary>
    public void Continue() {
        ActivateSettings(false);
    }

    /// <summary>
    /// Reloads the active scene by its build index after closing settings. ActivateSettings(false)
    /// only schedules the unfreeze through a coroutine, so the time scale is also set to 1 directly
    /// below before the load starts.
    /// </summary>
    public void ReloadLevel () {

        ActivateSettings(false);

        // UnPause Game before next
        Time.timeScale = 1;

        // The preload panel shows the percentage text that Update fills in while the load runs.
        preloadPanel.SetActive(true);

        // Async scene loading

        loading = true;
        // loading is set first, so from the next Update on the frame shows load progress and
        // ignores Escape.
        async = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Leaves the level by loading the scene named "Map" asynchronously; a scene loaded by name
    /// must be included in the build settings.
    /// </summary>
    public void QuitLevel () {

        ActivateSettings(false);

        // UnPause Game before next
        Time.timeScale = 1;

        preloadPanel.SetActive(true);

        loading = true;
        // The same progress display in Update applies to this load.
        async = SceneManager.LoadSceneAsync("Map");
    }

    /// <summary>
    /// Writes the randomizer export to SaveDataRand.xml under Application.dataPath; the three
    /// fields must be set before CreateXML reads them.
    /// </summary>
    public void WriteRnadomLevelMap () {

        fileLocation = Application.dataPath;
        fileName = "SaveDataRand.xml";
        data = CreateRandomLevelData();
        CreateXML();
    }

    /// <summary>
    /// Writes the exact layout export to SaveData.xml under Application.dataPath, using the same
    /// field hand-off to CreateXML.
    /// </summary>
    public void WriteLevelMap () {

        fileLocation = Application.dataPath;
        fileName = "SaveData.xml";
        data = CreateLevelData();
        CreateXML();
    }

    /// <summary>
    /// Replaces any existing file at the combined path with the text in data.
    /// </summary>
    void CreateXML() {
        StreamWriter writer;
        FileInfo file = new FileInfo(Path.Combine(fileLocation, fileName));
        if(!file.Exists) {
            writer = file.CreateText();
        }
        else {
            file.Delete();
            writer = file.CreateText();
        }
 
        // CreateText writes the string as UTF-8 text; closing the writer flushes it to disk.
        writer.Write(data);
        writer.Close();

        Debug.Log("File written.");
    }

    /// <summary>
    /// The serializer is built for LevelData whatever the runtime type of pObject is, so the object
    /// passed must be a LevelData.
    /// </summary>
    private string SerializeObject(object pObject) {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(typeof(LevelData));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        // BaseStream is the same MemoryStream the writer was created on, so ToArray returns every
        // byte serialized above.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        return UTF8ByteArrayToString(memoryStream.ToArray());
    }

    /// <summary>
    /// Decodes the serialized bytes back into a string as UTF-8.
    /// </summary>
    string UTF8ByteArrayToString(Byte[] characters) {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }

    /// <summary>
    /// Builds a GameLevelBinHolder from the scene hierarchy, one array per object group, and writes
    /// it with BinaryFormatter. Every call reads the shared rot object as it stands at that moment,
    /// so each rot.name assignment applies to all following groups until the next one.
    /// </summary>
    public void SaveLevelBinary () {

        GameLevelBinHolder levelBinHolder = new GameLevelBinHolder();
        levelBinHolder.levelNo = GM.currLevel;

        // Utility rotation
        Rotation rot = new Rotation();

        rot.name = "self";
        // A scaleMin of 0 stores no scale at all, and detailedScale true (cubes, logs, boards,
        // shores, waters) stores all three axes.
        levelBinHolder.walls = CreateLevelObjectsArray("Environment/Walls", "wall", rot, 0f, 0f, false, false);
        levelBinHolder.cubes = CreateLevelObjectsArray("Environment/Cubes", "cube", rot, 0f, 0f, true, false);
        levelBinHolder.rocks = CreateLevelObjectsArray("Environment/Rocks", "rock", rot, 0f, 0f, false, false);
        levelBinHolder.swamps = CreateLevelObjectsArray("Environment/Swamps", "swamp", rot, 0f, 0f, false, false);
        levelBinHolder.rivers = CreateLevelObjectsArray("Environment/Rivers", "river", rot, 0f, 0f, false, false);
        levelBinHolder.logs = CreateLevelObjectsArray("Environment/Logs", "log", rot, 0f, 0f, true, false);
        // Any scaleMin above float.Epsilon stores one uniform scale, the measured localScale.x;
        // for apples the 0.6 passed below only selects that branch, and 0.6 itself is never
        // stored.
        levelBinHolder.sands = CreateLevelObjectsArray("Environment/Sands", "sand", rot, 1f, 1f, false, false);
        levelBinHolder.stone_planes = CreateLevelObjectsArray("Environment/Landstones", "stone_plane", rot, 1f, 1f, false, false);

        levelBinHolder.flower1s = CreateLevelObjectsArray("Environment/Flowers/Flower1s", "flower1", rot, 1f, 1f, false, false);
        levelBinHolder.flower2s = CreateLevelObjectsArray("Environment/Flowers/Flower2s", "flower2", rot, 1f, 1f, false, false);

        levelBinHolder.magicsDefence = CreateLevelObjectsArray("Environment/Magics/Defence", "magic_defence", rot, 1f, 1f, false, false);
        levelBinHolder.magicsWater = CreateLevelObjectsArray("Environment/Magics/Water", "magic_water", rot, 1f, 1f, false, false);
        levelBinHolder.magicsMap = CreateLevelObjectsArray("Environment/Magics/Map", "magic_map", rot, 1f, 1f, false, false);

        // From here on, rotations come from the named descendant's local rotation rather than from
        // the group member itself.
        rot.name = "stump_main/stump 1";
        levelBinHolder.stumps = CreateLevelObjectsArray("Environment/Stumps", "stump", rot, 1f, 1f, false, false);

        rot.name = "bush/grass_bush 1";
        levelBinHolder.grasses = CreateLevelObjectsArray("Environment/Grass", "grass", rot, 1f, 1f, false, false);

        rot.name = "bush_main/bush 1";
        levelBinHolder.bushes = CreateLevelObjectsArray("Environment/Bushes", "bush", rot, 1f, 1f, false, false);


        rot.name = "fir_tree";
        levelBinHolder.firs = CreateLevelObjectsArray("Environment/Trees/Firs", "fir", rot, 1f, 1f, false, false);

        rot.name = "fir_tree2";
        levelBinHolder.fir2s = CreateLevelObjectsArray("Environment/Trees/Fir2s", "fir2", rot, 1f, 1f, false, false);

        rot.name = "small_tree/Group001";
        levelBinHolder.tree1s = CreateLevelObjectsArray("Environment/Trees/Tree1s", "tree1", rot, 1f, 1f, false, false);

        rot.name = "big_tree";
        levelBinHolder.tree2s = CreateLevelObjectsArray("Environment/Trees/Tree2s", "tree2", rot, 1f, 1f, false, false);

        // Back to "self", which every following group up to the burs keeps.
        rot.name = "self";
        levelBinHolder.butterflies = CreateLevelObjectsArray("Environment/Butterflies", "butterfly", rot, 0f, 0f, false, false);

        rot.name = "bur_main/bur 1";
        levelBinHolder.burs = CreateLevelObjectsArray("Environment/Burs", "bur", rot, 1f, 1f, false, false);

        rot.name = "stone5_main";
        levelBinHolder.stone5s = CreateLevelObjectsArray("Environment/Stones/Stone5s", "stone5", rot, 1f, 1f, false, false);

        rot.name = "stone6_main";
        levelBinHolder.stone6s = CreateLevelObjectsArray("Environment/Stones/Stone6s", "stone6", rot, 1f, 1f, false, false);

        rot.name = "main/stone7 1";
        levelBinHolder.stone7s = CreateLevelObjectsArray("Environment/Stones/Stone7s", "stone7", rot, 1f, 1f, false, false);

        rot.name = "self";
        levelBinHolder.boards = CreateLevelObjectsArray("Environment/Boards", "board", rot , 0f, 0f, true, false);


        levelBinHolder.amanitas = CreateLevelObjectsArray("Environment/Foods/Amanitas", "amanita", rot, 1f, 1f, false, false);
        levelBinHolder.boletuses = CreateLevelObjectsArray("Environment/Foods/Boletuses", "boletus", rot, 1f, 1f, false, false);
        levelBinHolder.apples = CreateLevelObjectsArray("Environment/Foods/Apples", "apple", rot, 0.6f, 0.6f, false, false);
        levelBinHolder.pears = CreateLevelObjectsArray("Environment/Foods/Pears", "pear", rot, 1f, 1f, false, false);

        levelBinHolder.bears = CreateLevelObjectsArray("Environment/Bears", "bear", rot, 1f, 1f, false, false);
        levelBinHolder.wolfs = CreateLevelObjectsArray("Environment/Wolfs", "wolf", rot, 1f, 1f, false, false);
        levelBinHolder.springboards = CreateLevelObjectsArray("Environment/SpringBoards", "springboard", rot, 1f, 1f, false, false);

        // Only the hints group passes hint true, so only these records get a message id from their
        // Hint component.
        levelBinHolder.hints = CreateLevelObjectsArray("Environment/Hints", "hint", rot, 1f, 1f, false, true);

        levelBinHolder.shore1s = CreateLevelObjectsArray("Environment/Shore1s", "shore1", rot, 1f, 1f, true, false);
        levelBinHolder.shore2s = CreateLevelObjectsArray("Environment/Shore2s", "shore2", rot, 1f, 1f, true, false);
        levelBinHolder.waters = CreateLevelObjectsArray("Environment/Waters", "water", rot, 1f, 1f, true, false);

        // Exit and start holes are exported here and in SaveLevelAssets, but not by the XML
        // exporters.
        levelBinHolder.holeexits = CreateLevelObjectsArray("Environment/Exit", "exit", rot, 1f, 1f, false, false);
        levelBinHolder.holestarts = CreateLevelObjectsArray("Environment/Holestart", "start", rot, 1f, 1f, false, false);


        // Serialize it
        BinaryFormatter formatter = new BinaryFormatter();
        // The file goes to Resources/Levels named after Utilz.LevelNumString of the current level
        // with a .dat extension; File.Create overwrites a file that already exists.
        FileStream fileStream = File.Create(Application.dataPath + "/Resources/Levels/Level" + Utilz.LevelNumString(GM.currLevel) + ".dat");
        // BinaryFormatter needs GameLevelBinHolder and every type it contains to be marked
        // serializable.
        formatter.Serialize(fileStream, levelBinHolder);
        fileStream.Close();

        Debug.Log("Binary level written.....");

    }

    /// <summary>
    /// Builds the same groups as SaveLevelBinary, with the same rotation names and scale arguments,
    /// but as Lists on a GameLevelHolder ScriptableObject saved as an asset. The list builder has
    /// no hint step, so hint records carry no message id; UnityEditor.AssetDatabase is only
    /// available in the editor.
    /// </summary>
    public void SaveLevelAssets () {

        GameLevelHolder levelHolder = ScriptableObject.CreateInstance<GameLevelHolder>();
        levelHolder.levelNo = GM.currLevel;

        Rotation rot = new Rotation();

        rot.name = "self";
        levelHolder.walls = CreateLevelObjectsList("Environment/Walls", "wall", rot, 0f, 0f, false);
        levelHolder.cubes = CreateLevelObjectsList("Environment/Cubes", "cube", rot, 0f, 0f, true);
        levelHolder.rocks = CreateLevelObjectsList("Environment/Rocks", "rock", rot, 0f, 0f, false);
        levelHolder.swamps = CreateLevelObjectsList("Environment/Swamps", "swamp", rot, 0f, 0f, false);
        levelHolder.rivers = CreateLevelObjectsList("Environment/Rivers", "river", rot, 0f, 0f, false);
        levelHolder.logs = CreateLevelObjectsList("Environment/Logs", "log", rot, 0f, 0f, true);
        levelHolder.sands = CreateLevelObjectsList("Environment/Sands", "sand", rot, 1f, 1f, false);

        levelHolder.stone_planes = CreateLevelObjectsList("Environment/Landstones", "stone_plane", rot, 1f, 1f, false);

        levelHolder.flower1s = CreateLevelObjectsList("Environment/Flowers/Flower1s", "flower1", rot, 1f, 1f, false);
        levelHolder.flower2s = CreateLevelObjectsList("Environment/Flowers/Flower2s", "flower2", rot, 1f, 1f, false);

        levelHolder.magicsDefence = CreateLevelObjectsList("Environment/Magics/Defence", "magic_defence", rot, 1f, 1f, false);
        levelHolder.magicsWater = CreateLevelObjectsList("Environment/Magics/Water", "magic_water", rot, 1f, 1f, false);
        levelHolder.magicsMap = CreateLevelObjectsList("Environment/Magics/Map", "magic_map", rot, 1f, 1f, false);

        rot.name = "stump_main/stump 1";
        levelHolder.stumps = CreateLevelObjectsList("Environment/Stumps", "stump", rot, 1f, 1f, false);

        rot.name = "bush/grass_bush 1";
        levelHolder.grasses = CreateLevelObjectsList("Environment/Grass", "grass", rot, 1f, 1f, false);


        rot.name = "bush_main/bush 1";
        levelHolder.bushes = CreateLevelObjectsList("Environment/Bushes", "bush", rot, 1f, 1f, false);


        rot.name = "fir_tree";
        levelHolder.firs = CreateLevelObjectsList("Environment/Trees/Firs", "fir", rot, 1f, 1f, false);

        rot.name = "fir_tree2";
        levelHolder.fir2s = CreateLevelObjectsList("Environment/Trees/Fir2s", "fir2", rot, 1f, 1f, false);

        rot.name = "small_tree/Group001";
        levelHolder.tree1s = CreateLevelObjectsList("Environment/Trees/Tree1s", "tree1", rot, 1f, 1f, false);

        rot.name = "big_tree";
        levelHolder.tree2s = CreateLevelObjectsList("Environment/Trees/Tree2s", "tree2", rot, 1f, 1f, false);

        rot.name = "self";
        levelHolder.butterflies = CreateLevelObjectsList("Environment/Butterflies", "butterfly", rot, 0f, 0f, false);

        rot.name = "bur_main/bur 1";
        levelHolder.burs = CreateLevelObjectsList("Environment/Burs", "bur", rot, 1f, 1f, false);

        rot.name = "stone5_main";
        levelHolder.stone5s = CreateLevelObjectsList("Environment/Stones/Stone5s", "stone5", rot, 1f, 1f, false);

        rot.name = "stone6_main";
        levelHolder.stone6s = CreateLevelObjectsList("Environment/Stones/Stone6s", "stone6", rot, 1f, 1f, false);

        rot.name = "main/stone7 1";
        levelHolder.stone7s = CreateLevelObjectsList("Environment/Stones/Stone7s", "stone7", rot, 1f, 1f, false);

        rot.name = "self";
        levelHolder.boards = CreateLevelObjectsList("Environment/Boards", "board", rot, 0f, 0f, true);


        levelHolder.amanitas = CreateLevelObjectsList("Environment/Foods/Amanitas", "amanita", rot, 1f, 1f, false);
        levelHolder.boletuses = CreateLevelObjectsList("Environment/Foods/Boletuses", "boletus", rot, 1f, 1f, false);
        levelHolder.apples = CreateLevelObjectsList("Environment/Foods/Apples", "apple", rot, 0.6f, 0.6f, false);
        levelHolder.pears = CreateLevelObjectsList("Environment/Foods/Pears", "pear", rot, 1f, 1f, false);

        levelHolder.bears = CreateLevelObjectsList("Environment/Bears", "bear", rot, 1f, 1f, false);
        levelHolder.wolfs = CreateLevelObjectsList("Environment/Wolfs", "wolf", rot, 1f, 1f, false);
        levelHolder.springboards = CreateLevelObjectsList("Environment/SpringBoards", "springboard", rot, 1f, 1f, false);

        levelHolder.hints = CreateLevelObjectsList("Environment/Hints", "hint", rot, 1f, 1f, false);

        levelHolder.shore1s = CreateLevelObjectsList("Environment/Shore1s", "shore1", rot, 1f, 1f, true);
        levelHolder.shore2s = CreateLevelObjectsList("Environment/Shore2s", "shore2", rot, 1f, 1f, true);
        levelHolder.waters = CreateLevelObjectsList("Environment/Waters", "water", rot, 1f, 1f, true);


        levelHolder.holeexits = CreateLevelObjectsList("Environment/Exit", "exit", rot, 1f, 1f, false);
        levelHolder.holestarts = CreateLevelObjectsList("Environment/Holestart", "start", rot, 1f, 1f, false);
        // The path is relative to the project folder, matching the Resources/Levels location used
        // by the binary export.
        UnityEditor.AssetDatabase.CreateAsset(levelHolder, "Assets/Resources/Levels/Level" + Utilz.LevelNumString(GM.currLevel) + ".asset");
        UnityEditor.AssetDatabase.SaveAssets();


    }

    /// <summary>
    /// Writes the exact current layout as XML, one group element per path in this order; hints,
    /// shores, exits and start holes are not included.
    /// </summary>
    string CreateLevelData () {

        // Define XML document.
        StringWriter stringWriter = new StringWriter();
        XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);

        // Start Document
        xmlTextWriter.WriteStartDocument();
        // The leveldata root is never closed explicitly; WriteEndDocument at the end closes it
        // along with any other open element.
        xmlTextWriter.WriteStartElement("leveldata");
        xmlTextWriter.WriteWhitespace("\n  ");

        Rotation rot = new Rotation();

        // rot keeps "self" and no Rand flags here, so every angle is the measured value.
        rot.name = "self";
        ParseObjectsToXML("Environment/Walls", xmlTextWriter, "walls", "wall", rot, 0f, 0f, false);
        ParseObjectsToXML("Environment/Waters", xmlTextWriter, "waters", "water", rot, 1f, 1f, true);
        ParseObjectsToXML("Environment/Cubes", xmlTextWriter, "cubes", "cube", rot, 0f, 0f, true);
        ParseObjectsToXML("Environment/Rocks", xmlTextWriter, "rocks", "rock", rot, 0f, 0f, false);
        ParseObjectsToXML("Environment/Swamps", xmlTextWriter, "swamps", "swamp", rot, 0f, 0f, false);
        ParseObjectsToXML("Environment/Rivers", xmlTextWriter, "rivers", "river", rot, 0f, 0f, false);
        ParseObjectsToXML("Environment/Logs", xmlTextWriter, "logs", "log", rot, 0f, 0f, true);
        ParseObjectsToXML("Environment/Sands", xmlTextWriter, "sands", "sand", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Landstones", xmlTextWriter, "stone_planes", "stone_plane", rot, 1f, 1f, false);

        ParseObjectsToXML("Environment/Flowers/Flower1s", xmlTextWriter, "flower1s", "flower1", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Flowers/Flower2s", xmlTextWriter, "flower2s", "flower2", rot, 1f, 1f, false);

        ParseObjectsToXML("Environment/Magics/Defence", xmlTextWriter, "magics_defence", "magic_defence", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Magics/Water", xmlTextWriter, "magics_water", "magic_water", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Magics/Map", xmlTextWriter, "magics_map", "magic_map", rot, 1f, 1f, false);

        // Each assignment of rot.name applies to the group written right after it and to every
        // later group until the next assignment.
        rot.name = "stump_main/stump 1";
        ParseObjectsToXML("Environment/Stumps", xmlTextWriter, "stumps", "stump", rot, 1f, 1f, false);

        rot.name = "bush/grass_bush 1";
        ParseObjectsToXML("Environment/Grass", xmlTextWriter, "grasses", "grass", rot , 1f, 1f, false);


        rot.name = "bush_main/bush 1";
        ParseObjectsToXML("Environment/Bushes", xmlTextWriter, "bushes", "bush", rot, 1f, 1f, false);


        rot.name = "fir_tree";
        ParseObjectsToXML("Environment/Trees/Firs", xmlTextWriter, "firs", "fir", rot, 1f, 1f, false);

        rot.name = "fir_tree2";
        ParseObjectsToXML("Environment/Trees/Fir2s", xmlTextWriter, "fir2s", "fir2", rot, 1f, 1f, false);

        rot.name = "small_tree/Group001";
        ParseObjectsToXML("Environment/Trees/Tree1s", xmlTextWriter, "tree1s", "tree1", rot, 1f, 1f, false);

        rot.name = "big_tree";
        ParseObjectsToXML("Environment/Trees/Tree2s", xmlTextWriter, "tree2s", "tree2", rot, 1f, 1f, false);

        rot.name = "self";
        ParseObjectsToXML("Environment/Butterflies", xmlTextWriter, "butterflies", "butterfly", rot, 0f, 0f, false);

        rot.name = "bur_main/bur 1";
        ParseObjectsToXML("Environment/Burs", xmlTextWriter, "burs", "bur", rot, 1f, 1f, false);

        rot.name = "stone5_main";
        ParseObjectsToXML("Environment/Stones/Stone5s", xmlTextWriter, "stone5s", "stone5", rot, 1f, 1f, false);

        rot.name = "stone6_main";
        ParseObjectsToXML("Environment/Stones/Stone6s", xmlTextWriter, "stone6s", "stone6", rot, 1f, 1f, false);


        rot.name = "main/stone7 1";
        ParseObjectsToXML("Environment/Stones/Stone7s", xmlTextWriter, "stone7s", "stone7", rot, 1f, 1f, false);

        rot.name = "self";
        ParseObjectsToXML("Environment/Boards", xmlTextWriter, "boards", "board", rot, 0f, 0f, true);


        ParseObjectsToXML("Environment/Foods/Amanitas", xmlTextWriter, "amanitas", "amanita", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Foods/Boletuses", xmlTextWriter, "boletuses", "boletus", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Foods/Apples", xmlTextWriter, "apples", "apple", rot, 0.6f, 0.6f, false);
        ParseObjectsToXML("Environment/Foods/Pears", xmlTextWriter, "pears", "pear", rot, 1f, 1f, false);

        ParseObjectsToXML("Environment/Bears", xmlTextWriter, "bears", "bear", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Wolfs", xmlTextWriter, "wolfs", "wolf", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/SpringBoards", xmlTextWriter, "springboards", "springboard", rot, 1f, 1f, false);

        // End start Document
        xmlTextWriter.WriteEndDocument();

        // Returns the whole XML document held by the StringWriter.
        return stringWriter.ToString();
    }

    // Randomize map - write down random coordinates, map needs to be blocked
    string CreateRandomLevelData () {

        // Define XML document.
        StringWriter stringWriter = new StringWriter();
        // Same document frame as CreateLevelData, but the shared rot gains Rand flags and the
        // scale arguments become ranges, so later groups inherit whatever an earlier block set.
        XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);

        // Start Document
        xmlTextWriter.WriteStartDocument();
        xmlTextWriter.WriteStartElement("leveldata");
        xmlTextWriter.WriteWhitespace("\n  ");

        Rotation rot = new Rotation();

        rot.name = "self";
        ParseObjectsToXML("Environment/Walls", xmlTextWriter, "walls", "wall", rot, 0f, 0f, false);
        // Unequal bounds write a scale element with max 3 and min 2 attributes instead of a
        // measured value.
        ParseObjectsToXML("Environment/Swamps", xmlTextWriter, "swamps", "swamp", rot, 2f, 3f, false);
        ParseObjectsToXML("Environment/Rivers", xmlTextWriter, "rivers", "river", rot, 0f, 0f, false);
        // Equal bounds of 2.5 take the single-scale branch, which writes the measured
        // localScale.x, not 2.5.
        ParseObjectsToXML("Environment/Logs", xmlTextWriter, "logs", "log", rot, 2.5f, 2.5f, false);

        // From here on Y is random between -359 and 359 for sands, landstones and both flower
        // groups, since nothing clears the flag until the stumps block.
        rot.rotYRand = true;
        rot.rotYMin = -359f;
        rot.rotYMax = 359f;
        ParseObjectsToXML("Environment/Sands", xmlTextWriter, "sands", "sand", rot, 1f, 1.5f, false);
        ParseObjectsToXML("Environment/Landstones", xmlTextWriter, "stone_planes", "stone_plane", rot, 1f, 2f, false);

        ParseObjectsToXML("Environment/Flowers/Flower1s", xmlTextWriter, "flower1s", "flower1", rot, 0.1f, 0.5f, false);
        ParseObjectsToXML("Environment/Flowers/Flower2s", xmlTextWriter, "flower2s", "flower2", rot, 0.1f, 0.5f, false);


        // Stumps, grass and bushes each randomize only Z; the assignments repeat for every group,
        // so their order can be changed without changing the result.
        rot.name = "stump_main/stump 1";
        rot.rotXRand = false;
        rot.rotYRand = false;
        rot.rotZRand = true;
        rot.rotZMin = -359f;
        rot.rotZMax = 359f;
        ParseObjectsToXML("Environment/Stumps", xmlTextWriter, "stumps", "stump", rot, 0.5f, 1f, false);

        rot.name = "bush/grass_bush 1";
        rot.rotXRand = false;
        rot.rotYRand = false;
        rot.rotZRand = true;
        rot.rotZMin = -359f;
        rot.rotZMax = 359f;
        ParseObjectsToXML("Environment/Grass", xmlTextWriter, "grasses", "grass", rot , 0.4f, 1.2f, false);

        rot.name = "bush_main/bush 1";
        rot.rotXRand = false;
        rot.rotYRand = false;
        rot.rotZRand = true;
        rot.rotZMin = -359f;
        rot.rotZMax = 359f;
        ParseObjectsToXML("Environment/Bushes", xmlTextWriter, "bushes", "bush", rot, 0.4f, 0.7f, false);


        rot.name = "fir_tree";
        // Firs get X between 265 and 275, Y between -5 and 5 and Z over the full range; fir2s and
        // big trees below inherit all three ranges unchanged.
        rot.rotXRand = true;
        rot.rotXMin = 265f;
        rot.rotXMax = 275f;
        rot.rotYRand = true;
        rot.rotYMin = -5f;
        rot.rotYMax = 5f;
        rot.rotZRand = true;
        rot.rotZMin = -359f;
        rot.rotZMax = 359f;
        ParseObjectsToXML("Environment/Trees/Firs", xmlTextWriter, "firs", "fir", rot, 0.4f, 0.6f, false);

        rot.name = "fir_tree2";
        ParseObjectsToXML("Environment/Trees/Fir2s", xmlTextWriter, "fir2s", "fir2", rot, 0.6f, 0.8f, false);

        rot.name = "big_tree";
        ParseObjectsToXML("Environment/Trees/Tree2s", xmlTextWriter, "tree2s", "tree2", rot, 0.3f, 0.5f, false);

        // Small trees get a new X range of -5 to 5 but keep the Y and Z ranges set for the firs.
        rot.rotXMin = -5f;
        rot.rotXMax = 5f;
        rot.name = "small_tree/Group001";
        ParseObjectsToXML("Environment/Trees/Tree1s", xmlTextWriter, "tree1s", "tree1", rot, 0.4f, 0.6f, false);

        rot.name = "self";
        // Butterflies randomize only Y, and their scaleMin of 0 means no scale element is written.
        rot.rotXRand = false;
        rot.rotYRand = true;
        rot.rotYMin = -359f;
        rot.rotYMax = 359f;
        rot.rotZRand = false;
        ParseObjectsToXML("Environment/Butterflies", xmlTextWriter, "butterflies", "butterfly", rot, 0f, 0f, false);


        rot.name = "bur_main/bur 1";
        // Burs randomize only X over the full range.
        rot.rotXRand = true;
        rot.rotXMin = -359f;
        rot.rotXMax = 359f;
        rot.rotYRand = false;
        rot.rotZRand = false;
        ParseObjectsToXML("Environment/Burs", xmlTextWriter, "burs", "bur", rot, 0.5f, 0.9f, false);

        rot.name = "stone5_main";
        // The three stone groups randomize only Z and differ only in rotation name and scale
        // range.
        rot.rotXRand = false;
        rot.rotYRand = false;
        rot.rotZRand = true;
        rot.rotZMin = -359f;
        rot.rotZMax = 359f;
        ParseObjectsToXML("Environment/Stones/Stone5s", xmlTextWriter, "stone5s", "stone5", rot, 0.2f, 0.5f, false);

        rot.name = "stone6_main";
        ParseObjectsToXML("Environment/Stones/Stone6s", xmlTextWriter, "stone6s", "stone6", rot, 0.05f, 0.3f, false);

        rot.name = "main/stone7 1";
        ParseObjectsToXML("Environment/Stones/Stone7s", xmlTextWriter, "stone7s", "stone7", rot, 0.4f, 0.7f, false);

        rot.name = "self";
        // Boards and foods get no random angles; with equal scale bounds they store the measured
        // localScale.x.
        rot.rotXRand = false;
        rot.rotYRand = false;
        rot.rotZRand = false;
        ParseObjectsToXML("Environment/Boards", xmlTextWriter, "boards", "board", rot, 1f, 1f, false);


        ParseObjectsToXML("Environment/Foods/Amanitas", xmlTextWriter, "amanitas", "amanita", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Foods/Boletuses", xmlTextWriter, "boletuses", "boletus", rot, 1f, 1f, false);
        ParseObjectsToXML("Environment/Foods/Apples", xmlTextWriter, "apples", "apple", rot, 0.6f, 0.6f, false);
        ParseObjectsToXML("Environment/Foods/Pears", xmlTextWriter, "pears", "pear", rot, 1f, 1f, false);

        // End start Document
        xmlTextWriter.WriteEndDocument();

        // Returns the finished XML text for CreateXML to write.
        return stringWriter.ToString();
    }

    /// <summary>
    /// Builds one LevelObject per active direct child of the object at objsPath, recording the
    /// path, the given name, world position, the rotation chosen by rot.name, scale according to
    /// the flags, an optional hint id and any patrol waypoints.
    /// </summary>
    LevelObject[] CreateLevelObjectsArray (string objsPath, string name, Rotation rot, float scaleMin, float scaleMax, bool detailedScale, bool hint) {

        // GameObject.Find matches only active objects and returns null when nothing matches, so
        // each path must name an active object in the scene.
        mainParent = GameObject.Find(objsPath);

        // GetComponentsInChildren includes the parent's own Transform at index 0, lists
        // descendants depth first and leaves out inactive ones.
        objs = mainParent.GetComponentsInChildren<Transform>();

        // A length of 1 means only the parent was found, so the group exports as an empty array.
        if(objs.Length <= 1) {
            return new LevelObject[0];
        }

        // Size of allocated array of LevelObjects
        res = new LevelObject[mainParent.transform.childCount];

        // First child from the objs array
        parent = objs[1].parent.gameObject;

        // i counts the records stored, while j walks every Transform found.
        int i = 0;
        // Starting at 1 skips the parent itself.
        for(int j = 1; j < objs.Length; j++) {

            // Get transform from objs array
            obj = objs[j];
            // Obj is not a direct child of the parent object
            if(obj.parent.gameObject != parent) {
                // Deeper descendants, such as parts inside a tree, are skipped, so each group
                // member becomes exactly one record.
                continue;
            }

            // New level object
            levelObj = new LevelObject();

            // Write path to this object
            levelObj.hierPath = objsPath;
            // Set name
            levelObj.name = name;


            // Set position
            levelObj.posX = obj.position.x;
            levelObj.posY = obj.position.y;
            levelObj.posZ = obj.position.z;

            // The rotation source name is stored with the record so a reader knows which transform
            // the angles belong to.
            levelObj.rotationName = rot.name;
            // "self" reads the object's world rotation as Euler angles, each in the range 0 to
            // 360.
            if(rot.name == "self"){
                levelObj.rotX = obj.rotation.eulerAngles.x;
                levelObj.rotY = obj.rotation.eulerAngles.y;
                levelObj.rotZ = obj.rotation.eulerAngles.z;
            } else {
                // Every member of the group must have a descendant at this path, because its local
                // rotation is read without a check.
                child = obj.Find(rot.name);
                levelObj.rotX = child.localRotation.eulerAngles.x;
                levelObj.rotY = child.localRotation.eulerAngles.y;
                levelObj.rotZ = child.localRotation.eulerAngles.z;
            }

            // Set scale of the calculated object instance (overridden)
            if(detailedScale) {
                // detailedScale keeps all three axes of the local scale.
                levelObj.scaleX = obj.localScale.x;
                levelObj.scaleY = obj.localScale.y;
                levelObj.scaleZ = obj.localScale.z;
            } else if (scaleMin > float.Epsilon) {

                // Otherwise a positive scaleMin stores a single uniform scale from the x axis, and
                // a scaleMin of 0 stores none.
                levelObj.scale = obj.localScale.x;
            }

            // Get message id if hint script found.
            if(hint) {
                // With hint set, every member must carry a Hint component whose messageID becomes
                // the record id.
                hintScript = obj.GetComponent<Hint>();
                levelObj.id = hintScript.messageID;
            }
        

            // Serialize AI patrol waypoints if AI script found
            ai = obj.GetComponent<EnemyAI>();
            // Only objects with an EnemyAI component get waypoints; each patrol point's x, y and z
            // are copied into a new Waypoint.
            if(ai != null) {
                int waypointsCount = ai.patrolWayPoints.Length;

                levelObj.waypoints = new Waypoint[waypointsCount];

                for(int j2 = 0; j2 < waypointsCount; j2++) {
                    levelObj.waypoints[j2] = new Waypoint();
                    levelObj.waypoints[j2].posX = ai.patrolWayPoints[j2].x;
                    levelObj.waypoints[j2].posY = ai.patrolWayPoints[j2].y;
                    levelObj.waypoints[j2].posZ = ai.patrolWayPoints[j2].z;
                }
            }

            // res was sized by childCount, which also counts inactive children, so i can stay
            // below its length.
            res[i] = levelObj;

            i++;
        }

        // Inactive children are not found above, so the array keeps only the ones filled.
        Array.Resize(ref res, i);
        return res;
        
    }

    /// <summary>
    /// Same walk and field mapping as CreateLevelObjectsArray, but it returns a List, builds a new
    /// one on each call and has no hint handling.
    /// </summary>
    List<LevelObject> CreateLevelObjectsList (string objsPath, string name, Rotation rot, float scaleMin, float scaleMax, bool detailedScale) {

        List<LevelObject> levelObjs = new List<LevelObject>();

        objs = GameObject.Find(objsPath).GetComponentsInChildren<Transform>();

        // Only the parent was found, so an empty list is returned.
        if(objs.Length <= 1) {
            return levelObjs;
        }


        // First child from the objs array
        parent = objs[1].parent.gameObject;

        for(int j = 1; j < objs.Length; j++) {

            // Get transform from objs array
            obj = objs[j];
            // Obj is not a direct child of the parent object
            if(obj.parent.gameObject != parent) {
                // Only direct children of the group object become records.
                continue;
            }

            // New level object
            levelObj = new LevelObject();

            // Write path to this object
            levelObj.hierPath = objsPath;
            // Set name
            levelObj.name = name;


            // Set position
            levelObj.posX = obj.position.x;
            levelObj.posY = obj.position.y;
            levelObj.posZ = obj.position.z;

            levelObj.rotationName = rot.name;
            // "self" reads world rotation; any other name reads the named descendant's local
            // rotation.
            if(rot.name == "self"){
                levelObj.rotX = obj.rotation.eulerAngles.x;
                levelObj.rotY = obj.rotation.eulerAngles.y;
                levelObj.rotZ = obj.rotation.eulerAngles.z;
            } else {
                child = obj.Find(rot.name);
                levelObj.rotX = child.localRotation.eulerAngles.x;
                levelObj.rotY = child.localRotation.eulerAngles.y;
                levelObj.rotZ = child.localRotation.eulerAngles.z;
            }

            // Set scale of the calculated object instance (overridden)
            if(detailedScale) {
                // Three-axis scale for detailed groups, one uniform x scale when scaleMin is
                // positive, nothing otherwise.
                levelObj.scaleX = obj.localScale.x;
                levelObj.scaleY = obj.localScale.y;
                levelObj.scaleZ = obj.localScale.z;
            } else if (scaleMin > float.Epsilon) {
                levelObj.scale = obj.localScale.x;
            }
        

            // Serialize AI patrol waypoints if AI script found
            ai = obj.GetComponent<EnemyAI>();
            // Patrol points are copied point by point for enemies only.
            if(ai != null) {
                int waypointsCount = ai.patrolWayPoints.Length;

                levelObj.waypoints = new Waypoint[waypointsCount];

                for(int i = 0; i < waypointsCount; i++) {
                    levelObj.waypoints[i] = new Waypoint();
                    levelObj.waypoints[i].posX = ai.patrolWayPoints[i].x;
                    levelObj.waypoints[i].posY = ai.patrolWayPoints[i].y;
                    levelObj.waypoints[i].posZ = ai.patrolWayPoints[i].z;
                }
            }

            // Records are appended in hierarchy order.
            levelObjs.Add(levelObj);
            
        }

        return levelObjs;
        
    }

    /// <summary>
    /// Writes one group element named objsName holding an objName element per active direct child:
    /// world position, a rotation element tagged with rot.name, and a scale element when the scale
    /// arguments call for one. Numbers are written with ToString's default formatting.
    /// </summary>
    void ParseObjectsToXML (string objsPath, XmlTextWriter xmlTextWriter,string objsName ,string objName, Rotation rot ,float scaleMin, float scaleMax, bool detailedScale) {

        Transform[] objs = GameObject.Find(objsPath).GetComponentsInChildren<Transform>();

        // An empty group writes nothing at all, not even an empty group element.
        if(objs.Length <= 1) {
            return;
        }

        // First child from the objs array
        parent = objs[1].parent.gameObject;


        // Write objs from objs array
        xmlTextWriter.WriteWhitespace("\n  ");
        // The group element stays open until after the loop, so every object element is nested
        // inside it.
        xmlTextWriter.WriteStartElement(objsName);


        // There is the parent object
        // First child is at index 1
        int count = 0;
        for(int i = 1; i < objs.Length; i++) {

            // Get and parse nth child
            obj = objs[i];

            // Not direct child
            if(obj.parent.gameObject != parent) {
                continue;
            }

            // count only includes direct children and feeds the log line after the loop.
            count ++;

            xmlTextWriter.WriteWhitespace("\n  \t");
            xmlTextWriter.WriteStartElement(objName);

            xmlTextWriter.WriteWhitespace("\n  \t\t");
            // Positions are world coordinates, whatever the rotation source is.
            xmlTextWriter.WriteElementString("posx", obj.position.x.ToString());
            xmlTextWriter.WriteWhitespace("\n  \t\t");
            xmlTextWriter.WriteElementString("posy", obj.position.y.ToString());
            xmlTextWriter.WriteWhitespace("\n  \t\t");
            xmlTextWriter.WriteElementString("posz", obj.position.z.ToString());
            
            xmlTextWriter.WriteWhitespace("\n  \t\t");
            // The name attribute records which transform the angles below were read from, or
            // "self".
            xmlTextWriter.WriteStartElement("rotation");
            xmlTextWriter.WriteAttributeString("name", rot.name);

            // Randoms for map randomizer.
            xmlTextWriter.WriteWhitespace("\n  \t\t\t");
            // A random axis writes min and max attributes with the literal value "rand"; otherwise
            // the measured angle goes through WriteXMLFloat.
            if(rot.rotXRand){
                xmlTextWriter.WriteStartElement("rotx");
                xmlTextWriter.WriteAttributeString("min", rot.rotXMin.ToString());
                xmlTextWriter.WriteAttributeString("max", rot.rotXMax.ToString());
                xmlTextWriter.WriteValue("rand");
                xmlTextWriter.WriteEndElement();
            }else if(rot.name == "self"){
                // Measured world angle of the object itself, in the range 0 to 360.
                WriteXMLFloat(xmlTextWriter, "rotx", obj.rotation.eulerAngles.x);
            } else {
                // The named descendant must exist under every object, as in the array builder.
                child = obj.Find(rot.name);
                WriteXMLFloat(xmlTextWriter, "rotx", child.localRotation.eulerAngles.x);
            }

            xmlTextWriter.WriteWhitespace("\n  \t\t\t");
            if(rot.rotYRand){
                xmlTextWriter.WriteStartElement("roty");
                xmlTextWriter.WriteAttributeString("min", rot.rotYMin.ToString());
                xmlTextWriter.WriteAttributeString("max", rot.rotYMax.ToString());
                xmlTextWriter.WriteValue("rand");
                xmlTextWriter.WriteEndElement();
            }else if(rot.name == "self"){
                WriteXMLFloat(xmlTextWriter, "roty", obj.rotation.eulerAngles.y);
            }else {
                child = obj.Find(rot.name);
                WriteXMLFloat(xmlTextWriter, "roty", child.localRotation.eulerAngles.y);
            }

            xmlTextWriter.WriteWhitespace("\n  \t\t\t");
            if(rot.rotZRand){
                xmlTextWriter.WriteStartElement("rotz");
                xmlTextWriter.WriteAttributeString("min", rot.rotZMin.ToString());
                xmlTextWriter.WriteAttributeString("max", rot.rotZMax.ToString());
                xmlTextWriter.WriteValue("rand");
                xmlTextWriter.WriteEndElement();
            }else if(rot.name == "self"){
                WriteXMLFloat(xmlTextWriter, "rotz", obj.rotation.eulerAngles.z);
            }else {
                child = obj.Find(rot.name);
                WriteXMLFloat(xmlTextWriter, "rotz", child.localRotation.eulerAngles.z);
            }

            xmlTextWriter.WriteWhitespace("\n  \t\t");
            // Closes the rotation element before any scale is written.
            xmlTextWriter.WriteEndElement();

            

            // Detailed scale writes x, y and z child elements and ignores the scale bounds.
            if(detailedScale) {
                xmlTextWriter.WriteWhitespace("\n  \t\t");
                xmlTextWriter.WriteStartElement("scale");
                xmlTextWriter.WriteElementString("x", obj.localScale.x.ToString());
                xmlTextWriter.WriteElementString("y", obj.localScale.y.ToString());
                xmlTextWriter.WriteElementString("z", obj.localScale.z.ToString());
                xmlTextWriter.WriteEndElement();
            } else {
                // A scaleMin of 0 or below float.Epsilon writes no scale element.
                if (scaleMin > float.Epsilon) {
                    xmlTextWriter.WriteWhitespace("\n  \t\t");
                    // One scale for every axes
                    if(scaleMin == scaleMax) {
                        xmlTextWriter.WriteElementString("scale", obj.localScale.x.ToString());
                    } 
                    // Random scale for every axes not the same for any axis x, y, z
                    else {
                        xmlTextWriter.WriteStartElement("scale");
                        xmlTextWriter.WriteAttributeString("max", scaleMax.ToString());
                        xmlTextWriter.WriteAttributeString("min", scaleMin.ToString());
                        xmlTextWriter.WriteEndElement();
                    }
                }
            }

        
            
            xmlTextWriter.WriteWhitespace("\n  \t");
            xmlTextWriter.WriteEndElement();
        }

        // Logs how many objects the group produced.
        Debug.Log("Parsed objects: " + objsName + " COUNT: " + count);

        // Write all xml end tags
        xmlTextWriter.WriteWhitespace("\n  ");
        // Closes the group element opened before the loop.
        xmlTextWriter.WriteEndElement();

        xmlTextWriter.WriteWhitespace("\n  ");
    }

    /// <summary>
    /// Values at or below 0.01 are written as "0", so an angle of 0.005 becomes "0" while 359.99
    /// stays "359.99"; values close to 360 are not rounded down to 0.
    /// </summary>
    void WriteXMLFloat (XmlTextWriter xmlTextWriter, string name, float val) {
        if(val <= 0.01) {
            xmlTextWriter.WriteElementString(name, "0");
        } else {
            xmlTextWriter.WriteElementString(name, val.ToString());
        }
    }
}
