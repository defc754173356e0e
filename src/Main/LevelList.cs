/*
 * Defines the play order of level scene names, a subtitle for each level, and the menu and credits
 * scene names. Lookups are linear searches by scene name. IndexOf returns -1 for a name not in the
 * list, and NextLevel sends the last level to the credits scene.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelList {
	public const string Menu = "Menu";
	public const string Credits = "Credits";

	/// <summary>
	/// This order is the play order and also the unlock order used by the menu buttons. The entries
	/// are compared against loaded scene names.
	/// </summary>
	public static string[] Levels = new string[] {
		"Rectangles", 
		"Spiral", 
		"Crooked", 
		"Entwined", 
		"Hexagon",
		"Helipad",
		"Mirrors",
		"Split",
		"Linked",
		"Roundabout",
		"Hexagoner",
		"Cornerstone",
		"T-bone",
		"Spiral 2",
		"Skull",
		"Hexagonest",
		"Inequality",
		"Branches",
		"Roundabout 2",
		"Order",
		"Repetition",
	};

	/// <summary>
	/// Overlay indexes this by the loaded scene name, so every level needs an entry.
	/// </summary>
	public static Dictionary<string, string> Subtitles = new Dictionary<string, string> {
		{ "Branches" ,"A real thorn in your side." },
		{ "Cornerstone" ,"Quite the balancing act." },
		{ "Crooked" ,"A slight kink in your cable." },
		{ "Entwined" ,"Snake wrestling." },
		{ "Helipad" ,"No actual helicopters involved, though." },
		{ "Hexagon" ,"Try to keep it in." },
		{ "Hexagoner" ,"It's harder now." },
		{ "Hexagonest" ,"Even harder this time around." },
		{ "Inequality" ,"Back and forth it goes..." },
		{ "Linked" ,"As you can see it's not missing." },
		{ "Mirrors" ,"There and back again." },
		{ "Order" ,"Take your time." },
		{ "Rectangles" ,"Your first go at this." },
		{ "Repetition" ,"You'll probably be doing this more than once." },
		{ "Roundabout" ,"So close, yet so far away." },
		{ "Roundabout 2" ,"Now it looks even closer." },
		{ "Skull" ,"I wonder what happened to his eye..." },
		{ "Spiral" ,"You spin me right round..." },
		{ "Spiral 2" ,"Gravity is not in your favour." },
		{ "Split" ,"Synchronized wobblin." },
		{ "T-bone" ,"But is it the steak or the accident?" },
	};

	public static int Count {
		get { return Levels.Length; }
	}
	public static int IndexOf (string level) {
		for (int i = 0; i < Count; i++) {
            if (Levels[i].Equals (level)) {
				return i;
			}
		}
		return -1;
	}
	public static int CurrentLevel {
		// This is -1 in scenes that are not levels, such as the menu or credits.
		get { return IndexOf (Application.loadedLevelName); }
	}

	public static string NextLevel (string level) {
		// For example, "Repetition" at index 20 gives 21, which equals Count, so this returns
		// Credits. An unknown name gives -1 + 1 = 0, the first level.
		int next = IndexOf (level) + 1;
		if (next >= Count) {
			return Credits;
		}
		return Levels[next];
	}
}
