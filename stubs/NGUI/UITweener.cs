// Stand-in for NGUI: UITweener and the tweens the game plays (TweenPosition, TweenScale, TweenRotation, TweenAlpha).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	/// <summary>
	/// NGUI's Style also has Loop, which this stub leaves out.
	/// </summary>
	public enum Style { Once, PingPong = 2 }

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward = true) {
		mDirection = forward ? 1f : -1f;
		if (!enabled) {
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	// Tweens run on unscaled time, so they play while Time.timeScale is 0; the delay counts from the first update.
	void Update() {
		// Time is always unscaled here; NGUI's ignoreTimeScale switch, which lets a tween follow
		// scaled time, does not exist in this stub.
		float delta = Time.unscaledDeltaTime;
		float time = Time.unscaledTime;
		if (!mStarted) {
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += duration == 0f ? mDirection : mDirection * delta / duration;
		if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f) {
				mFactor = -mFactor - Mathf.Floor(-mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			// Callbacks may edit onFinished (PausePanel.PanelMove), so a copy runs; like NGUI, each callback then stays listed once.
			EventDelegate.Execute(new List<EventDelegate>(onFinished));
			for (int i = onFinished.Count - 1; i > 0; i--) {
				if (onFinished.IndexOf(onFinished[i]) < i) onFinished.RemoveAt(i);
			}
		}
		else Sample(mFactor);
	}

	void OnDisable() {
		mStarted = false;
	}

	void Sample(float factor) {
		// The factor goes to the curve unclamped and with no easing method, while NGUI's Sample
		// clamps it and applies the easing method first.
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localEulerAngles = from * (1f - factor) + to * factor;
	}
}

// Fades the UIPanel or widget on its object.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor) {
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from * (1f - factor) + to * factor;
	}
}
