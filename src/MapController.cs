/*
 * Drives the level map scene: on start it plays music, localizes the two captions with a font
 * chosen by language, then walks the level markers to set availability, locks and stars. Play and
 * Back start an asynchronous scene load; Update then shows its percentage and stops reacting to
 * Escape, so the key cannot start a second load. While the controller exists, any GameManager
 * state-change event makes it set the state back to MAP.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapController : MonoBehaviour {

    public GameObject preloadPanel;
    public Text preloadText;
    public Transform fullStar, emptyStar;
    public GameObject levelPoints;
    public GameObject mapEnd;
    public Text continueText;
    public Text loadingText;
    public Font normalFont;
    public Font cnFont;
    public Font jaFont;
    public Font koFont;

    private GameManager GM;
    private MusicHandler MUSIC;
    private AsyncOperation async;
    private bool loading = false;
    private int progress = 0;
    private int currProgress = 0;

    private void Awake () {
        GM = GameManager.Instance;
        MUSIC = MusicHandler.Instance;
        GM.OnStateChange += HandleOnStateChange;
    }

    private void Start () {
        MUSIC.Play ();
        SetTexts ();
        DrawLevels ();
        if (GM.mapEndReached) {
            mapEnd.SetActive (true);
        }
    }

    private void SetTexts () {
        continueText.text = GameManager.I18N [Messages.TO_BE].ToString ();
        loadingText.text = GameManager.I18N [Messages.LOADING].ToString ();

        SetFonts ();
    }

    private void SetFonts () {
        // Both Chinese variants share cnFont, and any language not listed falls back to
        // normalFont.
        if (GameManager.gameLang == "zh-cn" || GameManager.gameLang == "zh-tw") {
            continueText.font = cnFont;
            loadingText.font = cnFont;
        } else if (GameManager.gameLang == "ja") {
            continueText.font = jaFont;
            loadingText.font = jaFont;
        } else if (GameManager.gameLang == "ko") {
            continueText.font = koFont;
            loadingText.font = koFont;
        } else {
            continueText.font = normalFont;
            loadingText.font = normalFont;
        }
    }

    /// <summary>
    /// Only children that have children of their own and a LevelClicker count as markers. With
    /// maxUnlockedLevel 3, marker 4 is locked and shows mapLock. The first marker numbered above
    /// MAX_LEVEL is hidden and ends the loop, so markers after it keep their scene state.
    /// </summary>
    private void DrawLevels () {
        LevelClicker level;
        Transform child;
        int stars;
        for (int i = 0; i < levelPoints.transform.childCount; i++) {
            child = levelPoints.transform.GetChild (i);
            if (child.childCount != 0) {
                level = child.gameObject.GetComponent<LevelClicker> ();
                if (level != null) {
                    if (level.levelNumber <= GM.maxUnlockedLevel) {
                        level.available = true;
                    } else {
                        level.available = false;
                        level.mapLock.SetActive (true);
                    }
                    if (level.levelNumber > GameManager.MAX_LEVEL) {
                        child.gameObject.SetActive (false);
                        break;
                    }
                    stars = GM.getLevelStars (level.levelNumber);
                    // A negative star count draws nothing, while zero still calls DrawStars.
                    if (stars >= 0) {
                        level.DrawStars (stars);
                    }
                }
            }
        }
    }

    private void HandleOnStateChange () {
        GM.SetGameState (GameState.MAP);
    }

    // GameManager outlives the scene, so the handler leaves with this controller.
    private void OnDestroy () {
        GM.OnStateChange -= HandleOnStateChange;
    }

    public void PlayButtonClicked () {
        DisableContinuedText ();
        preloadPanel.SetActive (true);
        loading = true;
        // Level 1 opens the Comics scene first, and every other level loads the Level scene
        // directly.
        if (GM.currLevel == 1) {
            async = SceneManager.LoadSceneAsync ("Comics");
        } else {
            async = SceneManager.LoadSceneAsync ("Level");
        }
        GM.LoadInterstitial ();
    }

    public void BackButtonClicked () {
        DisableContinuedText ();
        preloadPanel.SetActive (true);
        loading = true;
        async = SceneManager.LoadSceneAsync ("MainMenu");
    }

    private void DisableContinuedText () {
        if (continueText.enabled) {
            continueText.enabled = false;
        }
    }

    private void Update () {
        if (loading) {
            if (async != null) {
                // Progress is floored to a whole percent, so 0.456 becomes 45 and shows "45 %".
                // The text only changes when the value rises.
                currProgress = (int) Mathf.Floor (async.progress * 100);
                if (progress < currProgress) {
                    progress = currProgress;
                    preloadText.text = progress.ToString () + " %";
                }
            }
        } else if (Input.GetKeyDown (KeyCode.Escape)) {
            BackButtonClicked ();
        }
    }
}
