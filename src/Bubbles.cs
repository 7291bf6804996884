/*
 * Animates one decorative bubble and its parent transform. The parent starts half a unit below the
 * last selected gauge and rises until it is half a unit above the bottom gauge. Meanwhile the NGUI
 * TweenPosition sways this object sideways. Start rolls random values and starts Delay. Delay
 * hides the bubble, waits, then shows it, repositions the parent and sets canMove. Update moves
 * the parent while canMove holds and hands back to Delay when the parent arrives, so the bubble
 * loops through wait, rise and repeat.
 */
using UnityEngine;
using System.Collections;

public class Bubbles : MonoBehaviour {

	private bool canMove;

	private float speed;
	private float speedX;
	private float scale;
	private float delay;

	public bool isUISprite;

	void Start()
	{
		// This reads the last entry of l_allGaugeSelected, so the list needs at least one element;
		// an empty list throws here and again in Delay.
		transform.parent.position = new Vector3(transform.parent.position.x, GameManager.Instance.s_leftGauge.l_allGaugeSelected[GameManager.Instance.s_leftGauge.l_allGaugeSelected.Count - 1].transform.position.y - 0.5f, transform.parent.position.z);

		canMove = false;

		// These integer overloads exclude the maximum, so speed is 1 to 4 units per second, speedX
		// is 1 or 2 (a tween of 1 or 0.5 seconds) and delay is 0, 1 or 2 seconds. Only scale is a
		// float, from 0.2 to 1.
		speed = Random.Range(1, 5);
		speedX = Random.Range(1, 3);
		scale = Random.Range(0.2f, 1.0f);
		delay = Random.Range(0, 3);

		GetComponent<TweenPosition>().duration = 1.0f / speedX;

		GetComponent<TweenPosition>().from = new Vector3(Random.Range(-130f, -90f), 0, 0);
		GetComponent<TweenPosition>().to = new Vector3(Random.Range(-90f, -50f), 0, 0);

		transform.localScale = new Vector3(scale, scale, scale);

		StartCoroutine(Delay(delay));
	}

	void Update()
	{
		if(canMove)
		{
			if(transform.parent.position.y < GameManager.Instance.s_leftGauge.t_botGauge.position.y + 0.5f)
			{
				transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(transform.parent.position.x, GameManager.Instance.s_leftGauge.t_botGauge.position.y + 0.5f, transform.parent.position.z), Time.deltaTime * speed);
			}
			else
			{
				StartCoroutine(Delay(delay));
				canMove = false;
			}
		}
	}

	IEnumerator Delay(float delay)
	{
		if (isUISprite) {
			GetComponent<UISprite>().enabled = false;
		} else {
			transform.GetComponent<Renderer>().enabled = false;
		}

		yield return new WaitForSeconds(delay);

		if (!canMove) {

			if (isUISprite) {
				GetComponent<UISprite>().enabled = true;
			} else {
				transform.GetComponent<Renderer>().enabled = true;
			}
			
			transform.parent.position = new Vector3 (transform.parent.position.x, GameManager.Instance.s_leftGauge.l_allGaugeSelected [GameManager.Instance.s_leftGauge.l_allGaugeSelected.Count - 1].transform.position.y - 0.5f, transform.parent.position.z);
			canMove = true;
			
			speed = Random.Range (1, 5);
			speedX = Random.Range (1, 3);
			scale = Random.Range (0.2f, 1.0f);
			// The wait for this cycle came in as the parameter, so this newly rolled delay is only
			// used the next time Update restarts Delay.
			delay = Random.Range (0, 3);
			
			GetComponent<TweenPosition> ().duration = 1.0f / speedX;
			
			GetComponent<TweenPosition> ().from = new Vector3 (Random.Range (-130f, -90f), 0, 0);
			GetComponent<TweenPosition> ().to = new Vector3 (Random.Range (-90f, -50f), 0, 0);
			
			transform.localScale = new Vector3 (scale, scale, scale);
		}
	}
}
