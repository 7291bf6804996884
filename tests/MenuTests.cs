/*
 * Tests the menu scene through taps and keys on the command-line program. It covers start-up
 * effects (sign-in, promo, rate dialog) and moves between the home, modes, settings, Play Games
 * and quit panels. It also covers the levels menu with its chapters, lock icons and cheat buttons,
 * and what each button hands to the plugin. Several tests launch twice on the same prefs file, so
 * the second start sees what the first one saved.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1-10: the menu scene, played with taps and keys.
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void Job01_StartShowsHomeSignsInOncePerInstallAndShowsPromo()
	{
		string s = NewPlayer();
		Assert.Contains("panels: panelHome\n", s);
		Assert.Contains("buttons: PlayGames Share Settings Play MoreGames AppOfTheDay", s);
		Assert.Contains("> game services: signed in", s);
		Assert.Contains("> promo shown", s);
		Assert.Contains("> sound play refButtons", s);
		Assert.DoesNotContain("RateDialog", s);
		Assert.False(PluginScript.Instance.pub);
		// NewPlayer reuses the prefs file, so the sign-in from the first start is not repeated
		// while the promo still shows.
		s = NewPlayer();
		Assert.DoesNotContain("signed in", s);
		Assert.Contains("> promo shown", s);
	}

	[Fact]
	public void Job02_PlayGoesToLevelOneFirstThenToModesAndBackReturns()
	{
		NewPlayer();
		// On a first install Play loads the game scene at once, without the modes panel.
		Play("tap Play", "wait 1");
		Assert.Equal("InGame", Host.SceneName);
		// The second start sees the prefs the first one wrote, so Play now opens the modes panel.
		NewPlayer();
		Assert.Contains("panels: panelModes\n", Play("tap Play", "wait 0.5"));
		Assert.Contains("panels: panelHome\n", Play("tap Back", "wait 0.5"));
		Assert.Contains("panels: panelSettings\n", Play("tap Settings", "wait 0.5"));
		Assert.Contains("panels: panelHome\n", Play("tap Back", "wait 0.5"));
		Assert.Contains("panels: panelPlayGames\n", Play("tap PlayGames", "wait 0.5"));
		Assert.Contains("panels: panelHome\n", Play("tap Back", "wait 0.5"));
	}

	[Fact]
	public void Job03_LevelsMenuOpensAtLastChapterPagesAndLoadsAnOpenLevel()
	{
		Returning(() =>
		{
			PlayerPrefs.SetInt("lastChapterN", 2);
			// A medal on level 20 leaves 21 open (0) and 22 locked (#), as in
			// LevelIconsReadLockAndMedalsFromTheFiveCharacters.
			PlayerPrefs.SetString("levelsStats_20", "FTFFF");
		});
		string s = Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5");
		Assert.Contains("\"Chapter 2\"", s);
		Assert.Contains(" 21:0 22:#", s);
		s = Play("tap L_arrow", "wait 1");
		Assert.Contains("\"Chapter 1\"", s);
		Assert.Contains(" 20:1\n", s);
		Play("tap Level-20", "wait 3");
		Assert.Equal("InGame", Host.SceneName);
		// Play with no commands only prints the current screen.
		Assert.Contains("board normal level 20", Play());
		// lastChapterN 26 and one L_arrow tap land on chapter 25, whose first level is (25-1)*20+1
		// = 481, locked because 480 has no medal.
		Returning(() => PlayerPrefs.SetInt("lastChapterN", 26));
		s = Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5", "tap L_arrow", "wait 1");
		Assert.Contains("\"Chapter 25\"", s);
		Assert.Contains("): 481:#", s);
		// Entry 501, which Job13 reads for Hard Level-01, reads TFFFF here after the normal-mode
		// visits.
		Assert.Equal("TFFFF", Save.prefLevelsStats[501]);
	}

	[Fact]
	public void Job04_ArcadeStartsFromModesPanel()
	{
		Returning();
		string s = Level("Arcade");
		Assert.Contains("board arcade", s);
		Assert.Contains("timer ", s);
		Assert.Contains("\"Score : ", s);
	}

	[Fact]
	public void Job05_SettingsResetTutorialsPrivacyAndResetCloud()
	{
		Returning();
		Play("tap Settings", "wait 0.5");
		// ResetTuto turns all four tutorial flags back to T and shows a message that a tap
		// dismisses.
		string s = Play("tap ResetTuto", "wait 0.5");
		Assert.Equal("TTTT", Save.prefTuto.val);
		Assert.Contains(" ResetTutoMessage", s);
		Assert.DoesNotContain("ResetTutoMessage", Play("tap ResetTutoMessage", "wait 0.5"));
		Assert.Contains("> url http://www.studio.example/privacypolicy/", Play("tap PrivacyPolicy"));
		// ResetCloud writes an empty block to slot 0 of the game-services store.
		Assert.Contains("> cloud save 0: 0 bytes", Play("tap ResetCloud"));
		Assert.Empty(AndroidPlugin.GameServices.AppState.store[0]);
		// the check box of a scene left behind no longer follows the sound choice
		UISprite left = Object.FindObjectOfType<SoundCheckBox>().sprite1;
		Play("key escape", "wait 0.5");
		Level("Normal", "Level-01");
		Play("tap Pause", "wait 1", "tap SoundPause");
		// SoundPause has just turned the sound off, as in Job15, yet the sprite fetched in the
		// menu stays enabled.
		Assert.True(left.enabled);
	}

	[Fact]
	public void Job06_PlayGamesConnectDisconnectAndGreyedWhenSignedOut()
	{
		// firstSignIn 1 skips the automatic sign-in of Job01, so the panel opens signed out with
		// both buttons greyed.
		Returning(() => PlayerPrefs.SetInt("firstSignIn", 1));
		string s = Play("tap PlayGames", "wait 0.5");
		Assert.Contains("\"Sign in\"", s);
		Assert.Contains("Achievements (grey) Leaderboards (grey)", s);
		// Greyed buttons print nothing when tapped.
		Assert.DoesNotContain("shown", Play("tap Achievements", "tap Leaderboards"));
		s = Play("tap Connect");
		Assert.Contains("> game services: signed in", s);
		Assert.Contains("\"Sign out\"", s);
		Assert.Contains("buttons: Connect Achievements Leaderboards Back", s);
		Assert.Contains("> achievements shown", Play("tap Achievements"));
		Assert.Contains("> leaderboards shown", Play("tap Leaderboards"));
		// Connect toggles: a second tap signs out, and the buttons go back to doing nothing.
		Assert.Contains("> game services: signed out", Play("tap Connect"));
		Assert.DoesNotContain("shown", Play("tap Achievements", "tap Leaderboards"));
	}

	[Fact]
	public void Job07_PromoAndSocialReachThePlugin()
	{
		Returning();
		Assert.Contains("> more games shown", Play("tap MoreGames"));
		string s = Play("tap Share");
		Assert.Contains("> share \"", s);
		Assert.Contains("Pipe Puzzle", s);
		Assert.Contains("https://example.com/app", s);
		// No unfilled %1s placeholder is left in the shared text.
		Assert.DoesNotContain("%1s", s);
		Play("tap Settings", "wait 0.5");
		Assert.Contains("> facebook page shown", Play("tap Facebook"));
		Assert.Contains("> url http://m.studio.example/redir.aspx?quid=nl", Play("tap Newsletter"));
		// The first escape leaves settings for home and the second opens the quit panel, where
		// OtherGames sits (see Job08).
		Play("key escape", "wait 0.5", "key escape", "wait 1");
		Assert.Contains("> other games shown", Play("tap OtherGames"));
	}

	[Fact]
	public void Job08_QuitPanelYesQuitsNoGoesBack()
	{
		Returning();
		Assert.Contains("buttons: BTN_Yes BTN_No OtherGames", Play("key escape", "wait 1"));
		Assert.Contains("panels: panelHome\n", Play("tap BTN_No", "wait 0.5"));
		// BTN_No only closes the panel; only BTN_Yes requests a quit.
		Assert.False(Host.QuitRequested);
		Play("key escape", "wait 1");
		Assert.Contains("> quit", Play("tap BTN_Yes"));
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void Job09_CheatButtonsRewriteTheChapterStats()
	{
		Returning();
		// Going back to modes and into Normal again reopens the levels menu before the cheats are
		// tapped.
		Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5", "tap Back", "wait 0.5", "tap Normal", "wait 0.5");
		// Completing the chapter gives each icon four medals and writes FTTTT, down to level 20.
		Assert.Contains(" 01:4 02:4", Play("tap Cheat_CompleteLvlN"));
		Assert.Equal("FTTTT", Save.prefLevelsStats[20]);
		// With chapter 1 complete, chapter 2 opens at 21 and locks 22.
		Assert.Contains("): 21:0 22:#", Play("tap R_arrow", "wait 1"));
		Play("tap L_arrow", "wait 1");
		// Cheat_ResetLvlN120 writes FFTTT over levels 1 and 20 alike.
		Play("tap Cheat_ResetLvlN120");
		Assert.Equal("FFTTT", Save.prefLevelsStats[1]);
		Assert.Equal("FFTTT", Save.prefLevelsStats[20]);
		// Cheat_ResetLvlN puts the chapter back to level 1 open without medals and level 2 locked.
		Assert.Contains(" 01:0 02:#", Play("tap Cheat_ResetLvlN"));
		Play("tap Cheat_CompleteLvlH", "tap Cheat_ResetAll");
		// After CompleteLvlH, ResetAll brings entry 501 back to TFFFF.
		Assert.Equal("TFFFF", Save.prefLevelsStats[501]);
	}

	[Fact]
	public void Job10_RateDialogEveryTenthVisitUntilNever()
	{
		// From numberGame 8 this start shows no dialog but the next start does; 19 shows it too,
		// and once Rate sets neverAsk the start from 29 shows none.
		string s = Returning(() => PlayerPrefs.SetInt("numberGame", 8));
		Assert.DoesNotContain("RateDialog", s);
		s = Returning();
		Assert.Contains("RateDialog", s);
		// Later closes the dialog without setting neverAsk.
		Assert.DoesNotContain("RateDialog", Play("tap Later"));
		Assert.False(Save.neverAsk.val);
		Returning(() => PlayerPrefs.SetInt("numberGame", 19));
		// Rate opens a url and sets neverAsk.
		Assert.Contains("> url ", Play("tap Rate"));
		Assert.True(Save.neverAsk.val);
		Assert.DoesNotContain("RateDialog", Returning(() => PlayerPrefs.SetInt("numberGame", 29)));
	}
}
