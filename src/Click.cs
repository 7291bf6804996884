/*
 * Sends a click on an NGUI button to one action, chosen by the button's serialized type: menu
 * navigation, level choice, pause-screen actions, sound toggling, game-service sign-in, sharing
 * and opening pages. OnClick switches on that type. Most cases first pass a readiness guard: in
 * game, the button's TweenScale must be idle; in the menu, HomeManager's current panel must be at
 * full alpha. A case then plays a click, page or back sound only if the saved sound preference is
 * on, calls the scene's singleton managers and sends a tracking path to PluginScript. SelectLevel,
 * loadLevel and SoundParametter hold the longer cases, and the type field is the only state kept
 * here.
 */
using UnityEngine;

public class Click : MonoBehaviour {

//======================================================================================================================================//
//Nom des actions du bouton
//======================================================================================================================================//
    public enum EnumButtonType
    {
		/// <summary>
		/// Each member's position fixes its integer value, and Unity stores enum fields by that
		/// value. Inserting or reordering members therefore changes what already placed buttons do,
		/// so new members belong at the end.
		/// </summary>
		IG_Pause,
		IGPause_Home,
		IGPause_Settings,
		IGPause_NextLevel,
		IGPause_Replay,
		Home_Play,
		Home_Settings,
		Home_MoreGames,
		Home_Shop,
		Menu_Back,
		GameMode_Normal,
		GameMode_HardMode,
		GameMode_ArcadeMode,
		SelectLevel_right,
		SelectLevel_left,
		loadLevel,
		Home_AOTD,
		Home_PlayServices,
		Home_Facebook,
		Home_Share,
		Home_Newsletter,
		HomeQuit_Yes,
		HomeQuit_No,
		Settings_Sound,
		IGPause_Back,
		Settings_RemoveAds,
		Settings_RestorePurchase,
		Home_ButtonLock,
		Home_OtherGames,
		PlayGames_Connect,
		PlayGames_Achievements,
		PlayGames_Leaderboards,
		Settings_ResetTuto,
		Settings_PrivacyPolicy,
		Home_ButtonResetTutoMessage,
		Tuto_btnOK,
		UnityAds_btnYes,
		UnityAds_btnNo,
		Settings_ResetCloud
    } ;

	/// <summary>
	/// Set per button in the Inspector, since public fields on a MonoBehaviour are serialized; this
	/// value alone picks the case OnClick runs.
	/// </summary>
	public EnumButtonType type;

//======================================================================================================================================//

	public void OnClick()
	{
		// Cases go through the singleton of the scene they serve: HomeManager and LevelsMenu for
		// menu buttons, GameManager for in-game ones.
		switch(type)
		{


//======================================================================================================================================//


		case EnumButtonType.IGPause_Home:

			// While this button's TweenScale component is enabled the click is ignored, so taps
			// during its scale animation have no effect; the same guard recurs for the other
			// in-game buttons below.
			if(!GetComponent<TweenScale>().enabled)
			{
			
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(GameManager.Instance.refBack); 
				}
				
				// Time.timeScale is global and survives scene loads, so it is put back to 1 here;
				// otherwise the Menu scene would start with whatever scale was in effect at pause
				// time.
				if (Time.timeScale != 1.0f)
					Time.timeScale = 1.0f;
				
	//----------------------------------------------------------------------------------------//
				Application.LoadLevel("Menu");
				// LoadLevel returns before the scene is replaced, so this tracking call after it
				// still runs.
				PluginScript.Instance.track("ingame/pause/home");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.IGPause_NextLevel:


			if(!GetComponent<TweenScale>().enabled)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(GameManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//

				GameManager.Instance.NextLevel();
	//----------------------------------------------------------------------------------------//
	            
			}

			break;

//======================================================================================================================================//


		case EnumButtonType.IGPause_Replay:

			if(!GetComponent<TweenScale>().enabled)
			{
				
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(GameManager.Instance.refClick);
				}

				// The tracking path names the screen the replay came from. Game over is tested
				// first, so it wins when both the game-over and good-job flags are set.
				if(GameManager.Instance.s_pausePanel.isGameOver)
					PluginScript.Instance.track("ingame/gameover/retry");
				else if(GameManager.Instance.s_pausePanel.isGoodJob)
					PluginScript.Instance.track("ingame/goodjob/retry");
				else
					PluginScript.Instance.track("ingame/pause/retry");

	//----------------------------------------------------------------------------------------//

				GameManager.Instance.Replay();
	//----------------------------------------------------------------------------------------//
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.IGPause_Settings:

			break;

//======================================================================================================================================//


		case EnumButtonType.IG_Pause:

			// Pause opens only when the loading panel and the pause background are both at alpha
			// exactly 0. The pause button does nothing while either is visible or still fading.
			if(GameManager.Instance.s_pausePanel.BGloading.GetComponent<UIPanel>().alpha == 0 && GameManager.Instance.s_pausePanel.background.GetComponent<UITexture>().alpha ==0){

				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(GameManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
				
				GameManager.Instance.Show_Pause();
				PluginScript.Instance.track("ingame/pause");
			}

			break;
//======================================================================================================================================//


		case EnumButtonType.GameMode_Normal:
			// Menu buttons act only when the current panel's alpha is exactly 1, which blocks
			// clicks while a panel transition is partly faded; the same guard opens most cases
			// below.
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 )
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refPage); 
				}
	//----------------------------------------------------------------------------------------//

