using UnityEngine;
using System.Collections;

/// <summary>
/// Falling copy of a watered arcade pipe, taken from GameManager.l_stockPipesCopies.
/// </summary>
public class RemoveFallingPipe : MonoBehaviour {

	public UISprite water;

	/// <summary>
	/// After the delay the copy goes back to the pool: inactive, kinematic, out of l_fallingPipes.
	/// </summary>
	public IEnumerator Delay_Remove(float delay)
	{
		yield return new WaitForSeconds(delay);
		GetComponent<Rigidbody>().isKinematic = true;
		GameManager.Instance.l_fallingPipes.Remove(gameObject);
		GameManager.Instance.l_stockPipesCopies.Add(gameObject);
		gameObject.SetActive(false);
	}
}
