/*
 * Drives the end-of-level and pause overlay: it shows the pause menu, the victory screen and the
 * game-over or time-up screen, and it runs the tutorial and rewarded-ad popups. Awake rewinds
 * every tween and records the splash height and the next button's colour. Start places the buttons
 * from the screen height and hides the panel. The caller sets the content with Pause, GoodJob or
 * GameOver, each of which sets b_showPanel. PanelMove then plays the tweens forward or in reverse
 * according to that flag. Reset restores the button positions and clears the creature and flag
 * state for the next round, and the Go_, Show, Hide and Disactivate methods chain the popup
 * tweens.
 */
using UnityEngine;
using System.Collections;


public class PausePanel : MonoBehaviour
{
	/// <summary>
	/// One creature icon per star slot; GoodJob shows each one from the level stats string, and
	/// Check_Creatures shows them one at a time with an animation.
	/// </summary>
	public	GameObject	creature_0;
	public	GameObject	creature_1;
	public	GameObject	creature_2;
	public	GameObject	creature_3;
	
	public 	GameObject  pipe_creatures;
	public 	GameObject  pipe_score;

	/// <summary>
	/// Slot index, from 0 to 3, that Check_Creatures reveals; any other value reveals nothing but
	/// still runs the crown check.
	/// </summary>
	public 	int	i_creaturesNumber;
	public 	int	i_startsNumber;

	public	GameObject 		go_GoodJob;
	public	GameObject 		go_Pause;

	public	Transform		button_home;
	public	Transform		button_replay;
	public	Transform		button_next;
	/// <summary>
	/// Read by PanelMove to choose between playing the tweens forward (true) and hiding the panel
	/// (false).
	/// </summary>
	public	bool	b_showPanel;

	public	Transform	tp_panel;
	
	public	UILabel		UIL_endMessage;
	public	UILabel		UIL_score;
	public	UILabel		UIL_highScore;
	
	public TranslatedString	ts_goodJob;
	public TranslatedString	ts_gameOver;
	public TranslatedString	ts_timeUp;
	
	/// <summary>
	/// Local button positions captured in Start after placement; Reset returns to them, which
	/// undoes the offsets that GoodJob and GameOver add.
	/// </summary>
	Vector3		initHomePos;
	Vector3		initReplayPos;
	Vector3		initNextPos;

	
	#region Tween
	[Header("Tweens")]
	
	public TweenAlpha	background;
	public TweenAlpha	BGloading;

	public TweenScale	BTNnext;
	public TweenScale	BTNreplay;
	public TweenScale	BTNhome;
	
	public TweenPosition	pipeCreatures;
	public TweenPosition	pipeScore;
	public TweenScale		splash;

	public TweenPosition	pipePause;
	public TweenScale		checkBoxSound;
	public TweenScale		soundLabel;
	#endregion
	
	#region Widget
	[Header("UI")]
	
	public	UISprite	sprite_pause;
	public	UISprite	BTN_spriteNext;
	public	UILabel		LBL_pause;
	public	GameObject	BTN_settings;
	public  GameObject 	BTN_back;
	
	public	UISprite			icon_sound;
	public	TranslatedString	ts_pause;
	public	TranslatedString	ts_settings;
	public	GameObject	panelPause;
	public	GameObject	panelSettings;
	
	/// <summary>
	/// Set by EndLoading so that the next DisablePausePanel call only clears this flag and leaves
	/// the panel active.
	/// </summary>
	bool isLoading;
	
	public	UILabel		lbl_level;
	public	UILabel		lbl_highScore;
	
	public	TranslatedString	ts_chapter;
	public	TranslatedString	ts_highScore;
	#endregion

	#region Tuto
	public	GameObject			panelTuto;
	public	Transform			modeleNinepatchTuto;
	/// <summary>
	/// Starting vertical scale of both popup ninepatches; each popup's TweenScale grows it when the
	/// content is shown.
	/// </summary>
	float initNinepatchSize = 0.11f;
	/// <summary>
	/// Local y of the splash, captured in Awake; GoodJob and the arcade branch of GameOver put the
	/// splash back here before it animates.
	/// </summary>
	float initPosSplash;
	float targetNinepatchSize = 1;
	public	bool	isGameOver;
	public	bool	isGoodJob;
	public	bool	isTuto;
	#endregion
	/// <summary>
	/// Next button colour captured in Awake, restored after GoodJob or Reset has greyed it on the
	/// last level.
	/// </summary>
	Color	BTN_Next_InitColor;