				HomeManager.Instance.ShowPanel(HomeManager.Instance.panelLevels);
                // The difficulty code and the chapter last stored for that mode are written to
                // LevelsMenu, then passed back into ChargePanel, so the level grid opens on that
                // chapter. The hard-mode case below differs only in using "H" and
                // prefLastChapterH.
                LevelsMenu.Instance.difficulty = "N";
				LevelsMenu.Instance.chapter = SaveVar.Instance.prefLastChapterN.val;
	            LevelsMenu.Instance.ChargePanel(LevelsMenu.Instance.difficulty, LevelsMenu.Instance.chapter);
				PluginScript.Instance.track("home/normal");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.GameMode_HardMode:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 )
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refPage); 
				}
	//----------------------------------------------------------------------------------------//

				HomeManager.Instance.ShowPanel(HomeManager.Instance.panelLevels);
                LevelsMenu.Instance.difficulty = "H";
				LevelsMenu.Instance.chapter = SaveVar.Instance.prefLastChapterH.val;
	            LevelsMenu.Instance.ChargePanel(LevelsMenu.Instance.difficulty, LevelsMenu.Instance.chapter);

				PluginScript.Instance.track("home/timeattack");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.GameMode_ArcadeMode:

			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
			    SaveVar.Instance.ArcadeMode_parameters();
				// ArcadeMode_parameters runs before GoIG, so whatever it writes to SaveVar is
				// already in place when the game is entered.
				HomeManager.Instance.GoIG(2, 0);
			}

			break;

//======================================================================================================================================//


		case EnumButtonType.Menu_Back:

			// Back and HomeQuit_No both show HomeManager's _backPanel, whatever it holds at click
			// time, rather than naming a fixed panel.
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 )
			{

				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refBack);
				}
	//----------------------------------------------------------------------------------------//

				HomeManager.Instance.ShowPanel(HomeManager.Instance._backPanel);
	            PluginScript.Instance.track("home/back");
			}

			break;

//======================================================================================================================================//


		case EnumButtonType.Home_Play:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
				
				// When the first character of prefTuto is "T" and this is the first launch, Play
				// skips the mode panel and goes straight to normal-mode level 1 through the
				// Loading scene; otherwise it shows the mode panel. Substring(0,1) needs prefTuto
				// to be non-empty.
				if(SaveVar.Instance.prefTuto.val.Substring(0,1)=="T"&&SaveVar.Instance.prefFirstLaunch.val){

					// The grid, rotation and deviation settings and the level statics are all
					// filled in before LoadLevel: level 1 of normal mode, with level 2 as next.
					// The three mode flags are set together so exactly one of them is true.
					SaveVar.Instance.Change_XPipes(1);
		            SaveVar.Instance.Change_NumberRotate(1);
		            SaveVar.Instance.Change_YPipes(1);
		            SaveVar.Instance.ChangeDeviations(1);

		            SaveVar.currentLevel = 1;
		            SaveVar.currentLevelName = 1;
		            SaveVar.nextLevel = 2;
		            SaveVar.isNormalMode = true;
		            SaveVar.isHardMode = false;
		            SaveVar.isArcadeMode = false;

					PluginScript.Instance.hidePub(0);
					PluginScript.Instance.hidePub(1);
					PluginScript.Instance.hidePub(2);
		            Application.LoadLevel("Loading");
					// The first-launch flag is cleared after the load request, so later Play
					// clicks take the mode-panel branch unless something sets the flag again.
					SaveVar.Instance.prefFirstLaunch.val = false;

				} else {
	//----------------------------------------------------------------------------------------//
					HomeManager.Instance.ShowPanel(HomeManager.Instance.panelModes);
				}
				// Tracked for both branches, including the one that leaves the scene.
				PluginScript.Instance.track("home/play");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.Home_MoreGames:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick); 
				}
	//----------------------------------------------------------------------------------------//

                PluginScript.Instance.track("home/moregames");

                // The more-games achievement is shown before the page opens; Home_OtherGames shows
                // the same achievement before its own page.
                AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_MoreGames);
                
				PluginScript.Instance.showMoreGames();
			}
            
			break;

