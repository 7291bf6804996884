/*
 * Plays the music loop through SoundEventManager while this object is enabled and prefSounds is
 * on, and starts or stops it as that preference changes. Disabling stops the loop and drops the
 * subscription.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour {

	public RefAudioClip music;
	
	public void OnEnable()
	{
		SaveVar.DebugLog ("enabled");
		if (SaveVar.Instance.prefSounds.val) {
			Play();
		}
		SaveVar.Instance.prefSounds.onchange += onchange;
	}
	
	public void OnDisable()
	{
		SaveVar.DebugLog ("disabled");
		if (SoundEventManager.I == null || SaveVar.Instance == null) {
			return;
		}
		SoundEventManager.I.StopLoop(music, -1);
		SaveVar.Instance.prefSounds.onchange -= onchange;
	}
	
	public void Play()
	{
		SoundEventManager.I.PlayLoop(music);
	}
	
	void onchange(bool b)
	{
		SaveVar.DebugLog("onchange : "+b);
		if (gameObject) {
						if (b) {
								Play ();
						} else {
								SoundEventManager.I.StopLoopNow (music);
						}
				}
	}
}
