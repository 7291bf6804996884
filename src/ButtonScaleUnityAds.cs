/*
 * Runs the Yes and No buttons of the PopupUnityAds popup on the grandparent, reusing one NGUI
 * TweenScale with different settings. InitParam loads the intro tween and re-arms clicks. OnClick
 * swaps in the click tween and plays a sound chosen by the object name. Once that tween has
 * finished, Update calls ClickYes or ClickNo on the popup, so the popup action waits for the press
 * animation.
 */
using UnityEngine;

public class ButtonScaleUnityAds : MonoBehaviour
{
	private TweenScale ts;
	private PopupUnityAds popupUnityAds;

	[Header("Init Param")]
	public Vector3 initFrom;
	public Vector3 initTo;
	public AnimationCurve initCurve;
	public float initDuration;
	public float initStartDelay;

	[Header("Constant Param")]
	public Vector3 constantFrom;
	public Vector3 constantTo;
	public AnimationCurve constantCurve;
	public float constantDuration;
	public float constantStartDelay;

	[Header("Over Param")]
	public Vector3 overFrom;
	public Vector3 overTo;
	public AnimationCurve overCurve;
	public float overDuration;
	public float overStartDelay;

	[Header("Click Param")]
	public Vector3 clickFrom;
	public Vector3 clickTo;
	public AnimationCurve clickCurve;
	public float clickDuration;
	public float clickStartDelay;

	private bool clicked;
	private bool stopAll;

	void Start ()
	{
		popupUnityAds = transform.parent.parent.GetComponent<PopupUnityAds>();
		ts = GetComponent<TweenScale> ();
		InitParam ();

	}

	void Update ()
	{
		// The click tween is recognised by the curve reference that ClickParam assigned. NGUI
		// disables a Once tween when it ends, and clicked limits the popup call to a single run.
		if (ts.animationCurve == clickCurve && !ts.enabled && clicked) {
			switch (name) {

			case "BTN_Yes":
				popupUnityAds.ClickYes();
				break;

			case "BTN_No":
				popupUnityAds.ClickNo();
				break;

			default:
				break;

			}
			clicked = false;
		}
	}

	void OnClick ()
	{
		if (!stopAll) {
			clicked = true;
			ClickParam ();
		}
	}

	public void InitParam ()
	{
		ts.from = initFrom;
		ts.to = initTo;
		ts.animationCurve = initCurve;
		ts.duration = initDuration;
		ts.delay = initStartDelay;
		ts.style = UITweener.Style.Once;
		ts.ResetToBeginning ();
		stopAll = false;
	}

	private void ClickParam ()
	{
		// This blocks further clicks until InitParam is called again.
		stopAll = true;

		ts.from = clickFrom;
		ts.to = clickTo;
		ts.animationCurve = clickCurve;
		ts.duration = clickDuration;
		ts.delay = clickStartDelay;
		ts.style = UITweener.Style.Once;
		ts.ResetToBeginning ();
		ts.Play();
		
		switch (name) {
		case "BTN_Yes":
			if (SaveVar.Instance.prefSounds.val) {
					SoundEventManager.I.Play (GameManager.Instance.refClick, 0);
			}
			break;
		case "BTN_No":
			if (SaveVar.Instance.prefSounds.val) {
				SoundEventManager.I.Play (GameManager.Instance.refBack, 0);
			}
			break;
		default:
			break;
		}
	}
}
