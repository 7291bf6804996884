// Stand-in for Spine: SkeletonAnimation, the character's skeleton with its skin and current animation.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour {
	public string AnimationName;
	public bool loop;
	public string initialSkinName;
	// The skin shown; a new initialSkinName shows only after Reset rebuilds the skeleton.
	public string skin;

	public void Reset() {
		skin = initialSkinName;
	}
}