	#region SFX tools
	[Header("SFX")]
	public RefAudioClip sfx_checkerGoodJob;
	public	RefAudioClip sfx_showPopup;
	public	RefAudioClip sfx_hidePopup;
	public	RefAudioClip sfx_jingleGoodJob;
	public	RefAudioClip sfx_besiole1;
	public	RefAudioClip sfx_besiole2;
	public	RefAudioClip sfx_besiole3;
	public	RefAudioClip sfx_besiole4;
	public	RefAudioClip sfx_besiole5;
	public	RefAudioClip sfx_besiole6;
	public	RefAudioClip sfx_besiole7;
	public	RefAudioClip sfx_besiole8;
	public	RefAudioClip sfx_besiole9;
	public	RefAudioClip sfx_besiole10;
	public	RefAudioClip sfx_besiole11;
	#endregion
	
	

	/// <summary>
	/// True while the tutorial popup's content is open; DisactivateTuto uses it to choose between
	/// fading the content in and sliding the panel out.
	/// </summary>
	bool showTutoContent;
	
	#region Unity Ads
	public	GameObject			panelUnityAds;
	public	Transform			modeleNinepatchUnityAds;
	public	bool	isUnityAds;
	/// <summary>
	/// Same role as showTutoContent, for the ad popup; Update also reads it.
	/// </summary>
	bool showUnityAdsContent;
	/// <summary>
	/// Set when the ad popup opens its content; Update clears it once the content is hidden and the
	/// panel's position tween has stopped.
	/// </summary>
	public	bool isShowUnityAds;
	#endregion	

	/// <summary>
	/// Rewinds every tween to its start so that the first PanelMove plays from the hidden state.
	/// Button scaling stays disabled until PanelMove shows the panel. Both popup ninepatches are
	/// flattened to initNinepatchSize, and all of their child alpha tweens are rewound.
	/// </summary>
	void Awake()
	{
		initPosSplash = splash.transform.localPosition.y;
		
		background.ResetToBeginning();

		BTNnext.GetComponent<ButtonScale>().enabled = false;
		BTNreplay.GetComponent<ButtonScale>().enabled = false;
		BTNhome.GetComponent<ButtonScale>().enabled = false;

		BTNnext.ResetToBeginning();
		BTNreplay.ResetToBeginning();
		BTNhome.ResetToBeginning();
		
		pipeCreatures.ResetToBeginning();
		pipeScore.ResetToBeginning();
		splash.ResetToBeginning();

		pipePause.ResetToBeginning();

		BTN_settings.GetComponent<ButtonScale>().enabled = false;
		BTN_settings.SetActive(true);

		LBL_pause.text = ts_pause.str;

		// Syncs the sound icon with the saved preference, but only when the save singleton exists
		// at this point.
		if(SaveVar.Instance != null)
			Sound(SaveVar.Instance.prefSounds.val);
		
		//nine patch
		modeleNinepatchTuto.GetComponent<TweenScale>().ResetToBeginning();

		panelTuto.GetComponent<TweenPosition>().ResetToBeginning();
		//modele
		modeleNinepatchTuto.localScale = new Vector2(modeleNinepatchTuto.localScale.x, initNinepatchSize);
		//content
		TweenAlpha[] tT = (panelTuto.GetComponentsInChildren<TweenAlpha>());
		for (int i = 0; i < tT.Length; ++i)
			tT[i].ResetToBeginning();

		isGameOver = isGoodJob = false;

		isTuto = false;

		// Captured before any greying, so this is the colour that GoodJob and Reset restore.
		BTN_Next_InitColor = button_next.GetComponent<UISprite>().color;

		modeleNinepatchUnityAds.GetComponent<TweenScale>().ResetToBeginning();

		panelUnityAds.GetComponent<TweenPosition>().ResetToBeginning();
		
		modeleNinepatchUnityAds.localScale = new Vector2(modeleNinepatchUnityAds.localScale.x, initNinepatchSize);

		TweenAlpha[] t = (panelUnityAds.GetComponentsInChildren<TweenAlpha>());
		for (int i = 0; i < t.Length; ++i)
			t[i].ResetToBeginning();
		
		isGameOver = isGoodJob = false;

		isUnityAds = false;
	}

