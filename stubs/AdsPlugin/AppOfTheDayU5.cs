// Stand-in for the ad plugin's "app of the day" promotion.
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour {
	public static AppOfTheDayU5 Instance;

	public string url = "https://example.com/app-of-the-day";
	string key;

	void Awake() {
		Instance = this;
	}

	// The promotion service reports the day's app to the event handler.
	void Start() {
		EventHandler handler = FindObjectOfType<EventHandler>();
		if (handler != null) handler.Zalrivia_AppOfTheDayReady("app-of-the-day");
	}

	public void AppOfTheDayReady(string key) {
		this.key = key;
	}

	public void Clicked() {
		if (key != null) Application.OpenURL(url);
	}
}