//======================================================================================================================================//

		case EnumButtonType.Home_AOTD:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
					// With sound on, Clicked is handed to SoundEventManager.Play along with the
					// click sound instead of being called here. With sound off there is nothing to
					// play, so it is called directly.
					SoundEventManager.I.Play(HomeManager.Instance.refClick, AppOfTheDayU5.Instance.Clicked);
				} else {
					AppOfTheDayU5.Instance.Clicked();
				}
			}
			break;
//======================================================================================================================================//
		case EnumButtonType.Home_PlayServices:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//

				HomeManager.Instance.ShowPanel(HomeManager.Instance.panelPlayGames);
				
                PluginScript.Instance.track("home/playgames");
			}

			break;
//======================================================================================================================================//


		case EnumButtonType.Home_Facebook:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
	            PluginScript.Instance.track("home/facebook"); 

	    
	            // The social achievement is requested before the social page is opened, and the
	            // tracking call comes before both.
	            AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Social);
                 
				PluginScript.Instance.showMagmaFacebook();
			}
			break;
//======================================================================================================================================//
		case EnumButtonType.Home_Share:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
                
                PluginScript.Instance.track("home/share");
                
                AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Share);

                // The share text comes from translation keys with placeholders filled in. In
                // res_share, "%1s" becomes the app_name translation and "%2s" becomes
                // PluginScript's googlshare value, so "Play %1s: %2s" yields "Play <app name>:
                // <googlshare>". Subject and title fill only "%1s", and minipage goes as the last
                // argument.
                PluginScript.Instance.share(TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]).Replace("%2s", PluginScript.Instance.googlshare), 
                                            TextManager.translate["share_subject"].Replace("%1s", TextManager.translate["app_name"]),
                                            TextManager.translate["share_title"].Replace("%1s", TextManager.translate["app_name"]),
                                            PluginScript.Instance.minipage);
            }
            break;
//======================================================================================================================================//


		case EnumButtonType.Home_Newsletter:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{

				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
				
	//----------------------------------------------------------------------------------------//
	            PluginScript.Instance.track("home/newsletter");
	            Application.OpenURL("http://m.studio.example/redir.aspx?quid=nl&os=Android&source=Plumber2");
	//----------------------------------------------------------------------------------------//

			}

			break;
//======================================================================================================================================//
		case EnumButtonType.Home_Settings:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}

				HomeManager.Instance.ShowPanel(HomeManager.Instance.panelSettings);
				PluginScript.Instance.track("home/settings");
			}
			break;
//======================================================================================================================================//


		case EnumButtonType.Home_Shop:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
				
				
				SaveVar.DebugLog("Shop");
			}

			break;

//======================================================================================================================================//


		case EnumButtonType.HomeQuit_Yes:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
            	Application.Quit();
	            // Application.Quit does not end this method, so the tracking call after it still
	            // runs; in the editor Quit has no effect at all.
	            PluginScript.Instance.track("home/quit/yes");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.HomeQuit_No:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refBack);
				}
	//----------------------------------------------------------------------------------------//
				
				HomeManager.Instance.ShowPanel(HomeManager.Instance._backPanel);
	            PluginScript.Instance.track("home/quit/no");
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.SelectLevel_right:
			// Both arrow types call SelectLevel. The direction comes from the GameObject's name,
			// not from this type, and no sound plays here because SelectLevel plays one only when
			// the chapter actually changes.
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				SelectLevel();
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.SelectLevel_left:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				SelectLevel();
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.loadLevel:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				
				// The click sound plays even for a locked level; loadLevel then chooses between
				// starting the level and showing the lock message.
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
	//----------------------------------------------------------------------------------------//
				loadLevel();
			}
            
			break;

//======================================================================================================================================//


		case EnumButtonType.Settings_Sound:
			// Sound toggling has no alpha or tween guard, so it works mid-transition and in either
			// scene; SoundParametter picks the scene's manager itself.
			SoundParametter();
            
			break;

