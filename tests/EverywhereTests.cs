/*
 * Runs xUnit checks on behaviour shared by every scene: the sound setting, cloud saves, localized
 * texts, the Amazon build, reminders, plugin callbacks, music and achievements. Each test starts
 * the game through the GameTest helpers Returning, NewPlayer or Launch, some given an action that
 * sets flags or prefs, and then drives it with Play steps such as taps, keys and waits. The
 * strings these calls return are searched for the lines the stubs record, such as "> sound play
 * music (loop)" or "> notification in 24 h: ...", and for shown texts in quotes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 21-28: what runs in every scene.
/// </summary>
public class EverywhereTests : GameTest
{
	[Fact]
	public void Job21_SoundChoicePersistsAcrossRestartsAndRaisesItsEvent()
	{
		Returning();
		List<bool> events = new List<bool>();
		// events gets each value the setting raises, so a single false after one tap of Sound
		// means that tap turned sound off and raised the event exactly once.
		Save.prefSounds.onchange += events.Add;
		Play("tap Settings", "wait 0.5", "tap Sound");
		Assert.Equal(new[] { false }, events);
		// A fresh start must still read the setting as off and record no "sound play" line.
		string s = NewPlayer();
		Assert.False(Save.prefSounds.val);
		Assert.DoesNotContain("sound play", s);
		Assert.Contains("Sound[ICN_sound_off]", Play("tap Settings", "wait 0.5"));
	}

	[Fact]
	public void Job22_SecondInstallGetsProgressBackFromTheCloudFileAndUploadsAfterReset()
	{
		// cloud stands for the cloud file shared by both installs, and other is an empty prefs
		// file for the second install.
		string cloud = Path.GetTempFileName(), other = Path.GetTempFileName();
		File.WriteAllText(other, "");
		NewPlayer(() =>
		{
			CloudServers.Path = cloud;
			PlayerPrefs.SetInt("highScore", 700);
		});
		Play("tap Play", "wait 3");
		JoinBoard();
		Play("wait 6");
		// another phone: only the file holds the cloud
		AndroidPlugin.GameServices.AppState.store.Clear();
		Cloud.CloudSync.stored = null;
		Launch(() =>
		{
			Host.PrefsPath = other;
			CloudServers.Path = cloud;
			PlayerPrefs.SetInt("firstLaunch", 0);
			PlayerPrefs.SetString("tuto", "FFFF");
			PlayerPrefs.SetString("levelsStats_1", "FTFFF");
		});
		string s = Play("wait 4");
		Assert.Contains("> cloud load 0: 12004 bytes", s);
		Assert.Contains("> cloud download 12004 bytes", s);
		// The level stats shown here must come from the downloaded cloud data, not from the preset
		// prefs.
		Assert.Contains("): 01:2 02:0 03:#", Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5"));
		Assert.Equal(700, Save.prefHighScore.val);
		Play("key escape", "wait 0.5", "key escape", "wait 0.5", "tap Settings", "wait 0.5", "tap ResetCloud", "key escape", "wait 0.5", "tap PlayGames", "wait 0.5");
		s = Play("tap Connect", "tap Connect");
		Assert.Contains("> cloud save 0: 12004 bytes", s);
		// The uploaded data ends with the high score after a bar, which is 700 from the first
		// install.
		Assert.EndsWith("|700", Encoding.UTF8.GetString(AndroidPlugin.GameServices.AppState.store[0]));
		// a cloud copy without the score part is no save either
		AndroidPlugin.GameServices.AppState.store[0] = Encoding.UTF8.GetBytes("FTFFF");
		Assert.Contains("> cloud save 0: 12004 bytes", Play("tap Connect", "tap Connect"));
		File.Delete(cloud);
		File.Delete(other);
	}

	[Fact]
	public void Job23_TextsComeFromTheStringsTableAndTheLanguage()
	{
		Assert.Contains("\"More Games from\"", Returning());
		Assert.Contains("\"Normal\"", Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5"));
		Assert.Contains("\"Chapter 1\"", Play());
		Assert.Contains("\"Plus de jeux de\"", NewPlayer(() => Application.systemLanguage = SystemLanguage.French));
	}

	[Fact]
	public void Job24_AmazonBuildSkipsGameServicesAndSwitchesArt()
	{
		string s = Returning(() => AndroidPlugin.Core.amazon = true);
		Assert.DoesNotContain("game services", s);
		Assert.DoesNotContain("promo shown", s);
		Assert.Contains("textures: logo_amazon\n", s);
		// With the Amazon flag set, the more-games sprite is anchored at half the width.
		Assert.Equal(0.5f, Program.Find("SPR_moreGames").GetComponent<UISprite>().leftAnchor.relative);
		Assert.DoesNotContain("game services", Play("tap PlayGames", "wait 0.5", "tap Connect"));
		Assert.DoesNotContain("cloud save", Play("key escape", "wait 0.5", "tap Settings", "wait 0.5", "tap ResetCloud"));
	}

	[Fact]
	public void Job25_SevenRemindersWithTheAppNameReplacedOnLeaving()
	{
		string s = NewPlayer();
		// Takes the hour count of every reminder whose text carries the app name: 24, 72 and 168 h
		// are 1, 3 and 7 days, and 840 h is 35 days.
		string[] hours = Regex.Matches(s, "> notification in (\\d+) h: .*Pipe Puzzle").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "24", "72", "168", "336", "504", "672", "840" }, hours);
		Assert.Equal(7, Regex.Matches(Play("key home"), "> notification in").Count);
		// Seven more are scheduled on leaving, yet the list holds only seven, so the earlier ones
		// were cleared first.
		Assert.Equal(7, UnityEngine.iOS.NotificationServices.scheduledLocalNotifications.Length);
	}

	[Fact]
	public void Job26_PluginCallbacksReachTheGame()
	{
		string s = Returning();
		Assert.Contains("> video 0 loaded", s);
		Assert.Contains("> cloud load 0: empty", s);
		Assert.Contains("> url https://example.com/apps/app-of-the-day", Play("tap AppOfTheDay", "wait 1"));
		Assert.Contains("\"Sign out\"", Play("tap PlayGames", "wait 0.5"));
	}

	[Fact]
	public void Job27_MusicLoopsButtonsPopSoundAndSoundOffStopsIt()
	{
		string s = NewPlayer();
		Assert.Contains("> sound play music (loop)", s);
		Assert.Contains("> sound play refButtons", s);
		s = Play("tap Settings", "wait 0.5", "tap Sound");
		// Turning sound off stops the looping music, and turning it back on restarts it with a
		// click.
		Assert.Contains("> sound stop music", s);
		s = Play("tap Sound");
		Assert.Contains("> sound play music (loop)", s);
		Assert.Contains("> sound play refClick", s);
	}

	[Fact]
	public void Job28_AchievementsUnlockOnlyWhenSignedIn()
	{
		Returning();
		Assert.Contains("> achievement unlocked A_MoreGames", Play("tap MoreGames"));
		Assert.Contains("> achievement unlocked A_Share", Play("tap Share"));
		// The returning player starts signed in (see "Sign out" in Job26), so this Connect tap
		// signs out, and after that no achievement is unlocked.
		Play("tap PlayGames", "wait 0.5", "tap Connect", "tap Back", "wait 0.5");
		Assert.DoesNotContain("achievement", Play("tap MoreGames"));
	}
}
