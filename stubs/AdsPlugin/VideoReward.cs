// Stand-in for the ad plugin's rewarded video.
using UnityEngine;

public class VideoReward {
	public static readonly VideoReward Instance = new VideoReward();

	internal bool ready;

	public bool IsReady() {
		return ready;
	}

	// Plays the video to its end at once, calling the event handler back as the ad network does.
	public void Show() {
		if (!ready) return;
		ready = false;
		Host.Record("rewarded video played");
		EventHandler handler = Object.FindObjectOfType<EventHandler>();
		if (handler == null) return;
		handler.Adskit_onVideoStarted(0);
		handler.Adskit_onVideoReward(0);
		handler.Adskit_onVideoClosed(0);
	}
}
