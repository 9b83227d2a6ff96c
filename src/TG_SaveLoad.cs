/*
 * Stores game data as a binary-serialized list in data.tg under the persistent data path. Save
 * calls SaveAll before writing, and Load restores the first entry, calls its Init, then calls
 * LoadAll.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
public static class TG_SaveLoad  {
		
		public static List<TG_GameData> savedGames = new List<TG_GameData>();
		
	public static void Save() {
		TG_DataFunction.instance.SaveAll();
		// Only the current data is kept, as Load reads the first entry.
		savedGames.Clear();
		savedGames.Add(TG_DataFunction.instance.gameData);
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Create (Application.persistentDataPath + "/data.tg"))
			bf.Serialize(file, savedGames);
	}
	
	public static void Load() {
		if(File.Exists(Application.persistentDataPath + "/data.tg")) {
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open (Application.persistentDataPath + "/data.tg", FileMode.Open))
				savedGames = (List<TG_GameData>)bf.Deserialize(file);

			// Index 0 is the single entry Save writes; when no file exists, Load changes nothing.
			TG_DataFunction.instance.gameData = savedGames [0];
			TG_DataFunction.instance.gameData.Init();
			TG_DataFunction.instance.LoadAll();
		}
	}
}
