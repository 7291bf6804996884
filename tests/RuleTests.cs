/*
 * Checks the rules under the jobs, one rule at a time. These are how the five-character level
 * record drives icons, locks and chapter arrows, and how board size, rotations and deviations
 * follow the level. Others are that an unjoined board never flows, how arcade scores and refills,
 * how cloud data merges with local prefs, and where the back key leads. The SaveVar checks call
 * its Change methods directly instead of loading a level.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, related cases together.
/// </summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// In these rows the digit counts the Ts among the last four characters (FTTFT gives 3). A
	/// level shows # when the one before it shows 0 or #, so in row one level 2's own T does not
	/// open it.
	/// </summary>
	[Theory]
	[InlineData("TFFFF", "TFFFF", "01:0 02:# 03:#")]
	[InlineData("FTFFF", "TFFFF", "01:1 02:0 03:#")]
	[InlineData("FFFFT", "TTTTF", "01:1 02:3 03:0")]
	[InlineData("FTTTT", "FTTFT", "01:4 02:3 03:0")]
	public void LevelIconsReadLockAndMedalsFromTheFiveCharacters(string first, string second, string icons)
	{
		Returning(() =>
		{
			PlayerPrefs.SetString("levelsStats_1", first);
			PlayerPrefs.SetString("levelsStats_2", second);
		});
		Assert.Contains("): " + icons, Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5"));
	}

	[Fact]
	public void LockedIconShowsTheLockMessageUntilDismissedOrTimedOut()
	{
		Returning();
		Play("tap Play", "wait 0.5", "tap Hard", "wait 0.5");
		// A locked Hard icon shows LockMessage and the scene stays Menu.
		Assert.Contains(" LockMessage", Play("tap Level-03", "wait 0.5"));
		Assert.Equal("Menu", Host.SceneName);
		Assert.DoesNotContain("LockMessage", Play("tap LockMessage", "wait 0.5"));
		Play("tap Level-03", "wait 1");
		// Without a tap, the message is gone once the 3 s wait has passed.
		Assert.DoesNotContain("LockMessage", Play("wait 3"));
	}

	[Fact]
	public void ChapterArrowsStopAndGreyAtOneAndSixty()
	{
		Returning(() => PlayerPrefs.SetInt("lastChapterN", 60));
		string s = Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5");
		Assert.Contains("\"Chapter 60\"", s);
		// At chapter 60 the right arrow is greyed and does nothing, and the first level is 59*20+1
		// = 1181.
		Assert.Contains("L_arrow R_arrow (grey)", s);
		Assert.Contains("): 1181:# 1182:#", s);
		Assert.Contains("\"Chapter 60\"", Play("tap R_arrow", "wait 1"));
		s = Play("tap L_arrow", "wait 1");
		Assert.Contains("\"Chapter 59\"", s);
		Assert.Contains("L_arrow R_arrow Back", s);
		Assert.Equal(59, LevelsMenu.Instance.chapter);
		// For chapter 59 the icon's level field is 2000 plus the shown number 58*20+1 = 1161.
		Assert.Equal(2000 + 58 * 20 + 1, LevelsMenu.Instance.li_levels[0].level);
		Returning(() => PlayerPrefs.SetInt("lastChapterN", 1));
		s = Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5", "tap L_arrow", "wait 1");
		Assert.Contains("\"Chapter 1\"", s);
		Assert.Contains("L_arrow (grey) R_arrow", s);
	}

	// Board size as GameManager sets it for a level: width from the chapter (one more column every
	// 4 chapters from 6), then rows from 8, one more every 20 levels of the cycle.
	[Theory]
	[InlineData(1, 6, 8)]
	[InlineData(61, 7, 8)]
	public void BoardSizeFollowsTheLevel(int level, int x, int y)
	{
		Returning();
		// Level 61 gives chapter (61-1)/20+1 = 4, the first with a seventh column; both levels
		// still give 8 rows.
		Save.Change_XPipes((level - 1) / 20 + 1);
		Save.Change_YPipes(level);
		Assert.Equal((x, y), (SaveVar.xPipes, SaveVar.yPipes));
	}

	[Theory]
	[InlineData(1, 10, 1)]
	[InlineData(3, 20, 1)]
	[InlineData(6, 30, 1)]
	[InlineData(20, 40, 1)]
	[InlineData(70, 60, 3)]
	[InlineData(200, 90, 6)]
	[InlineData(201, 100, 7)]
	public void RotationsAndDeviationsFollowTheChapterCappedByRows(int level, int rotations, int deviations)
	{
		Returning();
		// yPipes is set by hand first because ChangeDeviations reads it as a cap.
		SaveVar.yPipes = 8;
		Save.Change_NumberRotate(level);
		Save.ChangeDeviations(level);
		Assert.Equal((rotations, deviations), (SaveVar.numberPipeRotate, SaveVar.deviations));
		SaveVar.yPipes = 5;
		Save.ChangeDeviations(level);
		// With 5 rows, deviations stop at 4: level 200's 6 and level 201's 7 both become 4, and
		// the smaller values are kept.
		Assert.Equal(Math.Min(deviations, 4), SaveVar.deviations);
	}

	[Fact]
	public void UnjoinedBoardNeverFlowsNorEnds()
	{
		Returning();
		Level("Normal", "Level-01");
		// The board is never joined; the two taps only turn the end pipe.
		Program.Tap(GameManager.Instance.s_endPipe.gameObject);
		Program.Tap(GameManager.Instance.s_endPipe.gameObject);
		string s = Play("wait 20");
		Assert.DoesNotContain("~", Board(s));
		Assert.DoesNotContain("Good job", s);
		Assert.False(GameManager.Instance.b_isEnd);
		Assert.Equal("FFFFF", Save.prefLevelsStats[1]);
	}

	[Fact]
	public void ArcadePathScoresItsPipesThenTheColumnsRefill()
	{
		Returning();
		Level("Arcade");
		GameManager gm = GameManager.Instance;
		// Waits in 2 s steps until a step leaves the score unchanged, so points from before the
		// join are not counted; before starts at -1 to force the first step.
		for (int before = -1; before != gm.score; Play("wait 2"))
			before = gm.score;
		int start = gm.score, pipes = JoinBoard();
		string s = Play("wait 10");
		int won = gm.score - start;
		// Each joined pipe is worth at least 10 and every gain is a multiple of 10, so a 7-pipe
		// path must bring 70 or more.
		Assert.True(won >= 10 * pipes, s);
		Assert.Equal(0, won % 10);
		Assert.Contains("\"Score : " + gm.score + "\"", s);
		// After scoring, the active pipes again fill the whole x_pipes by y_pipes grid.
		Assert.Equal(LevelGenerator.x_pipes * LevelGenerator.y_pipes, LevelGenerator.Instance.l_allPipes.Count(p => p.activeInHierarchy));
	}

	[Theory]
	[InlineData(0, 900, 900)]
	[InlineData(1200, 900, 1200)]
	public void CloudLibraryMergeKeepsOpenLevelsMedalsAndBestScore(int local, int cloud, int best)
	{
		// Twenty TFFFF records for levels 1-20, then TFTFF, FTFFT and TTFFF for levels 21-23,
		// followed by '|' and the cloud's best score.
		string levels = string.Concat(Enumerable.Repeat("TFFFF", 20)) + "TFTFF" + "FTFFT" + "TTFFF";
		Launch(() =>
		{
			Cloud.CloudSync.stored = Encoding.UTF8.GetBytes(levels + "|" + cloud);
			PlayerPrefs.SetInt("highScore", local);
			PlayerPrefs.SetString("levelsStats_21", "TFFTF");
			PlayerPrefs.SetString("levelsStats_22", "TTFFF");
			PlayerPrefs.SetString("levelsStats_23", "FFFFT");
		});
		// The medal characters merge by OR: 21 gets TFTFF with TFFTF as TFTTF, and 23 gets TTFFF
		// with FFFFT as FTFFT. The first character stays T only at 21, where both sides have it,
		// so level 1 comes out FFFFF.
		Assert.Equal("FFFFF", Save.prefLevelsStats[1]);
		Assert.Equal("TFTTF", Save.prefLevelsStats[21]);
		Assert.Equal("FTFFT", Save.prefLevelsStats[22]);
		Assert.Equal("FTFFT", Save.prefLevelsStats[23]);
		// The larger score wins, 900 over 0 and 1200 over 900, and it is submitted at start.
		Assert.Equal(best, Save.prefHighScore.val);
		Assert.Matches("> score submitted \\S+ " + best + "\n", Play());
	}

	[Fact]
	public void CloudMergesReadOnlyTheirBlockAndLeaveOutLevelsPastTheLayout()
	{
		// one record more than the 2400 levels of the layout
		byte[] levels = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("TFFFF", 2400)) + "FTTTT|5");
		Launch(() =>
		{
			Cloud.CloudSync.stored = levels;
			AndroidPlugin.GameServices.AppState.store[0] = levels;
		});
		Assert.Equal("TFFFF", Save.prefLevelsStats[0]);
		// the library's buffer holds other data around the block
		CloudManagerCollection.Instance.sync(Encoding.UTF8.GetBytes("TTFFFFT|400"), 2, 8, new Cloud.DataVersion());
		Assert.Equal("FFFFT", Save.prefLevelsStats[1]);
		Assert.Equal(40, Save.prefHighScore.val);
	}

	[Fact]
	public void BackKeyGoesToQuitFromHomeElseToThePanelBefore()
	{
		Returning();
		Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5");
		// From the levels menu two escapes end on the modes panel, and one more reaches home.
		Assert.Contains("panels: panelModes\n", Play("key escape", "key escape", "wait 0.5"));
		Assert.Contains("panels: panelHome\n", Play("key escape", "wait 0.5"));
		// On home the back key opens the quit panel, and on the quit panel it returns home.
		Assert.Contains("panels: panelQuit\n", Play("key escape", "wait 1"));
		Assert.Contains("panels: panelHome\n", Play("key escape", "wait 0.5"));
		Assert.Contains("panels: panelSettings\n", Play("tap Settings", "wait 0.5"));
		Assert.Contains("panels: panelHome\n", Play("key escape", "wait 0.5"));
	}
}