	// Use this for initialization
	void Start()
	{
		// Places the row of buttons at 15% of the screen height and the pause pipe target at 89%.
		// The Camera must sit on this same GameObject, because ScreenToWorldPoint is read from it.
		pipeCreatures.to = new Vector3(0, 70.5f, 0);
		if (LevelGenerator.isArcadeMode == false)
			pipe_score.SetActive(false);

		float percent = Screen.height * 0.15f;

		// Only the y of the converted point is used; x is 0 because every button keeps its own x.
		Vector3 convert = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0,percent));
		button_home.position = new Vector3(button_home.position.x,
			convert.y + tp_panel.transform.position.y,  
			button_home.position.z);
		// Recorded after the move, so Reset returns the buttons to this computed row and not to
		// their scene positions.
		initHomePos = button_home.localPosition;

		button_replay.position = new Vector3(button_replay.position.x,
			convert.y + tp_panel.transform.position.y,
			button_replay.position.z);
		initReplayPos = button_replay.localPosition;
		
		button_next.position = new Vector3(button_next.position.x,
			convert.y + tp_panel.transform.position.y,
			button_next.position.z);
		initNextPos = button_next.localPosition;

		//PAUSE
		float percentPause = Screen.height * 0.89f;
		Vector3 convertPause = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0, percentPause));
		// Divides the world y by the root's scale to get a local-space target. For example, a
		// world y of 0.9 under a root scale of 0.0025 gives 360.
		pipePause.to = new Vector3(0, convertPause.y/(transform.root.localScale.y), 0);

		// Starts hidden; with isLoading false this deactivates panelPause and runs the ad calls.
		DisablePausePanel();
	}

	// Update is called once per frame
	void Update()
	{
	
		// Clears isShowUnityAds once the ad popup content is closed and the panel's slide-out
		// tween has finished, because the tween disables itself when done.
		if(isShowUnityAds && !showUnityAdsContent)
		{
			if(!panelUnityAds.GetComponent<TweenPosition>().enabled)
			{
				isShowUnityAds = false;
			}
		}

	}

	/// <summary>
	/// Opens or closes the overlay according to b_showPanel, so Pause, GoodJob or GameOver should
	/// run first to set it true. When closing, a DisablePausePanel callback is queued on the
	/// background fade. When opening, one queued callback is removed so that the panel is not
	/// turned off at the end of the fade.
	/// </summary>
	public void PanelMove(){
		if (b_showPanel) {
			panelPause.SetActive(true);
			// Removes only the entry at index 0, so each show cancels at most one callback left by
			// an earlier hide.
			if (background.onFinished.Count > 0)
				background.onFinished.RemoveAt(0);

			background.PlayForward();
			BTNnext.PlayForward();
			BTNreplay.PlayForward();
			BTNhome.PlayForward();
			BTNnext.GetComponent<ButtonScale>().enabled = true;
			BTNreplay.GetComponent<ButtonScale>().enabled = true;
			BTNhome.GetComponent<ButtonScale>().enabled = true;			
			BTN_settings.GetComponent<ButtonScale>().enabled = true;
			
			pipePause.PlayForward();


			int chapter = 0;
			int level = 0;

			// Derives the chapter and the level inside it, with 20 levels per chapter. For
			// example, a name of 45 (when currentLevel % 20 is not 0) gives chapter 45/20+1 = 3
			// and level (2.25-2)*20 = 5, shown as "…3-5". A name of 40 with currentLevel % 20 == 0
			// gives chapter 2 and level (2-1)*20 = 20.
			if(SaveVar.isHardMode == true){
				if(SaveVar.currentLevel % 20 != 0){
					chapter = SaveVar.currentLevelName / 20 + 1;
				}
				else{
					chapter = SaveVar.currentLevelName / 20;
				}

				float lvl = (((float)SaveVar.currentLevelName / 20) - (chapter-1)) * 20 ;
				level = (int)lvl;

				if(lbl_highScore.gameObject.activeSelf)
					lbl_highScore.gameObject.SetActive(false);

				lbl_level.text = string.Format(ts_chapter.str, chapter) + "-" + level;
			}
			else if(SaveVar.isNormalMode){
				if(SaveVar.currentLevel % 20 != 0){
					chapter = SaveVar.currentLevelName / 20 + 1;
				}
				else{
					chapter = SaveVar.currentLevelName / 20;
				}

				float lvl = (((float)SaveVar.currentLevelName / 20) - (chapter-1)) * 20 ;
				level = (int)lvl;
					
				if(lbl_highScore.gameObject.activeSelf)
					lbl_highScore.gameObject.SetActive(false);

				lbl_level.text = string.Format(ts_chapter.str, chapter) + "-" + level;
			}
			else if(SaveVar.isArcadeMode == true){
				if(lbl_level.gameObject.activeSelf)
					lbl_level.gameObject.SetActive(false);

				lbl_highScore.text = ts_highScore.str + " : " + SaveVar.Instance.prefHighScore.val;
			}

			// While the game has not ended the panel acts as a pause menu, so the next button
			// shows the arrow sprite; after the end it shows the next-level sprite.
			if(GameManager.Instance.b_isEnd == false){
				PluginScript.Instance.hidePub(0);
				PluginScript.Instance.hidePub(1);
				PluginScript.Instance.hidePub(2);
				PluginScript.Instance.showPub(1, 0, 0);
				BTN_spriteNext.spriteName = "ICN_arrow_256";

			}
			else{
				BTN_spriteNext.spriteName = "ICN_next";
			}
		}
		else {
			background.PlayReverse();
			BTNnext.GetComponent<ButtonScale>().enabled = false;
			BTNreplay.GetComponent<ButtonScale>().enabled = false;
			BTNhome.GetComponent<ButtonScale>().enabled = false;			
			BTN_settings.GetComponent<ButtonScale>().enabled = false;

			BTNnext.PlayReverse();
			BTNreplay.PlayReverse();
			BTNhome.PlayReverse();
			splash.PlayReverse();

			pipePause.PlayReverse();

			// The panel is deactivated only when the background fade-out finishes, so the reverse
			// tweens stay visible until then.
			background.onFinished.Add(new EventDelegate(this,"DisablePausePanel"));
		}
	}

	// VICTOIRE
	public void GoodJob()
	{
		SaveVar.Instance.prefNumberGame.val++;
		if(SaveVar.Instance.prefNumberGame.val % 10 == 0 && SaveVar.Instance.neverAsk.val == false)
		{SaveVar.Instance.GoAskForRate();}
		
		isGoodJob = true;
		isGameOver = false;
		
		splash.transform.localPosition = new Vector3(splash.transform.localPosition.x, initPosSplash, splash.transform.localPosition.z);
		
		go_GoodJob.SetActive(true);		
		
		// Moves each button up by 178 local units. This offset is cumulative, so only Reset (which
		// restores the init positions) keeps a second GoodJob from stacking it.
		button_home.transform.localPosition += new Vector3(0,178,0);
		button_replay.transform.localPosition += new Vector3(0,178,0);
		button_next.transform.localPosition += new Vector3(0,178,0);
		button_next.gameObject.SetActive(true);
		
		pipe_creatures.SetActive(true);
		pipeCreatures.PlayForward();
		splash.PlayForward();
		
		go_Pause.SetActive(false);						
		b_showPanel = true;		
		UIL_endMessage.text = ts_goodJob.str;
		
		// Characters at indices 1 to 4 of the level's stats string each flag one creature with
		// "T"; the string must be at least 5 characters long, or Substring throws.
		string lvl_Result = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(1, 1);
		bool resultJob = false;
		if(lvl_Result == "T")
		{	
			if(SaveVar.isNormalMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal0Creature);
			if(SaveVar.isHardMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard0Creature);
				
			resultJob = true;
		}
		
		lvl_Result = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(2, 1);
		bool resultJob2 = false;
		if(lvl_Result == "T")
		{	
			if(SaveVar.isNormalMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal1Creature);
			if(SaveVar.isHardMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard1Creature);
				
			resultJob2 = true;
		}
		
		lvl_Result = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(3, 1);
		bool resultJob3 = false;
		if(lvl_Result == "T")
		{	
			if(SaveVar.isNormalMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal2Creatures);
			if(SaveVar.isHardMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard2Creatures);
				
			resultJob3 = true;
		}
		
		lvl_Result = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(4, 1);
		bool resultJob4 = false;
		if(lvl_Result == "T")
		{	
			if(SaveVar.isNormalMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal3Creatures);
			if(SaveVar.isHardMode)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard3Creatures);
				
			resultJob4 = true;
		}
		
		creature_0.SetActive(resultJob);
		creature_1.SetActive(resultJob2);
		creature_2.SetActive(resultJob3);
		creature_3.SetActive(resultJob4);
		
		// Hard-mode win with 2 seconds or less left on the timer; for example, maxTime 60 and
		// f_timer 58.5 leaves 1.5.
		if(SaveVar.isHardMode && ((GameManager.Instance.maxTime_Timer - GameManager.Instance.f_timer) <= 2))
			AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_OnTheEdge);
		PluginScript.Instance.hidePub(0);
		PluginScript.Instance.hidePub(1);
		PluginScript.Instance.hidePub(2);
		PluginScript.Instance.showPub(2, 0, 0);
		
		// The last level number is the total number of chapters times 20. For example, 5 + 1
		// chapters gives level 120, which has no next level, so the button is dimmed to 50% grey
		// at 0.8 alpha.
		if(SaveVar.currentLevelName == (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)
		{
			button_next.GetComponent<UISprite>().color = new Color(0.5f ,0.5f ,0.5f ,0.8f);
		}
		else
		{
			button_next.GetComponent<UISprite>().color = BTN_Next_InitColor;	
		}
	}
	
	// PAUSE
	public void Pause()
	{		
		go_GoodJob.SetActive(false);
		button_next.gameObject.SetActive(true);
		
		pipe_creatures.SetActive(true);
		
		go_Pause.SetActive(true);

		b_showPanel = true;
	}
	
	// PERDU
	public void GameOver()
	{
		isGameOver = true;
		isGoodJob = false;
		
		go_GoodJob.SetActive(true);
		splash.PlayForward();
		pipeScore.PlayForward();
		
		pipe_creatures.SetActive(false);
		
		go_Pause.SetActive(false);
		
		button_next.gameObject.SetActive(false);
		
		float percentWidth_Home = Screen.width * 0.33333333333333333333333333333333f;
		float percentWidth_Replay = Screen.width * 0.66666666666666666666666666666667f;		
		
		// Only the converted x is used here; the y is overwritten below in both branches.
		Vector3 convertHome = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(percentWidth_Home,0));
		Vector3 convertReplay = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(percentWidth_Replay,0));
		
		button_home.position = new Vector3(convertHome.x, 
			button_home.position.y,
			button_home.position.z);
		
		button_replay.position = new Vector3(convertReplay.x, 
			button_replay.position.y,
			button_replay.position.z);
		
		b_showPanel = true;


		if (LevelGenerator.isArcadeMode == false)
		{

			float percent = Screen.height * 0.15f;
			float percent2 = Screen.height * 0.85f;

			Vector3 convert = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0,percent));
			Vector3 convert2 = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0,percent2));
			
			button_home.position = new Vector3(button_home.position.x, 
				convert.y, 
				button_home.position.z);
			
			button_replay.position = new Vector3(button_replay.position.x, 
				convert.y, 
				button_replay.position.z);
			
			splash.transform.position = new Vector3(splash.transform.position.x, 
				convert2.y, 
				splash.transform.position.z);

			UIL_endMessage.text = ts_gameOver.str;

			PluginScript.Instance.hidePub(0);
			PluginScript.Instance.hidePub(1);
			PluginScript.Instance.hidePub(2);
			PluginScript.Instance.showPub(1, 0, 0);//interstitiel
		}
		else
		{
			SaveVar.Instance.prefNumberGame.val++;
			if(SaveVar.Instance.prefNumberGame.val % 10 == 0 && SaveVar.Instance.neverAsk.val == false)
			{SaveVar.Instance.GoAskForRate();}
			
			splash.transform.localPosition = new Vector3(splash.transform.localPosition.x, initPosSplash, splash.transform.localPosition.z);

			// Arcade layout uses a fixed local y of -225 for both buttons instead of a
			// screen-relative height.
			button_home.localPosition = new Vector3(button_home.localPosition.x, -225, button_home.localPosition.z);
			button_replay.localPosition = new Vector3(button_replay.localPosition.x, -225, button_replay.localPosition.z);
			
			UIL_endMessage.text = ts_timeUp.str;
			
			// Only a strictly higher score replaces the record, so a tie is not submitted or
			// saved.
			if(GameManager.Instance.score > SaveVar.Instance.prefHighScore.val)
			{
				SaveVar.Instance.prefHighScore.val = GameManager.Instance.score;
				PluginScript.Instance.submitScore("com.renrivan.game.Plumber2.Leaderboard", SaveVar.Instance.prefHighScore.val);
				StartCoroutine(Delay_SaveData(0.5f));
			}
			
			UIL_score.text = GameManager.Instance.score.ToString();
			UIL_highScore.text = SaveVar.Instance.prefHighScore.val.ToString();			

			PluginScript.Instance.track("timeup/arcade");
			//ARCADE ACHIEVEMENT
			if(SaveVar.Instance.prefHighScore.val >= 1000)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_ArcadeRookie);
			if(SaveVar.Instance.prefHighScore.val >= 5000)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_ArcadeExpert);			
			if(SaveVar.Instance.prefHighScore.val >= 10000)
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_ArcadeMaster);	

			PluginScript.Instance.hidePub(0);
			PluginScript.Instance.hidePub(1);
			PluginScript.Instance.hidePub(2);
			PluginScript.Instance.showPub(2, 0, 0);

		}
		
	}
	
	/// <summary>
	/// Saves to the cloud after a delay. WaitForSeconds counts scaled time, so the save does not
	/// happen while a popup holds Time.timeScale at 0.
	/// </summary>
	IEnumerator Delay_SaveData(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		CloudManager.Instance.saveData();	
	}
	
	/// <summary>
	/// Reveals the creature in slot i_creaturesNumber if it is not yet shown: it plays the check
	/// sound, restarts its scale and alpha tweens, grants the slot's achievement and queues a save.
	/// Once all four slots are active, the crown achievement for the current mode is granted.
	/// </summary>
	public void Check_Creatures()
	{		
		switch(i_creaturesNumber)
		{						
			case 0:
			if(!creature_0.activeSelf)
			{				
				if(SaveVar.Instance.prefSounds.val)
				{
					SoundEventManager.I.Play(sfx_checkerGoodJob, 0.7f);
				}
				
				// Both tweens are rewound before playing so that the pop-in animation always
				// starts from the beginning.
				creature_0.GetComponent<TweenScale>().ResetToBeginning();
				creature_0.GetComponent<TweenScale>().PlayForward();
				creature_0.GetComponent<TweenAlpha>().ResetToBeginning();
				creature_0.GetComponent<TweenAlpha>().PlayForward();
				
				if(SaveVar.isNormalMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal0Creature);	
				if(SaveVar.isHardMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard0Creature);
					
				StartCoroutine(Delay_SaveData(0.5f));
				creature_0.SetActive(true);
			}			
			break;
			
			case 1:
			if(!creature_1.activeSelf)
			{
				if(SaveVar.Instance.prefSounds.val)
				{
					SoundEventManager.I.Play(sfx_checkerGoodJob, 0.7f);
				}
				creature_1.GetComponent<TweenScale>().ResetToBeginning();
				creature_1.GetComponent<TweenScale>().PlayForward();
				creature_1.GetComponent<TweenAlpha>().ResetToBeginning();
				creature_1.GetComponent<TweenAlpha>().PlayForward();
				
				if(SaveVar.isNormalMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal1Creature);	
				if(SaveVar.isHardMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard1Creature);	
					
					StartCoroutine(Delay_SaveData(0.5f));
				creature_1.SetActive(true);
			}			
			break;
			
			case 2:
			if(!creature_2.activeSelf)
			{				
				if(SaveVar.Instance.prefSounds.val)
				{
					SoundEventManager.I.Play(sfx_checkerGoodJob, 0.7f);
				}
				creature_2.GetComponent<TweenScale>().ResetToBeginning();
				creature_2.GetComponent<TweenScale>().PlayForward();
				creature_2.GetComponent<TweenAlpha>().ResetToBeginning();
				creature_2.GetComponent<TweenAlpha>().PlayForward();
				
				if(SaveVar.isNormalMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal2Creatures);	
				if(SaveVar.isHardMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard2Creatures);	
					
					StartCoroutine(Delay_SaveData(0.5f));
				creature_2.SetActive(true);
			}			
			break;
			
			case 3:
			if(!creature_3.activeSelf)
			{				
				if(SaveVar.Instance.prefSounds.val)
				{
					SoundEventManager.I.Play(sfx_checkerGoodJob, 0.7f);
				}
				
				creature_3.GetComponent<TweenScale>().ResetToBeginning();
				creature_3.GetComponent<TweenScale>().PlayForward();
				creature_3.GetComponent<TweenAlpha>().ResetToBeginning();
				creature_3.GetComponent<TweenAlpha>().PlayForward();
				
				if(SaveVar.isNormalMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Normal3Creatures);	
				if(SaveVar.isHardMode)
					AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_Hard3Creatures);	
					
				StartCoroutine(Delay_SaveData(0.5f));
				creature_3.SetActive(true);
			}
			break;
		}
		
		if(creature_0.activeSelf && creature_1.activeSelf && creature_2.activeSelf && creature_3.activeSelf)
		{
			if(SaveVar.isNormalMode)
			{
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_NormalCrown);
			}
			if(SaveVar.isHardMode)
			{
				AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_HardCrown);
			}
		}
	}
	
	/// <summary>
	/// Returns the overlay to its pre-round state. It also drops any loading callback still queued
	/// on BGloading, so a pending EndLoading handshake is abandoned. The button positions come back
	/// from the values recorded in Start, which removes any offset added by GoodJob or GameOver.
	/// </summary>
	public void Reset()
	{
		isTuto = false;
		isUnityAds = false;

		isGoodJob = isGameOver = false;
		
		BGloading.onFinished.Clear();
		BGloading.ResetToBeginning();

		PluginScript.Instance.hidePub(0);
		PluginScript.Instance.hidePub(1);
		PluginScript.Instance.hidePub(2);

		creature_0.SetActive(false);
		creature_1.SetActive(false);
		creature_2.SetActive(false);
		creature_3.SetActive(false);
		
		i_creaturesNumber = i_startsNumber = 0;
		
		button_home.localPosition = initHomePos;
		button_replay.localPosition = initReplayPos;
		button_next.localPosition = initNextPos;

		// Exact colour comparison with the grey set by GoodJob; any other colour is left as it is.
		if(button_next.GetComponent<UISprite>().color == new Color(0.5f ,0.5f ,0.5f ,0.8f))
			button_next.GetComponent<UISprite>().color = BTN_Next_InitColor;
			
		splash.PlayReverse();
		pipeCreatures.PlayReverse();
		
		// The score pipe exists only in arcade mode, matching the check in Start.
		if (LevelGenerator.isArcadeMode == true)
		{
			pipe_score.SetActive(true);
			pipeScore.PlayReverse();
		} 
		else
		{
			pipe_score.SetActive(false);
		}
	}

	/// <summary>
	/// Deactivates the panel, unless EndLoading armed isLoading; in that case this call only
	/// disarms it. This callback is queued both on the background fade (PanelMove) and on the
	/// loading fade (EndLoading), and whichever calls first while armed is the one that is skipped.
	/// </summary>
	public void DisablePausePanel()
	{
		if(!isLoading){
			panelPause.SetActive(false);

			PluginScript.Instance.hidePub(0);
			PluginScript.Instance.hidePub(1);
			PluginScript.Instance.hidePub(2);
			PluginScript.Instance.showPub(2, 0, 0);

		}
		else{
			isLoading = false;}
	}

	/// <summary>
	/// Arms isLoading before queuing the callback, so the next DisablePausePanel call leaves the
	/// pause panel up under the loading fade.
	/// </summary>
	public void EndLoading(){
		isLoading = true;
		BGloading.onFinished.Add(new EventDelegate(this,"DisablePausePanel"));		
		BGloading.ResetToBeginning();
		BGloading.PlayForward();
	}

	/*********************
	 * OPTIONS            
	 *********************/
	public void Sound(bool isActivate){

		// Only swaps the icon sprite; it does not change the saved preference or any audio.
		if(isActivate){
			icon_sound.spriteName = "ICN_sound";
		}
		else{
			icon_sound.spriteName = "ICN_sound_off";
		}
	}
	
	/*********************
	 * TUTO
	 *********************/
	public	void	Go_Tuto(){
		// Opens the tutorial popup and freezes gameplay by setting Time.timeScale to 0; ShowTuto
		// sets it back to 1 when the panel has returned to its start position.
		isTuto = true;
		if(SaveVar.Instance.prefSounds.val)
		{
			SoundEventManager.I.Play(sfx_showPopup, 0);
		}
		panelTuto.GetComponent<TweenPosition>().PlayForward();
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Decides by where the panel is. At the tween's to position (slid in), it expands the
	/// ninepatch and fades in the content. At from (slid out), it unfreezes time. Unity's Vector3
	/// equality is approximate, so a panel resting at an end point matches.
	/// </summary>
	public	void	ShowTuto()
	{

		if(panelTuto.transform.localPosition == panelTuto.GetComponent<TweenPosition>().to)
		{
			if(SaveVar.Instance.prefSounds.val)
			{
				SoundEventManager.I.Play(sfx_hidePopup, 0);
			}
			modeleNinepatchTuto.GetComponent<TweenScale>().PlayForward();
			showTutoContent = true;
			DisactivateTuto();
		}
		
		if(panelTuto.transform.localPosition == panelTuto.GetComponent<TweenPosition>().from)
		{
			isTuto = true;
			isTuto = false;
			Time.timeScale = 1;
		}
	}
	
	public	void	HideTuto()
	{
		//content
		TweenAlpha[] t = (panelTuto.GetComponentsInChildren<TweenAlpha>());
		for (int i = 0; i < t.Length; ++i)
		{
			t[i].delay = 0;
			t[i].PlayReverse();
		}
		
		panelTuto.GetComponent<TutoPanel>().btn_OK.ResetToBeginning();
		
		if(panelTuto.GetComponent<TutoPanel>().type == TutoPanel.parametters.CH_Timer)
			panelTuto.GetComponent<TutoPanel>().tutoArrow.gameObject.SetActive(false);
		
		// The hide sound is skipped while the loading overlay is visible or the game is paused.
		if(SaveVar.Instance.prefSounds.val && BGloading.GetComponent<UIPanel>().alpha == 0 && !GameManager.Instance.b_isPause)
		{
			SoundEventManager.I.Play(sfx_hidePopup, 0);
		}
		modeleNinepatchTuto.GetComponent<TweenScale>().PlayReverse();
		showTutoContent = false;
		// With showTutoContent now false, this slides the panel back out.
		DisactivateTuto();
	}
	
	/* TUTO */
	
	public	void	DisactivateTuto()
	{
		// The false branch slides the panel away; the true branch fades the content in after 0.4
		// s, letting the ninepatch expand first. For the timer tutorial, the arrow is placed at
		// its marker before it appears.
		if(!showTutoContent)
		{
			panelTuto.GetComponent<TweenPosition>().PlayReverse();
		}
		else
		{
			//content
			TweenAlpha[] t = (panelTuto.GetComponentsInChildren<TweenAlpha>());
			for (int i = 0; i < t.Length; ++i)
			{

				t[i].delay = 0.4f;
				t[i].PlayForward();
			}
			
			panelTuto.GetComponent<TutoPanel>().btn_OK.PlayForward();
			
			if(panelTuto.GetComponent<TutoPanel>().type == TutoPanel.parametters.CH_Timer)
			{
				panelTuto.GetComponent<TutoPanel>().tutoArrow.position = panelTuto.GetComponent<TutoPanel>().arrowPosition.position;
				panelTuto.GetComponent<TutoPanel>().tutoArrow.gameObject.SetActive(true);
			}
		}
		
	}

	/*********************
	 * UNITY ADS
	 *********************/		
	public	void	Go_UnityAds()
	{
		// Mirrors Go_Tuto for the ad popup and freezes time in the same way.
		isUnityAds = true;
		if(SaveVar.Instance.prefSounds.val)
		{
			SoundEventManager.I.Play(sfx_showPopup, 0);
		}
		panelUnityAds.GetComponent<TweenPosition>().PlayForward();
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Same end-point test as ShowTuto, but it also sets isShowUnityAds so that Update can tell
	/// when the popup has closed.
	/// </summary>
	public	void	ShowUnityAds()
	{

		if(panelUnityAds.transform.localPosition == panelUnityAds.GetComponent<TweenPosition>().to)
		{
			if(SaveVar.Instance.prefSounds.val)
			{
				SoundEventManager.I.Play(sfx_hidePopup, 0);
			}
			modeleNinepatchUnityAds.GetComponent<TweenScale>().PlayForward();
			showUnityAdsContent = true;
			
			isShowUnityAds = true;
			
			DisactivateUnityAds();
		}
		
		if(panelUnityAds.transform.localPosition == panelUnityAds.GetComponent<TweenPosition>().from)
		{
			isUnityAds = true;
			isUnityAds = false;
			Time.timeScale = 1;
		}
	}
	
	public	void	HideUnityAds()
	{
		
		//content
		TweenAlpha[] t = (panelUnityAds.GetComponentsInChildren<TweenAlpha>());
		for (int i = 0; i < t.Length; ++i)
		{
			t[i].delay = 0;
			t[i].PlayReverse();
		}

		// Resets both answer buttons' scale state before the popup hides.
		panelUnityAds.GetComponent<PopupUnityAds>().btn_Yes.GetComponent<ButtonScaleUnityAds>().InitParam();		
		panelUnityAds.GetComponent<PopupUnityAds>().btn_No.GetComponent<ButtonScaleUnityAds>().InitParam();

		if(SaveVar.Instance.prefSounds.val && BGloading.GetComponent<UIPanel>().alpha == 0 && !GameManager.Instance.b_isPause)
		{
			SoundEventManager.I.Play(sfx_hidePopup, 0);
		}
		modeleNinepatchUnityAds.GetComponent<TweenScale>().PlayReverse();
		showUnityAdsContent = false;
		DisactivateUnityAds();
	}
	
	/// <summary>
	/// Mirrors DisactivateTuto. The content fades in after 0.4 s together with the yes and no
	/// buttons, or the panel slides back out when showUnityAdsContent is false.
	/// </summary>
	public	void	DisactivateUnityAds()
	{
		if(!showUnityAdsContent)
		{
			panelUnityAds.GetComponent<TweenPosition>().PlayReverse();

		}
		else
		{
			//content
			TweenAlpha[] t = (panelUnityAds.GetComponentsInChildren<TweenAlpha>());
			for (int i = 0; i < t.Length; ++i)
			{
				
				t[i].delay = 0.4f;
				t[i].PlayForward();
			}
			
			panelUnityAds.GetComponent<PopupUnityAds>().btn_Yes.PlayForward();		
			panelUnityAds.GetComponent<PopupUnityAds>().btn_No.PlayForward();

		}
		
	}
}
