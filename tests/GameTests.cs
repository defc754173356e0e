using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the Player afresh with a save folder of its own, and plays through its commands.
public class GameTests {
	/// <summary>
	/// A new temporary folder per instance keeps one test's saved times and mute setting out of the
	/// next test.
	/// </summary>
	string save = Directory.CreateTempSubdirectory ().FullName;

	public GameTests () {
		Player.Start (save);
	}

	static void run (params string[] commands) {
		foreach (string command in commands) {
			Player.Do (command);
		}
	}

	static void open (int level) {
		// Clicks the level's menu button and waits past the two seconds the level takes to open.
		run ("click Level " + level, "wait 2.1");
	}

	static T find<T> (string name) where T : Component {
		return MonoBehaviour.FindObjectsOfType<T> ().First (c => c.gameObject.name == name);
	}

	static bool pressable (int level) {
		return find<Button> ("Level " + level).interactable;
	}

	static AudioSource music {
		get { return MusicScript.MusicPlayer.GetComponent<AudioSource> (); }
	}

	// n - 2 triangles, each wound clockwise, whose areas add up to the polygon's.
	static void assertCovers (List<Vector2> points, float area) {
		int[] t = Triangulation.Triangulate (points);
		Assert.Equal (3 * (points.Count - 2), t.Length);
		for (int i = 0; i < t.Length; i += 3) {
			Vector2 a = points [t [i]], b = points [t [i + 1]], c = points [t [i + 2]];
			float twice = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
			Assert.True (twice < 0);
			area += twice / 2;
		}
		// area starts at the polygon's area and each clockwise triangle subtracts its own, so an
		// exact cover leaves 0 to three places.
		Assert.Equal (0, area, 3);
	}

	[Fact]
	public void StartListsTheLevelsOpenUpToOnePastTheCompletedOnes () {
		GameData.LevelTimes ["Rectangles"] = 5;
		GameData.Save ();
		Player.Start (save);
		string[] captions = MonoBehaviour.FindObjectsOfType<Text> ().Select (t => t.text).ToArray ();
		Assert.Contains ("1. Rectangles", captions);
		Assert.Contains ("21. Repetition", captions);
		Assert.True (pressable (2));
		Assert.False (pressable (3));
		Assert.Equal (500f / 1040, find<Scrollbar> ("Scrollbar").size, 4);
		Assert.Equal ("Menu music", music.clip.name);
	}

	[Fact]
	public void ScrollingMovesTheLevelList () {
		run ("scroll 0.5", "wait 0.02");
		Assert.Equal (270, find<RectTransform> ("Buttons").localPosition.y, 3);
	}

	[Fact]
	public void ALevelOpensTwoSecondsAfterItsButtonWithItsOverlay () {
		// Waiting 1.9 s and then 0.2 s puts the checks just before and just after the two-second
		// mark.
		run ("click Level 1", "wait 1.9");
		Assert.Equal ("Menu", Application.loadedLevelName);
		run ("wait 0.2");
		Assert.Equal ("Rectangles", find<Text> ("Title").text);
		Assert.Equal ("Your first go at this.", find<Text> ("Subtitle").text);
		Assert.Equal ("00:00.000", find<Text> ("Best value").text);
		run ("wait 1");
		Assert.StartsWith ("00:01.", find<Text> ("Current value").text);
	}

