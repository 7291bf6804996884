// Stand-in for the ad plugin's "app of the day" promotion.
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour {
	public static AppOfTheDayU5 Instance;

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

	// The page of the app the service reported.
	public void Clicked() {
		if (key != null) Application.OpenURL("https://example.com/apps/" + key);
	}
}
