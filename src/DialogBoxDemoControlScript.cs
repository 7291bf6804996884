using UnityEngine;

/// <summary>
/// The rate-the-game dialog; its three buttons call OnClick_Rate, OnClick_Later and OnClick_Never.
/// </summary>
public class DialogBoxDemoControlScript : MonoBehaviour
{
	const string RateUrl = "https://www.studio.example/rate/";

	public GameObject dialog;

	public void show()
	{
		dialog.SetActive(true);
	}

	/// <summary>
	/// Opens the store page; a player who rated is not asked again.
	/// </summary>
	public void OnClick_Rate()
	{
		Application.OpenURL(RateUrl);
		OnClick_Never();
	}

	public void OnClick_Later()
	{
		dialog.SetActive(false);
	}

	public void OnClick_Never()
	{
		SaveVar.Instance.neverAsk.val = true;
		dialog.SetActive(false);
	}
}
