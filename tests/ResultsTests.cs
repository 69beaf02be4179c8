/*
 * Drives the game's results screen and its progress bookkeeping through the shared GameTest
 * helpers, then checks the outcome in GameManager, the saved prefs, the host log and the Play
 * Games achievements. Victory sets a score and total on the shared GameManager, marks a win, loads
 * the results scene and records the order in which the star flags turn on. A win moves currLevel
 * forward, so a test that wins more than once sets currLevel back to 1 between runs. Restart
 * reuses the same save folder, so anything written before it is read back after it.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The results screen and the progress rules it rests on: stars, unlocking, saved and cloud merges.
public class ResultsTests : GameTest {
	/// <summary>
	/// Builds n copies of v as a saved-progress array; for example, Fill(40, 20) is forty levels
	/// with a score of 20 each.
	/// </summary>
	static int[] Fill(int n, int v) {
		return Enumerable.Repeat(v, n).ToArray();
	}

	// Starts the results screen for the current level with that score of total; returns the stars
	// in the order they lit.
	static List<string> Victory(int score, int total) {
		GM.setTotalLevelScore(total);
		GM.setLevelScore(score);
		// In these tests, 1 selects the victory screen and 2 selects the fail screen.
		GM.gameResult = 1;
		Load(Constants.SCENE_OVER, 0.1f);
		Animator stars = Find<Animator>("Canvas/VictoryScreen/Stars");
		List<string> order = new List<string>();
		// Polls every frame and appends a flag only the first time it is seen true, so the list
		// keeps the lighting order, not just the final set.
		for (int i = 0; i < 240; i++) {
			Host.Frame();
			foreach (string s in new[] { "Star1st", "Star2nd", "Star3rd" })
				if (stars.GetBool(s) && !order.Contains(s)) order.Add(s);
		}
		return order;
	}

	[Fact]
	public void Job27_ResultsVictoryAndFail() {
		Load(Constants.SCENE_MAIN);
		// Play Games is signed in from the main menu before the win, because the achievement for
		// level 1 is read back at the end.
		Click("Canvas/GPlayButton");
		GM.setTotalLevelScore(90);
		GM.setLevelScore(90);
		GM.gameResult = 1;
		Load(Constants.SCENE_OVER, 1f);
		// Nothing on the results screen listens to state changes, and setting the state still works.
		Assert.Empty(StateListeners());
		GM.SetGameState(GameState.MAP);
		Assert.Equal(GameState.MAP, GM.gameState);
		GameOver over = Find<GameOver>("GameOver");
		Assert.True(over.victoryScr.activeSelf);
		Assert.False(over.failScr.activeSelf);
		// The score text and the Next button stay hidden at first; the counter turns the text on
		// later, with the counter clip playing.
		Assert.False(over.scoreText.enabled);
		Assert.False(over.nextButton.gameObject.activeSelf);
		Host.RunSeconds(1.3f);
		Assert.True(over.scoreText.enabled);
		Assert.Equal("counter", over.GetComponent<AudioSource>().clip.name);
		// The text read mid-count must differ from the final one, which ends in the full 90, so
		// the number counts up over time.
		string counting = over.scoreText.text;
		Host.RunSeconds(1.5f);
		Assert.NotEqual(counting, over.scoreText.text);
		Assert.EndsWith("90", over.scoreText.text);
		Assert.True(over.nextButton.gameObject.activeSelf && over.reloadButton.gameObject.activeSelf);
		// Winning the furthest level moves the current level to 2 and unlocks it.
		Assert.Equal(2, GM.currLevel);
		Assert.Equal(2, GM.maxUnlockedLevel);
		Assert.Contains("Analytics: levelFinished {levelNum=1, starsCount=3}", Host.Log);
		Assert.True(Logged("Analytics: beatLevel_1 "));
		Assert.Equal(100.0, PlayGamesPlatform.Instance.Achievements["ACHIEVEMENT_ID_LEVEL_1"]);

		Click("Canvas/VictoryScreen/RetryButton");
		// Retry steps the current level back to the one just played and clears the result to 0.
		Assert.Equal(1, GM.currLevel);
		Assert.Equal(0, GM.gameResult);
		Assert.True(Until(() => Scene == Constants.SCENE_LEVEL));

		// A second win of level 1 advances to 2 again, but it is a replay, so maxUnlockedLevel
		// stays 2 (checked at the end).
		GM.gameResult = 1;
		Load(Constants.SCENE_OVER, 4f);
		Assert.Equal(2, GM.currLevel);
		Click("Canvas/VictoryScreen/NextButton");
		// With no internet, no interstitial is ready, so Next logs no_inter for the new current
		// level.
		Assert.True(Logged("Analytics: no_inter {levelNum=2}"));
		Assert.True(Until(() => Scene == Constants.SCENE_MAP));

		GM.gameResult = 2;
		Load(Constants.SCENE_OVER);
		over = Find<GameOver>("GameOver");
		Assert.True(over.failScr.activeSelf && !over.victoryScr.activeSelf);
		Assert.Equal("fail", over.GetComponent<AudioSource>().clip.name);
		Assert.Contains("Analytics: levelFailed {levelNum=2}", Host.Log);
		Click("Canvas/FailScreen/RetryButton");
		Assert.True(Until(() => Scene == Constants.SCENE_LEVEL));
		// A fail leaves the current level where it was, so retry replays level 2.
		Assert.Equal(2, GM.currLevel);
		GM.gameResult = 2;
		Load(Constants.SCENE_OVER);
		// The log is cleared so the assertion below sees only what the Exit click wrote.
		Host.Log.Clear();
		Click("Canvas/FailScreen/ExitButton");
		Assert.Contains("NO INTERSTITIAL AD TO SHOW!", Host.Log);
		Assert.True(Until(() => Scene == Constants.SCENE_MAP));
		Assert.Equal(2, GM.maxUnlockedLevel);
	}

	// The counter lights the stars one at a time, first to third, as the score passes each third.
	[Fact]
	public void ResultStarsLightInOrder() {
		Load(Constants.SCENE_MAIN);
		// With a total of 90, the thresholds are 30 and 60, and the third star needs the whole
		// total: 89 gets two stars, 30 gets one and 29 gets none.
		Assert.Equal(new[] { "Star1st", "Star2nd", "Star3rd" }, Victory(90, 90));
		Assert.Contains("starsCount = 3", Host.Log);
		GM.currLevel = 1;
		Host.Log.Clear();
		Assert.Equal(new[] { "Star1st", "Star2nd" }, Victory(89, 90));
		Assert.Contains("starsCount = 2", Host.Log);
		GM.currLevel = 1;
		Host.Log.Clear();
		Assert.Equal(new[] { "Star1st" }, Victory(30, 90));
		Assert.Contains("starsCount = 1", Host.Log);
		GM.currLevel = 1;
		Host.Log.Clear();
		Assert.Empty(Victory(29, 90));
		Assert.Contains("starsCount = 0", Host.Log);

		// Two long frames: the second jumps past the second threshold and snaps to the total.
		GM.currLevel = 1;
		Host.Log.Clear();
		// The total of 90 is still set from the last Victory call; only the score is set again.
		GM.setLevelScore(90);
		Load(Constants.SCENE_OVER, 0.1f);
		GameOver over = Find<GameOver>("GameOver");
		Assert.True(Until(() => over.scoreText.enabled));
		Host.Frames(2, 0.3f);
		Assert.Contains("starsCount = 3", Host.Log);
	}

	// Thirds of the total; a score above the total gets none; -1 without a total or a result.
	[Fact]
	public void LevelStarThresholds() {
		Load(Constants.SCENE_MAIN);
		GameManager gm = GM;
		// Returns -1 until both a score and a total exist.
		Assert.Equal(-1, gm.getLevelStars(1));
		gm.setLevelScore(10);
		Assert.Equal(-1, gm.getLevelStars(1));
		gm.setTotalLevelScore(100);
		// Integer thirds of 100 give 33 and 66.
		Assert.Equal(33, gm.getFirstStarPoints());
		Assert.Equal(66, gm.getSecondStarPoints());
		int[] scores = { 0, 32, 33, 65, 66, 99, 100, 101 };
		// Each score is paired with the stars it should get; 101 exceeds the total and gets 0.
		int[] stars = { 0, 0, 1, 1, 2, 2, 3, 0 };
		for (int i = 0; i < scores.Length; i++) {
			gm.setLevelScore(scores[i]);
			Assert.Equal(stars[i], gm.getLevelStars(1));
		}
		// Index 0 holds the value computed last for level 1, which is 0 for the score of 101, so
		// level n is stored at index n-1.
		Assert.Equal(0, PlayerPrefsX.GetIntArray(GameManager.LEVEL_STARS)[0]);
		// Level 50 has no stored result, so it reads -1.
		Assert.Equal(-1, gm.getLevelStars(50));
		Assert.False(gm.mapEndReached);
	}

	// A shorter save (older build) is merged; standing on its last level moves on to the next.
	[Fact]
	public void ShorterSavesAreMerged() {
		// This save covers 40 levels and stands on its last one, so loading moves to level 41.
		PlayerPrefs.SetInt(GameManager.CURR_LEVEL, 40);
		PlayerPrefs.SetInt(GameManager.MAX_UNLOCKED_LEVEL, 40);
		PlayerPrefsX.SetIntArray(GameManager.LEVEL_SCORES, Fill(40, 20));
		PlayerPrefsX.SetIntArray(GameManager.LEVEL_MAXSCORES, Fill(40, 30));
		PlayerPrefsX.SetIntArray(GameManager.LEVEL_STARS, Fill(40, 2));
		Load(Constants.SCENE_MAIN);
		Assert.Equal(41, GM.currLevel);
		Assert.Equal(41, GM.maxUnlockedLevel);
		// Goes back to level 40 to read the values that were merged into it.
		GM.currLevel = 40;
		Assert.Equal(20, GM.getLevelScore());
		Assert.Equal(30, GM.getTotalLevelScore());
		Assert.Equal(2, GM.getLevelStars(40));
		Assert.False(GM.mapEndReached);

		Restart();
		// Levels beyond the last one are clamped to MAX_LEVEL.
		PlayerPrefs.SetInt(GameManager.CURR_LEVEL, 60);
		PlayerPrefs.SetInt(GameManager.MAX_UNLOCKED_LEVEL, 60);
		PlayerPrefs.DeleteKey(GameManager.LEVEL_STARS);
		Load(Constants.SCENE_MAIN);
		Assert.Equal(GameManager.MAX_LEVEL, GM.maxUnlockedLevel);
		Assert.Equal(GameManager.MAX_LEVEL, GM.currLevel);
		GM.currLevel = 1;
		Assert.Equal(0, GM.getLevelScore());

		// A 30-level cloud save standing on its last level moves to 31; the saved stars array is
		// padded to 50 entries, with -1 for levels that have no result.
		GM.ProcessDataFromGPCloud(new SaveGameData(Fill(30, 9), Fill(30, 3), Fill(30, 9), 30, 30, 30));
		Assert.Equal(GameManager.GameLoadStatus.Success, GM.gameLoadStatus);
		Assert.Equal(31, GM.currLevel);
		Assert.Equal(31, GM.maxUnlockedLevel);
		Assert.Equal(3, GM.getLevelStars(30));
		Assert.Equal(-1, GM.getLevelStars(31));
		Assert.Equal(50, PlayerPrefsX.GetIntArray(GameManager.LEVEL_STARS).Length);
		Assert.Equal(-1, PlayerPrefsX.GetIntArray(GameManager.LEVEL_STARS)[30]);

		// A cloud save standing on level 12 sets the current level to 12 without stepping forward,
		// and maxUnlockedLevel takes the cloud's 30, which is lower than 31.
		GM.ProcessDataFromGPCloud(new SaveGameData(Fill(30, 6), Fill(30, 3), Fill(30, 9), 30, 12, 30));
		Assert.Equal(12, GM.currLevel);
		Assert.Equal(30, GM.maxUnlockedLevel);
		Assert.Equal(6, GM.getLevelScore());

		// A full 50-level save that stands on level 50 cannot step past it, so it sets
		// mapEndReached instead, and that flag and the scores persist across Restart.
		GM.ProcessDataFromGPCloud(new SaveGameData(Fill(50, 5), Fill(50, 1), Fill(50, 15), 50, 50, 50));
		Assert.Equal(50, GM.currLevel);
		Assert.Equal(50, GM.maxUnlockedLevel);
		Assert.Equal(1, GM.getLevelStars(50));
		Assert.True(GM.mapEndReached);
		Restart();
		Load(Constants.SCENE_MAIN);
		Assert.True(GM.mapEndReached);
		Assert.Equal(5, GM.getLevelScore());
	}

	// Finishing the furthest level unlocks the next, a replay does not; the last level ends the map.
	[Fact]
	public void LevelStepsStayInBounds() {
		Load(Constants.SCENE_MAIN);
		GameManager gm = GM;
		// Decrementing at level 1 stays at 1.
		gm.DecrementLevel();
		Assert.Equal(1, gm.currLevel);
		gm.IncrementLevel();
		Assert.Equal(2, gm.currLevel);
		Assert.Equal(2, gm.maxUnlockedLevel);
		gm.currLevel = 1;
		// Replaying from level 1 when level 2 is already unlocked moves to 2 and leaves the
		// maximum unchanged.
		gm.IncrementLevel();
		Assert.Equal(2, gm.currLevel);
		Assert.Equal(2, gm.maxUnlockedLevel);
		gm.DecrementLevel();
		// DecrementLevel writes the new current level to the prefs.
		Assert.Equal(1, PlayerPrefs.GetInt(GameManager.CURR_LEVEL));
		gm.currLevel = gm.maxUnlockedLevel = 49;
		gm.IncrementLevel();
		// Reaching level 50 is not yet the map's end; a further increment keeps 50 and sets
		// mapEndReached.
		Assert.False(gm.mapEndReached);
		gm.IncrementLevel();
		Assert.Equal(50, gm.currLevel);
		Assert.Equal(50, gm.maxUnlockedLevel);
		Assert.True(gm.mapEndReached);
		Assert.Equal(50, PlayerPrefs.GetInt(GameManager.MAX_UNLOCKED_LEVEL));
		gm.DecrementLevel();
		Assert.Equal(49, gm.currLevel);
	}

	// The last level stays current once beaten: its own events and achievement, and retry plays it again.
	[Fact]
	public void BeatingTheLastLevelCountsAsIt() {
		Load(Constants.SCENE_MAIN);
		Click("Canvas/GPlayButton");
		GM.currLevel = GM.maxUnlockedLevel = 50;
		Victory(90, 90);
		Assert.Equal(50, GM.currLevel);
		Assert.Contains("Analytics: levelFinished {levelNum=50, starsCount=3}", Host.Log);
		Assert.True(Logged("Analytics: beatLevel_50 "));
		Assert.False(Logged("Analytics: beatLevel_49 "));
		Assert.True(PlayGamesPlatform.Instance.Achievements.ContainsKey("ACHIEVEMENT_ID_LEVEL_50"));
		Click("Canvas/VictoryScreen/RetryButton");
		Assert.Equal(50, GM.currLevel);
	}
}
