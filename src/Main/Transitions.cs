/*
 * Fades the screen to black over a set time and lowers the music with it, then restores the volume
 * and loads the scene, or quits when the scene is null. While one fade exists, further requests
 * are ignored.
 */
using UnityEngine;

public class Transitions : MonoBehaviour {
	static Transitions current;

	float duration, time;
	string scene;

	public static void FadeToScene (float seconds, string scene) {
		if (current == null) {
			current = new GameObject ("Transition").AddComponent<Transitions> ();
			current.duration = seconds;
			current.scene = scene;
		}
	}

	public static void FadeRestart (float seconds) {
		FadeToScene (seconds, Application.loadedLevelName);
	}

	public static void FadeExit (float seconds) {
		FadeToScene (seconds, null);
	}

	void Update () {
		time = Mathf.Clamp (time + Time.deltaTime, 0, duration);
		// The clamp stops time at duration exactly, so this equality is reached.
		bool done = time == duration;
		if (MusicScript.MusicPlayer != null) {
			MusicScript.MusicPlayer.Volume = done ? 1 : 1 - time / duration;
		}
		if (done && scene == null) {
			Application.Quit ();
		} else if (done) {
			Application.LoadLevel (scene);
		}
	}

	void OnGUI () {
		GUI.color = new Color (0, 0, 0, time / duration);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
