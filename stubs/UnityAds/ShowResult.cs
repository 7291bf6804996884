// Stand-in for Unity Ads: the result of showing an ad.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }
}