//======================================================================================================================================//

		case EnumButtonType.IGPause_Back:
			break;

		case EnumButtonType.Settings_RemoveAds:
            SaveVar.DebugLog("Remove Ads");
			if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
				SoundEventManager.I.Play(HomeManager.Instance.refClick);
			}
			break;

		case EnumButtonType.Settings_RestorePurchase:
            SaveVar.DebugLog("Restore Purchase");
			if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
				SoundEventManager.I.Play(HomeManager.Instance.refClick);
			}
			break;

//======================================================================================================================================//

		case EnumButtonType.Home_ButtonLock:
            // Unguarded, unlike most menu buttons, so this call to LevelsMenu's
            // InstantKill_LockMessage runs even while a panel is fading.
            LevelsMenu.Instance.InstantKill_LockMessage();
			break;

//======================================================================================================================================//
  //Bouton More Games
//======================================================================================================================================//

		case EnumButtonType.Home_OtherGames:
			// Shares the A_MoreGames achievement with Home_MoreGames, but calls showOtherGames and
			// tracks under the quit path.
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1){
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick); 
				}
	//----------------------------------------------------------------------------------------//

                PluginScript.Instance.track("home/quit/othergames");

                AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_MoreGames);

                PluginScript.Instance.showOtherGames();
			}
			break;

//======================================================================================================================================//
//Settings Play Games
//======================================================================================================================================//

		case EnumButtonType.PlayGames_Connect:
			// The game-service buttons also need CheckAmazon.I.IsAmazon() to return false; when it
			// returns true they do nothing, not even play a sound. Connect toggles the state: a
			// signed-in player is signed out with the page sound, otherwise sign-in starts with
			// the click sound.
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 && !CheckAmazon.I.IsAmazon()){
				
				if(AndroidPlugin.GameServices.isSignedIn()){

					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refPage);
					}
	//----------------------------------------------------------------------------------------//

					PluginScript.Instance.track("home/playgames/signout");
					AndroidPlugin.GameServices.signOut();

	                } else {
					
					
					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refClick); 
					}
	//----------------------------------------------------------------------------------------//

					PluginScript.Instance.track("home/playgames/signin");
					AndroidPlugin.GameServices.signIn();
						
	            }

			}
			break;

//======================================================================================================================================//


		case EnumButtonType.PlayGames_Achievements:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 && !CheckAmazon.I.IsAmazon()){

				// With no signed-in player, the achievements button only plays the page sound and
				// opens nothing; the leaderboards case below behaves the same way.
				if(AndroidPlugin.GameServices.isSignedIn()){

					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refClick); 
					}
	//----------------------------------------------------------------------------------------//

					PluginScript.Instance.track("home/playgames/achievements");
					AndroidPlugin.GameServices.Achievements.show();
	            }
	            else
	            {
					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refPage);
					}
	//----------------------------------------------------------------------------------------//
	            }

			}
			break;

//======================================================================================================================================//


		case EnumButtonType.PlayGames_Leaderboards:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 && !CheckAmazon.I.IsAmazon()){
				
				if(AndroidPlugin.GameServices.isSignedIn())
				{

					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refClick); 
					}
	//----------------------------------------------------------------------------------------//

					PluginScript.Instance.track("home/playgames/leaderboards");
					AndroidPlugin.GameServices.Leaderboards.showAll();
				}
				else
				{
					if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
						SoundEventManager.I.Play(HomeManager.Instance.refPage);
					}
	//----------------------------------------------------------------------------------------//
				}

			}
			break;

//======================================================================================================================================//
		case EnumButtonType.Settings_ResetTuto:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
				// The whole prefTuto string is replaced by its default value, so every tutorial
				// flag returns to its initial state. The message then appears at this button's
				// world position.
				SaveVar.Instance.prefTuto.val = SaveVar.Instance.prefTuto.defaultValue;
				
				HomeManager.Instance.LockMessage(transform.position);

				PluginScript.Instance.track("home/settings/resettuto");
			}
			break;


//======================================================================================================================================//
		case EnumButtonType.Settings_PrivacyPolicy:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1)
			{
				if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
					SoundEventManager.I.Play(HomeManager.Instance.refClick);
				}
				PluginScript.Instance.track("home/settings/privacypolicy");
				Application.OpenURL("http://www.studio.example/privacypolicy/");
			}
			break;

//======================================================================================================================================//

		case EnumButtonType.Home_ButtonResetTutoMessage:
            // Unguarded like Home_ButtonLock, but this one goes through HomeManager, the manager
            // whose LockMessage the ResetTuto case uses.
            HomeManager.Instance.InstantKill_LockMessage();
			break;

