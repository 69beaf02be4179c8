/*
 * Runs the main menu scene: it fills every caption from GameManager.I18N with a font chosen by
 * language, marks the current language toggle, and opens and closes the settings, language,
 * credits, rate, shop, slingshot, quit and message panels. EnableUI swaps the normal background
 * and main buttons for a blurred one while a top-level panel is open, and closing that panel turns
 * them back on. Google Play Games sign-in, sign-out and saved-game loading go through GameManager,
 * with results arriving in a callback or a polling coroutine. The map button starts an
 * asynchronous load whose percentage Update shows; before that, Update maps Escape to closing an
 * open panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using System.Collections;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.Analytics;

public class MenuController : MonoBehaviour {

    public AudioMixer mixer;
    public GameObject settingsPanel;
    public GameObject quitPanel;
    public GameObject quit;
    public GameObject languagePanel;
    public GameObject creditsPanel;
    public GameObject ratePanel;
    public GameObject shopPanel;
    public GameObject messagePanel;
    public GameObject preloadPanel;
    public GameObject normImage;
    public GameObject blurImage;
    /// <summary>
    /// Its on/off state mirrors gPlayConnected, and gPlayLoadButton is interactable only while
    /// connected.
    /// </summary>
    public ToggleButton gPlayButton;
    public Button configButton;
    public Button mapButton;
    public Button rateButton;
    public Button shopButton;
    public Button okMessageButton;
    public Button gPlayLoadButton;
    public GameObject slingshotPanel;
    public Button slingshotButton;

    public Text settingsCaption;
    public Text musicCaption;
    public Text effectsCaption;
    public Text languageCaption;
    public Text languageWindowCaption;
    [HideInInspector]
    public Toggle engToggle;
    [HideInInspector]
    public Toggle deToggle;
    [HideInInspector]
    public Toggle ruToggle;
    [HideInInspector]
    public Toggle csToggle;
    [HideInInspector]
    public Toggle daToggle;
    [HideInInspector]
    public Toggle nlToggle;
    [HideInInspector]
    public Toggle esToggle;
    [HideInInspector]
    public Toggle frToggle;
    [HideInInspector]
    public Toggle itToggle;
    [HideInInspector]
    public Toggle plToggle;
    [HideInInspector]
    public Toggle ptToggle;
    [HideInInspector]
    public Toggle svToggle;
    [HideInInspector]
    public Toggle trToggle;
    [HideInInspector]
    public Toggle cnToggle;
    [HideInInspector]
    public Toggle twToggle;
    [HideInInspector]
    public Toggle jaToggle;
    [HideInInspector]
    public Toggle koToggle;
    public Text controlCaption;
    public Text touchCaption;
    public Text joyCaption;
    public Text gyroCaption;
    public Text buttonsCaption;
    public Text credCaption;

    public Text creditsCaption;
    public Text quitCaption;
    public Text leftCaption;
    public Text rightCaption;
    public Text rateCaption;
    public Text loadingCaption;
    public Text progrCaption;
    public Text artCaption;
    public Text musicianCaption;
    public Text sfxCaption;
    public Text musicianDesc;
    public Text sfxDesc;
    public Text shopText;
    public Text messageText;
    public Text preloadCaption;

    public Font normalFont;
    public Font cnFont;
    public Font jaFont;
    public Font koFont;

    private Animator settingsAnim;
    private Animator quitAnim;
    private GameManager GM;
    /// <summary>
    /// Supplies the animator trigger ids used to play the settings and quit panels' closing
    /// animations.
    /// </summary>
    private HashIDs hash;
    private AsyncOperation async;
    /// <summary>
    /// loading, async and progress are shared by MapButtonClicked and Update. Once loading is set,
    /// Escape is ignored, and progress only grows, so the shown percentage never goes back.
    /// </summary>
    private bool loading = false;
    private int progress = 0;
    private int currProgress = 0;
    /// <summary>
    /// Localized strings cached by SetTexts for the saved-game message panel, so a language change
    /// refreshes them too.
    /// </summary>
    private string no_internet;
    private string loadingText;

    private void Awake () {
        GM = GameManager.Instance;
        GM.OnStateChange += HandleOnStateChange;
        settingsAnim = settingsPanel.GetComponent<Animator> ();
        quitAnim = quitPanel.GetComponent<Animator>();
        hash = GetComponent<HashIDs> ();
    }

    private void Start () {
        GM.SetAllSounds ();

        // timeScale is static and survives scene loads; if it were left at zero, the
        // WaitForSeconds in InactiveWindow would never finish.
        if (Time.timeScale == 0) {
            Time.timeScale = 1f;
        }
        SetTexts ();
        SetLanguages ();
        preloadPanel.SetActive (false);
        loading = false;
        preloadCaption.text = string.Empty;
        // The shop button stays hidden once ads are removed, and the slingshot button starts
        // hidden on every menu load.
        if (GM.no_ads) {
            shopButton.gameObject.SetActive (false);
        }
        slingshotButton.gameObject.SetActive (false);
        // A player who was connected before is re-authenticated without touching the menu.
        // GPActivate(false) does nothing if Play Games is already active this session.
        if (GM.gPlayConnected) {
            GPActivate (false);
        } else {
            gPlayButton.SetOffState ();
            gPlayLoadButton.interactable = false;
        }
    }

    /// <summary>
    /// Receives the outcome of Social.Active.Authenticate. Success marks Play Games active,
    /// initializes the save system and enables the load button; failure leaves both off and sends
    /// an analytics event. Either way the result is stored under gplay_connected and saved at once,
    /// so the next start knows whether to sign in again.
    /// </summary>
    private void GPAuthCallback (bool res) {
        if (res) {
            Debug.Log ("GP LOGIN SUCCESS!");
            GM.GPActivated = true;
            GM.InitSaveSystem ();
            GM.gPlayConnected = true;
            gPlayButton.SetOnState ();
            gPlayLoadButton.interactable = true;
            PlayerPrefsX.SetBool ("gplay_connected", true);
            PlayerPrefs.Save ();
        } else {
            GM.gPlayConnected = false;
            gPlayButton.SetOffState ();
            gPlayLoadButton.interactable = false;
            Analytics.CustomEvent ("gp_login_fail");
            Debug.Log ("GP LOGIN FAILURE!");
            PlayerPrefsX.SetBool ("gplay_connected", false);
            PlayerPrefs.Save ();
        }
    }

    /// <summary>
    /// With fromMenu false it signs in only when Play Games is not yet active. With fromMenu true
    /// it signs in when not active, signs out when active and connected, and does nothing when
    /// active but not connected. Sign-in enables saved games, activates the platform and waits for
    /// GPAuthCallback, while sign-out clears the state at once and persists it.
    /// </summary>
    public void GPActivate (bool fromMenu) {
        if (GM.GPActivated && !fromMenu) {
            return;
        }
        if (!fromMenu || (fromMenu && !GM.GPActivated)) {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ()
                .EnableSavedGames ().Build ();

            PlayGamesPlatform.InitializeInstance (config);
            PlayGamesPlatform.Activate ();
            Social.Active.Authenticate (Social.localUser, GPAuthCallback);
        } else if (fromMenu && GM.gPlayConnected) {
            PlayGamesPlatform.Instance.SignOut ();
            GM.gPlayConnected = false;
            GM.GPActivated = false;
            gPlayButton.SetOffState ();
            gPlayLoadButton.interactable = false;
            PlayerPrefsX.SetBool ("gplay_connected", false);
            PlayerPrefs.Save ();

        }
    }

    /// <summary>
    /// Public so it can rerun after a language change. Each caption is read fresh from
    /// GameManager.I18N, and fonts are reapplied last so the new text renders in a matching font.
    /// </summary>
    public void SetTexts () {
        settingsCaption.text = GameManager.I18N [Messages.SETTINGS].ToString ();
        musicCaption.text = GameManager.I18N [Messages.MUSIC_VOLUME].ToString ();
        effectsCaption.text = GameManager.I18N [Messages.EFFECTS_VOLUME].ToString ();
        languageCaption.text = GameManager.I18N [Messages.LANGUAGE].ToString ();
        // The language window title reuses the caption just set rather than a separate key.
        languageWindowCaption.text = languageCaption.text;
        controlCaption.text = GameManager.I18N [Messages.CONTROL_TYPE].ToString ();
        touchCaption.text = GameManager.I18N [Messages.TOUCHPAD].ToString ();
        joyCaption.text = GameManager.I18N [Messages.JOYSTICK].ToString ();
        gyroCaption.text = GameManager.I18N [Messages.GYROSCOPE].ToString ();
        buttonsCaption.text = GameManager.I18N [Messages.BUTTONS].ToString ();
        credCaption.text = GameManager.I18N [Messages.CREDITS].ToString ();
        creditsCaption.text = GameManager.I18N [Messages.CREDITS].ToString ();
        quitCaption.text = GameManager.I18N [Messages.QUIT].ToString ();
        leftCaption.text = GameManager.I18N [Messages.LEFT].ToString ();
        rightCaption.text = GameManager.I18N [Messages.RIGHT].ToString ();
        rateCaption.text = GameManager.I18N [Messages.RATE].ToString ();
        loadingCaption.text = GameManager.I18N [Messages.LOADING].ToString ();
        progrCaption.text = GameManager.I18N [Messages.PROGR_DESC].ToString ();
        artCaption.text = GameManager.I18N [Messages.ART_DESC].ToString ();
        musicianCaption.text = GameManager.I18N [Messages.MUSIC].ToString ();
        sfxCaption.text = GameManager.I18N [Messages.SOUND_FX].ToString ();
        musicianDesc.text = GameManager.I18N [Messages.MUSIC_NAME].ToString ();
        sfxDesc.text = GameManager.I18N [Messages.SOUND_NAME].ToString ();
        shopText.text = GameManager.I18N [Messages.ADS].ToString ();
        no_internet = GameManager.I18N [Messages.NO_INTERNET].ToString ();
        loadingText = GameManager.I18N [Messages.LOADING].ToString ();

        SetFonts ();
    }

    /// <summary>
    /// Every translated caption gets the same font: cnFont for both Chinese variants, jaFont or
    /// koFont for Japanese or Korean, normalFont for anything else. A caption added to SetTexts
    /// needs a line in all four branches here, or it keeps its old font.
    /// </summary>
    private void SetFonts () {
        if (GameManager.gameLang == "zh-cn" || GameManager.gameLang == "zh-tw") {
            settingsCaption.font = cnFont;
            musicCaption.font = cnFont;
            effectsCaption.font = cnFont;
            languageCaption.font = cnFont;
            languageWindowCaption.font = cnFont;
            controlCaption.font = cnFont;
            touchCaption.font = cnFont;
            joyCaption.font = cnFont;
            gyroCaption.font = cnFont;
            buttonsCaption.font = cnFont;
            credCaption.font = cnFont;
            creditsCaption.font = cnFont;
            quitCaption.font = cnFont;
            leftCaption.font = cnFont;
            rightCaption.font = cnFont;
            rateCaption.font = cnFont;
            loadingCaption.font = cnFont;
            progrCaption.font = cnFont;
            artCaption.font = cnFont;
            musicianCaption.font = cnFont;
            sfxCaption.font = cnFont;
            musicianDesc.font = cnFont;
            sfxDesc.font = cnFont;
            shopText.font = cnFont;
        } else if (GameManager.gameLang == "ja") {
            settingsCaption.font = jaFont;
            musicCaption.font = jaFont;
            effectsCaption.font = jaFont;
            languageCaption.font = jaFont;
            languageWindowCaption.font = jaFont;
            controlCaption.font = jaFont;
            touchCaption.font = jaFont;
            joyCaption.font = jaFont;
            gyroCaption.font = jaFont;
            buttonsCaption.font = jaFont;
            credCaption.font = jaFont;
            creditsCaption.font = jaFont;
            quitCaption.font = jaFont;
            leftCaption.font = jaFont;
            rightCaption.font = jaFont;
            rateCaption.font = jaFont;
            loadingCaption.font = jaFont;
            progrCaption.font = jaFont;
            artCaption.font = jaFont;
            musicianCaption.font = jaFont;
            sfxCaption.font = jaFont;
            musicianDesc.font = jaFont;
            sfxDesc.font = jaFont;
            shopText.font = jaFont;
        } else if (GameManager.gameLang == "ko") {
            settingsCaption.font = koFont;
            musicCaption.font = koFont;
            effectsCaption.font = koFont;
            languageCaption.font = koFont;
            languageWindowCaption.font = koFont;
            controlCaption.font = koFont;
            touchCaption.font = koFont;
            joyCaption.font = koFont;
            gyroCaption.font = koFont;
            buttonsCaption.font = koFont;
            credCaption.font = koFont;
            creditsCaption.font = koFont;
            quitCaption.font = koFont;
            leftCaption.font = koFont;
            rightCaption.font = koFont;
            rateCaption.font = koFont;
            loadingCaption.font = koFont;
            progrCaption.font = koFont;
            artCaption.font = koFont;
            musicianCaption.font = koFont;
            sfxCaption.font = koFont;
            musicianDesc.font = koFont;
            sfxDesc.font = koFont;
            shopText.font = koFont;
        } else {
            settingsCaption.font = normalFont;
            musicCaption.font = normalFont;
            effectsCaption.font = normalFont;
            languageCaption.font = normalFont;
            languageWindowCaption.font = normalFont;
            controlCaption.font = normalFont;
            touchCaption.font = normalFont;
            joyCaption.font = normalFont;
            gyroCaption.font = normalFont;
            buttonsCaption.font = normalFont;
            credCaption.font = normalFont;
            creditsCaption.font = normalFont;
            quitCaption.font = normalFont;
            leftCaption.font = normalFont;
            rightCaption.font = normalFont;
            rateCaption.font = normalFont;
            loadingCaption.font = normalFont;
            progrCaption.font = normalFont;
            artCaption.font = normalFont;
            musicianCaption.font = normalFont;
            sfxCaption.font = normalFont;
            musicianDesc.font = normalFont;
            sfxDesc.font = normalFont;
            shopText.font = normalFont;
        }
    }

    /// <summary>
    /// Pins the state to MAIN_MENU whenever GameManager raises a state change while this menu is
    /// alive.
    /// </summary>
    private void HandleOnStateChange () {
        GM.SetGameState (GameState.MAIN_MENU);
    }

    // GameManager outlives the scene, so the handler leaves with this controller.
    private void OnDestroy () {
        GM.OnStateChange -= HandleOnStateChange;
    }

    public void MapButtonClicked () {
        preloadPanel.SetActive (true);
        loading = true;
        // Setting loading makes Update show progress and stop handling Escape until the scene
        // swaps.
        async = SceneManager.LoadSceneAsync ("Map");
    }

    public void ConfigButtonClicked () {
        EnableUI (false);
        settingsPanel.SetActive (true);
    }

    public void SlingshotButtonClicked () {
        EnableUI (false);
        slingshotPanel.SetActive (true);
    }

    public void RateButtonClicked () {
        EnableUI (false);
        ratePanel.SetActive (true);
    }

    public void ShopButtonClicked () {
        EnableUI (false);
        shopPanel.SetActive (true);
    }

    /// <summary>
    /// Dismisses the saved-game message and brings back the main UI that LoadSavedGame turned off.
    /// </summary>
    public void CloseMessagePanel () {
        EnableUI (true);
        messagePanel.SetActive (false);
    }

    /// <summary>
    /// The language and credits panels replace the settings panel rather than stacking over it, so
    /// the main UI stays disabled until settings are closed.
    /// </summary>
    public void LanguageButtonClicked () {
        settingsPanel.SetActive (false);
        languagePanel.SetActive (true);
    }

    public void CloseLanguages () {
        languagePanel.SetActive (false);
        settingsPanel.SetActive (true);
    }

    public void CloseSlingshotPanel () {
        EnableUI (true);
        slingshotPanel.SetActive (false);
    }

    /// <summary>
    /// Turns on the toggle matching the stored language code; an unknown code turns none on.
    /// </summary>
    private void SetLanguages () {
        if (GameManager.gameLang == "en") {
            engToggle.isOn = true;
        } else if (GameManager.gameLang == "de") {
            deToggle.isOn = true;
        } else if (GameManager.gameLang == "ru") {
            ruToggle.isOn = true;
        } else if (GameManager.gameLang == "es") {
            esToggle.isOn = true;
        } else if (GameManager.gameLang == "fr") {
            frToggle.isOn = true;
        } else if (GameManager.gameLang == "it") {
            itToggle.isOn = true;
        } else if (GameManager.gameLang == "pt") {
            ptToggle.isOn = true;
        } else if (GameManager.gameLang == "sv") {
            svToggle.isOn = true;
        } else if (GameManager.gameLang == "da") {
            daToggle.isOn = true;
        } else if (GameManager.gameLang == "nl") {
            nlToggle.isOn = true;
        } else if (GameManager.gameLang == "cs") {
            csToggle.isOn = true;
        } else if (GameManager.gameLang == "pl") {
            plToggle.isOn = true;
        } else if (GameManager.gameLang == "tr") {
            trToggle.isOn = true;
        } else if (GameManager.gameLang == "zh-cn") {
            cnToggle.isOn = true;
        } else if (GameManager.gameLang == "zh-tw") {
            twToggle.isOn = true;
        } else if (GameManager.gameLang == "ja") {
            jaToggle.isOn = true;
        } else if (GameManager.gameLang == "ko") {
            koToggle.isOn = true;
        }
    }

    /// <summary>
    /// Because of the isOn test, a call for a toggle that is off changes nothing: with lang "de",
    /// the language is set only while deToggle is on. SetTexts runs on every call and refreshes the
    /// captions even when nothing changed.
    /// </summary>
    public void LanguageSelected (string lang) {
        if (lang == "en" && engToggle.isOn) {
            GM.SetLanguage ("en");
        } else if (lang == "de" && deToggle.isOn) {
            GM.SetLanguage ("de");
        } else if (lang == "ru" && ruToggle.isOn) {
            GM.SetLanguage ("ru");
        } else if (lang == "es" && esToggle.isOn) {
            GM.SetLanguage ("es");
        } else if (lang == "fr" && frToggle.isOn) {
            GM.SetLanguage ("fr");
        } else if (lang == "it" && itToggle.isOn) {
            GM.SetLanguage ("it");
        } else if (lang == "pt" && ptToggle.isOn) {
            GM.SetLanguage ("pt");
        } else if (lang == "sv" && svToggle.isOn) {
            GM.SetLanguage ("sv");
        } else if (lang == "da" && daToggle.isOn) {
            GM.SetLanguage ("da");
        } else if (lang == "nl" && nlToggle.isOn) {
            GM.SetLanguage ("nl");
        } else if (lang == "cs" && csToggle.isOn) {
            GM.SetLanguage ("cs");
        } else if (lang == "pl" && plToggle.isOn) {
            GM.SetLanguage ("pl");
        } else if (lang == "tr" && trToggle.isOn) {
            GM.SetLanguage ("tr");
        } else if (lang == "zh-cn" && cnToggle.isOn) {
            GM.SetLanguage ("zh-cn");
        } else if (lang == "zh-tw" && twToggle.isOn) {
            GM.SetLanguage ("zh-tw");
        } else if (lang == "ja" && jaToggle.isOn) {
            GM.SetLanguage ("ja");
        } else if (lang == "ko" && koToggle.isOn) {
            GM.SetLanguage ("ko");
        }
        SetTexts ();
    }

    public void CreditsButtonClicked () {
        settingsPanel.SetActive (false);
        creditsPanel.SetActive (true);
    }

    public void CloseCredits () {
        creditsPanel.SetActive (false);
        settingsPanel.SetActive (true);
    }

    public void OpenSlingShotPage () {
        // Closes the panel first, so the main UI is already restored when the player comes back to
        // the app.
        CloseSlingshotPanel ();
        Application.OpenURL ("market://details?id=com.example.slingshot");
    }

    /// <summary>
    /// While a load runs, only the percentage updates. Otherwise Escape closes the first open panel
    /// in this order: settings, languages, credits, rate, shop, slingshot. With none open, it shows
    /// the quit dialog over a disabled main UI.
    /// </summary>
    private void Update () {
        if (loading) {
            if (async != null) {
                // For example, an async.progress of 0.9 floors to 90 and shows "90 %".
                currProgress = (int) Mathf.Floor (async.progress * 100);
                if (progress < currProgress) {
                    progress = currProgress;
                    preloadCaption.text = progress.ToString () + " %";
                }
            }
        } else if (Input.GetKeyDown (KeyCode.Escape) && settingsPanel.activeInHierarchy) {
            CloseSettings ();
        } else if (Input.GetKeyDown (KeyCode.Escape) && languagePanel.activeInHierarchy) {
            CloseLanguages ();
        } else if (Input.GetKeyDown (KeyCode.Escape) && creditsPanel.activeInHierarchy) {
            CloseCredits ();
        } else if (Input.GetKeyDown (KeyCode.Escape) && ratePanel.activeInHierarchy) {
            RateCancelButton ();
        } else if (Input.GetKeyDown (KeyCode.Escape) && shopPanel.activeInHierarchy) {
            CancelShopButton ();
        } else if (Input.GetKeyDown (KeyCode.Escape) && slingshotPanel.activeInHierarchy) {
            CloseSlingshotPanel ();
        } else if (Input.GetKeyDown (KeyCode.Escape)) {
            EnableUI (false);
            quit.SetActive (true);
        }
    }

    /// <summary>
    /// Deactivates the window after CLOSE_WIN_WAIT seconds of scaled time, which gives its closing
    /// animation room to play.
    /// </summary>
    IEnumerator InactiveWindow (GameObject window) {
        yield return new WaitForSeconds (Constants.CLOSE_WIN_WAIT);
        window.SetActive (false);
    }

    public void RateOKButton () {
        ratePanel.SetActive (false);
        EnableUI (true);
        // The rated flag is saved before the external page opens.
        PlayerPrefsX.SetBool ("rated", true);
        PlayerPrefs.Save ();
        Application.OpenURL ("market://details?id=com.example.hedgy");
    }

    public void PrivacyButton () {
        Application.OpenURL ("http://www.studio.example/privacy.html");
    }

    public void RateCancelButton () {
        ratePanel.SetActive (false);
        EnableUI (true);
    }

    /// <summary>
    /// Lets other code show or hide the shop button directly, bypassing the no_ads check in
    /// EnableUI.
    /// </summary>
    public void ShowShopButton (bool val) {
        shopButton.gameObject.SetActive (val);
    }

    public void CancelShopButton () {
        shopPanel.SetActive (false);
        EnableUI (true);
        // Rechecks no_ads after the shop closes, so the button ends hidden once ads are removed.
        if (GM.no_ads) {
            shopButton.gameObject.SetActive (false);
        }
    }

    public void CloseSettings () {
        // The panel stays active until InactiveWindow hides it, so the out animation can play.
        // PlayerPrefs.Save commits any setting changes made while it was open.
        settingsAnim.SetTrigger (hash.settingsOutTrigger);
        StartCoroutine (InactiveWindow (settingsPanel));
        PlayerPrefs.Save ();
        EnableUI (true);
    }

    /// <summary>
    /// With val false it shows the blur and hides every main button; with val true it restores
    /// them.
    /// </summary>
    private void EnableUI (bool val) {
        blurImage.SetActive (!val);
        normImage.SetActive (val);
        mapButton.gameObject.SetActive (val);
        configButton.gameObject.SetActive (val);
        gPlayButton.gameObject.SetActive (val);
        // The shop button follows val except when reshowing with ads removed: val true with no_ads
        // true leaves it hidden, and val false always hides it.
        if (val && !GM.no_ads || (!val)) {
            shopButton.gameObject.SetActive (val);
        }
        rateButton.gameObject.SetActive (val);
    }

    public void CancelQuit () {
        // The quit panel reuses the settings out-trigger id for its own animator.
        quitAnim.SetTrigger (hash.settingsOutTrigger);
        StartCoroutine (InactiveWindow (quit));
        EnableUI (true);
    }

    public void QuitGame () {
        Application.Quit ();
    }

    public void ShowSavedGames () {
        GM.ShowSavedGames ();
    }

    /// <summary>
    /// Offline, the panel shows the cached no-internet text with OK available at once. Online, the
    /// status is set to Started before the coroutine runs so its polling loop waits, and OK stays
    /// hidden until the load ends.
    /// </summary>
    public void LoadSavedGame () {
        EnableUI (false);
        settingsPanel.SetActive (false);
        if (GM.internet) {
            okMessageButton.gameObject.SetActive (false);
            messageText.text = loadingText;
            GM.gameLoadStatus = GameManager.GameLoadStatus.Started;
            okMessageButton.gameObject.SetActive (false);
            messagePanel.SetActive (true);
            StartCoroutine (ProcessGameLoad ());
        } else {
            messageText.text = no_internet;
            okMessageButton.gameObject.SetActive (true);
            messagePanel.SetActive (true);
        }
    }

    /// <summary>
    /// The loop checks once per frame while gameLoadStatus stays Started, and if it never changes,
    /// OK stays hidden. Success shows "OK!", and any other end state reuses the no-internet text.
    /// Only then can the player dismiss the panel through CloseMessagePanel.
    /// </summary>
    IEnumerator ProcessGameLoad () {
        GM.LoadSavedGame ();
        while (GM.gameLoadStatus == GameManager.GameLoadStatus.Started) {
            yield return null;
        }

        if (GM.gameLoadStatus == GameManager.GameLoadStatus.Success) {
            messageText.text = "OK!";
        } else {
            messageText.text = no_internet;
        }

        okMessageButton.gameObject.SetActive (true);
    }
}
