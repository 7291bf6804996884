using System;
using UnityEngine;

/// <summary>
/// A string saved in PlayerPrefs under key; reads defaultValue until first written.
/// </summary>
public class PlayerPreferenceString : ScriptableObject
{
	public string key;
	public string defaultValue;

	public event Action<string> onchange = v => {};
	Action changed = () => {};

	public string val
	{
		get { return PlayerPrefs.GetString(key, defaultValue); }
		set
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
			onchange(value);
			changed();
		}
	}

	public void addOnChange(Action callback)
	{
		changed += callback;
	}
}
