/*
 * Schedules a series of iOS local reminder notifications at fixed day offsets from now, rebuilding
 * them at start and each time the app is paused. The texts are loaded once in Awake with the app
 * name substituted.
 */
using UnityEngine;

public class IOSLocalNotif : MonoBehaviour {

	/// <summary>
	/// Day offsets counted from the moment of scheduling; contents is built with the same length
	/// and indexed in parallel, so each added offset needs a matching text line.
	/// </summary>
	int[] time = new int[] { 1, 3, 7, 14, 21, 28, 35 };
	string[] contents;
	string app_name;

	void Awake () 
	{
		app_name = TextManager.translate ["app_name"];

		contents = new string[time.Length];
		contents [0] = TextManager.translate ["res_notif_1"].Replace ("%1s", app_name);
		contents [1] = TextManager.translate ["res_notif_2"].Replace ("%1s", app_name);
		contents [2] = TextManager.translate ["res_notif_3"].Replace ("%1s", app_name);
		contents [3] = TextManager.translate ["res_notif_4"].Replace ("%1s", app_name);
		contents [4] = TextManager.translate ["res_notif_3"].Replace ("%1s", app_name);
		contents [5] = TextManager.translate ["res_notif_4"].Replace ("%1s", app_name);
		contents [6] = TextManager.translate ["res_notif_2"].Replace ("%1s", app_name);
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			createNotifs();
		}
	}

	void Start()
	{
        createNotifs();
	}

	public void createNotifs()
	{
		// Replaces the reminders already scheduled, so only those counted from now remain.
		UnityEngine.iOS.NotificationServices.CancelAllLocalNotifications();
		for (int i = 0; i < time.Length; i++) {
			UnityEngine.iOS.LocalNotification notif = new UnityEngine.iOS.LocalNotification();
			notif.fireDate = System.DateTime.Now.AddDays(time[i]);
			notif.alertBody = contents[i];
			UnityEngine.iOS.NotificationServices.ScheduleLocalNotification(notif);
		}
    }

}
