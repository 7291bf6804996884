using System;
using UnityEngine;

/// <summary>
/// Strings saved in PlayerPrefs one per index, under key + "_" + index; an unset index reads
/// defaultValue.
/// </summary>
public class PlayerPreferenceArrayString : ScriptableObject
{
	public string key;
	public string defaultValue;

	public event Action<int, string> onchange = (i, v) => {};
	Action changed = () => {};

	public string this[int index]
	{
		get { return PlayerPrefs.GetString(key + "_" + index, defaultValue); }
		set
		{
			PlayerPrefs.SetString(key + "_" + index, value);
			onchange(index, value);
			changed();
		}
	}

	public void addOnChange(Action callback)
	{
		changed += callback;
	}
}
