/*
 * Receives AndroidPlugin callbacks by overriding EventHandler and passes them on. Video-ad results
 * go to the static onvideoend action and back to PluginScript for a reload, the app-of-the-day key
 * goes to AppOfTheDayU5, and sign-in results are raised as static events. After a sign-in
 * succeeds, it loads cloud state key 0 and hands the loaded bytes to CloudManager, except when
 * CheckAmazon.I.IsAmazon() is true.
 */
using System;
using AndroidPlugin;
using UnityEngine;
using UnityEngine.Advertisements;

public class MyEventHandler : EventHandler
{

		/// <summary>
		/// Each event starts with an empty handler, so raising one with no subscribers does not
		/// throw.
		/// </summary>
		public static event Action<ShowResult> onvideoend = r => {};

		public static event Action eventGameServices_onSignInFailed = () => {};
		public static event Action eventGameServices_onSignInSucceeded = () => {};
		public static event Action eventGameServices_onSignInCanceled = () => {};
	
		#region Adskit_plugin

		public override void Adskit_onVideoLoaded (int index) {		
		PluginScript.Instance.Adskit_onVideoLoaded(index);
		Debug.Log ("Adskit_onVideoLoaded ("+index+")");
		}

		public override void Adskit_onVideoClosed (int index) {
		    Debug.Log ("Adskit_onVideoClosed ("+index+")");
			onvideoend(ShowResult.Finished);
			// Reset after each raise so a handler added for one video runs once; if both closed
			// and reward arrive for the same video, the second call reaches only the empty
			// handler.
			onvideoend = r => {};
			PluginScript.Instance.Adskit_reload(index);
		}

		public override void Adskit_onVideoReward (int index)
		{
				Debug.Log ("Adskit_onVideoReward (" + index + ")");
				onvideoend (ShowResult.Finished);
				onvideoend = r => {};
				PluginScript.Instance.Adskit_reload (index);
		}
	
		public override void Adskit_onVideoAdFailedToLoad (int index) {
			Debug.Log ("Adskit_onVideoAdFailedToLoad ("+index+")");
		}

		public override void Adskit_onVideoAdLeftApplication (int index) {
			Debug.Log ("Adskit_onVideoAdLeftApplication ("+index+")");
		}

		public override void Adskit_onVideoAdOpened (int index) {
			Debug.Log ("Adskit_onVideoAdOpened ("+index+")");
		}

		public override void Adskit_onVideoStarted (int index) {}

		#endregion Adskit_plugin

		#region Zalrivia_plugin

		public override void Zalrivia_AppOfTheDayReady (string key) {
				if (AppOfTheDayU5.Instance) {
						AppOfTheDayU5.Instance.AppOfTheDayReady (key);
				}
		}

		#endregion Zalrivia_plugin

		#region GameServices

		public override void GameServices_onSignInFailed()
		{
				eventGameServices_onSignInFailed();
		}

		public override void GameServices_onSignInSucceeded()
		{
				eventGameServices_onSignInSucceeded();
				if (CheckAmazon.I.IsAmazon ()) {
						return;
				}
				GameServices.AppState.load (0);
		}

		public override void GameServices_onSignInCanceled()
		{
				eventGameServices_onSignInCanceled();
		}

		public override void GameServices_onStateConflict (int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
		{
				// A conflict is settled by resolving with localData.
				GameServices.AppState.resolve (stateKey, resolvedVersion, localData);
		}

		public override void GameServices_onStateLoaded (int statusCode, int stateKey, byte[] data)
		{
				if (CheckAmazon.I.IsAmazon ()) {
						return;
				}
				CloudManager.Instance.dataReceived (data);
		}

		#endregion GameServices
}
