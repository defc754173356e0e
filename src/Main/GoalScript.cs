/*
 * Marks the goal as activated while a 2D collider is inside its trigger, and slowly cycles its
 * material colour around the hue wheel.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour {
	public bool Activated { get; private set; }

	Material material;

	void Start () {
		Activated = false;
		// Reading material gives this renderer its own instance, so recolouring does not affect
		// other objects that share the asset.
		material = GetComponent<Renderer> ().material;
	}

	void OnTriggerEnter2D (Collider2D other) {
		Activated = true;
	}
	void OnTriggerExit2D (Collider2D other) {
		Activated = false;
	}

	void Update () {
		// Hue completes one cycle every 600 seconds of real time. For example, 150 s gives a hue
		// of 0.25.
		float hue = Time.realtimeSinceStartup / 600 % 1;
		material.color = HSVToRGB (hue, 1, 0.75f);
	}

	Color HSVToRGB (float hue, float saturation, float value) {
		if (saturation == 0) {
			return new Color (value, value, value);
		}
		if (value == 0) {
			return Color.black;
		}
		
		Color color = Color.black;

		float h = hue * 6f;
		int i = (int)h;
		float f = h - i;
		float p = value * (1 - saturation);
		float q = value * (1 - saturation * f);
		float t = value * (1 - saturation * (1 - f));

		// The switch is on i + 1, so sector 0 (red to yellow) is case 1. Case 7 catches hue 1.0 (i
		// = 6), and case 0 catches a negative hue. For example, hue 0.25 gives h 1.5, i 1 and f
		// 0.5, which selects case 2: r = 0.375, g = 0.75, b = 0.
		switch (i + 1) {
			case 0:
			case 6:
				color.r = value;
				color.g = p;
				color.b = q;
				break;

			case 1:
			case 7:
				color.r = value;
				color.g = t;
				color.b = p;
				break;

			case 2:
				color.r = q;
				color.g = value;
				color.b = p;
				break;

			case 3:
				color.r = p;
				color.g = value;
				color.b = t;
				break;

			case 4:
				color.r = p;
				color.g = q;
				color.b = value;
				break;

			case 5:
				color.r = t;
				color.g = p;
				color.b = value;
				break;
		}
		
		color.r = Mathf.Clamp (color.r, 0, 1);
		color.g = Mathf.Clamp (color.g, 0, 1);
		color.b = Mathf.Clamp (color.b, 0, 1);
		
		return color;
	}
}
