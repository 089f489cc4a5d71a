using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's profile, kept as JSON in PlayerPrefs under the player name plus "info".
/// </summary>
[System.Serializable]
public class PlayerInfo {
	public int money;
	public int diamonds;
	public int skin;
	public List<bool> skins;
	public List<bool> regions;
	public int kills, deaths, wins, loses, xp;

	public string Serialize () {
		return JsonConvert.SerializeObject(this);
	}

	public static PlayerInfo Deserialize (string json) {
		return JsonConvert.DeserializeObject<PlayerInfo>(json);
	}
}
