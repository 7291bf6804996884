using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays every sound of the game, each clip on its own AudioSource added to this object. Lazy
/// singleton; later copies destroy themselves so the first instance survives scene loads.
/// </summary>
public class SoundEventManager : MonoBehaviour
{
	static SoundEventManager _I = null;

	public static SoundEventManager I
	{
		get
		{
			if (_I == null)
			{
				_I = FindObjectOfType<SoundEventManager>();
			}
			return _I;
		}
	}

	// One-shots share a pool of sources; each looping clip keeps its own.
	List<AudioSource> shots = new List<AudioSource>();
	Dictionary<AudioClip, AudioSource> loops = new Dictionary<AudioClip, AudioSource>();

	void Awake()
	{
		if (_I != null && _I != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}

		_I = this;
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// The looping source of the clip, or null for an unassigned clip.
	/// </summary>
	AudioSource Loop(RefAudioClip r)
	{
		if (r.clip == null)
		{
			return null;
		}
		AudioSource s;
		if (!loops.TryGetValue(r.clip, out s))
		{
			s = gameObject.AddComponent<AudioSource>();
			s.clip = r.clip;
			s.loop = true;
			loops[r.clip] = s;
		}
		return s;
	}

	public void Play(RefAudioClip r)
	{
		if (r.clip == null)
		{
			return;
		}
		AudioSource s = shots.Find(x => !x.isPlaying);
		if (s == null)
		{
			s = gameObject.AddComponent<AudioSource>();
			shots.Add(s);
		}
		s.clip = r.clip;
		s.Play();
	}

	/// <summary>
	/// Plays after delaySeconds of scaled time.
	/// </summary>
	public void Play(RefAudioClip r, float delaySeconds)
	{
		if (delaySeconds <= 0)
		{
			Play(r);
		}
		else
		{
			StartCoroutine(PlayLater(r, delaySeconds));
		}
	}

	IEnumerator PlayLater(RefAudioClip r, float delaySeconds)
	{
		yield return new WaitForSeconds(delaySeconds);
		Play(r);
	}

	/// <summary>
	/// Plays, then runs done when the sound has ended (at once for an unassigned clip).
	/// </summary>
	public void Play(RefAudioClip r, Action done)
	{
		Play(r);
		StartCoroutine(RunAfter(r.clip == null ? 0 : r.clip.length, done));
	}

	IEnumerator RunAfter(float seconds, Action done)
	{
		yield return new WaitForSeconds(seconds);
		done();
	}

	public void PlayLoop(RefAudioClip r)
	{
		AudioSource s = Loop(r);
		if (s != null)
		{
			s.Play();
		}
	}

	/// <summary>
	/// Stops the loop now; no caller asks for a fade.
	/// </summary>
	public void StopLoop(RefAudioClip r, float fade)
	{
		StopLoopNow(r);
	}

	public void StopLoopNow(RefAudioClip r)
	{
		AudioSource s = Loop(r);
		if (s != null)
		{
			s.Stop();
		}
	}
}
