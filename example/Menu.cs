// Stand-in for the Unity editor's Menu scene: the managers kept across scenes, the home screen and its panels.
using System;
using System.Collections.Generic;
using UnityEngine;
using T = Click.EnumButtonType;

public static partial class Scenes
{
	/// <summary>
	/// The managers kept across scenes. Each scene load of the menu makes them again; the copies
	/// destroy themselves in Awake, as in the game.
	/// </summary>
	static void Managers()
	{
		// The managers have no parent, so they sit at the scene's top level.
		SaveVar sv = Add<SaveVar>(Obj("SaveVar", null));
		sv.prefHighScore = Pref<PlayerPreference>("highScore", p => p.defaultValue = 0);
		sv.prefLevelsStats = Pref<PlayerPreferenceArrayString>("levelsStats", p => p.defaultValue = "TFFFF");
		// The key names and defaults are what SaveVar reads. "sounds" is also fetched by the sound
		// checkbox in Menu.
		sv.prefFirstLaunch = Pref<PlayerPreferenceBool>("firstLaunch", p => p.defaultValue = true);
		// false until the first automatic sign-in has been tried
		sv.prefFirstSignIn = Pref<PlayerPreferenceBool>("firstSignIn", p => p.defaultValue = false);
		sv.prefSounds = Pref<PlayerPreferenceBool>("sounds", p => p.defaultValue = true);
		sv.prefTuto = Pref<PlayerPreferenceString>("tuto", p => p.defaultValue = "TTTT");
		sv.prefNumberGame = Pref<PlayerPreference>("numberGame", p => p.defaultValue = 0);
		sv.prefLastChapterN = Pref<PlayerPreference>("lastChapterN", p => p.defaultValue = 1);
		sv.prefLastChapterH = Pref<PlayerPreference>("lastChapterH", p => p.defaultValue = 1);
		sv.neverAsk = Pref<PlayerPreferenceBool>("neverAsk", p => p.defaultValue = false);
		// These objects carry only their components, with no field set here.
		Obj("CheckAmazon", null, typeof(CheckAmazon));
		Obj("SoundEventManager", null, typeof(SoundEventManager));
		Obj("Plugins", null, typeof(PluginScript), typeof(MyEventHandler));
		Obj("CloudManager", null, typeof(CloudManager));
		Obj("CloudManagerCollection", null, typeof(CloudManagerCollection));
	}

