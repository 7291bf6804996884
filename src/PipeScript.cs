using UnityEngine;
using System.Collections.Generic;
using EnergyBarToolkit;

/// <summary>
/// One cell of the board. Its type is the name of its child carrying FilledRenderer3D + EnergyBar
/// ("pipe_straight", "pipe_cross", "pipe_curve"; "pipe" until Init picks one) and its rotation is
/// that child's z angle, a multiple of 90.
/// Sides, the index of go_voisins and b_isLinked: 0 up, 1 right, 2 down, 3 left.
/// At z = 0 a straight pipe opens right and left, a curve right and down, a cross on all four
/// sides; each +90 on z (counter-clockwise) moves every opening one side back (right to up).
/// </summary>
public class PipeScript : MonoBehaviour {

	public static string[] types = { "pipe_straight", "pipe_cross", "pipe_curve" };

	public List<GameObject> go_voisins = new List<GameObject> { null, null, null, null };
	// side i open here and, facing it, open on neighbour i (or on the gauge for a start / end pipe)
	public bool[] b_isLinked = new bool[4];
	public bool b_isChecked;
	public bool b_isConnected;
	public bool b_isConnectToStart; // start pipe open to the left gauge
	public bool b_isConnectToEnd; // end pipe open to the right gauge
	public bool b_isEBT = true;
	public bool b_canWater; // waits for water from go_parent
	public bool b_containCreature;
	public bool b_isMoving;
	public bool b_isFalling;
	public bool canPass;
	public GameObject go_parent;

	// arcade
	public bool isBlockedPipe;
	public int bonusID = -1; // -1 none, 0 x2, 1 time, 2 hammer
	public int baseTextureID; // index in types
	public int points;

	// scene references
	public UISprite SPR_pipe; // look of the pipe, may be null (then the FilledRenderer3D atlas from GameManager.modele)
	public TweenPosition TP_pipe; // on the child holding the look: slides the pipe down in arcade
	public TweenPosition TP_bonus; // bonus icon (UISprite), hidden without bonus
	public EnergyBar3DBase fatPipe; // direct child, shown when the pipe holds a creature
	public GameObject currentParticle;
	public string initSprite;

	int waterCalls; // GoWater calls not yet counted in end_NumberPipe
	float f_water;

	FilledRenderer3D Bar()
	{
		return GetComponentInChildren<FilledRenderer3D>(true);
	}

	TweenRotation Tween()
	{
		return Bar().GetComponent<TweenRotation>();
	}

	/// <summary>
	/// Quarter turns 0..3 of the pipe; a turning pipe already counts its target.
	/// </summary>
	public int Rotation()
	{
		return Quarter(Tween().to.z);
	}

	static int Quarter(float z)
	{
		return ((Mathf.RoundToInt(z / 90f) % 4) + 4) % 4;
	}

	public bool IsOpen(int side)
	{
		string type = Bar().name;
		int s = (side + Rotation()) % 4;
		return type == "pipe_cross" || (type == "pipe_straight" && s % 2 == 1) || (type == "pipe_curve" && (s == 1 || s == 2));
	}

	/// <summary>
	/// A pipe still named "pipe" takes a random type and rotation (in arcade, once the tutorial
	/// ends are past, it may come blocked), then its look and links are set.
	/// </summary>
	public void Init()
	{
		FilledRenderer3D bar = Bar();
		if (bar.name == "pipe")
		{
			bar.name = types[Random.Range(0, 3)];
			bar.transform.localEulerAngles = new Vector3(0, 0, 90 * Random.Range(0, 4));
			GameManager gm = GameManager.Instance;
			if (LevelGenerator.isArcadeMode && gm.TutoArcade_NumberEnds >= 5 && gm.arcade_numberBlockedPipes < gm.arcade_maxBlockedPipes && Random.Range(0, 10) == 0)
			{
				isBlockedPipe = true;
				gm.arcade_numberBlockedPipes++;
			}
		}
		InitRotateTween();
		InitGame();
	}

	/// <summary>
	/// Look, points and links from the type, rotation and blocked flag (set or copied before).
	/// </summary>
	public void InitGame()
	{
		FilledRenderer3D bar = Bar();
		baseTextureID = System.Array.IndexOf(types, bar.name);
		if (baseTextureID >= 0)
		{
			if (SPR_pipe != null)
			{
				SPR_pipe.spriteName = bar.name + (isBlockedPipe ? "_blocked" : "");
			}
			else
			{
				bar.atlasTexturesForeground = GameManager.Instance.modele[baseTextureID + (isBlockedPipe ? 8 : 0)].atlasTexturesForeground;
			}
		}
		points = isBlockedPipe ? 50 : 10;
		b_canWater = false;
		waterCalls = 0;
		UpdateLinks();
	}

	/// <summary>
	/// Snaps the child to its quarter turn and stops the rotation tween there.
	/// </summary>
	public void InitRotateTween()
	{
		Transform t = Bar().transform;
		TweenRotation tr = t.GetComponent<TweenRotation>();
		tr.enabled = false;
		tr.from = tr.to = t.localEulerAngles = new Vector3(0, 0, 90 * Quarter(t.localEulerAngles.z));
	}

