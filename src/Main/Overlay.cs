/*
 * Fills the level HUD with the scene name, its subtitle, the stored best time, and the running
 * time in minutes:seconds.milliseconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Overlay : MonoBehaviour {
	Text bestValue, currentValue, title, subtitle;

	void Start () {
		GameData.Load ();

		title = transform.FindChild ("Title").GetComponent<Text> ();
		subtitle = transform.FindChild ("Subtitle").GetComponent<Text> ();
		bestValue = transform.FindChild ("Best value").GetComponent<Text> ();
		currentValue = transform.FindChild ("Current value").GetComponent<Text> ();

		title.text = Application.loadedLevelName;
		subtitle.text = LevelList.Subtitles [Application.loadedLevelName];

		float best = GameData.GetBestTime (Application.loadedLevelName);
		// A level with no record shows zeros instead of infinity.
		if (best == float.PositiveInfinity) {
			bestValue.text = "00:00.000";
		} else {
			// For example, 75.5 s shows as "01:15.500".
			bestValue.text = string.Format ("{0:00}:{1:00.000}", (int)(best / 60), best % 60);
		}
	}

	void Update () {
		currentValue.text = string.Format ("{0:00}:{1:00.000}", (int)(GameData.CurrentLevelTime / 60), GameData.CurrentLevelTime % 60);
	}
}
