using UnityEngine;
using System.Collections.Generic;
using EnergyBarToolkit;

/// <summary>
/// Builds the board from SaveVar's mode and size. Normal / hard: water enters the top-left pipe
/// from the left gauge and leaves the bottom-right pipe into the right gauge, along a path with
/// SaveVar.deviations descents, scrambled by SaveVar.numberPipeRotate quarter turns. Arcade: every
/// left-column pipe is a start and every right-column pipe an end, all random.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	public static LevelGenerator Instance;

	public static bool isNormalMode, isHardMode, isArcadeMode, b_needCreatures;
	public static int x_pipes, y_pipes;

	public Transform t_level; // the same transform as GameManager.t_PipesHolder
	public Transform t_stock; // holds the model pipe; scaled like the board by GameManager
	public GameObject go_pipe; // model pipe (kept inactive), copied for every cell
	public List<GameObject> l_allPipes; // cell (column u, row o) at o * x_pipes + u, row 0 at the bottom

	bool b_arcadeTraced;

	void Awake()
	{
		Instance = this;
		ReadSaveVar();
	}

	void Start()
	{
		Generate();
	}

	/// <summary>
	/// The next board, after GameManager.NextLevel or Replay has set SaveVar.
	/// </summary>
	public void Reset()
	{
		GameManager.Instance.Reset();
		GameManager.Instance.s_pausePanel.panelTuto.GetComponent<TutoPanel>().Reset();
		Generate();
	}

	void ReadSaveVar()
	{
		isArcadeMode = SaveVar.isArcadeMode;
		isHardMode = SaveVar.isHardMode;
		isNormalMode = SaveVar.isNormalMode;
		b_needCreatures = !isArcadeMode;
		x_pipes = SaveVar.xPipes;
		y_pipes = SaveVar.yPipes;
	}

	void Generate()
	{
		GameManager gm = GameManager.Instance;
		ReadSaveVar();

		// a replay uses the board's seed again, so it gets the same board
		if (!SaveVar.b_isReplay)
			SaveVar.current_RandomSeed = Random.Range(0, int.MaxValue);
		SaveVar.b_isReplay = false;
		Random.InitState(SaveVar.current_RandomSeed);

		int n = x_pipes * y_pipes;
		while (l_allPipes.Count > n)
		{
			Destroy(l_allPipes[n]);
			l_allPipes.RemoveAt(n);
		}
		while (l_allPipes.Count < n)
			l_allPipes.Add(Instantiate(go_pipe, gm.t_PipesHolder));
		for (int i = 0; i < n; i++)
		{
			l_allPipes[i].name = "pipe_" + (i % x_pipes) + "_" + (i / x_pipes);
			l_allPipes[i].layer = 8;
			l_allPipes[i].SetActive(true);
			Pipe(i).Clear();
			Pipe(i).Init();
		}

		if (!isArcadeMode)
			Path();
		else
		{
			// the first trace needs an open start to close the loading panel
			while (!Pipe(n - x_pipes).IsOpen(3))
				Turn(n - x_pipes);
		}

		gm.WaterColor();
		gm.Init();

		gm.TutoRotate.SetActive(isNormalMode && SaveVar.Instance != null && SaveVar.currentLevelName == 1 && SaveVar.Instance.prefTuto.val.Substring(0, 1) == "T");

		if (!isArcadeMode)
			gm.Check_ConnectToValve();
		else
		{
			gm.Check_ConnectToValve_ARCADE();
			// GameManager closes the arcade loading panel on the second first pass of its life
			if (!b_arcadeTraced)
			{
				b_arcadeTraced = true;
				gm.b_isFirstLaunch = true;
				gm.Check_ConnectToValve_ARCADE();
			}
		}
	}

	/// <summary>
	/// Lays the path from the top-left pipe (entered from the left) to the bottom-right one (left
	/// to the right): it goes right along a row and descends at d distinct columns, d rows at
	/// least. Then creatures on three path pipes, the scrambling turns, and the start pipe turned
	/// away from the gauge so that a new board is never joined already.
	/// </summary>
	void Path()
	{
		int d = System.Math.Min(SaveVar.deviations, System.Math.Min(x_pipes, y_pipes - 1));
		List<int> cols = Pick(d, 0, x_pipes);
		// rows where the descents stop, top to bottom
		List<int> rows = Pick(d - 1, 1, y_pipes - 1);
		rows.Reverse();
		rows.Add(0);

		List<int> path = new List<int>();
		int u = 0, o = y_pipes - 1, from = 3, k = 0;
		while (u < x_pipes)
		{
			int to = k < d && u == cols[k] ? 2 : 1;
			int i = o * x_pipes + u;
			path.Add(i);
			l_allPipes[i].GetComponentInChildren<FilledRenderer3D>(true).name = (from + 2) % 4 == to ? "pipe_straight" : "pipe_curve";
			while (!Pipe(i).IsOpen(from) || !Pipe(i).IsOpen(to))
				Turn(i);
			if (to == 2)
			{
				o--;
				from = 0;
				if (o == rows[k])
					k++;
			}
			else
			{
				u++;
				from = 3;
			}
		}

		if (b_needCreatures)
		{
			// not on the start pipe, whose creature GameManager would not count
			path.RemoveAt(0);
			for (int c = 0; c < 3; c++)
			{
				int j = Random.Range(0, path.Count);
				Pipe(path[j]).b_containCreature = true;
				Pipe(path[j]).fatPipe.gameObject.SetActive(true);
				path.RemoveAt(j);
			}
		}

		for (int i = 0; i < SaveVar.numberPipeRotate; i++)
			Turn(Random.Range(0, l_allPipes.Count));
		int start = l_allPipes.Count - x_pipes;
		while (Pipe(start).IsOpen(3))
			Turn(start);
	}

	// k distinct values in [min, max), in order
	List<int> Pick(int k, int min, int max)
	{
		List<int> l = new List<int>();
		for (int i = min; i < max; i++)
			l.Add(i);
		while (l.Count > k)
			l.RemoveAt(Random.Range(0, l.Count));
		return l;
	}

	// a quarter turn counter-clockwise, without tween
	void Turn(int i)
	{
		l_allPipes[i].GetComponentInChildren<FilledRenderer3D>(true).transform.localEulerAngles += new Vector3(0, 0, 90);
		Pipe(i).InitRotateTween();
	}

	PipeScript Pipe(int i)
	{
		return l_allPipes[i].GetComponent<PipeScript>();
	}

	/// <summary>
	/// Called by GameManager.Init after the resize: places the pipes on the grid, sets their
	/// neighbours, registers start / end pipes and the creatures' fat pipes (lists that Init has
	/// just renewed), then sets every pipe's look and links.
	/// </summary>
	public void InitCoord()
	{
		GameManager gm = GameManager.Instance;
		for (int i = 0; i < l_allPipes.Count; i++)
		{
			int u = i % x_pipes, o = i / x_pipes;
			PipeScript p = Pipe(i);
			p.transform.localPosition = new Vector3(u, o, 0);
			p.go_voisins[0] = o < y_pipes - 1 ? l_allPipes[i + x_pipes] : null;
			p.go_voisins[1] = u < x_pipes - 1 ? l_allPipes[i + 1] : null;
			p.go_voisins[2] = o > 0 ? l_allPipes[i - x_pipes] : null;
			p.go_voisins[3] = u > 0 ? l_allPipes[i - 1] : null;
			if (p.b_containCreature)
				gm.l_allFatPipes.Add(p.fatPipe);
			if (isArcadeMode && u == 0)
				gm.l_startPipe.Add(p);
			if (isArcadeMode && u == x_pipes - 1)
				gm.l_endPipe.Add(p);
		}
		gm.creaturesDispo = gm.l_allFatPipes.Count;
		if (!isArcadeMode)
		{
			gm.s_startPipe = Pipe(l_allPipes.Count - x_pipes);
			gm.s_endPipe = Pipe(x_pipes - 1);
		}
		for (int i = 0; i < l_allPipes.Count; i++)
			Pipe(i).InitGame();
	}
}
