/*
 * Turns the object into a press-and-hold button. While the left mouse button is held and a ray
 * from the main camera hits this collider, the object grows toward targetScale; releasing after at
 * least 0.25 seconds calls OnClick on s_click. Update drives both the scaling and the press state,
 * and the Click_delay coroutine only turns on canClick. Releasing earlier, dragging off the
 * collider or a running TweenScale cancels the press, and the object eases back to initScale.
 */
using UnityEngine;
using System.Collections;

public class ButtonScale : MonoBehaviour {

	private bool onButton, canClick;

	public Vector3 initScale, targetScale;

	public float delay;

	public Click s_click;

	void Start()
	{
		// This overrides any inspector value, giving a step rate of 1/0.35, about 2.86 units per
		// second. Growing from scale 1 to 1.2 on all axes (a vector length of about 0.35)
		// therefore takes about 0.12 seconds.
		delay = 0.35f;
		if(s_click == null){s_click = GetComponent<Click>();}
		if(s_click == null){Debug.LogError("BOUTON VIDE !!! => " + name);}
	}

	void Update()
	{
		if (GetComponent<TweenScale> () != null) {
			if(onButton && transform.localScale != targetScale && !GetComponent<TweenScale>().enabled){
				transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, Time.deltaTime * (1.0f / delay));
			}
			else if(!onButton && transform.localScale != initScale && !GetComponent<TweenScale>().enabled){
				transform.localScale = Vector3.MoveTowards(transform.localScale, initScale, Time.deltaTime * (1.0f / delay));
			}
			if(GetComponent<TweenScale>().enabled && onButton)
			{
				onButton = false;
				canClick = false;
				StopCoroutine("Click_delay");
			}
		}
		else{
			if(onButton && transform.localScale != targetScale){
				transform.localScale = Vector3.MoveTowards(transform.localScale, targetScale, Time.deltaTime * (1.0f / delay));
			}
			else if(!onButton && transform.localScale != initScale){
				transform.localScale = Vector3.MoveTowards(transform.localScale, initScale, Time.deltaTime * (1.0f / delay));
			}
		}

		if(Input.GetMouseButton(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 100))
			{
				if(hit.collider == GetComponent<Collider>())
				{
					if(!onButton){
						onButton = true;
						StartCoroutine("Click_delay", 0.25f);
					}
				}
				else
				{
					if(onButton){
						onButton = false;
						canClick = false;
						StopCoroutine("Click_delay");
					}
				}
			}
			else
			{
				if(onButton){
					onButton = false;
					canClick = false;
					StopCoroutine("Click_delay");
				}
			}
		}
		else
		{
			if(onButton){
				onButton = false;
				if(canClick) {
					s_click.OnClick();
					canClick = false;
				} else {
					canClick = false;
					StopCoroutine("Click_delay");
				}
			}
		}
	}

	IEnumerator Click_delay(float clickDelay)
	{
		yield return new WaitForSeconds(clickDelay);
		if(!canClick)
		{
			canClick = true;
		}
	}
}
