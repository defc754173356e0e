/*
 * Builds the menu's buttons at run time inside this panel and scrolls the panel with the scene's
 * Scrollbar. LoadLevelButtons and LoadOptionButtons each destroy the current children, stack new
 * buttons downward from the top with Height + Distance between them, then recompute the scroll
 * range. Start loads save data first, because the unlock state and the mute flag come from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {
	public Font Font;
	public int FontSize;
	public TextAnchor Alignment;
	public float Height;
	public float Width;
	public float Offset;
	public float Distance;

	RectTransform rect;
	Scrollbar scrollbar;
	float movement, offsetY, step, currentY;
	Vector3 startPos;
	int buttonCount;

	void Start () {
		GameData.Load ();

		rect = GetComponent<RectTransform> ();
		startPos = rect.localPosition;
		
		// This is the y of the first button: half the panel height minus Offset, measured from the
		// panel centre.
		offsetY = rect.sizeDelta.y / 2 - Offset;
		step = Height + Distance;

		scrollbar = FindObjectOfType<Scrollbar> ();
		currentY = offsetY;
		buttonCount = 0;

		LoadLevelButtons ();

		MusicScript.MusicPlayer.Mute = GameData.MuteSound;
	}

	void Update () {
        // A scrollbar value from 0 to 1 raises the panel by up to movement.
        rect.localPosition = startPos + scrollbar.value * movement * Vector3.up;
	}

	public void LoadLevelButtons () {
		clearButtons ();
		
		int unlocked = GameData.CompletedLevelCount;
		for (int i = 0; i < LevelList.Count; i++) {
			int index = i + 1;
			// The name is declared inside the loop, so each click handler captures its own level.
			string name = LevelList.Levels [i];
			addButton (string.Format ("Level {0}", index), string.Format ("{0}. {1}", index, name),
			           () => Transitions.FadeToScene (2, name), 
			           i <= unlocked);
		}

		adjustScrollbar ();
	}

	void adjustScrollbar () {
		// This is the height of the buttons that does not fit the panel. For example, 21 buttons
		// with step 50, a panel of 400 and an Offset of 20 give 1050 - 400 - 20 = 630.
		movement = buttonCount * step - rect.sizeDelta.y - Offset;
		
		if (movement > 0) {
			// Scrollbar size is the visible fraction. For the example above it is 400 / 1030,
			// about 0.39.
			scrollbar.size = rect.sizeDelta.y / (movement + rect.sizeDelta.y);
		} else {
			scrollbar.size = 1;
		}
	}

	public void LoadOptionButtons () {
		clearButtons ();

		addButton ("Clear Button", "Clear progress",
		           () => {
			GameData.Delete ();
			GameData.LevelTimes.Clear ();
			// Saving the emptied table writes a fresh file that keeps only the mute flag.
			GameData.Save ();
		});

		addButton ("Unlock Button", "Unlock all levels",
		           () => {
			foreach (string level in LevelList.Levels) {
				// Any positive time marks a level completed, and this one is large enough that any
				// real run beats it.
				GameData.LevelTimes [level] = 600000;
			}
			GameData.Save ();
		});

		addButton ("Fullscreen Button", "Toggle fullscreen",
		           () => {
			Screen.fullScreen = !Screen.fullScreen;
		});

		addButton ("Mute Button", "Toggle sound",
		           () => {
			GameData.MuteSound = !GameData.MuteSound;
			MusicScript.MusicPlayer.Mute = GameData.MuteSound;
			GameData.Save ();
		});

		adjustScrollbar ();
	}

	public void QuitGame () {
		Transitions.FadeExit (1);
	}

	void clearButtons () {
		movement = 0;
		scrollbar.size = 1;
		currentY = offsetY;
		buttonCount = 0;

		// Children are collected first so that destroying them does not alter the transform being
		// iterated.
		List<GameObject> buttons = new List<GameObject> ();
		foreach (Transform child in transform) {
			buttons.Add (child.gameObject);
		}
		foreach (GameObject button in buttons) {
			// Immediate destruction removes the old buttons before the new ones are added in the
			// same frame.
			DestroyImmediate (button);
		}
	}

	GameObject addButton (string name, string caption, UnityEngine.Events.UnityAction onClick, bool enabled = true) {
		GameObject goB = new GameObject (name);
		RectTransform rtB = goB.AddComponent<RectTransform> ();
		rtB.sizeDelta = new Vector2 (Width, Height);
		// The position is set before SetParent with worldPositionStays false, so it becomes the
		// local position inside the panel.
		rtB.position = new Vector3 (0, currentY, 0);
		rtB.SetParent (rect, false);
		currentY -= step;
		buttonCount++;
		
		RawImage bg = goB.AddComponent<RawImage> ();
		bg.texture = Texture2D.whiteTexture;
		
		Button b = goB.AddComponent<Button> ();
		b.interactable = enabled;
		b.transition = Selectable.Transition.ColorTint;
		b.onClick.AddListener (onClick);
		// A new ColorBlock starts with every field zero, so each value the button uses is set
		// here.
		ColorBlock cb = new ColorBlock ();
		cb.disabledColor = Color.gray;
		cb.highlightedColor = new Color (0.25f, 0.25f, 0.25f);
		cb.pressedColor = new Color (0.25f, 0.25f, 0.25f);
		cb.normalColor = Color.black;
		cb.colorMultiplier = 1;
		cb.fadeDuration = 0.1f;
		b.colors = cb;

		GameObject goT = new GameObject ();
		RectTransform rtT = goT.AddComponent<RectTransform> ();
		rtT.position = new Vector3 (5, 0, 0);
		rtT.sizeDelta = new Vector2 (Width - 10, Height - 10);
		rtT.SetParent (rtB, false);
		
		Text text = goT.AddComponent<Text> ();
		text.text = caption;
		text.font = Font;
		text.fontSize = FontSize;
		text.alignment = Alignment;
		text.verticalOverflow = VerticalWrapMode.Overflow;

		return goB;
	}
}
