/*
 * Drives the intro comic and the level map through the GameTest host by advancing simulated time
 * with Host.RunSeconds and Host.Frame, then checks scene objects found by path. Each map test sets
 * GameManager state (scores, current level, unlocked level) before loading the map, because the
 * assertions expect the points, locks, stars and cursor to reflect that state as soon as the map
 * loads. Two helpers are shared. Stars counts a point's children by name prefix. Drag sends
 * pointer down and one drag event without a pointer up, so later RunSeconds calls see a held drag
 * until the test releases the pad.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The intro comic and the level map: points, stars, cursor, play and back, scrolling, butterflies.
public class MapTests : GameTest {
	/// <summary>
	/// Transform enumerates its direct children only through the non-generic IEnumerable, hence
	/// Cast. For example, level 2 scored 40 of 90 yields one child named FullStar… and two named
	/// EmptyStar… in the test below.
	/// </summary>
	static int Stars(string level, string kind) {
		return Find(level).transform.Cast<Transform>().Count(t => t.name.StartsWith(kind));
	}

	[Fact]
	public void Job08_ComicPanelsThenLevelLoads() {
		Load(Constants.SCENE_INTRO, 1f);
		ComicsAnimation ca = Object.FindObjectOfType<ComicsAnimation>();
		Assert.True(ca.plan1.activeSelf && ca.plan2.activeSelf);
		Assert.False(ca.plan3.activeSelf);
		// The waits add up from the load: panel 1 is fading at 8.5 s and gone by 9.1 s, panel 3 is
		// showing by 13.1 s, panel 9 by 36.1 s, and by 46.1 s the comic has ended with music
		// stopped and the preload panel up.
		Host.RunSeconds(8.5f);
		Assert.True(ca.plan1.GetComponent<Renderer>().material.GetFloat("_Alpha") < 1f);
		Host.RunSeconds(0.6f);
		Assert.False(ca.plan1.activeSelf);
		Assert.True(ca.GetComponent<Animator>().GetBool("Plan2"));
		Host.RunSeconds(4f);
		Assert.True(ca.plan3.activeSelf);
		Host.RunSeconds(23f);
		Assert.True(ca.plan9.activeSelf && !ca.plan8.activeSelf);
		Assert.True(ca.darkPlane.GetComponent<Renderer>().material.GetFloat("_Alpha") < 1f);
		ComicsController cc = Find<ComicsController>("ComicsController");
		Host.RunSeconds(10f);
		Assert.False(ca.plan9.activeSelf);
		Assert.True(cc.preloadPanel.activeSelf);
		Assert.False(cc.GetComponent<AudioSource>().isPlaying);
		// The percentage text ending in " %" is only checked after one more frame past the panel
		// appearing.
		Host.Frame();
		Assert.EndsWith(" %", cc.preloadText.text);
		// The comic reaches the level scene by itself with no input from the test.
		Assert.True(Until(() => Scene == Constants.SCENE_LEVEL));
	}

	[Fact]
	public void Job09_LevelPointsStarsCursorPlayAndBack() {
		// The first pair of score calls runs at the default current level, which the star counts
		// below show to be level 1 (90 of 90, three full stars); level 2 gets 40 of 90, one full
		// and two empty.
		Load(Constants.SCENE_MAIN);
		GM.setTotalLevelScore(90);
		GM.setLevelScore(90);
		GM.currLevel = 2;
		GM.setTotalLevelScore(90);
		GM.setLevelScore(40);
		GM.currLevel = GM.maxUnlockedLevel = 3;
		Load(Constants.SCENE_MAP);
		Assert.False(Find("LevelPoints/Level03").transform.Find("Lock").gameObject.activeSelf);
		Assert.True(Find("LevelPoints/Level04").transform.Find("Lock").gameObject.activeSelf);
		Assert.Equal("3", Find<TextMesh>("LevelPoints/Level03/Number").text);
		Assert.Equal(3, Stars("LevelPoints/Level01", "FullStar"));
		Assert.Equal(1, Stars("LevelPoints/Level02", "FullStar"));
		Assert.Equal(2, Stars("LevelPoints/Level02", "EmptyStar"));
		// Level 3 is current and unlocked but has no score, so it has neither kind of star.
		Assert.Equal(0, Stars("LevelPoints/Level03", "EmptyStar") + Stars("LevelPoints/Level03", "FullStar"));
		Assert.True(Find<LevelClicker>("LevelPoints/Level03").selected);
		Vector3 cursor = Find("Cursor").transform.position;
		Assert.Equal(MapScene.PointPosition(3).x, cursor.x, 0);
		// MapEnd is absent until the level count is passed, as the end of this test shows.
		Assert.Null(GameObject.Find("MapEnd"));

		// Clicking the locked level 4 leaves currLevel at 3; clicking an unlocked point selects
		// it, deselects the old one, moves the cursor and sets the level Play will start.
		Click("LevelPoints/Level04");
		Assert.Equal(3, GM.currLevel);
		Click("LevelPoints/Level02");
		Assert.Equal(2, GM.currLevel);
		Assert.True(Find<LevelClicker>("LevelPoints/Level02").selected);
		Assert.False(Find<LevelClicker>("LevelPoints/Level03").selected);
		Assert.Equal(MapScene.PointPosition(2).x, Find("Cursor").transform.position.x, 0);
		Click("Canvas/PlayButton");
		Assert.True(Until(() => Scene == Constants.SCENE_LEVEL));

		// Level 1 goes through the intro comic instead of straight to the level.
		GM.currLevel = 1;
		Load(Constants.SCENE_MAP);
		Click("Canvas/PlayButton");
		Assert.True(Until(() => Scene == Constants.SCENE_INTRO));
		Load(Constants.SCENE_MAP);
		Click("Canvas/BackButton");
		Assert.True(Until(() => Scene == Constants.SCENE_MAIN));
		Load(Constants.SCENE_MAP);
		// Escape on the map acts like the Back button.
		Press(KeyCode.Escape);
		Assert.True(Until(() => Scene == Constants.SCENE_MAIN));
		// The scenes left behind (map, comic, level) no longer listen to state changes.
		Assert.IsType<MenuController>(Assert.Single(StateListeners()));

		// IncrementLevel from level 50 moves past it, and the map then shows MapEnd and the
		// continue text.
		GM.currLevel = GM.maxUnlockedLevel = 50;
		GM.IncrementLevel();
		Load(Constants.SCENE_MAP);
		Assert.True(GameObject.Find("MapEnd") != null);
		Assert.True(Find<MapController>("MapController").continueText.enabled);
	}

	[Fact]
	public void Job10_MapScrollsByTouchPadWithinLimits() {
		Load(Constants.SCENE_MAIN);
		// A high unlocked level leaves room to scroll left; the starting x turns out to be the
		// right scroll limit below.
		GM.currLevel = GM.maxUnlockedLevel = 30;
		Load(Constants.SCENE_MAP);
		Transform cam = Camera.main.transform;
		SimpleTouchPad pad = Find<SimpleTouchPad>("Canvas/TouchPad");
		float start = cam.position.x;
		// Dragging 100 pixels to the right moves the camera toward lower x.
		Drag(pad, 100f);
		Host.RunSeconds(1f);
		float x = cam.position.x;
		Assert.True(x < start);
		// Let go: the map stops where it is.
		pad.OnPointerUp(new PointerEventData(EventSystem.current));
		Host.RunSeconds(0.5f);
		Assert.Equal(x, cam.position.x, 3);
		Drag(pad, 100f);
		// Held for 60 s, the camera reaches a left limit within 10 units of level 1's point and
		// then stays there.
		Host.RunSeconds(60f);
		float leftEnd = cam.position.x;
		Assert.True(leftEnd < x && leftEnd > MapScene.PointPosition(1).x - 10f);
		Host.RunSeconds(5f);
		Assert.Equal(leftEnd, cam.position.x, 3);

		// Dragging the other way brings the camera back to its starting x and no further.
		Drag(pad, -100f);
		Host.RunSeconds(60f);
		Assert.True(cam.position.x > leftEnd && cam.position.x <= start);
		Assert.Equal(start, cam.position.x, 2);

		pad.OnPointerUp(new PointerEventData(EventSystem.current));
		x = cam.position.x;
		Host.RunSeconds(1f);
		// After release at the limit, the camera holds exactly the same x, with no drift.
		Assert.Equal(x, cam.position.x);
	}

	/// <summary>
	/// Pointer down at (600, 300), then one drag dx pixels along x; the pointer stays down until
	/// the caller sends OnPointerUp.
	/// </summary>
	static void Drag(SimpleTouchPad pad, float dx) {
		PointerEventData e = new PointerEventData(EventSystem.current) { position = new Vector2(600f, 300f) };
		pad.OnPointerDown(e);
		e.position += new Vector2(dx, 0f);
		pad.OnDrag(e);
	}

	[Fact]
	public void Job11_ButterfliesFlyInsideWallsAndRestAfterATouch() {
		Load(Constants.SCENE_MAP);
		ButterflyMap[] flies = Object.FindObjectsOfType<ButterflyMap>();
		// The map holds three butterflies, bounded sideways by the objects tagged WallLeft and
		// WallRight.
		Assert.Equal(3, flies.Length);
		float left = GameObject.FindGameObjectWithTag("WallLeft").transform.position.x;
		float right = GameObject.FindGameObjectWithTag("WallRight").transform.position.x;
		// A touch makes a butterfly rest where it is.
		ButterflyMap fly = flies[0];
		// One frame first lets the butterflies start. Moving one to 0.15 units inside the left
		// wall is the touch: within three frames its Idle flag is set, and ten frames later it has
		// zero velocity and the same position.
		Host.Frame();
		fly.transform.position = new Vector3(left + 0.15f, 0f, -0.5f);
		Host.Frames(3);
		Assert.True(fly.GetComponent<Animator>().GetBool("Idle"));
		Vector3 rest = fly.transform.position;
		Host.Frames(10);
		Assert.Equal(Vector3.zero, fly.GetComponent<Rigidbody>().velocity);
		Assert.Equal(rest, fly.transform.position);

		// The others fly on, never past the walls.
		Vector3[] p0 = flies.Select(b => b.transform.position).ToArray();
		// For 1200 frames every butterfly stays within half a unit beyond either wall and within
		// ±4.5 in y.
		for (int i = 0; i < 1200; i++) {
			Host.Frame();
			foreach (ButterflyMap b in flies) {
				Vector3 p = b.transform.position;
				Assert.InRange(p.x, left - 0.5f, right + 0.5f);
				Assert.InRange(p.y, -4.5f, 4.5f);
				// A flying one is turned about its own axis by the angle of its travel.
				Vector3 v = b.GetComponent<Rigidbody>().velocity;
				// The rotation away from Euler(270, 0, 0) must match the angle between
				// Vector3.left and the velocity within 1 degree; flying straight right, for
				// example, needs 180.
				if (v != Vector3.zero)
					Assert.Equal(Vector3.Angle(Vector3.left, v), Quaternion.Angle(b.transform.rotation, Quaternion.Euler(270f, 0f, 0f)), 1f);
			}
		}
		// p0 was taken after the rest, so this passes only if another butterfly moved.
		Assert.Contains(flies, b => b.transform.position != p0[System.Array.IndexOf(flies, b)]);
	}
}
