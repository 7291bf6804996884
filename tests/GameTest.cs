using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh install per test: plugin stand-ins cleared and a new prefs file; each start resets the
/// engine and seeds it, then starts the program as the command line does.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		File.WriteAllText(prefs, "");
		AndroidPlugin.GameServices.AppState.store.Clear();
		Cloud.CloudSync.stored = null;
	}

	/// <summary>
	/// Starts (again) on the same prefs file; before runs after the engine reset, as options do.
	/// </summary>
	protected void Launch(Action before = null)
	{
		AndroidPlugin.GameServices.signOut();
		Host.Reset();
		Scenes.Reset();
		AndroidPlugin.Core.amazon = false;
		Host.PrefsPath = prefs;
		CloudServers.Path = null;
		UnityEngine.Random.InitState(7);
		before?.Invoke();
		Program.Start();
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(prefs);
	}

	/// <summary>
	/// Plays the typed commands and returns what show prints after them.
	/// </summary>
	protected string Play(params string[] commands)
	{
		foreach (string c in commands)
			Program.Run(c);
		return Program.Show();
	}

	protected static SaveVar Save => SaveVar.Instance;

	/// <summary>
	/// A first start: the home screen after its intro.
	/// </summary>
	protected string NewPlayer(Action before = null)
	{
		Launch(before);
		return Play("wait 4");
	}

	/// <summary>
	/// A player back after the first level and the tutorials, on the home screen.
	/// </summary>
	protected string Returning(Action before = null) => NewPlayer(() =>
	{
		PlayerPrefs.SetInt("firstLaunch", 0);
		PlayerPrefs.SetString("tuto", "FFFF");
		before?.Invoke();
	});

	/// <summary>
	/// From home: Play, the mode (Normal / Hard / Arcade), the level icon once it has popped in if
	/// any, until the board is up.
	/// </summary>
	protected string Level(string mode, string icon = null)
	{
		Play("tap Play", "wait 0.5", "tap " + mode, "wait 1");
		return icon == null ? Play("wait 3") : Play("tap " + icon, "wait 3");
	}

	/// <summary>
	/// The board rows of a screen.
	/// </summary>
	protected static string Board(string screen)
	{
		int a = screen.IndexOf("board "), b = screen.IndexOf("legend");
		return a < 0 || b < 0 ? "" : screen.Substring(a, b - a);
	}

	static PipeScript Pipe(GameObject go) => go == null ? null : go.GetComponent<PipeScript>();

	static int Opens(PipeScript p) => Enumerable.Range(0, 4).Count(p.IsOpen);

	/// <summary>
	/// Turns pipes by tapping them so that water runs from a start (entering on the left) to an end
	/// (leaving on the right): a depth-first search over the sides each pipe type can join.
	/// </summary>
	protected int Join(IEnumerable<PipeScript> starts, IEnumerable<PipeScript> ends)
	{
		List<(PipeScript p, int from, int to)> path = new List<(PipeScript, int, int)>();
		Assert.True(starts.Any(a => ends.Any(e => Find(a, 3, e, path, new HashSet<PipeScript>()))), "no path");
		foreach ((PipeScript p, int from, int to) in path)
			// a moving pipe ignores taps for a while
			for (int i = 0; i < 30 && !(p.IsOpen(from) && p.IsOpen(to)); i++)
				Program.Tap(p.gameObject);
		return path.Count;
	}

	static bool Find(PipeScript p, int from, PipeScript end, List<(PipeScript, int, int)> path, HashSet<PipeScript> used)
	{
		if (p == null || p.isBlockedPipe || !used.Add(p))
			return false;
		// straight: across; curve: either side; cross: any
		int[] turns = Opens(p) == 4 ? new[] { 2, 1, 3 } : p.IsOpen(0) == p.IsOpen(2) ? new[] { 2 } : new[] { 1, 3 };
		foreach (int t in turns)
		{
			int to = (from + t) % 4;
			path.Add((p, from, to));
			if (p == end && to == 1 || Find(Pipe(p.go_voisins[to]), (to + 2) % 4, end, path, used))
				return true;
			path.RemoveAt(path.Count - 1);
		}
		used.Remove(p);
		return false;
	}

	/// <summary>
	/// Joins the board: its start and end, or in arcade the first start and end that can join;
	/// gives the length of the path.
	/// </summary>
	protected int JoinBoard()
	{
		GameManager gm = GameManager.Instance;
		return LevelGenerator.isArcadeMode ? Join(gm.l_startPipe, gm.l_endPipe) : Join(new[] { gm.s_startPipe }, new[] { gm.s_endPipe });
	}
}
