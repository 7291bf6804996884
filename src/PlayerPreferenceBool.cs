using System;
using UnityEngine;

/// <summary>
/// A bool saved in PlayerPrefs under key as 1 or 0; reads defaultValue until first written.
/// </summary>
public class PlayerPreferenceBool : ScriptableObject
{
	public string key;
	public bool defaultValue;

	public event Action<bool> onchange = v => {};

	public bool val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			onchange(value);
		}
	}
}
