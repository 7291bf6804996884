/*
 * Drives the loading and in-game scenes through the command-line program. Each test starts a new
 * or returning player and opens a level with taps and waits. Where water must flow, JoinBoard
 * turns the pipes. The test then checks the printed screen, the "> " lines for sound and plugin
 * calls, and the saved prefs. Waits add up within a test, so each assertion depends on every wait
 * before it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 11-20: the loading and in-game scenes.
/// </summary>
public class GameTests : GameTest
{
	/// <summary>
	/// Counts non-overlapping literal occurrences; escaping stops characters such as '.' or '[' in
	/// part from acting as pattern syntax.
	/// </summary>
	static int Count(string s, string part) => Regex.Matches(s, Regex.Escape(part)).Count;

	[Fact]
	public void Job11_LoadingSceneLoadsInGame()
	{
		Returning();
		Play("tap Play", "wait 0.5", "tap Normal", "wait 1");
		// The loading screen is printed by the tap itself, before any wait; one more second shows
		// the board.
		Assert.Contains("== Loading ==", Play("tap Level-01"));
		Assert.Contains("board normal level 1", Play("wait 1"));
	}

	[Fact]
	public void Job12_JoinedLevelFlowsSavesCreaturesAndSavesStats()
	{
		NewPlayer();
		// A new player's Play goes straight into level one (see Job02), so no mode or icon is
		// tapped.
		Play("tap Play", "wait 3");
		JoinBoard();
		string s = Play("wait 1");
		Assert.Contains("~", Board(s));
		Assert.Contains("> sound play water", s);
		s = Play("wait 6");
		Assert.Contains("creatures saved 3", s);
		Assert.Contains("character robot: victoire", s);
		Assert.Contains("\"Good job!\"", s);
		Assert.Contains("buttons: Home Replay Next", s);
		// Winning level 1 sets the last of its five characters to T, while level 2's entry stays
		// all F.
		Assert.Equal("FFFFT", Save.prefLevelsStats[1]);
		Assert.Equal("FFFFF", Save.prefLevelsStats[2]);
	}

	[Fact]
	public void Job13_HardLevelLosesStarsByThirdsAndTimesOut()
	{
		Returning();
		Level("Hard", "Level-01");
		// The hard timer runs 48 s, a third being 16 s: three stars at 13 s, two after 17 s in
		// all, one after 33, none after 51, when the timer shows 48.0 of 48.0.
		Assert.Contains("stars 3/3", Play("wait 13"));
		Assert.Contains("stars 2/3", Play("wait 4"));
		Assert.Contains("stars 1/3", Play("wait 16"));
		string s = Play("wait 18");
		Assert.Contains("stars 0/3", s);
		Assert.Contains("timer 48.0/48.0", s);
		// The timeout offers the second chance of Job17, and after the loss entry 501 still reads
		// FFFFF.
		Assert.Contains("BTN_Yes BTN_No", s);
		Assert.Equal("FFFFF", Save.prefLevelsStats[501]);
	}

	[Fact]
	public void Job14_ArcadeScoresTimesOutAndKeepsTheHighScore()
	{
		Returning();
		Level("Arcade");
		JoinBoard();
		Play("wait 3");
		int score = GameManager.Instance.score;
		Assert.True(score > 0);
		// BTN_No turns the second chance down, so the run ends; score is read again since the path
		// may have scored more before time ran out.
		string s = Play("wait 50", "tap BTN_No", "wait 3");
		score = GameManager.Instance.score;
		Assert.Contains("\"Time's up!\"", s);
		Assert.Contains("character robot: explosion", s);
		Assert.Equal(score, Save.prefHighScore.val);
		Assert.Matches("> score submitted \\S+ " + score + "\n", s);
		// The cloud copy ends in '|' and the high score, the same layout that the cloud merge rule
		// tests feed in.
		Assert.EndsWith("|" + score, System.Text.Encoding.UTF8.GetString(Cloud.CloudSync.stored));
	}

	[Fact]
	public void Job15_PauseResumesTogglesSoundAndGoesHome()
	{
		Returning();
		Level("Normal", "Level-01");
		string s = Play("tap Pause", "wait 1");
		Assert.Contains("panels: panelPause\n", s);
		Assert.Contains("buttons: SoundPause[ICN_sound] Home Replay Next", s);
		s = Play("tap SoundPause", "wait 0.5");
		Assert.Contains("SoundPause[ICN_sound_off]", s);
		Assert.Contains("> sound stop ambiance", s);
		Assert.False(Save.prefSounds.val);
		// Escape alternates between closing and opening the pause panel, while the home key only
		// opens it.
		Assert.Contains("panels: \n", Play("key escape", "wait 1"));
		Assert.Contains("panels: panelPause\n", Play("key escape", "wait 1"));
		Assert.Contains("panels: \n", Play("key escape", "wait 1"));
		Assert.Contains("panels: panelPause\n", Play("key home", "wait 1"));
		Assert.Contains("panels: panelHome\n", Play("tap Home", "wait 1"));
	}

	[Fact]
	public void Job16_ReplayRebuildsTheSameBoardAndNextLoadsTheFollowingLevel()
	{
		NewPlayer();
		string first = Board(Play("tap Play", "wait 3"));
		JoinBoard();
		// Replay rebuilds an identical board, header line included.
		Assert.Equal(first, Board(Play("wait 6", "tap Replay", "wait 3")));
		JoinBoard();
		string s = Play("wait 6", "tap Next", "wait 3");
		Assert.Contains("board normal level 2", s);
		// The header lines differ by level number, so they are cut at the first newline and only
		// the rows are compared.
		Assert.NotEqual(first.Substring(first.IndexOf('\n')), Board(s).Substring(Board(s).IndexOf('\n')));
		// the last level of a chapter keeps the chapter's width, as from the levels menu
		Returning(() =>
		{
			PlayerPrefs.SetInt("lastChapterN", 3);
			PlayerPrefs.SetString("levelsStats_59", "FFFFF");
		});
		Level("Normal", "Level-59");
		JoinBoard();
		Assert.Contains("board normal level 60", Play("wait 8", "tap Next", "wait 3"));
		// Level 60 is still chapter 3, so the width stays 6; the seventh column comes with chapter
		// 4 (see BoardSizeFollowsTheLevel).
		Assert.Equal(6, LevelGenerator.x_pipes);
	}

	[Fact]
	public void Job17_SecondChanceGivesTheTimeBackOncePerRun()
	{
		Returning();
		Level("Hard", "Level-01");
		string s = Play("wait 50", "tap BTN_Yes", "wait 1");
		Assert.Contains("> rewarded video played", s);
		Assert.Contains("stars 3/3", s);
		// The timer goes back to between 0 and 2 s and all three stars return.
		Assert.Matches("timer [01]\\.[0-9]/48.0", s);
		s = Play("wait 51");
		// A second timeout in the same run offers no BTN_Yes.
		Assert.DoesNotContain("BTN_Yes", s);
		Assert.Contains("\"Game over\"", s);
	}

	[Fact]
	public void Job18_TutorialShowsUntilItsLevelIsWon()
	{
		NewPlayer(() =>
		{
			PlayerPrefs.SetInt("firstLaunch", 0);
			// Level 1 is won and firstLaunch cleared, but tuto is left unset, unlike in Returning,
			// so level 2 opens with its tutorial.
			PlayerPrefs.SetString("levelsStats_1", "FFFFT");
		});
		string s = Level("Normal", "Level-02");
		Assert.Contains("(time stopped)", s);
		Assert.Contains("\"Creatures\"", s);
		PipeScript pipe = GameManager.Instance.s_startPipe;
		int turn = pipe.Rotation();
		Program.Tap(pipe.gameObject);
		// While the tutorial is up, a tap leaves the pipe's rotation unchanged.
		Assert.Equal(turn, pipe.Rotation());
		s = Play("tap OK", "wait 1");
		Assert.DoesNotContain("Creatures", s);
		Assert.DoesNotContain("time stopped", s);
		JoinBoard();
		Play("wait 6");
		// After the win only the second of the four tutorial flags is F, and the replay no longer
		// shows the tutorial.
		Assert.Equal("TFTT", Save.prefTuto.val);
		Assert.DoesNotContain("Creatures", Play("tap Replay", "wait 3"));
	}

	[Fact]
	public void Job19_HudTimerTicksFasterBeforeEachStarIsLost()
	{
		Returning();
		Assert.Matches("timer [0-9.]+/48.0 s", Level("Hard", "Level-01"));
		// Eight seconds later the timer reads 10.x, so the two windows cover about 10.x to 13 s
		// and 13 to 15.5 s, just before the first star goes at 16 s.
		Assert.Matches("timer 10.[0-9]/48.0 s", Play("wait 8"));
		string early = Play("wait 2.5"), late = Play("wait 2.5");
		Play("wait 1");
		string after = Play("wait 5");
		Assert.True(Count(late, "refTimerT") > Count(early, "refTimerT"), early + late);
		// The extra second passes the 16 s mark, and the 5 s after the star is lost print no
		// refTimerT tick.
		Assert.Equal(0, Count(after, "refTimerT"));
	}

	[Fact]
	public void Job20_CreaturesSavedOneByOneAndTheCharacterCheers()
	{
		Returning();
		Level("Normal", "Level-01");
		JoinBoard();
		string s = Play("wait 3");
		// Within 3 s of the join, each of the three creatures plays its own catch sound.
		Assert.Equal(3, Count(s, "> sound play refCatchBubble"));
		Assert.Contains("> sound play refBestiole3", s);
		s = Play("wait 3");
		Assert.Contains(": victoire", s);
		Assert.Matches("> sound play refWin[0-9]", s);
	}
}
