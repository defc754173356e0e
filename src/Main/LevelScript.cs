/*
 * Runs a level. It advances GameData.CurrentLevelTime every frame, and once every goal in the
 * scene is activated it stores a better time and fades to the next level. It also acts on the
 * restart, exit and mute inputs read from the InputScript on the same object.
 */
using System.Linq;
using UnityEngine;

public class LevelScript : MonoBehaviour {
	GoalScript[] goals;
	InputScript input;

	void Start () {
		goals = FindObjectsOfType<GoalScript> ();
		input = GetComponent<InputScript> ();

		int level = LevelList.IndexOf (Application.loadedLevelName);
		print (string.Format ("Started level {0}: \"{1}\"", level, Application.loadedLevelName));

		GameData.CurrentLevelTime = 0;
	}
	
	void Update () {
		GameData.CurrentLevelTime += Time.deltaTime;

		// All returns true for an empty array, so a scene without goals counts as finished at
		// once.
		if (goals.All (g => g.Activated)) {
			// On a first completion the stored best is infinity, so the time is always saved.
			if (GameData.CurrentLevelTime < GameData.GetBestTime (Application.loadedLevelName)) {
				GameData.LevelTimes [Application.loadedLevelName] = GameData.CurrentLevelTime;
				GameData.Save ();
			}
			Transitions.FadeToScene (3, LevelList.NextLevel (Application.loadedLevelName));
		}
		if (input.Restart) {
			Transitions.FadeRestart (0.75f);
		}
		if (input.Exit) {
			Transitions.FadeToScene (2, LevelList.Menu);
		}
		if (input.Mute) {
			GameData.MuteSound = !GameData.MuteSound;
			MusicScript.MusicPlayer.Mute = GameData.MuteSound;
			GameData.Save ();
		}
	}
}
