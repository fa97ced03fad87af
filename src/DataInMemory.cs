/*
 * Static helpers over PlayerPrefs for int and string values: a missing key reads as 0 or as an
 * empty string, and each save writes PlayerPrefs out at once with Save.
 */
using UnityEngine;

public class DataInMemory {

	public static int LoadInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static string LoadString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void SaveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
}
