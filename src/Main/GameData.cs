/*
 * Holds the save state in static fields: a mute flag and a best time for each level name, where a
 * time above zero counts as completed. Load reads a binary file in the persistent data path laid
 * out as a bool, an int count, then name and float pairs. If any read fails, Load deletes the file
 * and resets to defaults. Save writes the same layout and skips times that are not positive. Other
 * scripts change LevelTimes directly and then call Save.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameData {
	const string fileName = "SaveData";

	public static bool MuteSound = false;
	public static Dictionary<string, float> LevelTimes = new Dictionary<string, float> ();
	public static float CurrentLevelTime = 0;

	public static int CompletedLevelCount { 
		// Save writes this as the record count, so it has to match the number of positive entries
		// that Save then writes.
		get { return LevelTimes.Count (kv => kv.Value > 0); }
	}

	public static float GetBestTime (string level) {
		float time;
		if (!LevelTimes.TryGetValue (level, out time)) {
			// A level with no record reports infinity, so any finished run compares as faster.
			time = float.PositiveInfinity;
		}
		return time;
	}

	public static void Load () {
		string path = Path.Combine (Application.persistentDataPath, fileName);
		if (File.Exists (path)) {
			FileStream stream = new FileStream (path, FileMode.Open);
			BinaryReader reader = new BinaryReader (stream);
			
			try {
				MuteSound = reader.ReadBoolean ();
				int length = reader.ReadInt32 ();

				LevelTimes.Clear ();
				for (int i = 0; i < length; i++) {
					string name = reader.ReadString ();
					float time = reader.ReadSingle ();
					// Add throws on a duplicate name, which falls into the catch and resets all
					// data.
					LevelTimes.Add (name, time);
				}
				MonoBehaviour.print (string.Format ("Loaded data from {0}", path));
				reader.Close ();
			} catch {
				reader.Close ();
				MonoBehaviour.print ("Corrupted save data. Deleting and creating new.");
				Delete ();
				setDefaults ();
			}

		} else {
			setDefaults ();
		}
	}
	public static void Save () {
		string path = Path.Combine (Application.persistentDataPath, fileName);

		FileStream stream = new FileStream (path, FileMode.Create);
		BinaryWriter writer = new BinaryWriter (stream);
		
		writer.Write (MuteSound);
		writer.Write (CompletedLevelCount);
		foreach (KeyValuePair<string, float> kv in LevelTimes) {
			if (kv.Value > 0) {
				writer.Write (kv.Key);
				writer.Write (kv.Value);
			}
		}
		writer.Close ();
		MonoBehaviour.print (string.Format ("Saved data to {0}", path));
	}

	static void setDefaults () {
		LevelTimes.Clear ();
		MuteSound = false;
	}

	public static void Delete () {
		string path = Path.Combine (Application.persistentDataPath, fileName);
		if (File.Exists (path)) {
			File.Delete (path);
		}
	}
}
