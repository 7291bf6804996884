using UnityEngine;

/// <summary>
/// A string saved in PlayerPrefs under key; reads defaultValue until first written.
/// </summary>
public class PlayerPreferenceString : ScriptableObject
{
	public string key;
	public string defaultValue;

	public string val
	{
		get { return PlayerPrefs.GetString(key, defaultValue); }
		set
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