//======================================================================================================================================//

		case EnumButtonType.Tuto_btnOK:
			// OK needs both an idle tween and an unpaused game. While paused, the click is ignored
			// entirely, sound included.
			if(!GetComponent<TweenScale>().enabled ){
				if(GameManager.Instance.b_isPause == false)
				{
					if(SaveVar.Instance.prefSounds.val){
	                    SoundEventManager.I.Play(GameManager.Instance.refClick);
					}
		            GameManager.Instance.s_pausePanel.HideTuto();
				}
			}
			break;

		case EnumButtonType.Settings_ResetCloud:
			if(HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1 && !CheckAmazon.I.IsAmazon()){
				// Writes an empty byte array under app-state key 0. CloudManager.dataReceived
				// treats an empty payload as no cloud save and answers by uploading local
				// progress.
				AndroidPlugin.GameServices.AppState.updateImmediate(0, new byte[] {});
			}
			break;

//======================================================================================================================================//

		}

	}
//======================================================================================================================================//
	

	private void SelectLevel()
	{
		// Right advances only while the chapter is below ChaptersPerMode +
		// AdditionalChaptersPerMode, and left only while it is above 1; with 5 and 1, the chapter
		// stays within 1 to 6. The name must be exactly "R_arrow" or "L_arrow"; any other name
		// makes the click do nothing.
		if(name == "R_arrow" && LevelsMenu.Instance.chapter<SaveVar.ChaptersPerMode+SaveVar.AdditionalChaptersPerMode)
		{
			if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
				SoundEventManager.I.Play(HomeManager.Instance.refPage); 
			}
	//----------------------------------------------------------------------------------------//
			LevelsMenu.Instance.ChangeChapter(LevelsMenu.Instance.chapter, 1);
		}
		else if(name == "L_arrow" && LevelsMenu.Instance.chapter>1)
		{
			if(SaveVar.Instance.prefSounds.val){
	//----------------------------------------------------------------------------------------//
				SoundEventManager.I.Play(HomeManager.Instance.refPage); 
			}
	//----------------------------------------------------------------------------------------//
			LevelsMenu.Instance.ChangeChapter(LevelsMenu.Instance.chapter, -1);
		}

	}
	
	private void loadLevel()
	{
		// Button_LevelChoice on the same GameObject supplies lock state, level name and level, and
		// GetComponent returns null if it is missing. An unlocked level is started at once through
		// LoadLevel_IG.
		if(!GetComponent<Button_LevelChoice>().isLocked){
			LevelsMenu.Instance.LoadLevel_IG(GetComponent<Button_LevelChoice>().levelName, GetComponent<Button_LevelChoice>().level);
		} 
		else if(LevelsMenu.Instance.lockMessage.transform.position != transform.position || LevelsMenu.Instance.lockMessage.transform.localScale == Vector3.zero){
			
			// A locked level shows the message only if it is not already at this button, or has
			// been shrunk to zero scale. Repeated taps on the same locked button therefore do not
			// restart a message already showing there.
			LevelsMenu.Instance.LockMessage(transform.position);
			
		}
	}
	private void SoundParametter()
	{
		// The preference flips first, so every check below reads the new value; that is why the
		// click sound plays only when sound is being turned on.
		SaveVar.Instance.prefSounds.val = !SaveVar.Instance.prefSounds.val;
		
		// Scenes are matched by name, so these branches depend on the scenes being called "InGame"
		// and "Menu"; in any other scene only the preference changes.
		if (SaveVar.currentScene() == "InGame")
			GameManager.Instance.s_pausePanel.Sound(SaveVar.Instance.prefSounds.val);
		
		if(SaveVar.Instance.prefSounds.val){
			if(SaveVar.currentScene() == "Menu") {	
				SoundEventManager.I.Play(HomeManager.Instance.refClick);
			} else if(SaveVar.currentScene() == "InGame") {
				SoundEventManager.I.Play(GameManager.Instance.refClick); 
				
				// The ambiance source is started only if not already playing, so a running
				// ambiance is not restarted from its beginning.
				if (!GameManager.Instance.AS_ambiance.isPlaying)
					GameManager.Instance.AS_ambiance.Play();
			}
		} else {
			// The Menu branch is empty: turning sound off there changes only the preference.
			if(SaveVar.currentScene() == "Menu") {
			} else if(SaveVar.currentScene() == "InGame") {
				
				if (GameManager.Instance.AS_ambiance.isPlaying)
					GameManager.Instance.AS_ambiance.Stop();
			}
		}
	}
}
