using UnityEngine;

/// <summary>
/// Inspector reference to a sound; a null clip plays nothing.
/// </summary>
[System.Serializable]
public class RefAudioClip
{
	public AudioClip clip;
}
