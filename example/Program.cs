// Stand-in for the Unity player: runs the frames and passes a player's typed input on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EnergyBarToolkit;
using UnityEngine;

/// <summary>
/// Commands, one per line: tap NAME[#k], key escape, key home, wait SECONDS, show, quit.
/// Options: --seed N, --amazon, --lang NAME, --prefs FILE, --cloud FILE.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--amazon": AndroidPlugin.Core.amazon = true; break;
				case "--lang":
					SystemLanguage language;
					if (!Enum.TryParse(args[++i], true, out language))
					{
						Console.Error.WriteLine("unknown language " + args[i]);
						return;
					}
					Application.systemLanguage = language;
					break;
				case "--prefs": Host.PrefsPath = args[++i]; break;
				case "--cloud": CloudServers.Path = args[++i]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return;
			}
		}
		Start();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
				Console.WriteLine("$ " + line.Trim());
			if (!Run(line))
				break;
		}
		PlayerPrefs.Save();
		// the game quit itself: what the world noticed last
		if (Host.QuitRequested)
		{
			StringBuilder sb = new StringBuilder();
			Records(sb);
			Console.Write(sb);
		}
	}

	/// <summary>
	/// The player starts: the cloud servers read their file (with --cloud), the first scene loads
	/// and the cloud library takes up its data block.
	/// </summary>
	public static void Start()
	{
		CloudServers.Read();
		Scenes.Register();
		Host.LoadScene("Menu");
		Cloud.CloudSync.Attach(CloudManagerCollection.Instance);
		Cloud.CloudSync.Load();
	}

	/// <summary>
	/// Runs one command; false to stop.
	/// </summary>
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "tap":
				GameObject go = Find(arg);
				if (go == null)
					Console.WriteLine("nothing to tap named " + arg);
				else if (!Visible(go))
					Console.WriteLine(arg + " is not on the screen");
				else
					Tap(go);
				break;
			case "key":
				if (arg == "escape")
				{
					Host.PressKey(KeyCode.Escape);
					Frames(1);
				}
				// the app goes to the background for a frame and comes back
				else if (arg == "home")
				{
					Host.ApplicationPause(true);
					Frames(1);
					Host.ApplicationPause(false);
				}
				else
					Console.WriteLine("unknown key " + arg);
				break;
			case "wait":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Frames((int)Math.Round(seconds / Host.FrameTime));
				else
					Console.WriteLine("wait SECONDS");
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: tap NAME[#k], key escape, key home, wait SECONDS, show, quit");
				break;
		}
		return !Host.QuitRequested;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Host.QuitRequested; i++)
			Host.Frame();
	}

	/// <summary>
	/// The active object of that name (or path end "parent/name"); NAME#k is the k-th of several,
	/// else the last made.
	/// </summary>
	public static GameObject Find(string arg)
	{
		int k = 0, hash = arg.LastIndexOf('#');
		if (hash > 0 && int.TryParse(arg.Substring(hash + 1), out k))
			arg = arg.Substring(0, hash);
		List<GameObject> found = Host.Objects.Where(g => g.activeInHierarchy && ("/" + Path(g)).EndsWith("/" + arg)).ToList();
		if (found.Any(Tappable))
			found = found.Where(Tappable).ToList();
		if (found.Count == 0)
			return null;
		return k > 0 ? (k <= found.Count ? found[k - 1] : null) : found[found.Count - 1];
	}

	static string Path(GameObject g)
	{
		return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	}

	/// <summary>
	/// A press held 0.3 s on the collider of a ButtonScale, released for one frame; anything
	/// else gets NGUI's OnClick.
	/// </summary>
	public static void Tap(GameObject go)
	{
		if (go.GetComponent<ButtonScale>() != null && go.GetComponent<Collider>() != null)
		{
			Host.Pointer = go.GetComponent<Collider>();
			Host.MouseHeld = true;
			Frames(9);
			Host.MouseHeld = false;
			Frames(1);
			Host.Pointer = null;
		}
		else
		{
			go.SendMessage("OnClick");
			Frames(1);
		}
	}

	// ---------- the screen ----------

	// Active, not faded out or shrunk to nothing, and on the screen (a camera at the origin).
	static bool Visible(GameObject g)
	{
		Vector3 p = g.transform.position;
		float unit = 5f / (UnityEngine.Screen.height / 2f);
		if (Math.Abs(p.x) > UnityEngine.Screen.width / 2f * unit + 0.01f || Math.Abs(p.y) > UnityEngine.Screen.height / 2f * unit + 0.01f)
			return false;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			UIRect r = t.GetComponent<UIRect>();
			if (t.localScale.x == 0 || t.localScale.y == 0 || (r != null && r.alpha <= 0))
				return false;
		}
		return g.activeInHierarchy;
	}

	static bool Tappable(GameObject g)
	{
		return g.GetComponent<Click>() != null || g.GetComponent<CheatButtons>() != null || g.GetComponent<ButtonScaleUnityAds>() != null || g.GetComponent<PipeScript>() != null || g.GetComponent<UIButton>() != null;
	}

	/// <summary>
	/// What the player sees: scene, panels, labels, buttons, level icons or board, HUD, then what
	/// the outside world noticed since the last look.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		List<GameObject> all = Host.Objects.Where(Visible).ToList();
		sb.Append("== " + Host.SceneName + (Time.timeScale == 0 ? " (time stopped)" : "") + " ==\n");
		sb.Append("panels: " + string.Join(" ", all.Where(g => g.GetComponent<UIPanel>() != null).Select(g => g.name)) + "\n");
		List<string> labels = all.Select(g => g.GetComponent<UILabel>()).Where(l => l != null && l.text != "" && l.transform.parent.GetComponent<Button_LevelChoice>() == null).Select(l => "\"" + l.text + "\"").ToList();
		if (labels.Count > 0)
			sb.Append("labels: " + string.Join("  ", labels) + "\n");
		List<string> textures = all.Select(g => g.GetComponent<UITexture>()).Where(t => t != null && t.mainTexture != null).Select(t => t.mainTexture.name).ToList();
		if (textures.Count > 0)
			sb.Append("textures: " + string.Join(" ", textures) + "\n");
		List<string> buttons = all.Where(g => Tappable(g) && g.GetComponent<Button_LevelChoice>() == null && g.GetComponent<PipeScript>() == null).Select(g => g.name + Look(g)).ToList();
		if (buttons.Count > 0)
			sb.Append("buttons: " + string.Join(" ", buttons) + "\n");
		if (LevelsMenu.Instance != null && LevelsMenu.Instance.gameObject.activeInHierarchy)
			Levels(sb, LevelsMenu.Instance);
		if (Host.SceneName == "InGame" && LevelGenerator.Instance != null)
			Board(sb, GameManager.Instance);
		Records(sb);
		return sb.ToString();
	}

	// Repeats in a row are counted, not listed.
	static void Records(StringBuilder sb)
	{
		List<string> records = Host.TakeRecords();
		for (int i = 0, n; i < records.Count; i += n)
		{
			for (n = 1; i + n < records.Count && records[i + n] == records[i]; n++)
				;
			sb.Append("> " + records[i] + (n > 1 ? " (x" + n + ")" : "") + "\n");
		}
	}

	// A greyed button and the icon it carries, as the player sees them.
	static string Look(GameObject g)
	{
		UISprite s = g.GetComponent<UISprite>();
		string look = s != null && s.color.r < 1 && s.color.r == s.color.g && s.color.g == s.color.b ? " (grey)" : "";
		foreach (UISprite c in g.GetComponentsInChildren<UISprite>())
			if (c.gameObject != g && c.enabled && Visible(c.gameObject))
				look += "[" + c.spriteName + "]";
		return look;
	}

	// Icons of the chapter shown: # locked, else the medals won (4 with the crown).
	static void Levels(StringBuilder sb, LevelsMenu lm)
	{
		sb.Append("levels " + lm.difficulty + " (tap Level-NN, # locked, else medals):");
		for (int i = 0; i < lm.li_levels.Count - 20; i++)
		{
			Button_LevelChoice b = lm.li_levels[i];
			int medals = b.checkers.Count(c => c.gameObject.activeSelf);
			sb.Append(" " + b.name.Substring(b.name.IndexOf('-') + 1) + ":" + (b.isLocked ? "#" : b.checkers[4].gameObject.activeSelf ? "4" : medals.ToString()));
		}
		sb.Append("\n");
	}

	/// <summary>
	/// The board, top row first: one glyph per pipe from its openings (as PipeScript.IsOpen gives
	/// them), a mark (S start, E end, @ creature, # blocked, 2 / T / H bonus) and a flow sign
	/// (~ water, * connected).
	/// </summary>
	static void Board(StringBuilder sb, GameManager gm)
	{
		int x = LevelGenerator.x_pipes, y = LevelGenerator.y_pipes;
		List<GameObject> pipes = LevelGenerator.Instance.l_allPipes;
		string mode = LevelGenerator.isArcadeMode ? "arcade" : LevelGenerator.isHardMode ? "hard" : "normal";
		sb.Append("board " + mode + (LevelGenerator.isArcadeMode ? "" : " level " + SaveVar.currentLevelName) + ", tap pipe_COLUMN_ROW\n    ");
		for (int u = 0; u < x; u++)
			sb.Append(u.ToString().PadRight(3));
		sb.Append("\n");
		for (int o = y - 1; o >= 0 && pipes.Count == x * y; o--)
		{
			sb.Append(o.ToString().PadLeft(2) + "  ");
			for (int u = 0; u < x; u++)
			{
				PipeScript p = pipes[o * x + u].GetComponent<PipeScript>();
				sb.Append(p.gameObject.activeInHierarchy ? Glyph(p) + Mark(p, gm) + Flow(p) : "   ");
			}
			sb.Append("\n");
		}
		sb.Append(LevelGenerator.isArcadeMode ? "water from the left column to the right one; " : "");
		sb.Append("legend: S start E end @ creature # blocked 2/T/H bonus x2/time/hammer, ~ water * connected\n");
		UIManager ui = gm.s_UIManager;
		PausePanel pp = gm.s_pausePanel;
		if (gm.TutoRotate.activeInHierarchy)
			sb.Append("hint: turn the pipes (" + gm.TutoRotate.name + ")\n");
		if (pp.pipe_creatures.activeInHierarchy && pp.go_GoodJob.activeInHierarchy)
			sb.Append("medals " + new[] { pp.creature_0, pp.creature_1, pp.creature_2, pp.creature_3 }.Count(c => c.activeSelf) + "/4\n");
		if (!LevelGenerator.isNormalMode)
			sb.Append(string.Format(CultureInfo.InvariantCulture, "timer {0:0.0}/{1:0.0} s\n", gm.f_timer, gm.maxTime_Timer));
		if (LevelGenerator.isHardMode)
		{
			UISprite[] stars = { ui.UIstars_1, ui.UIstars_2, ui.UIstars_3 };
			sb.Append("stars " + stars.Count(s => s.color.r == 1) + "/3: " + string.Join(" ", stars.Select(s => s.spriteName + (s.color.r == 1 ? "" : " (lost)"))) + "\n");
		}
		if (LevelGenerator.isArcadeMode)
			sb.Append("score " + gm.score + ", high score " + SaveVar.Instance.prefHighScore.val + "\n");
		else
			sb.Append("creatures saved " + ui.creatures_save + "\n");
		SkeletonAnimation ch = gm.characterSpine.GetComponent<SkeletonAnimation>();
		sb.Append("character " + ch.skin + ": " + ch.AnimationName + "\n");
	}

	static string Glyph(PipeScript p)
	{
		string open = "";
		for (int s = 0; s < 4; s++)
			open += p.IsOpen(s) ? "1" : "0";
		// sides: up, right, down, left
		switch (open)
		{
			case "1111": return "┼";
			case "0101": return "─";
			case "1010": return "│";
			case "1100": return "└";
			case "0110": return "┌";
			case "0011": return "┐";
			case "1001": return "┘";
			default: return "?";
		}
	}

	static string Mark(PipeScript p, GameManager gm)
	{
		if (p.b_containCreature)
			return "@";
		if (p.isBlockedPipe)
			return "#";
		if (p.bonusID >= 0 && p.bonusID < 3)
			return "2TH".Substring(p.bonusID, 1);
		return p == gm.s_startPipe ? "S" : p == gm.s_endPipe ? "E" : " ";
	}

	static string Flow(PipeScript p)
	{
		EnergyBar bar = p.GetComponentInChildren<EnergyBar>();
		return bar != null && bar.valueCurrent > 0 ? "~" : p.b_isConnected ? "*" : " ";
	}
}
