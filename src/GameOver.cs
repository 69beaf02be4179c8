/*
 * Drives the end-of-level screen from GameManager's gameResult. On a win it shows the victory
 * panel, waits two seconds and counts the score up to the level score, firing a star animation as
 * each threshold is passed. It then advances the saved level, reports analytics and achievements,
 * and reveals the buttons. On a loss it shows the fail panel and logs a failure event. Each button
 * handler resets GameManager and starts an asynchronous scene load, whose progress Update turns
 * into a percentage; cLevel, set when the count ends, lets a retry after a win replay the same
 * level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class GameOver : MonoBehaviour
{
	/// <summary>
	/// Panel turned on by every button handler while the next scene loads; preloadText receives the
	/// percentage from Update.
	/// </summary>
	public GameObject preloadPanel;
	public GameObject victoryScr;
	public GameObject failScr;
	public Text preloadText;
	public Text scoreText;
	public Button nextButton;
	public Button reloadButton;
	/// <summary>
	/// Receives one trigger per star from SetScore, with trigger ids taken from the HashIDs
	/// component.
	/// </summary>
	public Animator starsAnim;
	public AudioClip victory;
	public AudioClip fail;
	/// <summary>
	/// Clip swapped in over the victory clip only when the level score is above zero.
	/// </summary>
	public AudioClip counter;
	public Font normalFont;
	public Font cnFont;
	public Font jaFont;
	public Font koFont;
	
	/// <summary>
	/// These four labels are hidden from the Inspector, yet SetTexts and SetFonts write to them in
	/// Start, so they must already be assigned by then.
	/// </summary>
	[HideInInspector] public Text loadingText;
	[HideInInspector] public Text failText;
	[HideInInspector] public Text levelFailText;
	[HideInInspector] public Text victoryText;
	
	private GameManager GM;
	/// <summary>
	/// Handle of the scene load started by a button handler; Update reads it only while loading is
	/// true.
	/// </summary>
	private AsyncOperation async = null;
	private bool loading = false;
	/// <summary>
	/// Seconds the score count takes to get from its start value to the level score.
	/// </summary>
	public float duration = 0.5f;
	private int totalScore = 6000;
	private int currScore = 6000;
	/// <summary>
	/// Value the count animation is at; it starts at 0, so the first count runs up from zero.
	/// </summary>
	private int currScoreCounter = 0;
	private int starScorePart;
	/// <summary>
	/// Each star flag is set once by SetScore, which keeps a trigger from firing twice; CountTo
	/// reads the flags to get the star count.
	/// </summary>
	private bool firstStar = false;
	private bool secondStar = false;
	private bool thirdStar = false;
	private HashIDs hash;
	private AudioSource audio;
	private string scoreTextString;
	private MusicHandler MUSIC;
	
	/// <summary>
	/// Highest whole percent shown so far; the label changes only when the load reports a larger
	/// value.
	/// </summary>
	private int progress = 0;
	private int currProgress;
	/// <summary>
	/// Largest score written to scoreText, so the displayed number never goes down.
	/// </summary>
	private int scoreCurr = 0;
	/// <summary>
	/// Level just beaten, saved by CountTo before it advances the level; ReloadSuccessLevel
	/// compares against it.
	/// </summary>
	private int cLevel;
	
	void Awake ()
	{
		// Both singletons are cached in Awake so Start, which stops the music, can use them.
		GM = GameManager.Instance;
		MUSIC = MusicHandler.Instance;
		
		// Score text and both buttons start hidden; on a win StartCounter and setButtonsActive
		// reveal them, and on a loss this class never turns them on.
		scoreText.enabled = false;
		nextButton.gameObject.SetActive(false);
		reloadButton.gameObject.SetActive(false);
		// HashIDs and AudioSource must sit on this same GameObject, or these lookups return null.
		hash = GetComponent<HashIDs>();
		audio = GetComponent<AudioSource>();
	}
	
	void Start ()
	{
		// Music is stopped so the result clip plays alone.
		MUSIC.Stop();
		// Labels are localized before either panel is switched on.
		SetTexts();
		
		GM.HideBanner();
		
		if(GM.gameResult == Constants.RESULT_VICTORY)	// Victory
		{
			// Writes pending PlayerPrefs changes to disk before the win flow goes on.
			PlayerPrefs.Save();
			
			victoryScr.SetActive(true);
			audio.clip = victory;
			// The two-second wait lets the panel animation play before counting begins.
			StartCoroutine(StartCounter(2f));
			starScorePart = totalScore / 3;
		}
		else if(GM.gameResult == Constants.RESULT_FAIL) // Fail
		{
			failScr.SetActive(true);
			audio.clip = fail;
			
			// On a loss the level number is untouched, so this event carries the level that was
			// just failed.
			Analytics.CustomEvent("levelFailed", new Dictionary<string, object>
			{
				{ "levelNum", GM.currLevel }
			});	
		}
		
		// Plays the clip chosen above; on a win StartCounter may later replace it with the counter
		// clip.
		audio.Play();
	}
	
	void SetTexts()
	{
		// Each label is looked up in GameManager.I18N by a Messages key and turned into a string.
		loadingText.text = GameManager.I18N[Messages.LOADING].ToString();
		failText.text = GameManager.I18N[Messages.LOST].ToString();
		levelFailText.text = GameManager.I18N[Messages.LVL_FAILED].ToString();
		victoryText.text = GameManager.I18N[Messages.VICTORY].ToString();
		// The localized prefix is kept so SetScore can append the current number to it on every
		// update.
		scoreTextString = GameManager.I18N[Messages.SCORE].ToString();
		scoreText.text = scoreTextString;
		
		SetFonts();
	}
	
	void SetFonts()
	{
		// Picks one font per language code for the four localized labels: both Chinese codes share
		// cnFont, and any other code falls back to normalFont. scoreText and preloadText keep
		// their own fonts.
		if(GameManager.gameLang == "zh-cn" || GameManager.gameLang == "zh-tw")
		{
			loadingText.font = cnFont;
			failText.font = cnFont;
			levelFailText.font = cnFont;
			victoryText.font = cnFont;
		}
		else if(GameManager.gameLang == "ja")
		{
			loadingText.font = jaFont;
			failText.font = jaFont;
			levelFailText.font = jaFont;
			victoryText.font = jaFont;
		}
		else if(GameManager.gameLang == "ko")
		{
			loadingText.font = koFont;
			failText.font = koFont;
			levelFailText.font = koFont;
			victoryText.font = koFont;
		}
		else
		{
			loadingText.font = normalFont;
			failText.font = normalFont;
			levelFailText.font = normalFont;
			victoryText.font = normalFont;
		}
	}
	
	void ShowInterstitialAd()
	{
		GM.ShowInterstitialAdvertisement();
	}
	
	/// <summary>
	/// Retry after a loss: the level number was never advanced, so the same level loads again.
	/// </summary>
	public void ReloadLevel()
	{
		GM.Reset();
		preloadPanel.SetActive(true);	// Show loading screen
		loading = true;
		async = SceneManager.LoadSceneAsync("Level");
	}
	
	/// <summary>
	/// Retries after a win. CountTo already incremented the level, so it is decremented first to
	/// reload the level just played (the last level was not incremented).
	/// </summary>
	public void ReloadSuccessLevel()
	{
		GM.Reset();
		
		// Example: after beating level 4, cLevel is 4 and currLevel 5, so one decrement reloads
		// level 4; if currLevel stayed 4, nothing is changed.
		if (GM.currLevel != cLevel) GM.DecrementLevel();
		preloadPanel.SetActive(true);	// Show loading screen
		loading = true;
		async = SceneManager.LoadSceneAsync("Level");
	}
	
	public void Exit()
	{
		// Exit and NextLevel take the same steps: request an interstitial, reset GameManager, then
		// load the Map scene.
		ShowInterstitialAd();
		GM.Reset();
		preloadPanel.SetActive(true);
		loading = true;
		async = SceneManager.LoadSceneAsync("Map");
	}
	
	/// <summary>
	/// Goes to the Map scene rather than straight to Level; CountTo has already advanced the level
	/// number.
	/// </summary>
	public void NextLevel()
	{
		ShowInterstitialAd();
		GM.Reset();
		preloadPanel.SetActive(true);	// Show loading screen
		loading = true;			// Enable loading trigger
		async = SceneManager.LoadSceneAsync("Map");
	}
	
	void Update ()
	{
		// Polls only after a button handler has set both loading and async.
		if(loading && async != null)
		{
			// Example: a load progress of 0.456 gives 45.6, floored to 45, shown as "45 %".
			currProgress = (int)(Mathf.Floor(async.progress * 100));
		
			if(progress < currProgress)
			{
				progress = currProgress;
				preloadText.text = (progress.ToString()+" %");
			}
		}
	}
	
	/// <summary>
	/// With a score of zero the counter sound is skipped, but CountTo still runs, so the level is
	/// advanced and the buttons still appear.
	/// </summary>
	IEnumerator StartCounter(float delayTime)	// Delay used for UI animation. So counter will start on time.
	{
		yield return new WaitForSeconds(delayTime);
		scoreText.enabled = true;
		
		if(GM.getLevelScore() > 0)
		{
			audio.clip = counter;
			audio.Play();
		}
		
		// Counts up to the level score that GoalManager stored when the player reached the goal.
		StartCoroutine(CountTo(GM.getLevelScore()));
	}
	
	IEnumerator CountTo(int target)
	{	
		// Counts from wherever the counter already is, which is 0 on the first run.
		int start = currScoreCounter;
		float timer = 0;
		int starsCount = 0;
		
		while(timer < duration)
		{
			// Example: with duration 0.5 and target 3000, after 0.25 s progress is 0.5 and the
			// counter shows 1500; the int cast truncates any fraction.
			float progress = timer / duration;
			currScoreCounter = (int)Mathf.Lerp(start, target, progress);
			SetScore(currScoreCounter);
			// Waits one frame before adding deltaTime, so the first frame shows the start value.
			yield return null;
			timer += Time.deltaTime;
		}
	
		// The loop ends before progress reaches 1, so the counter is snapped to the exact target;
		// this final SetScore call can unlock stars.
		currScoreCounter = target;
		SetScore(currScoreCounter);
		// This runs once per coroutine. The retry button after a win relies on ReloadSuccessLevel
		// decrementing to undo this increment. The level just beaten is kept first, since the
		// last level stays current.
		this.cLevel = GM.currLevel;
		GM.IncrementLevel();
		GM.SaveGameToGPGCloud();
		// Started as its own coroutine, so CountTo goes straight on to analytics while the buttons
		// appear half a second later.
		StartCoroutine(setButtonsActive(0.5f));
		
		// The highest star flag decides the count; for example, thirdStar alone gives 3 even if
		// the other flags are false.
		if(thirdStar)
		{
			starsCount = 3;
		}
		else if(secondStar)
		{
			starsCount = 2;
		}
		else if(firstStar)
		{
			starsCount = 1;
		}
		
		Debug.Log("starsCount = "+starsCount);
		
		Analytics.CustomEvent("levelFinished", new Dictionary<string, object>
		{
			{ "levelNum", this.cLevel },
			{ "starsCount", starsCount }
		});
		
		SetBeatEvents();
	}
	
	void Achievement(string name)
	{
		// Returns without reporting when the Google Play flag is off or the local user is not
		// signed in.
		if (!GM.GPActivated) return;
		if (!Social.Active.localUser.authenticated) return;
		
		// Reports progress 100, meaning fully earned; the callback runs whenever the platform
		// answers, possibly after this method has returned, and only a failure is logged and sent
		// to analytics.
		Social.ReportProgress(name, 100L, (success) => {
			if(success)
			{
			}
			else
			{
				Analytics.CustomEvent("gp_achieve_fail");
				Debug.Log("Achievement failure");
			}
		});
	}
	
	public void ShowAchievements()
	{
		// Opens the platform achievements UI without checking sign-in first.
		Social.ShowAchievementsUI();
	}
	
	void SetBeatEvents()
	{
		// cLevel is the level just beaten, kept before the increment above. Levels outside 1 to 50
		// send no beat event and no achievement.
		
		if(cLevel == 1)				// beat first level
		{
			
			// Every branch follows the same pattern: an event named after the level, carrying the
			// level number as its one value, then the achievement with the matching id.
			Analytics.CustomEvent("beatLevel_1", new Dictionary<string, object>
			{
				{ "beatLevel_1", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_1");
		}
		else if(cLevel == 2)				// beat second level
		{
			
			Analytics.CustomEvent("beatLevel_2", new Dictionary<string, object>
			{
				{ "beatLevel_2", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_2");
		}
		else if(cLevel == 3)				// beat third level
		{
			
			Analytics.CustomEvent("beatLevel_3", new Dictionary<string, object>
			{
				{ "beatLevel_3", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_3");
		}
		else if(cLevel == 4)				// beat fourth level
		{
			
			Analytics.CustomEvent("beatLevel_4", new Dictionary<string, object>
			{
				{ "beatLevel_4", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_4");
		}
		else if(cLevel == 5)
		{
			
			Analytics.CustomEvent("beatLevel_5", new Dictionary<string, object>
			{
				{ "beatLevel_5", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_5");
		}
		else if(cLevel == 6)
		{
			
			Analytics.CustomEvent("beatLevel_6", new Dictionary<string, object>
			{
				{ "beatLevel_6", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_6");
		}
		else if(cLevel == 7)
		{
			
			Analytics.CustomEvent("beatLevel_7", new Dictionary<string, object>
			{
				{ "beatLevel_7", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_7");
		}
		else if(cLevel == 8)
		{
			
			Analytics.CustomEvent("beatLevel_8", new Dictionary<string, object>
			{
				{ "beatLevel_8", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_8");
		}
		else if(cLevel == 9)
		{
			
			Analytics.CustomEvent("beatLevel_9", new Dictionary<string, object>
			{
				{ "beatLevel_9", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_9");
		}
		else if(cLevel == 10)
		{
			
			Analytics.CustomEvent("beatLevel_10", new Dictionary<string, object>
			{
				{ "beatLevel_10", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_10");
		}
		else if(cLevel == 11)
		{
			
			Analytics.CustomEvent("beatLevel_11", new Dictionary<string, object>
			{
				{ "beatLevel_11", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_11");
		}
		else if(cLevel == 12)
		{
			
			Analytics.CustomEvent("beatLevel_12", new Dictionary<string, object>
			{
				{ "beatLevel_12", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_12");
		}
		else if(cLevel == 13)
		{
			
			Analytics.CustomEvent("beatLevel_13", new Dictionary<string, object>
			{
				{ "beatLevel_13", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_13");
		}
		else if(cLevel == 14)
		{
			
			Analytics.CustomEvent("beatLevel_14", new Dictionary<string, object>
			{
				{ "beatLevel_14", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_14");
		}
		else if(cLevel == 15)
		{
			
			Analytics.CustomEvent("beatLevel_15", new Dictionary<string, object>
			{
				{ "beatLevel_15", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_15");
		}
		else if(cLevel == 16)
		{
			
			Analytics.CustomEvent("beatLevel_16", new Dictionary<string, object>
			{
				{ "beatLevel_16", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_16");
		}
		else if(cLevel == 17)
		{
			
			Analytics.CustomEvent("beatLevel_17", new Dictionary<string, object>
			{
				{ "beatLevel_17", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_17");
		}
		else if(cLevel == 18)
		{
			
			Analytics.CustomEvent("beatLevel_18", new Dictionary<string, object>
			{
				{ "beatLevel_18", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_18");
		}
		else if(cLevel == 19)
		{
			
			Analytics.CustomEvent("beatLevel_19", new Dictionary<string, object>
			{
				{ "beatLevel_19", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_19");
		}
		else if(cLevel == 20)
		{
			
			Analytics.CustomEvent("beatLevel_20", new Dictionary<string, object>
			{
				{ "beatLevel_20", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_20");
		}
		else if(cLevel == 21)
		{
			
			Analytics.CustomEvent("beatLevel_21", new Dictionary<string, object>
			{
				{ "beatLevel_21", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_21");
		}
		else if(cLevel == 22)
		{
			
			Analytics.CustomEvent("beatLevel_22", new Dictionary<string, object>
			{
				{ "beatLevel_22", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_22");
		}
		else if(cLevel == 23)
		{
			
			Analytics.CustomEvent("beatLevel_23", new Dictionary<string, object>
			{
				{ "beatLevel_23", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_23");
		}
		else if(cLevel == 24)
		{
			
			Analytics.CustomEvent("beatLevel_24", new Dictionary<string, object>
			{
				{ "beatLevel_24", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_24");
		}
		else if(cLevel == 25)
		{
			
			Analytics.CustomEvent("beatLevel_25", new Dictionary<string, object>
			{
				{ "beatLevel_25", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_25");
		}
		else if(cLevel == 26)
		{
			
			Analytics.CustomEvent("beatLevel_26", new Dictionary<string, object>
			{
				{ "beatLevel_26", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_26");
		}
		else if(cLevel == 27)
		{
			
			Analytics.CustomEvent("beatLevel_27", new Dictionary<string, object>
			{
				{ "beatLevel_27", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_27");
		}
		else if(cLevel == 28)
		{
			
			Analytics.CustomEvent("beatLevel_28", new Dictionary<string, object>
			{
				{ "beatLevel_28", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_28");
		}
		else if(cLevel == 29)
		{
			
			Analytics.CustomEvent("beatLevel_29", new Dictionary<string, object>
			{
				{ "beatLevel_29", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_29");
		}
		else if(cLevel == 30)
		{
			
			Analytics.CustomEvent("beatLevel_30", new Dictionary<string, object>
			{
				{ "beatLevel_30", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_30");
		}
		else if(cLevel == 31)
		{
			
			Analytics.CustomEvent("beatLevel_31", new Dictionary<string, object>
			{
				{ "beatLevel_31", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_31");
		}
		else if(cLevel == 32)
		{
			
			Analytics.CustomEvent("beatLevel_32", new Dictionary<string, object>
			{
				{ "beatLevel_32", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_32");
		}
		else if(cLevel == 33)
		{
			
			Analytics.CustomEvent("beatLevel_33", new Dictionary<string, object>
			{
				{ "beatLevel_33", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_33");
		}
		else if(cLevel == 34)
		{
			
			Analytics.CustomEvent("beatLevel_34", new Dictionary<string, object>
			{
				{ "beatLevel_34", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_34");
		}
		else if(cLevel == 35)
		{
			
			Analytics.CustomEvent("beatLevel_35", new Dictionary<string, object>
			{
				{ "beatLevel_35", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_35");
		}
		else if(cLevel == 36)
		{
			
			Analytics.CustomEvent("beatLevel_36", new Dictionary<string, object>
			{
				{ "beatLevel_36", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_36");
		}
		else if(cLevel == 37)
		{
			
			Analytics.CustomEvent("beatLevel_37", new Dictionary<string, object>
			{
				{ "beatLevel_37", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_37");
		}
		else if(cLevel == 38)
		{
			
			Analytics.CustomEvent("beatLevel_38", new Dictionary<string, object>
			{
				{ "beatLevel_38", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_38");
		}
		else if(cLevel == 39)
		{
			
			Analytics.CustomEvent("beatLevel_39", new Dictionary<string, object>
			{
				{ "beatLevel_39", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_39");
		}
		else if(cLevel == 40)
		{
			
			Analytics.CustomEvent("beatLevel_40", new Dictionary<string, object>
			{
				{ "beatLevel_40", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_40");
		}
		else if(cLevel == 41)
		{
			
			Analytics.CustomEvent("beatLevel_41", new Dictionary<string, object>
			{
				{ "beatLevel_41", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_41");
		}
		else if(cLevel == 42)
		{
			
			Analytics.CustomEvent("beatLevel_42", new Dictionary<string, object>
			{
				{ "beatLevel_42", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_42");
		}
		else if(cLevel == 43)
		{
			
			Analytics.CustomEvent("beatLevel_43", new Dictionary<string, object>
			{
				{ "beatLevel_43", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_43");
		}
		else if(cLevel == 44)
		{
			
			Analytics.CustomEvent("beatLevel_44", new Dictionary<string, object>
			{
				{ "beatLevel_44", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_44");
		}
		else if(cLevel == 45)
		{
			
			Analytics.CustomEvent("beatLevel_45", new Dictionary<string, object>
			{
				{ "beatLevel_45", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_45");
		}
		else if(cLevel == 46)
		{
			
			Analytics.CustomEvent("beatLevel_46", new Dictionary<string, object>
			{
				{ "beatLevel_46", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_46");
		}
		else if(cLevel == 47)
		{
			
			Analytics.CustomEvent("beatLevel_47", new Dictionary<string, object>
			{
				{ "beatLevel_47", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_47");
		}
		else if(cLevel == 48)
		{
			
			Analytics.CustomEvent("beatLevel_48", new Dictionary<string, object>
			{
				{ "beatLevel_48", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_48");
		}
		else if(cLevel == 49)
		{
			
			Analytics.CustomEvent("beatLevel_49", new Dictionary<string, object>
			{
				{ "beatLevel_49", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_49");
		}
		else if(cLevel == 50)
		{
			
			Analytics.CustomEvent("beatLevel_50", new Dictionary<string, object>
			{
				{ "beatLevel_50", cLevel }
			});
			
			Achievement("ACHIEVEMENT_ID_LEVEL_50");
		}
	}
	
	/// <summary>
	/// Waits the given delay, then shows the next and reload buttons together.
	/// </summary>
	IEnumerator setButtonsActive(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		nextButton.gameObject.SetActive(true);
		reloadButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Called on every frame of the count with a rising score, and once more with the final target.
	/// </summary>
	void SetScore(int score)
	{
		// Only a larger score rewrites the text, so the label never shows a lower value.
		if(scoreCurr < score) 
		{
			scoreCurr = score;
			scoreText.text = scoreTextString + scoreCurr;
		}
		
		// Each star is checked on its own, so a count that jumps past several thresholds in one
		// frame, such as the final snap to target, unlocks all of them.
		if(score >= GM.getFirstStarPoints() && !firstStar)		// first star
		{
			firstStar = true;
			starsAnim.SetTrigger(hash.Star1stTrigger);
		}
		if(score >= GM.getSecondStarPoints() && !secondStar)	// second star
		{
			secondStar = true;
			starsAnim.SetTrigger(hash.Star2ndTrigger);
		}
		// Unlike the first two checks, this one compares for equality and has no flag guard, so it
		// fires on each call whose score equals getTotalLevelScore.
		if(score == GM.getTotalLevelScore())		// third star
		{
			starsAnim.SetTrigger(hash.Star3rdTrigger);
			thirdStar = true;
		}
	}
}