	[Fact]
	public void TurningTheLevelTurnsGravityKeepingItsStrength () {
		open (1);
		run ("hold D", "wait 0.02", "release D");
		// One frame with D held turns gravity 20 degrees sideways without changing its 9.81
		// length.
		Assert.Equal (9.81f * Mathf.Sin (20 * Mathf.Deg2Rad), Physics2D.gravity.x, 3);
		Assert.Equal (9.81f, Physics2D.gravity.magnitude, 3);
		run ("hold Mouse0", "wait 0.04", "release Mouse0");
		// After two frames with Mouse0 held, 340 is −20 brought into the range 0 to 360 by
		// Rotate's modulo.
		Assert.Equal (340, find<Transform> ("Level").rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void TouchingEveryGoalAtOnceFinishesTheLevelAndKeepsItsTime () {
		open (1);
		// Leaving Goal 2 before the finish means the level is still loaded 3.1 s later.
		run ("touch Goal 1", "touch Goal 2", "leave Goal 2", "wait 3.1");
		Assert.Equal ("Rectangles", Application.loadedLevelName);
		run ("touch Goal 2", "wait 2.9");
		// The finish fade ends between 2.9 and 3.1 s after Goal 2 is touched again.
		Assert.Equal ("Rectangles", Application.loadedLevelName);
		run ("wait 0.2");
		Assert.Equal ("Spiral", Application.loadedLevelName);
		// The time kept is the level clock at that touch, about 3.1 s after the level opened.
		Assert.InRange (GameData.GetBestTime ("Rectangles"), 3, 3.3f);
		Player.Start (save);
		Assert.True (pressable (2));
	}

	[Fact]
	public void SpikesAndBackspaceRestartTheLevel () {
		open (1);
		run ("wait 1", "touch Spikes", "wait 0.7");
		// 0.7 s after the spikes the old run's clock still runs; 0.1 s later the level has
		// restarted.
		Assert.True (GameData.CurrentLevelTime > 1.5f);
		run ("wait 0.1");
		Assert.True (GameData.CurrentLevelTime < 0.1f);
		run ("wait 1", "press Backspace", "wait 0.8");
		Assert.True (GameData.CurrentLevelTime < 0.1f);
	}

	[Fact]
	public void EscapeGoesBackToTheMenuAfterTwoSeconds () {
		open (1);
		run ("press Escape", "wait 1.9");
		Assert.Equal ("Rectangles", Application.loadedLevelName);
		run ("wait 0.2");
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MuteIsToggledSavedAndKeptOnTheNextStart () {
		open (1);
		run ("press M");
		// No explicit Save is called: the M toggle alone must write the mute setting.
		Player.Start (save);
		Assert.True (music.mute);
		run ("click Options", "click Mute Button");
		Player.Start (save);
		Assert.False (music.mute);
	}

	[Fact]
	public void OptionsUnlockAndClearTheLevelsAndToggleFullscreen () {
		run ("click Options", "click Unlock Button", "click Levels");
		Assert.True (pressable (21));
		run ("click Options", "click Clear Button", "click Levels");
		Assert.True (pressable (1));
		Assert.False (pressable (2));
		bool fullScreen = Screen.fullScreen;
		run ("click Options", "click Fullscreen Button");
		Assert.NotEqual (fullScreen, Screen.fullScreen);
		run ("click Fullscreen Button");
		Assert.Equal (fullScreen, Screen.fullScreen);
	}

	[Fact]
	public void QuitEndsTheGameAfterOneSecond () {
		run ("click Quit", "wait 0.9");
		Assert.False (Application.HasQuit);
		run ("wait 0.2");
		Assert.True (Application.HasQuit);
	}

	[Fact]
	public void CreditsWaitScrollUpToThanksWaitAndGoBackToTheMenu () {
		Application.LoadLevel (LevelList.Credits);
		Transform thanks = find<Transform> ("Thanks");
		run ("wait 2.9");
		Assert.Equal (-300, thanks.position.y);
		Assert.Equal ("Credits music", music.clip.name);
		// Thanks reaches height 0 about 18.1 s in; the Menu then loads between 23.8 and 24.2 s.
		run ("wait 15.2");
		Assert.InRange (thanks.position.y, 0, 0.5f);
		run ("wait 5.7");
		Assert.Equal (LevelList.Credits, Application.loadedLevelName);
		run ("wait 0.4");
		Assert.Equal (LevelList.Menu, Application.loadedLevelName);
	}

	[Fact]
	public void AGameSongThatEndsIsFollowedByADifferentOne () {
		Assert.True (music.loop);
		open (1);
		Assert.StartsWith ("Song", music.clip.name);
		// Songs are 10 s long, so after this 5-s offset each 10-s wait spans exactly one song end.
		run ("wait 5");
		for (int i = 0; i < 20; i++) {
			AudioClip song = music.clip;
			run ("wait 10");
			Assert.NotEqual (song, music.clip);
		}
	}

	[Fact]
	public void WallsAreSnappedClosedAndTriangulated () {
		open (1);
		Vector2[] edge = find<EdgeCollider2D> ("Wall").points;
		// The six corners are rounded to whole numbers and the first is repeated to close the
		// edge. The 12 indices make the 6 − 2 = 4 triangles.
		Assert.Equal (new float[] { 4, 0, 4, 1, 1, 1, 1, 3, 0, 3, 0, 0, 4, 0 }, edge.SelectMany (p => new[] { p.x, p.y }));
		Assert.False (find<PolygonCollider2D> ("Wall").enabled);
		Assert.Equal (12, find<MeshFilter> ("Wall").sharedMesh.triangles.Length);
	}

	[Fact]
	public void InTheEditorTheWallMeshFollowsItsCollider () {
		Application.isEditor = true;
		try {
			open (1);
			find<PolygonCollider2D> ("Wall").points = new[] { new Vector2 (0, 0), new Vector2 (0.1f, 2.1f), new Vector2 (2, 0) };
			run ("wait 0.02");
			Mesh mesh = find<MeshFilter> ("Wall").sharedMesh;
			// In the editor a change to the collider reaches the mesh on the next frame, with 2.1
			// rounded to 2.
			Assert.Equal (2, mesh.vertices [1].y);
			Assert.Equal (new[] { 2, 0, 1 }, mesh.triangles);
		} finally {
			Application.isEditor = false;
		}
	}

	[Fact]
	public void GoalColoursCycleThroughTheHues () {
		open (1);
		Material material = find<Renderer> ("Goal 1").material;
		// The colour follows realtimeSinceStartup, which the test sets directly before each frame.
		Time.realtimeSinceStartup = 0;
		run ("wait 0.02");
		Assert.Equal (new Color (0.75f, 0, 0), material.color);
		Time.realtimeSinceStartup = 300;
		run ("wait 0.02");
		Assert.Equal (new Color (0, 0.75f, 0.75f), material.color);
	}

	[Fact]
	public void ACorruptedSaveIsDeletedAndTheDefaultsUsed () {
		string path = Path.Combine (save, "SaveData");
		// Writes a SaveData file that the loader does not accept; Start must delete it and fall
		// back to the defaults.
		using (BinaryWriter writer = new BinaryWriter (File.Create (path))) {
			writer.Write (true);
			writer.Write (2);
			writer.Write ("Rectangles");
			writer.Write (5f);
		}
		Player.Start (save);
		Assert.False (File.Exists (path));
		Assert.False (GameData.MuteSound);
		Assert.Empty (GameData.LevelTimes);
	}

	[Fact]
	public void OnlyTimesAboveZeroAreCountedAndSaved () {
		// A time of 0 counts as not completed: it is left out of the count and out of the saved
		// file.
		GameData.LevelTimes ["Spiral"] = 0;
		GameData.LevelTimes ["Rectangles"] = 5;
		Assert.Equal (1, GameData.CompletedLevelCount);
		GameData.Save ();
		GameData.Load ();
		Assert.Equal (new[] { "Rectangles" }, GameData.LevelTimes.Keys);
	}

	[Fact]
	public void TheLastLevelLeadsToTheCreditsAndUnknownLevelsAreNotListed () {
		Assert.Equal ("Spiral", LevelList.NextLevel ("Rectangles"));
		Assert.Equal (LevelList.Credits, LevelList.NextLevel ("Repetition"));
		Assert.Equal (-1, LevelList.IndexOf ("Nowhere"));
	}

	[Fact]
	public void RestartDuringTheFadeAfterFinishingChangesNothing () {
		open (1);
		run ("touch Goal 1", "touch Goal 2", "wait 1");
		// One second into a fade of about three, the music is near 1 − 1/3 ≈ 0.67.
		Assert.InRange (MusicScript.MusicPlayer.Volume, 0.6f, 0.7f);
		// Pressing R mid-fade leaves the finish fade to run out: the next level loads and the
		// volume returns to 1.
		run ("press R", "wait 2.1");
		Assert.Equal ("Spiral", Application.loadedLevelName);
		Assert.Equal (1, MusicScript.MusicPlayer.Volume);
	}

	[Fact]
	public void ConcavePolygonsAreCoveredEitherWayRound () {
		// An L shape of area 4 × 1 + 1 × 2 = 6, first counter-clockwise, then reversed to
		// clockwise.
		List<Vector2> l = new List<Vector2> { new Vector2 (0, 0), new Vector2 (4, 0), new Vector2 (4, 1), new Vector2 (1, 1), new Vector2 (1, 3), new Vector2 (0, 3) };
		assertCovers (l, 6);
		l.Reverse ();
		assertCovers (l, 6);
	}

	[Fact]
	public void PointsInALineDoNotStopTheTriangulation () {
		// (0, 0.5) sits on the edge from (0, 1) to (0, 0), so one corner is straight, yet three
		// triangles are still expected; two points give none.
		List<Vector2> points = new List<Vector2> { new Vector2 (0, 0), new Vector2 (2, 0), new Vector2 (2, 1), new Vector2 (0, 1), new Vector2 (0, 0.5f) };
		assertCovers (points, 2);
		Assert.Empty (Triangulation.Triangulate (points.Take (2).ToList ()));
	}
}
