// Stand-in for the ad / analytics plugin: tracking, banners, promo pages, share, scores and cloud upload.
using System.Collections.Generic;
using UnityEngine;

public class PluginScript : MonoBehaviour {
	public static PluginScript Instance;

	// True while a banner shows.
	public bool pub;
	public string googlshare = "https://example.com/app";
	public string minipage = "https://example.com/minipage";

	List<int> shown = new List<int>();

	void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	// The ad network loads one rewarded video and reports it to the event handler.
	void Start() {
		EventHandler handler = FindObjectOfType<EventHandler>();
		if (handler != null) handler.Adskit_onVideoLoaded(0);
	}

	public void track(string page) {
		Host.Record("track " + page);
	}

	public void showPub(int slot, int x, int y) {
		if (!shown.Contains(slot)) shown.Add(slot);
		pub = true;
		Host.Record("ad " + slot + " shown");
	}

	public void hidePub(int slot) {
		if (!shown.Remove(slot)) return;
		pub = shown.Count > 0;
		Host.Record("ad " + slot + " hidden");
	}

	public void showPromo() {
		Host.Record("promo shown");
	}

	public void showMoreGames() {
		Host.Record("more games shown");
	}

	public void showOtherGames() {
		Host.Record("other games shown");
	}

	public void showMagmaFacebook() {
		Host.Record("facebook page shown");
	}

	public void share(string text, string subject, string title, string url) {
		Host.Record("share \"" + title + "\" / \"" + subject + "\": " + text + " " + url);
	}

	public void submitScore(string id, long score) {
		AndroidPlugin.GameServices.Leaderboards.submitScore(id, score);
	}

	public void saveDataForCloud(byte[] data) {
		AndroidPlugin.GameServices.AppState.updateImmediate(0, data);
	}

	public void Adskit_onVideoLoaded(int index) {
		VideoReward.Instance.ready = true;
		Host.Record("video " + index + " loaded");
	}

	// After a video was watched the network has the next one ready.
	public void Adskit_reload(int index) {
		VideoReward.Instance.ready = true;
		Host.Record("video " + index + " reloaded");
	}
}
