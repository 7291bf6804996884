// Stand-in for the phone plugin: the base of the scene's event handler, which the plugins call back.
using UnityEngine;

public class EventHandler : MonoBehaviour {
	public virtual void Adskit_onVideoLoaded(int index) {}
	public virtual void Adskit_onVideoClosed(int index) {}
	public virtual void Adskit_onVideoReward(int index) {}
	public virtual void Adskit_onVideoAdFailedToLoad(int index) {}
	public virtual void Adskit_onVideoAdLeftApplication(int index) {}
	public virtual void Adskit_onVideoAdOpened(int index) {}
	public virtual void Adskit_onVideoStarted(int index) {}
	public virtual void Zalrivia_AppOfTheDayReady(string key) {}
	public virtual void GameServices_onSignInFailed() {}
	public virtual void GameServices_onSignInSucceeded() {}
	public virtual void GameServices_onSignInCanceled() {}
	public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {}
	public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {}
}
