/*
 * When CheckAmazon.I.IsAmazon() returns true, Awake rewrites all four NGUI anchors of the given
 * sprite from inspector values; otherwise the anchors set in the scene stay.
 */
using UnityEngine;

public class MoveSpriteForAmazon : MonoBehaviour {

	public UISprite sprite;
	/// <summary>
	/// Maps to an anchor's relative value: TargetBottom 0, TargetCenter 0.5, TargetTop 1, for the
	/// left and right edges as well.
	/// </summary>
	public enum NGUITargetAnchor{TargetTop,TargetCenter,TargetBottom}
	public NGUITargetAnchor leftTargetAnchro;
	public int leftAnchor;
	public NGUITargetAnchor rightTargetAnchro;
	public int rightAnchor;
	public NGUITargetAnchor bottomTargetAnchro;
	public int bottomAnchor;
	public NGUITargetAnchor topTargetAnchro;
	public int topAnchor;

	// Use this for initialization
	void Awake () {
	
		if (CheckAmazon.I.IsAmazon())
		{
			// Example: leftTargetAnchro TargetCenter with leftAnchor 10 puts the left edge 10
			// pixels from the middle of its target.
			sprite.leftAnchor.relative = leftTargetAnchro == NGUITargetAnchor.TargetBottom ? 0 : leftTargetAnchro == NGUITargetAnchor.TargetCenter ? 0.5f : 1;
			sprite.leftAnchor.absolute = leftAnchor;
			sprite.rightAnchor.relative = rightTargetAnchro == NGUITargetAnchor.TargetBottom ? 0 : rightTargetAnchro == NGUITargetAnchor.TargetCenter ? 0.5f : 1;
			sprite.rightAnchor.absolute = rightAnchor;
			sprite.bottomAnchor.relative = bottomTargetAnchro == NGUITargetAnchor.TargetBottom ? 0 : bottomTargetAnchro == NGUITargetAnchor.TargetCenter ? 0.5f : 1;
			sprite.bottomAnchor.absolute = bottomAnchor;
			sprite.topAnchor.relative = topTargetAnchro == NGUITargetAnchor.TargetBottom ? 0 : topTargetAnchro == NGUITargetAnchor.TargetCenter ? 0.5f : 1;
			sprite.topAnchor.absolute = topAnchor;
		}
	}
}
