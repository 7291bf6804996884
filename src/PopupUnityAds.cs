using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Second-chance offer after a hard or arcade time-out: yes plays a rewarded video that gives the
/// time back (once per run), no goes to Game Over.
/// </summary>
public class PopupUnityAds : MonoBehaviour
{
	public TweenScale btn_Yes;
	public TweenScale btn_No;

	public void ShowUnityAds()
	{
		GameManager.Instance.s_pausePanel.Go_UnityAds();
	}

	public void ClickYes()
	{
		GameManager.Instance.s_pausePanel.HideUnityAds();
		GameManager.Instance.useUnityAds = true;
		MyEventHandler.onvideoend += VideoEnd;
		VideoReward.Instance.Show();
	}

	public void ClickNo()
	{
		GameManager.Instance.s_pausePanel.HideUnityAds();
		GameManager.Instance.Show_GameOver();
	}

	void VideoEnd(ShowResult result)
	{
		if (SaveVar.isArcadeMode)
		{
			GameManager.Instance.Arcade_SecondeChance();
		}
		else
		{
			GameManager.Instance.TimeAttack_SecondChance();
		}
	}
}
