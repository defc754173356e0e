// The Player: does the engine's part for the game on the stand-in in stubs/UnityEngine. It holds the plain scenes,
// built in code from the game's scripts with the art left blank, and takes typed commands; see the README.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Player {
	/// <summary>
	/// Has no GameObject of its own; Do passes it as the other collider in the trigger messages
	/// that the touch and leave commands send.
	/// </summary>
	static Collider2D ball = new Collider2D ();

	/// <summary>
	/// Takes the save folder from the first argument, or else the working folder. A command that
	/// throws only prints its message, so one bad line doesn't end the session.
	/// </summary>
	static void Main (string[] args) {
		Start (args.Length > 0 ? args [0] : ".");
		string line;
		// HasQuit is tested before ReadLine, so no further line is read once a command has made
		// the game quit.
		while (!Application.HasQuit && (line = Console.ReadLine ()) != null) {
			try {
				Do (line);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}
		Console.WriteLine (Application.HasQuit ? "The game quit." : "The input ended.");
	}

	// A fresh start: every object gone, the save read from saveDir, and the Menu's first frame run.
	public static void Start (string saveDir) {
		Directory.CreateDirectory (saveDir);
		// The path and BuildScene must be set before the LoadLevel below, which calls BuildScene
		// at once to make the Menu.
		Application.persistentDataPath = saveDir;
		Application.BuildScene = build;
		Application.HasQuit = false;
		Input.Held.Clear ();
		// LoadLevel spares objects marked to be kept, so everything is destroyed here first; a
		// kept object left alive would sit beside the copy that the Menu build makes again.
		foreach (Transform t in MonoBehaviour.FindObjectsOfType<Transform> ()) {
			MonoBehaviour.DestroyImmediate (t.gameObject);
		}
		Application.LoadLevel (LevelList.Menu);
		Application.Frame ();
	}

	public static void Do (string line) {
		// Splits at the first space only, so the name may hold spaces: "click Level 1" gives the
		// command click and the argument Level 1.
		string[] words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words [1] : "";
		bool isKey = Enum.TryParse (arg, out KeyCode key);
		// Gives the first object whose name equals the argument exactly, or null. The target and
		// the key are worked out for every command, though only some commands use them.
		GameObject target = MonoBehaviour.FindObjectsOfType<Transform> ().FirstOrDefault (t => t.gameObject.name == arg)?.gameObject;
		Button button = target?.GetComponent<Button> ();
		// && binds before ||, so this rejects three cases: a key command with no such key, touch
		// or leave with no such object, and click with no Button. The switch below can then use
		// key, target and button unchecked.
		if (words [0] is "press" or "hold" or "release" && !isKey || words [0] is "touch" or "leave" && target == null || words [0] == "click" && button == null) {
			Console.WriteLine ("Unknown name: " + arg);
			return;
		}
		switch (words [0]) {
		case "wait":
			// Seconds become whole frames of Time.deltaTime: wait 2.1 at 0.02 gives 105 frames.
			// Zero or less runs no frame, and a quit ends the loop early.
			for (int i = (int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0 && !Application.HasQuit; i--) {
				Application.Frame ();
			}
			break;
		case "press":
			// Frame clears Pressed when it ends, so GetKeyDown sees the key in this one frame
			// only. Hold and release run no frame and take effect at the next wait.
			Input.Pressed.Add (key);
			Application.Frame ();
			break;
		case "hold":
			Input.Held.Add (key);
			break;
		case "release":
			Input.Held.Remove (key);
			break;
		case "click":
			if (button.interactable) {
				button.onClick.Invoke ();
			} else {
				Console.WriteLine (arg + " can't be pressed.");
			}
			break;
		case "scroll":
			MonoBehaviour.FindObjectOfType<Scrollbar> ().value = float.Parse (arg, CultureInfo.InvariantCulture);
			break;
		case "touch":
			target.SendMessage ("OnTriggerEnter2D", ball);
			break;
		case "leave":
			target.SendMessage ("OnTriggerExit2D", ball);
			break;
		case "show":
			show ();
			break;
		default:
			Console.WriteLine ("Unknown command: " + line);
			break;
		}
	}

	static void show () {
		Console.WriteLine ("Scene: " + Application.loadedLevelName);
		foreach (Text t in MonoBehaviour.FindObjectsOfType<Text> ()) {
			// A menu caption carries its Button on its own object and has no parent, hence the
			// fallback to the text's own transform.
			Button b = (t.transform.parent ?? t.transform).GetComponent<Button> ();
			Console.WriteLine ("{0,8:0.##}  {1}{2}", t.transform.position.y, t.text, b != null && !b.interactable ? "  (locked)" : "");
		}
		foreach (MeshFilter m in MonoBehaviour.FindObjectsOfType<MeshFilter> ()) {
			Console.WriteLine ("{0}: vertices {1}; {2} triangles", m.gameObject.name, string.Join (" ", m.sharedMesh.vertices.Select (v => $"({v.x}, {v.y})")), m.sharedMesh.triangles.Length / 3);
		}
		foreach (Renderer r in MonoBehaviour.FindObjectsOfType<Renderer> ()) {
			Console.WriteLine ("{0}: colour ({1:0.00}, {2:0.00}, {3:0.00})", r.gameObject.name, r.material.color.r, r.material.color.g, r.material.color.b);
		}
		AudioSource music = MusicScript.MusicPlayer.GetComponent<AudioSource> ();
		Console.WriteLine ("Gravity: ({0:0.00}, {1:0.00})", Physics2D.gravity.x, Physics2D.gravity.y);
		Console.WriteLine ("Music: {0}{1}; fullscreen: {2}", music.clip?.name, music.mute ? " (muted)" : "", Screen.fullScreen);
	}

	/// <summary>
	/// LoadLevel calls this with the scene's name. The Menu and the Credits get their own layouts,
	/// and any other name gets the same level layout.
	/// </summary>
	static void build (string scene) {
		if (scene == LevelList.Menu) {
			GameObject music = new GameObject ("Music");
			music.AddComponent<AudioSource> ();
			MusicScript player = music.AddComponent<MusicScript> ();
			player.MenuMusic = clip ("Menu music");
			player.CreditMusic = clip ("Credits music");
			player.GameMusic = new[] { clip ("Song 1"), clip ("Song 2"), clip ("Song 3") };
			new GameObject ("Scrollbar").AddComponent<Scrollbar> ();
			GameObject buttons = new GameObject ("Buttons");
			buttons.AddComponent<RectTransform> ().sizeDelta = new Vector2 (400, 500);
			MenuScript menu = buttons.AddComponent<MenuScript> ();
			menu.FontSize = 20;
			menu.Width = 400;
			menu.Height = 40;
			menu.Offset = 10;
			menu.Distance = 10;
			menuButton ("Levels", menu.LoadLevelButtons, 300);
			menuButton ("Options", menu.LoadOptionButtons, 270);
			menuButton ("Quit", menu.QuitGame, -300);
		} else if (scene == LevelList.Credits) {
			text ("Thanks", new GameObject ("Credits").AddComponent<CreditScript> ().transform, -300).text = "Thanks for playing!";
		} else {
			GameObject level = new GameObject ("Level");
			level.AddComponent<InputScript> ();
			level.AddComponent<RotationScript> ();
			level.AddComponent<LevelScript> ();
			GameObject wall = new GameObject ("Wall");
			// The corners lie up to 0.2 off whole numbers; the wall test expects the edge points
			// rounded to whole numbers and closed at (4, 0) again.
			wall.AddComponent<PolygonCollider2D> ().points = new[] {
				new Vector2 (4.1f, 0.1f), new Vector2 (3.9f, 1.1f), new Vector2 (1.2f, 0.9f),
				new Vector2 (0.8f, 3.2f), new Vector2 (0.2f, 2.9f), new Vector2 (0.1f, 0.2f)
			};
			wall.AddComponent<MeshFilter> ();
			wall.AddComponent<PolyScript> ();
			foreach (string name in new[] { "Goal 1", "Goal 2" }) {
				GameObject goal = new GameObject (name);
				goal.AddComponent<Renderer> ();
				goal.AddComponent<GoalScript> ();
			}
			new GameObject ("Spikes").AddComponent<SpikeScript> ();
			Transform overlay = new GameObject ("Overlay").AddComponent<Overlay> ().transform;
			text ("Title", overlay, 300);
			text ("Subtitle", overlay, 270);
			text ("Best value", overlay, 240);
			text ("Current value", overlay, 210);
		}
	}

	static AudioClip clip (string name) {
		// Ten seconds long: with loop off, the stub's AudioSource counts a clip as playing for
		// this long after Play.
		return new AudioClip { name = name, length = 10 };
	}

	static Text text (string name, Transform parent, float y) {
		GameObject o = new GameObject (name);
		o.transform.SetParent (parent, false);
		o.transform.localPosition = new Vector3 (0, y);
		return o.AddComponent<Text> ();
	}

	static void menuButton (string name, UnityAction onClick, float y) {
		Text caption = text (name, null, y);
		caption.text = name;
		caption.gameObject.AddComponent<Button> ().onClick.AddListener (onClick);
	}
}
