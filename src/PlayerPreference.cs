using System;
using UnityEngine;

/// <summary>
/// An int saved in PlayerPrefs under key; reads defaultValue until first written.
/// </summary>
public class PlayerPreference : ScriptableObject
{
	public string key;
	public int defaultValue;

	Action changed = () => {};

	public int val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set
		{
			PlayerPrefs.SetInt(key, value);
			changed();
		}
	}

	public void addOnChange(Action callback)
	{
		changed += callback;
	}
}
