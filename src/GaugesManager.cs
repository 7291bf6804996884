using UnityEngine;
using System.Collections.Generic;
using EnergyBarToolkit;

/// <summary>
/// Water gauge beside the board: the left one feeds the start pipe, the right one takes the water
/// from the end pipe. l_allGauge holds every segment (FilledRenderer3D, EnergyBar and a child
/// UISprite "gauge_valve") from the t_botGauge end to the t_topGauge end; a board uses the ones
/// nearest t_topGauge.
/// </summary>
public class GaugesManager : MonoBehaviour {

	public List<GameObject> l_allGauge;
	public List<GameObject> l_allGaugeSelected; // segments of this board, in l_allGauge order
	public Transform t_topGauge;
	public Transform t_botGauge;
	public bool b_isStartGauge;
	public int currentGauge; // highest index still full (-1: empty)

	float f_fill = -1; // water poured in by Remplissage, 100 per part; -1 when idle

	/// <summary>
	/// Shows one segment per two rows of the board, full on the start gauge and empty on the other.
	/// </summary>
	public void GaugeGenerator()
	{
		int n = System.Math.Min(LevelGenerator.y_pipes / 2, l_allGauge.Count);
		l_allGaugeSelected.Clear();
		for (int i = 0; i < l_allGauge.Count; i++)
		{
			l_allGauge[i].SetActive(i >= l_allGauge.Count - n);
			if (i >= l_allGauge.Count - n)
				l_allGaugeSelected.Add(l_allGauge[i]);
		}
		currentGauge = b_isStartGauge ? n - 1 : -1;
		List<EnergyBar> bars = Bars();
		for (int i = 0; i < bars.Count; i++)
			bars[i].valueCurrent = b_isStartGauge ? 100 : 0;
	}

	/// <summary>
	/// Empties the selected segments above index n (-1: all of them).
	/// </summary>
	public void Vidage(int n)
	{
		for (int i = n + 1; i < l_allGaugeSelected.Count; i++)
			l_allGaugeSelected[i].GetComponent<EnergyBar>().valueCurrent = 0;
	}

	/// <summary>
	/// The water from the end pipe runs down the gauge: t_topGauge, the segments, t_botGauge.
	/// </summary>
	public void Remplissage()
	{
		f_fill = 0;
		if (SaveVar.Instance.prefSounds.val)
			SoundEventManager.I.PlayLoop(GameManager.Instance.refRightGaugeWater);
	}

	void Update()
	{
		if (f_fill < 0)
			return;
		f_fill += Time.deltaTime * GameManager.Instance.f_WaterSpeed;
		List<EnergyBar> bars = Bars();
		bars.Reverse();
		for (int i = 0; i < bars.Count; i++)
			bars[i].valueCurrent = (int)Mathf.Clamp(f_fill - 100 * i, 0, 100);
		if (f_fill >= 100 * bars.Count)
			Stop();
	}

	void Stop()
	{
		if (f_fill < 0)
			return;
		f_fill = -1;
		SoundEventManager.I.StopLoopNow(GameManager.Instance.refRightGaugeWater);
	}

	/// <summary>
	/// Stops the gauge's water and sound and puts every segment back unbroken, hidden and empty.
	/// </summary>
	public void ClearAll()
	{
		Stop();
		for (int i = 0; i < l_allGauge.Count; i++)
		{
			l_allGauge[i].GetComponentInChildren<UISprite>(true).spriteName = "gauge_valve";
			l_allGauge[i].GetComponent<FilledRenderer3D>().effectSmoothChange = true;
			l_allGauge[i].GetComponent<EnergyBar>().valueCurrent = 0;
			l_allGauge[i].SetActive(false);
		}
		l_allGaugeSelected.Clear();
		currentGauge = -1;
	}

	// bars from the bottom end to the top end: t_botGauge, segments, t_topGauge (ends without a bar skipped)
	List<EnergyBar> Bars()
	{
		List<EnergyBar> bars = new List<EnergyBar>();
		if (t_botGauge.GetComponent<EnergyBar>() != null)
			bars.Add(t_botGauge.GetComponent<EnergyBar>());
		for (int i = 0; i < l_allGaugeSelected.Count; i++)
			bars.Add(l_allGaugeSelected[i].GetComponent<EnergyBar>());
		if (t_topGauge.GetComponent<EnergyBar>() != null)
			bars.Add(t_topGauge.GetComponent<EnergyBar>());
		return bars;
	}
}