	static void Menu()
	{
		// The managers come first, so Menu's objects are made after them.
		Managers();
		GameObject cam = Cam("Camera", Root("UI Root"));
		// This collects the six home-button pop tweens, so each can be tied to HomeManager's
		// ButtonsHome once HomeManager exists.
		List<TweenScale> pops = new List<TweenScale>();

		// home: six pipes rising from below, each carrying a button
		GameObject home = Panel("panelHome", cam);
		GameObject pipes = Obj("Pipes", home);
		// homeButtons and names are parallel arrays: index i gives Pipe(i+1) its button's type and
		// name. For example, index 3 is Play, carried by Pipe4.
		T[] homeButtons = { T.Home_PlayServices, T.Home_Share, T.Home_Settings, T.Home_Play, T.Home_MoreGames, T.Home_AOTD };
		string[] names = { "PlayGames", "Share", "Settings", "Play", "MoreGames", "AppOfTheDay" };
		TweenPosition[] tpPipe = new TweenPosition[6], tpButton = new TweenPosition[6];
		TweenScale[] tsButton = new TweenScale[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject pipe = Obj("Pipe" + (i + 1), pipes, typeof(UISprite));
			// below the screen until HomeManager lays the pipe out (Amazon leaves pipes 1 and 2 there)
			tpPipe[i] = Move(pipe, V(0, -1000), V(0, -1000), 0.5f, true);
			GameObject b = Button(names[i], pipe, homeButtons[i]);
			// The button rises 200 units above its pipe in 0.3 s.
			tpButton[i] = Move(b, V(0, 0), V(0, 200), 0.3f, true);
			pops.Add(tsButton[i] = Pop(b, 0.3f, true));
		}
		Add<MoreGamesFromLabel>(Label("LBL_moreGamesFrom", home, "").gameObject);
		MoveSpriteForAmazon msa = Add<MoveSpriteForAmazon>(Obj("SPR_moreGames", home));
		msa.sprite = Add<UISprite>(msa.gameObject);
		// The anchors give the sprite a 400 by 100 area: from 40 to 140 above the bottom, and from
		// -200 to 200 about the centre.
		msa.bottomAnchor = 40;
		msa.topAnchor = 140;
		msa.topTargetAnchro = MoveSpriteForAmazon.NGUITargetAnchor.TargetBottom;
		msa.leftTargetAnchro = msa.rightTargetAnchro = MoveSpriteForAmazon.NGUITargetAnchor.TargetCenter;
		msa.leftAnchor = -200;
		msa.rightAnchor = 200;
		SwitchTextureForAmazon sta = Add<SwitchTextureForAmazon>(Obj("Logo", home));
		sta.texture = Add<UITexture>(sta.gameObject);
		// Only logo goes on the texture here. The second texture is held by the switch component.
		sta.texture.mainTexture = Tex("logo");
		sta.amazonTexture = Tex("logo_amazon");
		// ID -1 takes the ordinary branch of Creature, with no holder.
		Creature(Obj("Creature", home), -1);

		GameObject modes = Panel("panelModes", cam);
		Button("Normal", modes, T.GameMode_Normal);
		Button("Hard", modes, T.GameMode_HardMode);
		Button("Arcade", modes, T.GameMode_ArcadeMode);
		// Several panels have a button named Back. Program.Find matches only active objects and,
		// when several match, takes the last made unless NAME#k picks one.
		Button("Back", modes, T.Menu_Back);

		GameObject settings = Panel("panelSettings", cam);
		GameObject sound = Button("Sound", settings, T.Settings_Sound);
		Add<UIToggle>(sound);
		SoundCheckBox check = Add<SoundCheckBox>(Obj("SoundCheckBox", sound));
		// The checkbox fetches the "sounds" preference by the same key SaveVar uses.
		check.pb.f = Pref<PlayerPreferenceBool>("sounds", null);
		check.sprite1 = Sprite("SPR_soundOn", check.gameObject, "ICN_sound");
		check.sprite2 = Sprite("SPR_soundOff", check.gameObject, "ICN_sound_off");
		Button("ResetTuto", settings, T.Settings_ResetTuto);
		Button("PrivacyPolicy", settings, T.Settings_PrivacyPolicy);
		Button("ResetCloud", settings, T.Settings_ResetCloud);
		Button("Facebook", settings, T.Home_Facebook);
		Button("Newsletter", settings, T.Home_Newsletter);
		Button("Back", settings, T.Menu_Back);
		GameObject resetTuto = Button("ResetTutoMessage", settings, T.Home_ButtonResetTutoMessage, false);

		GameObject playGames = Panel("panelPlayGames", cam);
		GameObject connect = Button("Connect", playGames, T.PlayGames_Connect);
		// The connection label sits inside the Connect button.
		UILabel labelConnexion = Label("LBL_connexion", connect, "");
		GameObject achievements = Button("Achievements", playGames, T.PlayGames_Achievements);
		GameObject leaderboards = Button("Leaderboards", playGames, T.PlayGames_Leaderboards);
		Button("Back", playGames, T.Menu_Back);

		GameObject quit = Panel("panelQuit", cam);
		GameObject pipeQuit = Obj("PipeQuit", quit, typeof(UISprite));
		// The quit pipe rises from y -1000 to 0 in 0.5 s.
		Move(pipeQuit, V(0, -1000), V(0, 0), 0.5f);
		// The order fixes the indices: 0 is Yes, 1 is No and 2 is OtherGames, which is how the
		// fields below take them.
		GameObject[] quitButtons = { Button("BTN_Yes", pipeQuit, T.HomeQuit_Yes), Button("BTN_No", pipeQuit, T.HomeQuit_No), Button("OtherGames", pipeQuit, T.Home_OtherGames) };
		foreach (GameObject b in quitButtons)
			Pop(b);

		GameObject levels = Panel("panelLevels", cam);
		LevelsMenu lm = Levels(levels);

		HomeManager hm = Add<HomeManager>(Obj("HomeManager", null));
		hm.panelHome = home;
		hm.panelModes = modes;
		hm.panelSettings = settings;
		hm.panelLevels = levels;
		hm.panelQuit = quit;
		// The shop panel is made inactive, and only HomeManager refers to it.
		hm.panelShop = Off(Panel("panelShop", cam));
		hm.panelPlayGames = playGames;
		hm.pipeQuit = pipeQuit;
		hm.BTN_Yes = quitButtons[0];
		hm.BTN_No = quitButtons[1];
		hm.BTN_OtherGames = quitButtons[2];
		// Index i fills the fields numbered i+1, so tp_pipe1 is the PlayGames pipe.
		hm.tp_pipe1 = tpPipe[0]; hm.tp_button1 = tpButton[0]; hm.ts_button1 = tsButton[0];
		hm.tp_pipe2 = tpPipe[1]; hm.tp_button2 = tpButton[1]; hm.ts_button2 = tsButton[1];
		hm.tp_pipe3 = tpPipe[2]; hm.tp_button3 = tpButton[2]; hm.ts_button3 = tsButton[2];
		hm.tp_pipe4 = tpPipe[3]; hm.tp_button4 = tpButton[3]; hm.ts_button4 = tsButton[3];
		hm.tp_pipe5 = tpPipe[4]; hm.tp_button5 = tpButton[4]; hm.ts_button5 = tsButton[4];
		hm.tp_pipe6 = tpPipe[5]; hm.tp_button6 = tpButton[5]; hm.ts_button6 = tsButton[5];
		foreach (TweenScale t in pops)
			On(t, hm, "ButtonsHome");
		// The rate dialog's control script goes on HomeManager's object.
		hm.panelDialog = RateDialog(cam, hm);
		// Index 0 is the PlayGames button.
		hm.btnPlayGames = tsButton[0].gameObject;
		hm.btnConnect = connect;
		hm.btnLeaderboards = leaderboards;
		hm.btnAchievements = achievements;
		hm.resetTutoMessage = Pop(resetTuto);
		// This KillBubble sits under the settings panel; the levels panel makes its own separate
		// one.
		hm.killBubble = Add<ParticleSystem>(Obj("KillBubble", settings));
		hm.labelConnexion = labelConnexion;

		Add<MusicControl>(Obj("Music", null));
		Obj("IOSLocalNotif", null, typeof(IOSLocalNotif));
		Obj("AppOfTheDayU5", null, typeof(AppOfTheDayU5));
	}

