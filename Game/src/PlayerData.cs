using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress. Every value is read from and written to PlayerPrefs, so it outlives a scene
/// reload; charUnlocked is loaded when the data is made and saved by Set_charUnlocked.
/// </summary>
public class PlayerData
{
	public List<int> charUnlocked = new List<int>();

	public PlayerData()
	{
		// Character 0 is unlocked from the start.
		foreach (string index in PlayerPrefs.GetString("charUnlocked", "0").Split(','))
		{
			charUnlocked.Add(int.Parse(index));
		}
	}

	public int coins
	{
		get { return PlayerPrefs.GetInt("coins"); }
		set { PlayerPrefs.SetInt("coins", value); }
	}

	public int bestScore
	{
		get { return PlayerPrefs.GetInt("bestScore"); }
		set { PlayerPrefs.SetInt("bestScore", value); }
	}

	public int selectedChar
	{
		get { return PlayerPrefs.GetInt("selectedChar"); }
		set { PlayerPrefs.SetInt("selectedChar", value); }
	}

	public bool noadsUnlocked
	{
		get { return PlayerPrefs.GetInt("noadsUnlocked") == 1; }
		set { PlayerPrefs.SetInt("noadsUnlocked", value ? 1 : 0); }
	}

	public int nextGiftTime
	{
		get { return PlayerPrefs.GetInt("nextGiftTime"); }
		set { PlayerPrefs.SetInt("nextGiftTime", value); }
	}

	public void Set_charUnlocked()
	{
		PlayerPrefs.SetString("charUnlocked", string.Join(",", charUnlocked.ConvertAll(i => i.ToString()).ToArray()));
	}
}

/// <summary>
/// Music and sound, both on at first, kept in PlayerPrefs.
/// </summary>
public class SettingsData
{
	public bool musicOn
	{
		get { return PlayerPrefs.GetInt("musicOn", 1) == 1; }
		set { PlayerPrefs.SetInt("musicOn", value ? 1 : 0); }
	}

	public bool soundOn
	{
		get { return PlayerPrefs.GetInt("soundOn", 1) == 1; }
		set { PlayerPrefs.SetInt("soundOn", value ? 1 : 0); }
	}
}