	void OnClick()
	{
		GameManager gm = GameManager.Instance;
		if (gm.b_isEnd || gm.b_isPause || gm.s_pausePanel.isTuto || b_isMoving)
			return;

		// a quarter turn clockwise
		TweenRotation tr = Tween();
		tr.to = new Vector3(0, 0, 90 * ((Rotation() + 3) % 4));
		tr.from = tr.to + new Vector3(0, 0, 90);
		tr.ResetToBeginning();
		tr.PlayForward();
		gm.sfxPipeRotate();

		UpdateLinks();
		if (LevelGenerator.isArcadeMode)
			gm.Check_ConnectToValve_ARCADE();
		else
			gm.Check_ConnectToValve();
	}

	void UpdateLinks()
	{
		Links();
		for (int i = 0; i < 4; i++)
		{
			if (go_voisins[i] != null)
				go_voisins[i].GetComponent<PipeScript>().Links();
		}
	}

	void Links()
	{
		GameManager gm = GameManager.Instance;
		b_isConnectToStart = (gm.s_startPipe == this || gm.l_startPipe.Contains(this)) && IsOpen(3);
		b_isConnectToEnd = (gm.s_endPipe == this || gm.l_endPipe.Contains(this)) && IsOpen(1);
		for (int i = 0; i < 4; i++)
		{
			if (go_voisins[i] != null)
				b_isLinked[i] = IsOpen(i) && go_voisins[i].GetComponent<PipeScript>().IsOpen((i + 2) % 4);
			else
				b_isLinked[i] = (i == 3 && b_isConnectToStart) || (i == 1 && b_isConnectToEnd);
		}
	}

	/// <summary>
	/// Fills the pipe's EnergyBar at GameManager.f_WaterSpeed; GameManager may start the same start
	/// pipe once per joined end, and each call was counted in end_NumberPipeInstant.
	/// </summary>
	public void GoWater()
	{
		if (waterCalls++ == 0)
			f_water = 0;
	}

	void Update()
	{
		if (waterCalls == 0)
			return;

		GameManager gm = GameManager.Instance;
		f_water += Time.deltaTime * gm.f_WaterSpeed;
		Bar().GetComponent<EnergyBar>().valueCurrent = (int)Mathf.Min(f_water, 100f);
		if (f_water < 100f)
			return;

		gm.end_NumberPipe += waterCalls;
		waterCalls = 0;
		if (b_containCreature)
		{
			b_containCreature = false;
			UIManager.Instance.creatures_save++;
			gm.sfxCreatureSaved(UIManager.Instance.creatures_save);
		}
		if (LevelGenerator.isArcadeMode)
			gm.l_ARCADE_allNeedToDestroy.Add(gameObject);

		// the water goes on to the pipes the trace reached from this one
		for (int i = 0; i < 4; i++)
		{
			PipeScript next = go_voisins[i] != null ? go_voisins[i].GetComponent<PipeScript>() : null;
			if (next != null && next.b_canWater && next.go_parent == gameObject)
			{
				next.b_canWater = false;
				next.GoWater();
			}
		}

		if (gm.end_NumberPipe != gm.end_NumberPipeInstant)
			return;

		gm.sfxWater_Stop();
		if (LevelGenerator.isArcadeMode)
		{
			for (int i = 0; i < gm.l_ARCADE_allNeedToDestroy.Count; i++)
			{
				PipeScript p = gm.l_ARCADE_allNeedToDestroy[i].GetComponent<PipeScript>();
				gm.score += p.points * gm.currentCoefMultiplicator;
				// the blocked pipe falls, so it no longer counts on the board
				if (p.isBlockedPipe)
					gm.arcade_numberBlockedPipes--;
			}
			gm.label_Score.text = gm.ts_score.str + " : " + gm.score.ToString();
			gm.ARCADE_GoDestroy();
		}
		else
		{
			gm.s_rightGauge.Remplissage();
			gm.characterSpine.Win();
			gm.StartCoroutine(gm.End_DelayGJ(1.5f));
		}
	}

	/// <summary>
	/// Back to a plain pipe named "pipe" with no water, creature, bonus or links, for a new board.
	/// </summary>
	public void Clear()
	{
		Bar().name = "pipe";
		Bar().GetComponent<EnergyBar>().valueCurrent = 0;
		b_isChecked = b_isConnected = b_isConnectToStart = b_isConnectToEnd = b_canWater = b_containCreature = b_isMoving = b_isFalling = canPass = isBlockedPipe = false;
		go_parent = null;
		bonusID = -1;
		waterCalls = 0;
		for (int i = 0; i < 4; i++)
		{
			go_voisins[i] = null;
			b_isLinked[i] = false;
		}
		TP_pipe.enabled = false;
		TP_pipe.transform.localPosition = Vector3.zero;
		TP_bonus.gameObject.SetActive(false);
		fatPipe.gameObject.SetActive(false);
	}
}