	/// <summary>
	/// The rate dialog (hidden) whose control script sits on the scene's manager.
	/// </summary>
	static GameObject RateDialog(GameObject parent, MonoBehaviour manager)
	{
		// Both the outer panel and the dialog start inactive.
		GameObject panel = Off(Obj("panelDialog", parent));
		GameObject dialog = Off(Obj("RateDialog", panel, typeof(UIPanel)));
		// The question is built from the translated app name at the moment the scene is made.
		Label("LBL_rate", dialog, "Rate " + TextManager.translate["app_name"] + "?");
		DialogBoxDemoControlScript d = Add<DialogBoxDemoControlScript>(manager.gameObject);
		d.dialog = dialog;
		// Each answer's button calls the method "OnClick_" plus its name on the control script, so
		// "Later" calls OnClick_Later.
		foreach (string answer in new[] { "Rate", "Later", "Never" })
			Add<UIButton>(Obj(answer, dialog)).onClick.Add(new EventDelegate(d, "OnClick_" + answer));
		return panel;
	}

	/// <summary>
	/// The levels panel: two grids of 20 icons (the second slides out when paging), arrows,
	/// lock message and the cheat buttons.
	/// </summary>
	static LevelsMenu Levels(GameObject panel)
	{
		// It makes 40 level icons in two grids of 20 and returns the LevelsMenu, with li_levels
		// holding grid 1 before grid 2.
		LevelsMenu lm = Add<LevelsMenu>(Obj("LevelsMenu", panel));
		lm.label_chap = Label("LBL_chapter", panel, "");
		lm.label_mode = Label("LBL_mode", panel, "");
		lm.leftArrow = Button("L_arrow", panel, T.SelectLevel_left).GetComponent<UISprite>();
		lm.rightArrow = Button("R_arrow", panel, T.SelectLevel_right).GetComponent<UISprite>();
		for (int g = 0; g < 2; g++)
		{
			// Grid 1 starts at x 0 and grid 2 one screen width to the right. Each slides from its
			// starting place to 0 in 0.4 s.
			GameObject grid = Obj("Grid" + (g + 1), panel, Screen.width * g, 0);
			TweenPosition tp = Move(grid, grid.transform.localPosition, V(0, 0), 0.4f);
			if (g == 0)
				lm.grid1 = tp;
			else
				lm.grid2 = tp;
			for (int i = 0; i < 20; i++)
			{
				// Names run 1 to 40; icon i = 0 of grid 2 is Icon_21.
				GameObject icon = Button("Icon_" + (g * 20 + i + 1), grid, T.loadLevel);
				// Five columns and four rows: x goes from -240 to 240 in steps of 120, and y goes
				// 300, 150, 0, -150. For example, i = 7 is column 2, row 1, at (0, 150).
				icon.transform.localPosition = V(-240 + 120 * (i % 5), 300 - 150 * (i / 5));
				Pop(icon);
				Button_LevelChoice b = Add<Button_LevelChoice>(icon);
				b.sprite = icon.GetComponent<UISprite>();
				b.label_level = Label("LBL_level", icon, "");
				b.lockSprite = Sprite("SPR_lock", icon, "SPR_ui_lock");
				b.checkers = new UISprite[5];
				// Slots 0 to 3 are checker sprites and slot 4 is the crown. Program.Levels reports
				// 4 when the crown is active, and otherwise the count of active slots.
				for (int k = 0; k < 5; k++)
					b.checkers[k] = Sprite(k < 4 ? "SPR_checker" + k : "SPR_crown", icon, k < 4 ? "SPR_ui_checker" : "SPR_ui_crown");
				// Program.Levels lists only the first Count - 20 entries, which are grid 1's
				// twenty.
				lm.li_levels.Add(b);
			}
		}
		GameObject lockMessage = Button("LockMessage", panel, T.Home_ButtonLock, false);
		lm.lockMessage = Pop(lockMessage);
		lm.killBubble = Add<ParticleSystem>(Obj("KillBubble", panel));
		Button("Back", panel, T.Menu_Back);

		GameObject cheats = Obj("Cheats", panel);
		// One CheatButtons is made for each value of its enum.
		foreach (CheatButtons.EnumButtonType t in Enum.GetValues(typeof(CheatButtons.EnumButtonType)))
		{
			// Only CheatMode gets its own holder directly under the panel and a checker sprite;
			// all the others share Cheats.
			GameObject holder = t == CheatButtons.EnumButtonType.CheatMode ? Obj("CheatModeHolder", panel) : cheats;
			CheatButtons c = Add<CheatButtons>(Obj("Cheat_" + t, holder, typeof(UISprite), typeof(BoxCollider)));
			c.type = t;
			if (t == CheatButtons.EnumButtonType.CheatMode)
				c.checker = Sprite("SPR_checker", c.gameObject, "SPR_ui_checker");
		}
		return lm;
	}
}
