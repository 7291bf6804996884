/*
 * Runs one round of a grid pipe puzzle in Unity and moves it from setup through play to its end.
 * Init resets the round lists, fits the board and both gauges to the screen, sets the level timer
 * and starts the creatures, while Update handles the back key and advances the timer in the timed
 * and arcade modes. Once pipes are placed, Check_ConnectToValve, or its arcade form, walks linked
 * neighbours out from a start pipe and keeps side branches on the l_forgetPipeDet stack for
 * Check_ForgetPipes. SetImage or SetImage_ARCADE then flags connected pipes and, when water
 * reaches an end pipe, starts the flow and ends the round. In arcade, ARCADE_GoDestroy drops the
 * cleared pipes, compacts and refills each column and places bonuses, and its tween callback
 * EndMoving runs the check again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnergyBarToolkit;


/// <summary>
/// One controller per scene: other scripts reach it through Instance and read or write many of its
/// public fields, so the field names and list contents form part of a shared contract.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Cached reference; Awake fills it, so later reads of Instance skip the scene search.
    /// </summary>
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            // Covers a read that comes before this object's Awake: the scene is searched once and
            // the result kept, and the property stays null while no GameManager exists.
            if (instance == null)
                instance = GameObject.FindObjectOfType<GameManager>();

            return instance;
        }
    }

    /* ================================================================= *\
	|* ========================== INIT LEVEL =========================== *|
	\* ================================================================= */
    /*===========================================================*\
	|*			[Variables Init Level]				                    *|
	\*===========================================================*/
    [Header("[Variables Init Level]")]
    public Transform t_PipesHolder; // parent de tous les pipes instancies
    /// <summary>
    /// The two valve gauges: Init makes the left one the start gauge, ResizeGame scales both to one
    /// pipe cell, and ExplosePipes and ResetExplosion break and restore their segments.
    /// </summary>
    public GaugesManager s_leftGauge;
    public GaugesManager s_rightGauge;
    /// <summary>
    /// Init puts the left and right limits at 15% and 85% of the screen width; their distance
    /// divided by the column count gives the cell size in ResizeGame.
    /// </summary>
    public Transform t_LimitLeft;
    public Transform t_LimitRight;
    /// <summary>
    /// Up and down limits bound the height the left gauge may take; a taller gauge makes ResizeGame
    /// shrink the whole board.
    /// </summary>
    public Transform t_LimitDown;
    public Transform t_LimitUp;

    /*===========================================================*\
	|*			[EnergyBar Toolkit Parametters]				                    *|
	\*===========================================================*/
    [Header("[EnergyBar Toolkit Parametters]")]
    public float f_WaterSpeed; // vitesse de l'animation de l'EnergyBar Toolkit
    /// <summary>
    /// WaterColor sets this from randomWaterColor, and ARCADE_GoDestroy paints the water sprite of
    /// every falling copy with it.
    /// </summary>
    public Color c_startWaterColor; // couleur initiale de l'eau
    public Color[] randomWaterColor; // tableau de couleur prise aléatoirement au début de chaque mode 
    /// <summary>
    /// Indexed by baseTextureID plus 8 when a pipe becomes blocked without a SPR_pipe sprite, so a
    /// blocked cross pipe with baseTextureID 1 takes modele[9]'s foreground atlas.
    /// </summary>
    public FilledRenderer3D[] modele; // tableau contenant les valeurs a remplir des differents modeles de tuyaux 

    /*===========================================================*\
	|*			[Tuto]				                    *|
	\*===========================================================*/

    [Header("[Tuto]")]
    public GameObject TutoRotate;
    /// <summary>
    /// Counts arcade clears: ARCADE_GoDestroy raises it, clears 1 to 4 each seed one tutorial item
    /// and open one tutorial panel in EndMoving, and from 5 on bonuses spawn normally. Reset sets
    /// it back to 0.
    /// </summary>
    public int TutoArcade_NumberEnds;

    /*===========================================================*\
	|*			[Variables IG]				                    *|
	\*===========================================================*/

    [Header("[Variables IG]")]
    // variables tant que le systeme de recursivite n'est pas fini (pour controler ce dernier)
    public List<PipeScript> l_allConnected; // contiendra tous les pipes valides
    /// <summary>
    /// Stack of branch pipes still to be walked: a walk pushes the second and third accepted
    /// neighbours of a pipe, and Check_ForgetPipes pops from the end.
    /// </summary>
    private List<PipeScript> l_forgetPipeDet; // contiendra les pipes qui ont 2 sorties
    // variables du début et de fin de partie (un de cache de la vanne est mis dynamiquement en "end")
    public PipeScript s_startPipe; // contient le pipe de depart correspondant
    public PipeScript s_endPipe; // idem pour la fin
    /// <summary>
    /// Zeroed by Reset and by ARCADE_GoDestroy; end_NumberPipeInstant gains one for each pipe that
    /// SetImage or SetImage_ARCADE puts under water when the end is reached.
    /// </summary>
    public int end_NumberPipe; // pour gerer la fin de partie (nombre de tuyaux a mettre en bleu)
    public int end_NumberPipeInstant; // pour gerer la fin de partie (nombre de tuyaux a mettre en bleu)
    /// <summary>
    /// ResizeGame turns screen x positions into world positions through this camera, so its
    /// projection decides where the side limits land.
    /// </summary>
    public Camera camera_game; // camera correspondant a la scene de jeu
    /// <summary>
    /// Set to true only by the first arcade check, which skips EndLoading; Reset leaves it alone,
    /// so every later first check of a round calls EndLoading.
    /// </summary>
    private bool canShow_LoadPanel;
    private bool b_LeftGauge_Start; // choix du moment ou l'EBT commence les jauges
    /// <summary>
    /// Seconds played in this round, counted up toward maxTime_Timer only in the timed and arcade
    /// modes and only while neither paused nor ended.
    /// </summary>
    public float f_timer;
    /// <summary>
    /// Computed in Init from the board size, so bigger boards get more time; ARCADE_GoDestroy gives
    /// time back as a share of it.
    /// </summary>
    public float maxTime_Timer;
    /// <summary>
    /// b_isPause is set by Show_Pause and OnApplicationPause and cleared by NextLevel and Replay;
    /// b_isEnd stops the timers and makes Show_Pause do nothing.
    /// </summary>
    public bool b_isPause = false;
    public bool b_isEnd = false;

    /*===========================================================*\
	|*			[Variables Challenge]				                    *|
	\*===========================================================*/
    [Header("[Variables Challenge]")]
    public List<EnergyBar3DBase> l_allFatPipes; // recupere tous les 'EnergyBar3DBase' des creatures
    public Creature[] s_creatures;
    // pour les creatures : pour savoir combien il y a encore de creatures disponibles a proximité du pipe de depart
    public int creaturesDispo;
    /// <summary>
    /// Creatures reached by water this round; each one counts once because the pipe's b_canWater is
    /// checked first. Show_GoodJob uses it both as the star count and to pick which character of
    /// the level stats to set.
    /// </summary>
    private int i_creaturesNumber; // nombre de creatures sauvées pour la fin de partie

    /*===========================================================*\
	|*			[Parametters Arcade]				                    *|
	\*===========================================================*/
    [Header("[Parametters Arcade]")]
    public int arcade_numberBlockedPipes;
    public int arcade_maxBlockedPipes;

    /// <summary>
    /// Bonuses on the board: raised when one is placed, lowered when its pipe falls; a new random
    /// bonus is placed only while it is 0.
    /// </summary>
    public int arcade_numberBonus;
    public int arcade_maxBonus;

    /*===========================================================*\
	|*			[Variables Arcade]				                    *|
	\*===========================================================*/
    [Header("[Variables Arcade]")]
    public List<PipeScript> l_startPipe; // tableau contenant tous les pipes de debut
    public List<PipeScript> l_endPipe; // idem pour la fin
    public List<GameObject> l_ARCADE_allNeedToDestroy; // tableau contenant tous les pipes qui descendent
    /// <summary>
    /// x2 pipes already counted in the current SetImage_ARCADE pass, so one pipe listed twice in
    /// l_allConnected does not multiply again; it is emptied at the end of every pass.
    /// </summary>
    private List<PipeScript> l_allBonusX2; // tableau contenant tous les bonus x2
    /// <summary>
    /// Sprite names indexed by bonusID: 0 is the x2 sprite, 1 the time sprite, 2 the hammer sprite.
    /// </summary>
    public string[] bonus;
    public int score; // score du donjeur

    /// <summary>
    /// Starts at 1: the first x2 pipe on a path makes it 2 and each further one adds 2, so three x2
    /// pipes give 6.
    /// </summary>
    public int coefMultiplocator_score; // pour gérer le multiplicateur de score
    /// <summary>
    /// Snapshot of the multiplier taken when water reaches an end pipe; ARCADE_GoDestroy shows it
    /// as "x" plus the number and then puts it back to 1.
    /// </summary>
    public int currentCoefMultiplicator; // pour le tuto du multiplicateur de score
    public UILabel label_Score; // reference du label de score
    public UILabel bonusType; // reference du label qui indique le bonus
    public TranslatedString ts_score;
    public TranslatedString ts_hammer;
    public TranslatedString ts_time;

    public CharAnim characterSpine;
    public Transform panelBonus;

    /*===========================================================*\
	|*			[Falling Pipes (Arcade)]				                    *|
	\*===========================================================*/
    [Header("[Falling Pipes (Arcade)]")]
    public List<GameObject> l_stockPipesCopies;
    /// <summary>
    /// Copies taken off l_stockPipesCopies's end in ARCADE_GoDestroy and given physics so they
    /// fall; RemoveFallingPipe removes each after 5 seconds.
    /// </summary>
    public List<GameObject> l_fallingPipes;

    public Transform t_stockPipeCopies;

    /*===========================================================*\
	|*			[Prefabs Particles]				                    *|
	\*===========================================================*/
    [Header("[Prefabs Particles]")]
    public ParticleSystem particle_explosion;
    public ParticleSystem particle_smoke;
    /// <summary>
    /// Scaled and moved together with the left gauge in ResizeGame, hidden once water runs or the
    /// board explodes.
    /// </summary>
    public Transform bubbleLeft;

    /*===========================================================*\
	|*			[UI]				                    *|
	\*===========================================================*/
    [Header("[UI]")]
    public GameObject go_buttonPause; // reference du bouton de pause
    public UIManager s_UIManager; // reference du script UIManager
    public PausePanel s_pausePanel; // reference du PausePanel

    /*===========================================================*\
	|*			[SFX]				                    *|
	\*===========================================================*/
    [Header("[SFX]")]
    public AudioSource AS_water;
    public AudioSource AS_ambiance;

    public RefAudioClip refMove;
    public RefAudioClip refWater;
    public RefAudioClip refBestiole1;
    public RefAudioClip refBestiole2;
    public RefAudioClip refBestiole3;
    public RefAudioClip refClick;
    public RefAudioClip refBack;
    public RefAudioClip refOptions;
    public RefAudioClip refCatchBubble;
    public RefAudioClip refBubble1;
    public RefAudioClip refBubble2;
    public RefAudioClip refBubble3;
    public RefAudioClip refDebouche;
    public RefAudioClip refPoint;
    public RefAudioClip refBonusX2;
    public RefAudioClip refBonusHammer;
    public RefAudioClip refBonusTimer;
    public RefAudioClip refLooseBestiole;
    public RefAudioClip refVictory;
    public RefAudioClip refTimerEnd;
    public RefAudioClip refTimerTic;
    public RefAudioClip refTimerTac;
    public RefAudioClip refBestioleVoice1;
    public RefAudioClip refBestioleVoice2;
    public RefAudioClip refBestioleVoice3;
    public RefAudioClip refBestioleVoice4;
    public RefAudioClip refBestioleVoice5;
    public RefAudioClip refBestioleVoice6;
    public RefAudioClip refLooseBestioleVoice1;
    public RefAudioClip refLooseBestioleVoice2;
    public RefAudioClip refLooseBestioleVoice3;
    public RefAudioClip refRightGaugeWater;

    [Header("[Others]")]
    public GameObject panelDialog;

    /*===========================================================*\
	|*			[VARIABLES]				                    *|
	\*===========================================================*/
    public bool b_isFirstLaunch = true; // est-ce la première fois qu'on instancie les tuyaux (pour initialiser ce qui a besoin de l'être)
    /// <summary>
    /// False for a short time after a creature-saved sound, so a second save right after it plays
    /// 0.2 s later instead of over it.
    /// </summary>
    private bool canPlay_CatchBestiole = true;
    /// <summary>
    /// Stars still possible in the timed mode: 3 at start, one less at each third of maxTime_Timer;
    /// the checks compare against it so each drop happens once.
    /// </summary>
    private int i_maxStars = 3;
    public bool useUnityAds;
    /// <summary>
    /// Set by SetImage_ARCADE when the checked path holds a hammer or a timer bonus. The hammer
    /// lets water cross blocked pipes, and the timer makes ARCADE_GoDestroy reset f_timer to 0.
    /// </summary>
    private bool takeHammer, takeTimer;
    /// <summary>
    /// Column chosen in ARCADE_GoDestroy for the tutorial item; bonusTutoDone keeps it to one cell
    /// per call.
    /// </summary>
    private int randomBonusTuto;
    private bool bonusTutoDone;
    /// <summary>
    /// Columns chosen for the next random bonus or hammer in ARCADE_GoDestroy.
    /// </summary>
    private int randomNewBonus, randomNewHammer;
    /// <summary>
    /// True once a hammer has been placed while blocked pipes are at the maximum, so no second
    /// hammer appears until their count drops below it.
    /// </summary>
    private bool spawnHammer;

    #region Unity Methods
    /* ================================================================= *\
	|* ========================== UNITY METHODS ======================== *|
	\* ================================================================= */
    /*===========================================================*\
	|*			AWAKE				                    *|
	\*===========================================================*/
    void Awake()
    {
        // Claims the singleton before any Start runs and hides the rotate tutorial until something
        // shows it.
        instance = this;
        TutoRotate.SetActive(false);
    }

    /*===========================================================*\
	|*			INIT				                    *|
	\*===========================================================*/
    public void Init()
    {
        // afin d'etre sur d'etre dans le bon temps de scene
        if (Time.timeScale != 1)
        {
            // A scale other than 1 would slow or stop the Time.deltaTime timers in Update and the
            // tweens, so every round starts at normal speed.
            Time.timeScale = 1;
        }

        // Ambiance needs both a SaveVar instance and the sound preference; without SaveVar the
        // round runs silent.
        if (SaveVar.Instance != null && SaveVar.Instance.prefSounds.val)
        {
            AS_ambiance.Play();
        }

        // initialisation des différents tableaux pour remettre a zero le jeu
        l_allFatPipes = new List<EnergyBar3DBase>();
        l_startPipe = new List<PipeScript>();
        l_endPipe = new List<PipeScript>();
        l_ARCADE_allNeedToDestroy = new List<GameObject>();
        l_allBonusX2 = new List<PipeScript>();

        // Hidden until ARCADE_GoDestroy shows it for a bonus, and ResetBonus_label hides it again.
        bonusType.gameObject.SetActive(false);


        // MARKET
        // envoi des informations pour les stats google play
        // mode 
        // chapitre
        // niveau
        if (SaveVar.isNormalMode)
        {
            // Chapters hold 20 levels: level 40 gives 40 % 20 = 0 so chapter 2, level 41 gives 41
            // / 20 + 1 = 3. The level within the chapter is 41 - (3 - 1) * 20 = 1, so the path
            // ends "/03/01".
            int chapitre = 0;
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapitre = SaveVar.currentLevelName / 20 + 1;
            }
            else
                chapitre = SaveVar.currentLevelName / 20;
            SaveVar.Instance.prefLastChapterN.val = chapitre;
            PluginScript.Instance.track("ingame/normal/" + chapitre.ToString("D2") + "/" + (SaveVar.currentLevelName - ((chapitre - 1) * 20)).ToString("D2"));
        }
        else if (SaveVar.isHardMode)
        {
            // Same chapter arithmetic as normal mode, saved in the hard-mode last-chapter
            // preference and tracked under the timeattack path.
            int chapitre = 0;
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapitre = SaveVar.currentLevelName / 20 + 1;
            }
            else
                chapitre = SaveVar.currentLevelName / 20;
            SaveVar.Instance.prefLastChapterH.val = chapitre;
            PluginScript.Instance.track("ingame/timeattack/" + chapitre.ToString("D2") + "/" + (SaveVar.currentLevelName - ((chapitre - 1) * 20)).ToString("D2"));
        }
        else if (SaveVar.isArcadeMode) { PluginScript.Instance.track("ingame/arcade"); }


        // Left is fixed as the start gauge here, so only the first branch below runs and the right
        // gauge is the receiving one.
        b_LeftGauge_Start = true; // gauche commence par défaut

        // en fonction de quelle jauge doit commencer, on le laisse active, et on désactive l'autre afin de ne pas s'embrouiller.
        if (b_LeftGauge_Start == true)
        {
            s_leftGauge.b_isStartGauge = true;
            s_rightGauge.b_isStartGauge = false;
        }
        else
        {
            s_leftGauge.b_isStartGauge = false;
            s_rightGauge.b_isStartGauge = true;
        }

        // On a 1000 px wide screen the limits go to x = 150 and x = 850, turned into world x; only
        // x changes, so each limit keeps its y and z.
        float xLeft = Screen.width * 0.15f;
        float xRight = Screen.width * 0.85f;
        Vector3 convertXLeft = camera_game.ScreenToWorldPoint(new Vector3(xLeft, 0, 0));
        Vector3 convertXRight = camera_game.ScreenToWorldPoint(new Vector3(xRight, 0, 0));
        t_LimitLeft.position = new Vector3(convertXLeft.x, t_LimitLeft.position.y, t_LimitLeft.position.z);
        t_LimitRight.position = new Vector3(convertXRight.x, t_LimitRight.position.y, t_LimitRight.position.z);

        // activation des jauges
        GaugesGenerator();
        ResizeGame();

        // régulation du timer pour que tout le monde ait le même max en fonction du niveau (peu importe la taille du niveau)
        if (SaveVar.Instance != null)
        {
            // Levels within the base chapters get one second per cell: a 5 by 8 board gives 40 s.
            // Later levels divide that by 1 + (level - base levels) / (additional levels); if both
            // chapter counts were 5, level 150 gives 40 / 1.5, about 26.7 s.
            if (SaveVar.currentLevelName <= SaveVar.ChaptersPerMode * 20)
                maxTime_Timer = SaveVar.xPipes * SaveVar.yPipes / 1.0f;
            else maxTime_Timer = SaveVar.xPipes * SaveVar.yPipes / (((SaveVar.currentLevelName - (SaveVar.ChaptersPerMode * 20.0f)) / (SaveVar.AdditionalChaptersPerMode * 20.0f)) + 1.0f);
        }
        else maxTime_Timer = LevelGenerator.x_pipes * LevelGenerator.y_pipes / 1.0f;

        // Runs after ResizeGame so the coordinates LevelGenerator sets up use the new scale and
        // position of the pipe holder.
        LevelGenerator.Instance.InitCoord();

        // Every creature starts fresh each round; TimeAttack_SecondChance starts the first three
        // again.
        for (int i = 0; i < s_creatures.Length; i++)
        {
            s_creatures[i].Init();
        }

        // The pool of pipe copies is needed only in arcade, where ARCADE_GoDestroy takes falling
        // pipes from it.
        if (LevelGenerator.isArcadeMode)
        {
            t_stockPipeCopies.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fits the board to the screen: one cell is the distance between the side limits divided by
    /// the column count, shrunk further if the gauge would not fit between the up and down limits.
    /// The pipe holder, stock and both gauges then get that scale and are placed around it.
    /// </summary>
    void ResizeGame()
    {

        // With no SaveVar or a zero column count nothing is scaled, which also keeps the division
        // below from using zero; the bubble is still shown.
        if (SaveVar.Instance != null && SaveVar.xPipes > 0)
        {
            // le script est appelé au moment du Init du niveau
            // on redimensionne l'echelle du niveau afin de coller avec les dimensions de l'ecran et ainsi avoir des bords droits
            // à l'écran, et non coupés et a des endroits differents à chaque fois.
            float speedUpOnPlay = 0;

            // When PluginScript reports pub, the board and both gauges sit 0.5 units lower.
            if (PluginScript.Instance != null && PluginScript.Instance.pub)
                speedUpOnPlay = -0.5f;
            else
                speedUpOnPlay = 0;

            float dstHorizontal;
            float newScale;

            float dstVerticalTotalGauge;
            float dstVerticalVolume;

            // Cell size: limits 6 units apart with 5 columns give 6 / 5 = 1.2, used as a uniform
            // scale.
            dstHorizontal = Vector3.Distance(new Vector3(t_LimitRight.position.x, 0, 0), new Vector3(t_LimitLeft.position.x, 0, 0));
            SaveVar.DebugLog("distance : " + dstHorizontal + " / x pipes : " + SaveVar.xPipes);
            newScale = dstHorizontal / SaveVar.xPipes;
            SaveVar.DebugLog("newScale : " + newScale);
            s_leftGauge.transform.localScale = bubbleLeft.localScale = s_rightGauge.transform.localScale = new Vector3(newScale, newScale, newScale);

            // Height available to the gauge, from the down limit to the up limit.
            dstVerticalTotalGauge = Vector3.Distance(new Vector3(0, t_LimitDown.position.y, 0), new Vector3(0, t_LimitUp.position.y, 0));

            // Height the left gauge takes at the new scale: top to bottom minus the stretch from
            // its first selected segment to the bottom.
            dstVerticalVolume = (Vector3.Distance(new Vector3(0, s_leftGauge.t_topGauge.position.y, 0), new Vector3(0, s_leftGauge.t_botGauge.position.y, 0)) -
                                 Vector3.Distance(new Vector3(0, s_leftGauge.l_allGaugeSelected[0].transform.position.y, 0), new Vector3(0, s_leftGauge.t_botGauge.position.y, 0)));

            float current_width;
            // When the gauge at this scale is taller than the space between the up and down
            // limits, everything shrinks by the same ratio. For example, 10 units of gauge in 8
            // units of space gives 0.8 times the width. The side limits and the grid then move in
            // to match.
            if (dstVerticalVolume > dstVerticalTotalGauge)
            {
                // The side limits move to plus or minus half the board width around x = 0: with
                // width 0.8 and 5 columns they go to -2 and +2.
                current_width = s_leftGauge.transform.localScale.x * (dstVerticalTotalGauge / dstVerticalVolume);
                newScale = current_width;
                s_leftGauge.transform.localScale = bubbleLeft.transform.localScale = s_rightGauge.transform.localScale = new Vector3(current_width, current_width, current_width);
                t_LimitLeft.position = new Vector3(-current_width * (SaveVar.xPipes / 2.0f), t_LimitLeft.position.y, t_LimitLeft.position.z);
                t_LimitRight.position = new Vector3(current_width * (SaveVar.xPipes / 2.0f), t_LimitRight.position.y, t_LimitRight.position.z);
            }
            SaveVar.DebugLog("newScale : " + newScale);
            SaveVar.DebugLog("Scale : " + (newScale / t_PipesHolder.root.localScale.x));

            // Dividing by the root scale keeps the world size at newScale under a scaled root: a
            // root at 0.5 and a cell of 1.2 give a local scale of 2.4. The stock and the copy pool
            // get the same value, so falling copies match the pipes.
            LevelGenerator.Instance.t_stock.localScale = t_PipesHolder.localScale = t_stockPipeCopies.localScale = new Vector3(newScale, newScale, newScale) / t_PipesHolder.root.localScale.x;
            SaveVar.DebugLog("real scale : " + t_PipesHolder.localScale.x);

            // x starts half a cell right of the left gauge, so the first column's centre sits one
            // half cell past it; y drops by half the rows times the cell, plus 0.5 and half a
            // cell, which centres the grid on its rows.
            t_PipesHolder.position = new Vector3(s_leftGauge.transform.position.x + newScale / 2,
                                                -(((SaveVar.yPipes) / 2) * newScale) + 0.5f + newScale / 2 + speedUpOnPlay,
                                                  0);

            // The right gauge goes to the bottom offset and the left gauge to the mirrored top
            // offset, both shifted by the same pub offset as the board.
            s_rightGauge.transform.localPosition = new Vector3(0, -(((SaveVar.yPipes) / 2) * newScale) + 0.5f + speedUpOnPlay, 0);
            s_leftGauge.transform.localPosition = new Vector3(0, ((((SaveVar.yPipes) / 2) * newScale) + 0.5f) + speedUpOnPlay, 0);
            bubbleLeft.transform.position = s_leftGauge.transform.position;
        }
        // Shown even when ResizeGame skipped scaling, since ExplosePipes and SetImage are the
        // places that hide it.
        bubbleLeft.gameObject.SetActive(true);
    }

    void GaugesGenerator()
    {
        // Right first, then left; both must exist before ResizeGame reads the left gauge's
        // segments.
        s_rightGauge.GaugeGenerator();
        s_leftGauge.GaugeGenerator();
    }

    /*===========================================================*\
	|*			UPDATE				                    *|
	\*===========================================================*/
    void Update()
    {
        // Input and timers wait until the loading background's alpha is 0, so nothing counts down
        // while the loading screen is still visible.
        if (s_pausePanel.BGloading.GetComponent<UIPanel>().alpha == 0)
        {
            // ------ PAUSE ------ //
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The back key first answers the video popup with its "no" choice before anything
                // else.
                if (s_pausePanel.isShowUnityAds)
                {
                    s_pausePanel.panelUnityAds.GetComponent<PopupUnityAds>().ClickNo();
                }
                else
                {
                    // While paused, back resumes through NextLevel's pause branch. After the end,
                    // back goes to the Menu scene from game over or to the next level from the win
                    // panel; during play it opens pause.
                    if (b_isPause || b_isEnd)
                    {
                        if (b_isPause) NextLevel();
                        else
                        {
                            if (s_pausePanel.isGameOver) Application.LoadLevel("Menu");
                            if (s_pausePanel.isGoodJob) NextLevel();
                        }
                    }
                    else Show_Pause();
                }
            }

            // ------ TEMPS - CHALLENGE ------ //
            if (LevelGenerator.isHardMode && f_timer < maxTime_Timer && !b_isEnd && !b_isPause)
            {
                f_timer += Time.deltaTime;

                if (f_timer >= maxTime_Timer / 3 && f_timer < maxTime_Timer * 2 / 3 && i_maxStars != 2)
                {
                    i_maxStars = 2;
                    // Each lost star also removes one creature: with three available, the creature
                    // of l_allFatPipes[2] goes first, then [1], then [0].
                    creaturesDispo--;
                    l_allFatPipes[creaturesDispo].transform.parent.GetComponent<PipeScript>().b_containCreature = false;
                    s_UIManager.checkStars_IG(i_maxStars);
                }

                if (f_timer >= maxTime_Timer * 2 / 3 && f_timer < maxTime_Timer && i_maxStars != 1)
                {
                    i_maxStars = 1;
                    creaturesDispo--;
                    l_allFatPipes[creaturesDispo].transform.parent.GetComponent<PipeScript>().b_containCreature = false;
                    s_UIManager.checkStars_IG(i_maxStars);
                }

                // Time is up: End_DelayGO sets b_isEnd at once, which stops this block, and shows
                // game over or the video popup after 1.75 s.
                if (f_timer >= maxTime_Timer && i_maxStars != 0)
                {
                    i_maxStars = 0;
                    creaturesDispo--;
                    l_allFatPipes[creaturesDispo].transform.parent.GetComponent<PipeScript>().b_containCreature = false;
                    characterSpine.Loose();
                    AS_ambiance.Stop();
                    if (SaveVar.Instance.prefSounds.val) { SoundEventManager.I.Play(refTimerEnd, 0); }
                    StartCoroutine(End_DelayGO(1.75f));
                    s_UIManager.checkStars_IG(i_maxStars);
                }
            }

            // ------ TEMPS - ARCADE ------ //
            if (LevelGenerator.isArcadeMode && f_timer < maxTime_Timer && !b_isEnd && !b_isPause)
            {
                f_timer += Time.deltaTime;

                if (f_timer >= maxTime_Timer)
                {
                    AS_ambiance.Stop();
                    characterSpine.Explode();
                    ExplosePipes();
                    StartCoroutine(End_DelayGO(1.75f));

                }
            }
        }
    }
    #endregion


    #region Check Masse
    /* ------------------------------------------------------------------------------------*\
	|* ---------------------------- MASSE-------------------------------------- 			*|
	\* --------------------------------------------------------------------------------- */

    public void Check_ConnectToValve()
    {
        // Reset clears these lists and this check adds to them, so they must exist; they are
        // created here if they are still null.
        if (l_allConnected == null)
        {
            l_allConnected = new List<PipeScript>();
        }
        if (l_forgetPipeDet == null)
        {
            l_forgetPipeDet = new List<PipeScript>();
        }

        // Becomes true only when the walk below runs to its last turn, which happens only when the
        // start pipe is connected; otherwise the branch and image steps after the walk are
        // skipped.
        bool endFor = false;

        // ---------- INIT ---------- //

        if (s_startPipe.b_isConnectToStart)
        {
            // The start pipe comes first in l_allConnected, and SetImage_ARCADE depends on index 0
            // being the start.
            l_allConnected.Add(s_startPipe);
            PipeScript p_nextPipe = s_startPipe;
            PipeScript p_detPipe = null;
            // Counts the neighbours taken from the current pipe: 1 decides where the walk goes
            // next, 2 and 3 are side branches.
            int ctnValide_details = 0;

            // on va boucler sur le nombre de pipe du level le plus grand
            for (int y = 0; y < LevelGenerator.Instance.l_allPipes.Count; y++)
            {
                // IL FAUT QUE LE CHEMIN SOIT CONTINU (il ne doit pas avoir eu de coupures sinon sa bloque (cf détails à la fin)
                if (p_nextPipe != null)
                {
                    // Restarted for every pipe scanned, so branch handling depends only on the
                    // current pipe's own neighbours.
                    ctnValide_details = 0;

                    for (int u = 0; u < p_nextPipe.go_voisins.Count; u++)
                    {
                        // Only existing neighbours on layer 8 whose side is linked can carry
                        // water; go_voisins and b_isLinked share one index per side.
                        if (p_nextPipe.go_voisins[u] != null && p_nextPipe.go_voisins[u].gameObject.layer == 8 && p_nextPipe.b_isLinked[u])
                        {
                            // si le pipe n'a pas déjà était checké
                            if (!p_nextPipe.go_voisins[u].GetComponent<PipeScript>().b_isChecked)
                            {
                                // si oui on regarde pour chacun de ses voisins
                                // si ca correspond, on connecte
                                l_allConnected.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());

                                ctnValide_details++;

                                // The first neighbour taken is the next pipe to scan, and
                                // go_parent points back to the current pipe so water order can be
                                // traced later.
                                if (ctnValide_details == 1)
                                {
                                    // on check le voisin 
                                    p_detPipe = p_nextPipe.go_voisins[u].GetComponent<PipeScript>();

                                    // puis on en besoin de les connecter entre eux pour retrouver le lien de parenté
                                    // retenir la normale comme parent :) 
                                    p_detPipe.go_parent = p_nextPipe.gameObject;
                                }

                                // Before pushing a second neighbour, it is compared only with the
                                // top of the stack, so the same pipe is not pushed twice in a row.
                                if (ctnValide_details == 2 && l_forgetPipeDet.Count > 0)
                                {
                                    if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                    {
                                        l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                        p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                    }
                                }
                                // gestion du premier croisement
                                else if (ctnValide_details == 2 && l_forgetPipeDet.Count == 0)
                                {
                                    l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                    p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                }

                                // meme chose mais pour 4 arrivées, on vérifie que l'on est pas déjà passé par le pipe
                                if (ctnValide_details == 3 && l_forgetPipeDet.Count > 1)
                                {
                                    // A third neighbour, on a four-way pipe, is compared with the
                                    // top two entries before it is pushed.
                                    if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>() && l_forgetPipeDet[(l_forgetPipeDet.Count - 2)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                    {
                                        l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                        p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                    }
                                }
                                else if (ctnValide_details == 3 && l_forgetPipeDet.Count == 1)
                                {
                                    // With one entry on the stack, only that entry can match the
                                    // third neighbour.
                                    if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                    {
                                        l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                        p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                    }
                                }
                                else if (ctnValide_details == 3 && l_forgetPipeDet.Count == 0)
                                {
                                    // With an empty stack, the third neighbour is pushed directly.
                                    l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                    p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                }
                            }
                        }
                    }
                    // on check le pipe
                    p_nextPipe.b_isChecked = true;

                    // on change p_nextPipe pour prendre le z
                    p_nextPipe = p_detPipe;
                }

                // Reaching the last turn marks the walk as complete; the turn count equals the
                // number of pipes, so one walk can never scan more pipes than the board holds.
                if (y == LevelGenerator.Instance.l_allPipes.Count - 1)
                {
                    endFor = true;
                }
            }
        }
        else
        {
            // The start pipe is not connected to the valve: SetImage still runs to clear the
            // b_isConnected flags left from an earlier path and to reset every b_isChecked.
            SetImage();
        }

        // maintenant on regarde si l'on a pas oublié de passer par certaines cases (chemins non contigus)
        if (l_forgetPipeDet.Count == 0 && endFor)
        {
            // si la liste est vide, on set l'image et on connait les chemins sans coupures
            SetImage();
        }
        else if (l_forgetPipeDet.Count > 0 && endFor)
        {
            // si elle n'est pas vide, 
            Check_ForgetPipes();
        }
    }

    // ============================= ARCADE ============================= //
    // ============================= ARCADE ============================= //
    // ============================= ARCADE ============================= //
    public void Check_ConnectToValve_ARCADE()
    {
        if (l_allConnected == null)
        {
            l_allConnected = new List<PipeScript>();
        }
        if (l_forgetPipeDet == null)
        {
            l_forgetPipeDet = new List<PipeScript>();
        }

        // Declared outside the start loop, so once one start has finished its walk the flag stays
        // true for the starts after it.
        bool endFor = false;

        // ============================= CHAQUE PIPE START ============================= //
        for (int o = 0; o < l_startPipe.Count; o++)
        {
            // remise a zero
            for (int u = 0; u < l_allConnected.Count; u++)
            {
                // canPass is the arcade flag for "water reaches this pipe"; clearing it stops the
                // last start's path from counting for this one.
                if (l_allConnected[u].canPass)
                {
                    l_allConnected[u].canPass = false;
                }
            }
            // The list is emptied for each start, so SetImage_ARCADE only ever sees the path of
            // the start being checked.
            l_allConnected.Clear();

            // ---------- INIT ---------- //

            if (l_startPipe[o].b_isConnectToStart)
            {
                // si le jeu n'est pas déjà fini...
                if (!b_isEnd)
                {
                    // As in normal mode, the start goes in at index 0; SetImage_ARCADE only lets
                    // water in at its open side when it sits at that index.
                    l_allConnected.Add(l_startPipe[o]);
                    PipeScript p_nextPipe = l_startPipe[o];
                    PipeScript p_detPipe = null;
                    int ctnValide_details = 0;

                    // on va boucler sur le nombre de pipe du level le plus grand
                    for (int y = 0; y < LevelGenerator.Instance.l_allPipes.Count; y++)
                    {
                        // IL FAUT QUE LE CHEMIN SOIT CONTINU (il ne doit pas avoir eu de coupures sinon sa bloque (cf détails à la fin)
                        if (p_nextPipe != null)
                        {
                            ctnValide_details = 0;

                            for (int u = 0; u < p_nextPipe.go_voisins.Count; u++)
                            {
                                if (p_nextPipe.go_voisins[u] != null && p_nextPipe.go_voisins[u].gameObject.layer == 8 && p_nextPipe.b_isLinked[u])
                                {
                                    // si le pipe n'a pas déjà était checké
                                    if (!p_nextPipe.go_voisins[u].GetComponent<PipeScript>().b_isChecked)
                                    {
                                        // si oui on regarde pour chacun de ses voisins
                                        // si ca correspond, on connecte
                                        l_allConnected.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());

                                        ctnValide_details++;

                                        if (ctnValide_details == 1)
                                        {
                                            // on check le voisin 
                                            p_detPipe = p_nextPipe.go_voisins[u].GetComponent<PipeScript>();

                                            // puis on en besoin de les connecter entre eux pour retrouver le lien de parenté
                                            // retenir la normale comme parent :) 
                                            p_detPipe.go_parent = p_nextPipe.gameObject;
                                        }

                                        if (ctnValide_details == 2 && l_forgetPipeDet.Count > 0)
                                        {
                                            if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                            {
                                                l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                                p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                            }
                                        }
                                        // gestion du premier croisement
                                        else if (ctnValide_details == 2 && l_forgetPipeDet.Count == 0)
                                        {
                                            l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                            p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                        }

                                        // meme chose mais pour 4 arrivées, on vérifie que l'on est pas déjà passé par le pipe
                                        if (ctnValide_details == 3 && l_forgetPipeDet.Count > 1)
                                        {
                                            if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>() && l_forgetPipeDet[(l_forgetPipeDet.Count - 2)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                            {
                                                l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                                p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                            }
                                        }
                                        else if (ctnValide_details == 3 && l_forgetPipeDet.Count == 1)
                                        {
                                            if (l_forgetPipeDet[(l_forgetPipeDet.Count - 1)] != p_nextPipe.go_voisins[u].GetComponent<PipeScript>())
                                            {
                                                l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                                p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                            }
                                        }
                                        else if (ctnValide_details == 3 && l_forgetPipeDet.Count == 0)
                                        {
                                            l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());
                                            p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                                        }
                                    }
                                }
                            }
                            // on check le pipe
                            p_nextPipe.b_isChecked = true;

                            // on change p_nextPipe pour prendre le z
                            p_nextPipe = p_detPipe;
                        }

                        // A finished walk for any start sets the shared completion flag.
                        if (y == LevelGenerator.Instance.l_allPipes.Count - 1)
                        {
                            endFor = true;
                        }
                    }
                }
                else
                {
                    // After the round has ended no new walk runs; the image pass still updates the
                    // flags and resets b_isChecked.
                    SetImage_ARCADE();
                }

                // maintenant on regarde si l'on a pas oublié de passer par certaines cases (chemins non contigus)
                if (l_forgetPipeDet.Count == 0 && endFor)
                {
                    // si la liste est vide, on set l'image et on connait les chemins sans coupures
                    SetImage_ARCADE();
                }
                else if (l_forgetPipeDet.Count > 0 && endFor)
                {
                    // si elle n'est pas vide, 
                    Check_ForgetPipes();
                }
            }
        }
    }

    /// <summary>
    /// Pops the newest branch pipe and walks from it. Its first taken neighbour is where the walk
    /// goes next, and every second and third neighbour is pushed without a duplicate test.
    /// p_detPipes starts as null on every turn, so the walk stops at a pipe with no unchecked
    /// neighbour. Pipes from earlier walks stay checked until the image pass, so they are skipped.
    /// It calls itself until the stack is empty, then runs the image pass for the current mode.
    /// </summary>
    void Check_ForgetPipes()
    {
        // on sauvegarde le pipe que l'on check
        PipeScript p_nextPipe = l_forgetPipeDet[l_forgetPipeDet.Count - 1];

        // on update la variable des details
        int ctnValide_details = 0;

        // si on a des détails on les fait passer les uns après les autres
        // on supprime car le jeu va connecter les pipes entre eux
        l_forgetPipeDet.RemoveAt(l_forgetPipeDet.Count - 1);

        // on va boucler sur le nombre de pipe du level le plus grand
        for (int y = 0; y < LevelGenerator.Instance.l_allPipes.Count; y++)
        {
            // on défini le pipe la connexion de base dans cette fonction
            PipeScript p_detPipes = null;

            // IL FAUT QUE LE CHEMIN SOIT CONTINU 
            if (p_nextPipe != null)
            {
                // Counted per pipe, as in the main walk, so the first neighbour of each pipe leads
                // the walk.
                ctnValide_details = 0;

                for (int u = 0; u < p_nextPipe.go_voisins.Count; u++)
                {
                    // Same neighbour test as the main walk: existing, on layer 8, linked on that
                    // side and not yet checked.
                    if (p_nextPipe.go_voisins[u] != null && p_nextPipe.go_voisins[u].gameObject.layer == 8 && p_nextPipe.b_isLinked[u])
                    {
                        // si le pipe n'a pas déjà était checké
                        if (!p_nextPipe.go_voisins[u].GetComponent<PipeScript>().b_isChecked)
                        {
                            // si oui on regarde pour chacun de ses voisins
                            // si ca correspond, on connecte
                            l_allConnected.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());

                            ctnValide_details++;

                            // The first neighbour found becomes the next pipe, with go_parent
                            // pointing back for tracing the water.
                            if (ctnValide_details == 1)
                            {
                                // on check le voisin 
                                p_detPipes = p_nextPipe.go_voisins[u].GetComponent<PipeScript>();

                                // puis on en besoin de les connecter entre eux pour retrouver le lien de parenté
                                // retenir la normale comme parent :) 
                                p_detPipes.go_parent = p_nextPipe.gameObject;
                            }

                            // Every second neighbour is pushed, so a branch off a branch is walked
                            // by a later call.
                            if (ctnValide_details == 2)
                            {
                                // on ajoute à la liste forget (récursion)
                                l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());

                                // puis on en besoin de les connecter entre eux pour retrouver le lien de parenté
                                // retenir la normale comme parent :) 
                                p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                            }

                            // meme chose mais pour 4 arrivées
                            if (ctnValide_details == 3)
                            {
                                // on ajoute à la liste forget (récursion)
                                l_forgetPipeDet.Add(p_nextPipe.go_voisins[u].GetComponent<PipeScript>());

                                // puis on en besoin de les connecter entre eux pour retrouver le lien de parenté
                                // retenir la normale comme parent :) 
                                p_nextPipe.go_voisins[u].GetComponent<PipeScript>().go_parent = p_nextPipe.gameObject;
                            }
                        }
                    }
                }
                // on check le pipe
                p_nextPipe.b_isChecked = true;

                // on change le pipe pour le modifier
                p_nextPipe = p_detPipes;
            }
        }

        // on re check si la liste est vide, si oui on balance le nouveauté
        if (l_forgetPipeDet.Count == 0)
        {
            // on set l'image ici, à ce stade les images seront validées !
            if (!LevelGenerator.isArcadeMode)
            {
                SetImage();
            }
            else
            {
                SetImage_ARCADE();
            }
        }
        else
        {
            Check_ForgetPipes();
        }
    }

    /// <summary>
    /// For each grid pipe, a scan of l_allConnected decides whether it is on the path, which costs
    /// pipes times path length. Newly connected pipes get b_isConnected, and pipes that fell off
    /// the path lose it. The end pipe is handled again every time, so reaching it with
    /// b_isConnectToEnd puts the path under water and ends the round. It also resets every
    /// b_isChecked, which lets the next walk visit the pipes again.
    /// </summary>
    void SetImage()
    {
        for (int u = 0; u < LevelGenerator.Instance.l_allPipes.Count; u++)
        {
            bool setImg = false;

            for (int o = 0; o < l_allConnected.Count; o++)
            {
                // Matching is by GameObject because l_allPipes holds GameObjects and
                // l_allConnected holds PipeScripts.
                if (LevelGenerator.Instance.l_allPipes[u] == l_allConnected[o].gameObject)
                {
                    setImg = true;
                }
            }

            if (setImg)
            {
                // si c'est le pipe de fin, on le laisse passer sinon on verifie que c'est le premier passage
                if (LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>() == s_endPipe || !LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isConnected)
                {
                    LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isConnected = true;

                    if (LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>() == s_endPipe)
                    {
                        // si c'est le pipe de fin on goWater tous les pipes et on désactive les EBT3D
                        // on balance aussi le GoWater

                        if (LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isConnectToEnd)
                        {
                            // Only pipes with b_isEBT take part. The start pipe begins the flow
                            // with GoWater; each other pipe is marked b_canWater once, and any
                            // creature in it is counted then.
                            for (int i = 0; i < l_allConnected.Count; i++)
                            {
                                // on GO WATER
                                if (l_allConnected[i].b_isEBT)
                                {
                                    if (l_allConnected[i].b_isConnectToStart)
                                    {
                                        end_NumberPipeInstant++;

                                        l_allConnected[i].GoWater();
                                    }
                                    else if (!l_allConnected[i].b_canWater)
                                    {
                                        end_NumberPipeInstant++;
                                        if (l_allConnected[i].b_containCreature) i_creaturesNumber++;
                                        l_allConnected[i].b_canWater = true;
                                    }
                                }
                            }
                            // Water sound plays and, outside arcade, sfxWater_Play also stops the
                            // ambiance.
                            if (SaveVar.Instance.prefSounds.val) sfxWater_Play();
                            b_isEnd = true;

                            // The start gauge empties through Vidage with -1 set as its
                            // currentGauge.
                            if (s_leftGauge.b_isStartGauge)
                            {
                                s_leftGauge.currentGauge = -1;
                                s_leftGauge.Vidage(s_leftGauge.currentGauge);
                            }
                            if (s_rightGauge.b_isStartGauge)
                            {
                                s_rightGauge.currentGauge = -1;
                                s_rightGauge.Vidage(s_rightGauge.currentGauge);
                            }
                            // The bubble is hidden once the water is running.
                            bubbleLeft.gameObject.SetActive(false);
                        }
                    }
                }
            }
            // si il n'est plus connecté (donc que l'on l'a déconnecté) on l'enlève de is_Connected 
            else if (!setImg && LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isConnected)
            {
                LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isConnected = false;
            }

            // Runs for every pipe whether or not it is connected, so the next walk starts with
            // nothing checked.
            LevelGenerator.Instance.l_allPipes[u].GetComponent<PipeScript>().b_isChecked = false;
        }

        // remet a zero la liste
        if (!b_isEnd)
        {
            // After the end, l_allConnected is kept so the path under water stays listed;
            // otherwise it is emptied for the next check.
            l_allConnected.Clear();
        }

        // On the first image pass of a round the loading screen closes and the level tutorials may
        // open; Reset sets this flag back to true.
        if (b_isFirstLaunch)
        {
            s_pausePanel.EndLoading();

            // Initialisation du tuto si necessaire
            // Creatures et Start/End
            if (SaveVar.Instance != null)
            {
                // prefTuto holds one T/F flag per tutorial: character 1 is the creature tutorial
                // on normal level 2, character 2 the timer tutorial on hard level 1. Show_GoodJob
                // turns each to F, so "TTTT" becomes "TFTT" after the creature tutorial.
                if (SaveVar.Instance.prefTuto.val.Substring(1, 1) == "T" && SaveVar.currentLevelName == 2 && SaveVar.isNormalMode)
                {
                    Instance.s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.CH_Creatures;
                    Instance.s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
                }
                if (SaveVar.Instance.prefTuto.val.Substring(2, 1) == "T" && SaveVar.currentLevelName == 1 && SaveVar.isHardMode)
                {
                    Instance.s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.CH_Timer;
                    Instance.s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
                }
            }
            b_isFirstLaunch = false;
        }
    }

    /// <summary>
    /// Two passes: the first reads bonuses on the checked path, the second marks connected pipes
    /// and floods the path when an end pipe is reached. The water test uses canPass: the start at
    /// index 0 passes when a linked side has no neighbour, and each later pipe passes when its
    /// go_parent passes and lists it as a neighbour. A pipe is added while its parent is scanned,
    /// after the parent itself, so one forward pass settles every canPass.
    /// </summary>
    void SetImage_ARCADE()
    {
        // ==================================== BONUS ==================================== //
        for (int o = 0; o < l_allConnected.Count; o++)
        {
            // bonus x2
            if (l_allConnected[o].bonusID == 0)
            {
                // x2 pipes are counted once per distinct pipe: two new ones on one path take the
                // multiplier from 1 to 2, then to 4.
                bool b_addedNewBonusX2 = true;
                for (int u = 0; u < l_allBonusX2.Count; u++)
                {

                    if (l_allConnected[o] == l_allBonusX2[u])
                    {
                        b_addedNewBonusX2 = false;
                    }
                }
                if (b_addedNewBonusX2)
                {
                    l_allBonusX2.Add(l_allConnected[o]);
                    if (coefMultiplocator_score == 1)
                    {
                        coefMultiplocator_score = 2;
                    }
                    else
                    {
                        coefMultiplocator_score += 2;
                    }
                }
            }
            // bonus temps
            else if (l_allConnected[o].bonusID == 1)
            {
                // The timer and hammer bonuses are only flags here; ARCADE_GoDestroy uses them
                // after the path clears.
                takeTimer = true;
            }
            // bonus hammer
            else if (l_allConnected[o].bonusID == 2)
            {
                takeHammer = true;
            }
        }

        // ==================================== RESET ==================================== //
        for (int i = 0; i < LevelGenerator.Instance.l_allPipes.Count; i++)
        {
            bool setImg = false;

            for (int o = 0; o < l_allConnected.Count; o++)
            {
                if (LevelGenerator.Instance.l_allPipes[i] == l_allConnected[o].gameObject)
                {
                    setImg = true;
                }
            }

            if (setImg)
            {
                // si c'est le pipe de fin, on le laisse passer sinon on verifie que c'est le premier passage
                for (int o = 0; o < l_endPipe.Count; o++)
                {
                    // Runs once for every end pipe in l_endPipe, so one grid pipe can be tested
                    // against each end in turn.
                    if (LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>() == l_endPipe[o] || !LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isConnected)
                    {
                        LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isConnected = true;

                        if (LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>() == l_endPipe[o])
                        {
                            if (LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isConnectToEnd)
                            {
                                for (int u = 0; u < l_allConnected.Count; u++)
                                {
                                    // on GO WATER
                                    if (l_allConnected[u].b_isEBT)
                                    {
                                        // on commence par le premier pipe, on le passe !
                                        if (l_allConnected[u].b_isConnectToStart && u == 0)
                                        {
                                            // A blocked pipe carries water only when the path also
                                            // holds a hammer.
                                            if (!l_allConnected[u].isBlockedPipe || (l_allConnected[u].isBlockedPipe && takeHammer))
                                            {

                                                // The start pipe passes if any of its four linked
                                                // sides has no neighbour, which is the side facing
                                                // the valve.
                                                if (l_allConnected[u].go_voisins[0] == null && l_allConnected[u].b_isLinked[0])
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_voisins[1] == null && l_allConnected[u].b_isLinked[1])
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_voisins[2] == null && l_allConnected[u].b_isLinked[2])
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_voisins[3] == null && l_allConnected[u].b_isLinked[3])
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Any other pipe passes when its go_parent already
                                            // passes and has it as one of its four neighbours; the
                                            // four tests differ only in the side index.
                                            if (!l_allConnected[u].isBlockedPipe || (l_allConnected[u].isBlockedPipe && takeHammer))
                                            {

                                                // on regarde les pipes un à un, si le pipe de maintenant est voisin avec le go parent, on passe !
                                                if (l_allConnected[u].go_parent.GetComponent<PipeScript>().go_voisins[0] == l_allConnected[u].gameObject && l_allConnected[u].go_parent.GetComponent<PipeScript>().canPass)
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_parent.GetComponent<PipeScript>().go_voisins[1] == l_allConnected[u].gameObject && l_allConnected[u].go_parent.GetComponent<PipeScript>().canPass)
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_parent.GetComponent<PipeScript>().go_voisins[2] == l_allConnected[u].gameObject && l_allConnected[u].go_parent.GetComponent<PipeScript>().canPass)
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                                if (l_allConnected[u].go_parent.GetComponent<PipeScript>().go_voisins[3] == l_allConnected[u].gameObject && l_allConnected[u].go_parent.GetComponent<PipeScript>().canPass)
                                                {
                                                    l_allConnected[u].canPass = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // is EndPipe can pass ? 
                                if (l_endPipe[o].canPass)
                                {
                                    // Water reaches this end: the multiplier is saved for the
                                    // label, the round ends, and only pipes with canPass go under
                                    // water or count their creatures.
                                    currentCoefMultiplicator = coefMultiplocator_score;
                                    b_isEnd = true;
                                    if (SaveVar.Instance.prefSounds.val) sfxWater_Play();
                                    for (int u = 0; u < l_allConnected.Count; u++)
                                    {
                                        if (l_allConnected[u].b_isConnectToStart && u == 0)
                                        {
                                            if (l_allConnected[u].canPass)
                                            {
                                                end_NumberPipeInstant++;
                                                l_allConnected[u].GoWater();
                                            }
                                        }
                                        else if (!l_allConnected[u].b_canWater && l_allConnected[u].canPass)
                                        {
                                            if (l_allConnected[u].b_containCreature) i_creaturesNumber++;
                                            end_NumberPipeInstant++;
                                            l_allConnected[u].b_canWater = true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // si il n'est plus connecté (donc que l'on l'a déconnecté) on l'enlève de is_Connected 
            else if (!setImg && LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isConnected)
            {
                LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isConnected = false;
            }

            LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().b_isChecked = false;
        }

        // Emptied every pass, so the next check counts x2 pipes again from an empty set.
        l_allBonusX2.Clear();

        // remet a zero la liste
        if (!b_isEnd)
        {
            // While the round goes on, the path flags, the list, the multiplier and the bonus
            // flags are cleared, so the next check works them out again from the current board.
            for (int u = 0; u < l_allConnected.Count; u++)
            {
                if (l_allConnected[u].canPass)
                {
                    l_allConnected[u].canPass = false;
                }
            }
            l_allConnected.Clear();

            coefMultiplocator_score = 1;
            takeHammer = false;
            takeTimer = false;
        }

        // The very first arcade check in this object's life only sets canShow_LoadPanel; every
        // later first check of a round calls EndLoading.
        if (b_isFirstLaunch)
        {
            if (canShow_LoadPanel)
            {
                s_pausePanel.EndLoading();
            }
            else
            {
                canShow_LoadPanel = true;
            }
            b_isFirstLaunch = false;
        }
    }
    #endregion

    #region Check Fin
    /* ------------------------------------------------------------------------------------*\
	|* ---------------------- UI --------- 			*|
	\* --------------------------------------------------------------------------------- */

    void Show_GoodJob()
    {
        // remet les panels en "normal"
        go_buttonPause.SetActive(false);
        // Shows the win panel with the creature count as the star count, then saves the result.
        // Each level's stats are a five-letter T/F string: character 0 is the level's own state,
        // characters 1 to 4 stand for 0 to 3 creatures saved.
        s_pausePanel.GoodJob();
        s_pausePanel.PanelMove();
        s_pausePanel.i_creaturesNumber = i_creaturesNumber;
        s_pausePanel.i_startsNumber = i_creaturesNumber;
        s_pausePanel.Check_Creatures();

        // save level avancée		

        string newSave_First = null;
        string newSave_Second = null;

        // checking la barre du niveau correspondant, c'est ptet la premiere fois qu'il le fait, on le set alors a True sur la bestiole 1

        switch (i_creaturesNumber)
        {
            // 0 bestiole
            case 0:
                // Rebuilds the string with one character swapped: 0 creatures sets character 1, 1
                // sets character 2, 2 sets character 3 and 3 sets character 4. "FFFFF" with 2
                // creatures becomes "FFF" + "T" + "F" = "FFFTF"; other characters keep their
                // earlier value.
                newSave_First = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(0, 1);

                newSave_Second = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(2, 3);

                SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] = newSave_First + "T" + newSave_Second;
                break;

            // 1 Bestiole
            case 1:
                newSave_First = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(0, 2);

                newSave_Second = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(3, 2);

                SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] = newSave_First + "T" + newSave_Second;
                break;

            // 2 Bestioles
            case 2:
                newSave_First = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(0, 3);

                newSave_Second = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(4, 1);

                SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] = newSave_First + "T" + newSave_Second;
                break;

            // 3 bestiole
            case 3:
                newSave_First = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel].Substring(0, 4);

                SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] = newSave_First + "T";
                break;
        }

        // marketPub
        if (SaveVar.isNormalMode)
        {
            // Same chapter arithmetic as Init, applied to the level just won.
            int chapitre = 0;
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapitre = SaveVar.currentLevelName / 20 + 1;
            }
            else
                chapitre = SaveVar.currentLevelName / 20;

            // submode outside arcade
            if ((SaveVar.currentLevelName + 1) % 20 != 0 && ((SaveVar.currentLevelName + 1 <= (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)))
            {
                // The last-chapter preference follows the next level within all normal levels:
                // winning level 5 keeps chapter 1, winning level 19 (next is 20) stores chapter 2.
                SaveVar.Instance.prefLastChapterN.val = chapitre;
            }
            else if ((SaveVar.currentLevelName + 1) % 20 == 0 && ((SaveVar.currentLevelName + 1 <= (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)))
            {
                SaveVar.Instance.prefLastChapterN.val = chapitre + 1;
            }

            // The tracked path adds the creature count, so level 41 with 2 creatures gives
            // "goodjob/normal/03/01/02".
            PluginScript.Instance.track("goodjob/normal/" + chapitre.ToString("D2") + "/" + (SaveVar.currentLevelName - ((chapitre - 1) * 20)).ToString("D2") + "/" + i_creaturesNumber.ToString("D2"));
        }
        else if (SaveVar.isHardMode)
        {
            int chapitre = 0;
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapitre = SaveVar.currentLevelName / 20 + 1;
            }
            else
                chapitre = SaveVar.currentLevelName / 20;

            // submode outside arcade
            if ((SaveVar.currentLevelName + 1) % 20 != 0 && ((SaveVar.currentLevelName + 1 <= (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20 * 2)))
            {
                // Hard mode uses the same rule with the level bound doubled.
                SaveVar.Instance.prefLastChapterH.val = chapitre;
            }
            else if ((SaveVar.currentLevelName + 1) % 20 == 0 && ((SaveVar.currentLevelName + 1 <= (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20 * 2)))
            {
                SaveVar.Instance.prefLastChapterH.val = chapitre + 1;
            }

            PluginScript.Instance.track("goodjob/timeattack/" + chapitre.ToString("D2") + "/" + (SaveVar.currentLevelName - ((chapitre - 1) * 20)).ToString("D2") + "/" + i_creaturesNumber.ToString("D2"));
        }

        // si le niveau suivant est "T" (deja tenté mais pas joué), on le passe a "F" pour Faisable !
        if (SaveVar.nextLevel != 0 && SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel + 1].Substring(0, 1) == "T")
        {
            // on récupère toute la fin du string, force qu'elle reste
            newSave_Second = SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel + 1].Substring(1, 4);
            // The next level's first character goes from T to F and the other four are kept, so
            // "TFFFF" becomes "FFFFF".
            SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel + 1] = "F" + newSave_Second;
        }

        // partie achievements ! si on a terminé un pack en NORMAL
        if (SaveVar.isNormalMode && SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] == "FTTTT")
        {
            // Crown check for a normal chapter: all 20 levels must read "FTTTT". Level 45 is
            // chapter 3, so levels 41 to 60 are checked; past the base chapters the same chapter's
            // levels are stored from index 2001 on, here 2041 to 2060.
            int chapter = 0;
            int firstLevel = 0;
            int lastLevel = 0;

            // ==== INIT ==== //
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapter = (SaveVar.currentLevelName / 20) + 1;
            }
            else
                chapter = SaveVar.currentLevelName / 20;


            if (SaveVar.currentLevelName > SaveVar.ChaptersPerMode * 20)
            {
                firstLevel = ((chapter - 1) * 20) + 2001;
                lastLevel = firstLevel + 19;
            }
            else
            {
                firstLevel = ((chapter - 1) * 20) + 1;
                lastLevel = firstLevel + 19;
            }

            bool allAreDone = true;

            // ==== Check TOUT ==== //
            for (int u = firstLevel; u <= lastLevel; u++)
            {
                if (SaveVar.Instance.prefLevelsStats[u] != "FTTTT")
                {
                    allAreDone = false;
                }
            }

            if (allAreDone)
            {
                AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_CrownNormalPack);
            }
        }

        // si on a terminé un pack en HARD
        if (SaveVar.isHardMode && SaveVar.Instance.prefLevelsStats[SaveVar.currentLevel] == "FTTTT")
        {
            // Hard chapters are stored after all normal base levels: their block starts at
            // (chapter - 1 + ChaptersPerMode) * 20 + 1, or with 4001 added past the base chapters.
            int chapter = 0;
            int firstLevel = 0;
            int lastLevel = 0;

            // ==== INIT ==== //
            if (SaveVar.currentLevelName % 20 != 0)
            {
                chapter = (SaveVar.currentLevelName / 20) + 1;
            }
            else
                chapter = SaveVar.currentLevelName / 20;

            if (SaveVar.currentLevelName > SaveVar.ChaptersPerMode * 20)
            {
                firstLevel = ((chapter - 1 + SaveVar.ChaptersPerMode) * 20) + 4001;
                lastLevel = firstLevel + 19;
            }
            else
            {
                firstLevel = ((chapter - 1 + SaveVar.ChaptersPerMode) * 20) + 1;
                lastLevel = firstLevel + 19;
            }

            bool allAreDone = true;

            // ==== Check TOUT ==== //
            for (int u = firstLevel; u <= lastLevel; u++)
            {
                if (SaveVar.Instance.prefLevelsStats[u] != "FTTTT")
                {
                    allAreDone = false;
                }
            }

            if (allAreDone)
            {
                AchievementsManager.Instance.Show_Achievement(AchievementsManager.Achievement.A_CrownHardPack);
            }
        }

        // Pour les tutos du mode normal
        if (SaveVar.Instance != null)
        {
            // Character 0 of prefTuto is cleared by winning normal level 1; characters 1 and 2 are
            // cleared on the same levels that open those tutorials in SetImage.
            if (SaveVar.Instance.prefTuto.val.Substring(0, 1) == "T" && SaveVar.currentLevelName == 1 && SaveVar.isNormalMode)
            {
                newSave_First = SaveVar.Instance.prefTuto.val.Substring(1, 3);
                SaveVar.Instance.prefTuto.val = "F" + newSave_First;
            }

            if (SaveVar.Instance.prefTuto.val.Substring(1, 1) == "T" && SaveVar.currentLevelName == 2 && SaveVar.isNormalMode)
            {
                newSave_First = SaveVar.Instance.prefTuto.val.Substring(0, 1);
                newSave_Second = SaveVar.Instance.prefTuto.val.Substring(2, 2);
                SaveVar.Instance.prefTuto.val = newSave_First + "F" + newSave_Second;
            }

            if (SaveVar.Instance.prefTuto.val.Substring(2, 1) == "T" && SaveVar.currentLevelName == 1 && SaveVar.isHardMode)
            {
                newSave_First = SaveVar.Instance.prefTuto.val.Substring(0, 2);
                newSave_Second = SaveVar.Instance.prefTuto.val.Substring(3, 1);
                SaveVar.Instance.prefTuto.val = newSave_First + "F" + newSave_Second;
            }
            // Fin des tutos
        }
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public IEnumerator End_DelayGJ(float delay)
    {
        // Waits, then shows the win panel unless another panel is already showing.
        yield return new WaitForSeconds(delay);
        if (!s_pausePanel.b_showPanel) Show_GoodJob();
    }
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    IEnumerator End_DelayGO(float delay)
    {
        // b_isEnd is set before the wait, so the timers and checks stop at once while the end
        // animation plays.
        if (!b_isEnd) b_isEnd = true;
        yield return new WaitForSeconds(delay);
        PopupUnityAds popupUA = s_pausePanel.panelUnityAds.GetComponent<PopupUnityAds>();
        // Nothing is shown if another panel is already up when the wait ends.
        if (!s_pausePanel.b_showPanel)
        {
            // In arcade or hard mode with a reward video ready and useUnityAds false, the popup is
            // offered instead of game over and the coroutine stops there.
            if (VideoReward.Instance.IsReady() && (SaveVar.isArcadeMode || SaveVar.isHardMode) && !useUnityAds)
            {
                SaveVar.DebugLog("///WON unity ads ready ? " + VideoReward.Instance.IsReady());
                popupUA.ShowUnityAds();
                PluginScript.Instance.track("unityads/videoready");
                yield break;
            }
            SaveVar.DebugLog("///WON unity ads ready ? " + VideoReward.Instance.IsReady());
            // With no video ready, this path is tracked before game over is shown.
            if (!useUnityAds)
            {
                PluginScript.Instance.track("unityads/novideo");
            }
            Show_GameOver();
        }
    }
    #endregion

    #region End Panel
    /* ------------------------------------------------------------------------------------*\
	|* ---------------------- MENU --------- 			*|
	\* --------------------------------------------------------------------------------- */
    // ------------------------------------------------------------------------------------	
    public void NextLevel()
    {
        // Two jobs: while paused it only resumes play, hiding pub slots 0 to 2 and setting the
        // time scale back to 1. Otherwise it moves to the next level.
        if (b_isPause) // si la pause est active, on quitte la pause
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            go_buttonPause.SetActive(true);
            s_pausePanel.b_showPanel = false;
            s_pausePanel.PanelMove();
            Time.timeScale = 1;
            b_isPause = false;
        }
        else // si la pause n'est pas active... 
        {
            // Chapter of the next level, with the same 20-level arithmetic as Init.
            int chapitre = 0;
            if (SaveVar.nextLevel % 20 != 0)
            {
                chapitre = SaveVar.nextLevel / 20 + 1;
            }
            else
                chapitre = SaveVar.nextLevel / 20;

            int valueU = 0;
            int plusLevel = 0;

            // valueU and plusLevel turn a level name into a stats index: normal base levels use
            // the name, normal extra levels add 2000, hard base levels add ChaptersPerMode * 20,
            // hard extra levels add that plus 4000. These match the offsets in the crown checks.
            if (SaveVar.isNormalMode && !SaveVar.isHardMode)
            {
                if (chapitre <= SaveVar.ChaptersPerMode)
                {
                    valueU = 0;
                    plusLevel = 0;
                }
                else
                {
                    valueU = 0;
                    plusLevel = 2000;
                }
            }
            else if (SaveVar.isHardMode && !SaveVar.isNormalMode)
            {
                if (chapitre <= SaveVar.ChaptersPerMode)
                {
                    valueU = 1;
                    plusLevel = 0;
                }
                else
                {
                    valueU = 1;
                    plusLevel = 4000;
                }
            }

            if (SaveVar.isNormalMode)
            {
                // Advances only while the current level is below the last one; at the last level
                // nextLevel becomes 0 and no reset happens.
                if (SaveVar.currentLevelName < (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)
                {
                    // Hard level 5 with ChaptersPerMode at 5 gets stats index 5 + 100 = 105, then
                    // the level name becomes 5 and nextLevel becomes 6.
                    SaveVar.currentLevel = SaveVar.nextLevel + (SaveVar.ChaptersPerMode * 20 * valueU) + plusLevel;
                    SaveVar.currentLevelName = SaveVar.nextLevel;
                    SaveVar.nextLevel++;

                    // Rotation count, columns, rows and deviations all come from the new level
                    // name before LevelGenerator rebuilds the board.
                    SaveVar.Instance.Change_NumberRotate(SaveVar.currentLevelName);
                    // The board width follows the chapter, as in the levels menu: level 20 gives 1,
                    // level 21 gives 2.
                    SaveVar.Instance.Change_XPipes((((SaveVar.currentLevelName - 1) / 20) + 1));
                    SaveVar.Instance.Change_YPipes(SaveVar.currentLevelName);
                    SaveVar.Instance.ChangeDeviations(SaveVar.currentLevelName);

                    // A win panel that is still open is closed and the time scale set to 1 before
                    // the rebuild.
                    if (s_pausePanel.b_showPanel)
                    {
                        go_buttonPause.SetActive(true);
                        s_pausePanel.b_showPanel = false;
                        s_pausePanel.PanelMove();
                        Time.timeScale = 1;
                    }
                    // Rebuilds the board, which starts a new round.
                    LevelGenerator.Instance.Reset();
                }
                else
                {
                    SaveVar.nextLevel = 0;
                }
            }
            if (SaveVar.isHardMode)
            {
                if (SaveVar.currentLevelName < (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode) * 20)
                {
                    SaveVar.DebugLog("chapitre : " + chapitre + "; level name : " + SaveVar.currentLevelName +
                        "; level : " + SaveVar.currentLevel + "; next level : " + SaveVar.nextLevel);
                    // Same advance as normal mode, logged first, using the hard-mode stats
                    // offsets.
                    SaveVar.currentLevel = SaveVar.nextLevel + (SaveVar.ChaptersPerMode * 20 * valueU) + plusLevel;
                    SaveVar.currentLevelName = SaveVar.nextLevel;
                    SaveVar.nextLevel++;

                    SaveVar.Instance.Change_NumberRotate(SaveVar.currentLevelName);
                    SaveVar.Instance.Change_XPipes((((SaveVar.currentLevelName - 1) / 20) + 1));
                    SaveVar.Instance.Change_YPipes(SaveVar.currentLevelName);
                    SaveVar.Instance.ChangeDeviations(SaveVar.currentLevelName);

                    if (s_pausePanel.b_showPanel)
                    {
                        go_buttonPause.SetActive(true);
                        s_pausePanel.b_showPanel = false;
                        s_pausePanel.PanelMove();
                        Time.timeScale = 1;
                    }
                    LevelGenerator.Instance.Reset();
                }
                else
                {
                    SaveVar.nextLevel = 0;
                }
            }
        }
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void Replay()
    {
        // Closes any open panel first so play resumes at normal speed.
        if (s_pausePanel.b_showPanel)
        {
            go_buttonPause.SetActive(true);
            s_pausePanel.b_showPanel = false;
            s_pausePanel.PanelMove();
            Time.timeScale = 1;
            b_isPause = false;
        }

        // Only non-arcade modes mark the rebuild as a replay.
        if (!LevelGenerator.isArcadeMode)
        {
            SaveVar.b_isReplay = true;
        }

        LevelGenerator.Instance.Reset();
        // If the pause flag is still set after the rebuild, the pause panel is closed again.
        if (b_isPause)
        {
            go_buttonPause.SetActive(true);
            s_pausePanel.b_showPanel = false;
            s_pausePanel.PanelMove();
            Time.timeScale = 1;
            b_isPause = false;
        }
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void Home()
    {
        // Only writes a log line.
        SaveVar.DebugLog("HOME");
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void Show_Pause()
    {
        // Pause is refused once the round has ended, so it cannot sit on top of the end panels.
        if (!b_isEnd)
        {
            go_buttonPause.SetActive(false);
            s_pausePanel.Pause();
            s_pausePanel.PanelMove();
            b_isPause = true;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Leaving the app during play opens the pause panel; returning does not close it.
        if (pauseStatus && !b_isEnd && !b_isPause)
        {
            go_buttonPause.SetActive(false);
            s_pausePanel.Pause();
            s_pausePanel.PanelMove();
            b_isPause = true;
        }
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void Show_GameOver()
    {
        // Clearing useUnityAds here is what End_DelayGO checks before offering the video popup.
        go_buttonPause.SetActive(false);
        s_pausePanel.GameOver();
        s_pausePanel.PanelMove();
        useUnityAds = false;
    }
    #endregion

    #region Explosion Narguilé
    /* ----------------------------------------------------------------------------------------*\
	|* ---------------------- PARTIE CONTRE LA MONTRE : NARGUILLE --------- 					 *|
	\* ----------------------------------------------------------------------------------------- */

    public void Arcade_SecondeChance()
    {
        // On remet toutes les images à normal
        if (particle_explosion.gameObject.activeSelf)
        {
            particle_smoke.Stop();
            particle_smoke.gameObject.SetActive(false);
            particle_explosion.Stop();
            particle_explosion.gameObject.SetActive(false);
        }

        if (!s_leftGauge.t_botGauge.gameObject.activeSelf)
        {
            s_leftGauge.t_botGauge.gameObject.SetActive(true);
        }
        if (!s_rightGauge.t_topGauge.gameObject.activeSelf)
        {
            s_rightGauge.t_topGauge.gameObject.SetActive(true);
        }

        // Avoir une deuxième chance
        f_timer = 0.0f;
        // Clearing b_isEnd lets Update run the arcade timer again.
        b_isEnd = false;

        // Mode arcade, mouvement des tuyaux encore possible

        characterSpine.ResetChar();
        ResetExplosion();
        AS_ambiance.Play();
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void Reset()
    {
        #region Reset Jauges (About sons)
        // Full reset between rounds: gauges, explosion effects, path lists, counters, score, bonus
        // state, tutorial count, character, UIManager and pause panel. canShow_LoadPanel and the
        // useUnityAds flag are left as they are.
        s_leftGauge.ClearAll();
        s_rightGauge.ClearAll();
        #endregion

        #region About temps
        // On remet toutes les images à normal

        if (particle_explosion.gameObject.activeSelf)
        {
            particle_smoke.Stop();
            particle_smoke.gameObject.SetActive(false);
            particle_explosion.Stop();
            particle_explosion.gameObject.SetActive(false);
        }

        if (!s_leftGauge.t_botGauge.gameObject.activeSelf)
        {
            s_leftGauge.t_botGauge.gameObject.SetActive(true);
        }
        if (!s_rightGauge.t_topGauge.gameObject.activeSelf)
        {
            s_rightGauge.t_topGauge.gameObject.SetActive(true);
        }
        #endregion

        #region Reset
        // The round's start and end pipes are forgotten; the next board sets them again.
        s_startPipe = s_endPipe = null;

        l_allConnected.Clear();
        l_forgetPipeDet.Clear();

        // Creatures, saved count and water counters go to 0, and i_maxStars goes back to 3 for the
        // timed mode.
        creaturesDispo = i_creaturesNumber = end_NumberPipe = end_NumberPipeInstant = 0;
        i_maxStars = 3;

        f_timer = 0;
        score = 0;
        // The score label is rebuilt from the translated word, as in "Score : 0".
        label_Score.text = ts_score.str + " : " + score.ToString();

        l_allFatPipes.Clear();
        l_startPipe.Clear();
        l_endPipe.Clear();

        b_isEnd = false;
        // Lets the next first image pass close loading and open tutorials again.
        b_isFirstLaunch = true;

        TutoArcade_NumberEnds = 0;
        arcade_numberBlockedPipes = arcade_numberBonus = 0;
        spawnHammer = false;
        takeHammer = false;
        takeTimer = false;
        // The multiplier and its snapshot both restart at 1.
        coefMultiplocator_score = currentCoefMultiplicator = 1;
        characterSpine.ResetChar();

        // Reset l'UIManager
        UIManager.Instance.Reset();
        s_pausePanel.Reset();

        #endregion
    }

    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    // ------------------------------------------------------------------------------------
    public void ARCADE_GoDestroy()
    {
        // Runs after a cleared arcade path: it shows and sounds the bonus, gives time back, drops
        // the cleared pipes and compacts each column. It then refills the empty cells, seeds one
        // bonus or tutorial item, and attaches EndMoving to the last tween so connections are
        // checked again once the pipes land.
        TutoArcade_NumberEnds++;
        // faire tomber des pipes

        // sons (pour les bonus)
        if (takeHammer || takeTimer || currentCoefMultiplicator != 1)
        {
            // The label text is set in order hammer, time, x2, so a later bonus overwrites an
            // earlier one: with hammer and x2 the label reads "x2". The hammer sound plays only
            // without the timer, and the x2 sound only when neither was taken.
            bonusType.gameObject.SetActive(true);
            bonusType.GetComponent<TweenScale>().PlayForward();
            bonusType.GetComponent<TweenAlpha>().PlayForward();
            if (takeHammer)
            {
                bonusType.text = ts_hammer.str;
                if (SaveVar.Instance.prefSounds.val && !takeTimer) SoundEventManager.I.Play(refBonusHammer);
            }
            if (takeTimer)
            {
                bonusType.text = ts_time.str;
                if (SaveVar.Instance.prefSounds.val) SoundEventManager.I.Play(refBonusTimer);
            }
            if (currentCoefMultiplicator != 1)
            {
                bonusType.text = "x" + currentCoefMultiplicator.ToString();
                if (SaveVar.Instance.prefSounds.val && !takeHammer && !takeTimer)
                {
                    SoundEventManager.I.Play(refBonusX2);
                }
            }
        }
        else
        {
            // A plain clear with no bonus only plays the point sound.
            if (SaveVar.Instance.prefSounds.val) SoundEventManager.I.Play(refPoint, 0.0f);
        }

        PipeScript pipeScript = null;
        PipeScript pipeScriptFuture = null;
        FilledRenderer3D baseTexture;
        bool movePipe = false;
        // on controle le script arcade qui est attribué dans la fonction Check_ConnectToValve_ARCADE() 
        takeHammer = false;
        // The multiplier goes back to 1 only after the label has read it.
        coefMultiplocator_score = currentCoefMultiplicator = 1;

        int pointCtn = 0;
        // A timer bonus restarts the clock. Otherwise 7.5% of the limit is given back, never below
        // 0: with a 40 s limit 3 s come off, so 10 s becomes 7 s and 2 s becomes 0.
        if (takeTimer)
        {
            f_timer = 0.0f;
            takeTimer = false;
        }
        else
        {
            if (f_timer < maxTime_Timer / 100.0f * 7.5f)
            {
                f_timer = 0f;
            }
            else
                f_timer -= maxTime_Timer / 100.0f * 7.5f;
        }

        // on boucle le nombre de pipes qu'on a à détruire
        for (int i = 0; i < l_ARCADE_allNeedToDestroy.Count; i++)
        {
            // Each cleared pipe is emptied, and a copy from the end of the stock pool takes its
            // sprite and angle. The copy sits one unit further in local z and falls with physics.
            // The integer Random.Range gives x from -10 to 9 and y from -10 to 4, and
            // RemoveFallingPipe removes the copy after 5 seconds.
            if (l_ARCADE_allNeedToDestroy[i] != null)
            {
                // on le definie pour les opérations de déplacements
                pipeScript = l_ARCADE_allNeedToDestroy[i].GetComponent<PipeScript>();

                baseTexture = pipeScript.GetComponentInChildren<FilledRenderer3D>();
                baseTexture.GetComponent<EnergyBar>().valueCurrent = 0;

                GameObject go_FallPipe = l_stockPipesCopies[l_stockPipesCopies.Count - 1];
                go_FallPipe.SetActive(true);
                l_fallingPipes.Add(go_FallPipe);
                l_stockPipesCopies.RemoveAt(l_stockPipesCopies.Count - 1);
                go_FallPipe.GetComponent<UISprite>().spriteName = baseTexture.name;
                go_FallPipe.transform.position = pipeScript.transform.position;
                go_FallPipe.transform.localPosition += new Vector3(0, 0, 1);
                go_FallPipe.GetComponent<Rigidbody>().isKinematic = false;
                // la fonction se stop delta time si timeScale = 0 il me semble (niveau 9)

                StartCoroutine(go_FallPipe.GetComponent<RemoveFallingPipe>().Delay_Remove(5f));
                go_FallPipe.GetComponent<RemoveFallingPipe>().water.color = c_startWaterColor;
                go_FallPipe.GetComponent<RemoveFallingPipe>().water.spriteName = go_FallPipe.GetComponent<UISprite>().spriteName + "_fluid";
                go_FallPipe.transform.eulerAngles = baseTexture.transform.eulerAngles;

                if (pipeScript.currentParticle != null)
                {
                    pipeScript.currentParticle.GetComponent<ParticleSystem>().Stop();
                }

                float randomDirX = Random.Range(-10, 10);
                float randomDirY = Random.Range(-10, 5);
                go_FallPipe.GetComponent<Rigidbody>().AddForce(new Vector3(randomDirX, randomDirY, 0), ForceMode.Impulse);

                // bonus
                if (pipeScript.bonusID != -1)
                {
                    // A bonus on a dropped pipe leaves the board, so the bonus count goes down.
                    arcade_numberBonus--;
                }

                // Marks the cell as empty for the compaction below.
                pipeScript.b_isFalling = true;
            }
        }

        // on remplit les cases
        if (TutoArcade_NumberEnds < 5)
        {
            // bonus if tuto
            randomBonusTuto = Random.Range(0, LevelGenerator.x_pipes);
            bonusTutoDone = false;
        }
        else
        {
            if (arcade_numberBlockedPipes >= arcade_maxBlockedPipes)
            {
                randomNewHammer = Random.Range(0, LevelGenerator.x_pipes);
            }
            else
            if (arcade_numberBonus == 0)
            {
                randomNewBonus = Random.Range(0, LevelGenerator.x_pipes);
            }
        }
        // Cells are row-major in l_allPipes: with 5 columns, row 2 of column 3 is index 2 * 5 + 3
        // = 13. Each column is handled on its own.
        for (int u = 0; u < LevelGenerator.x_pipes; u++)
        {
            for (int o = 0; o < LevelGenerator.y_pipes; o++)
            {
                pipeScript = LevelGenerator.Instance.l_allPipes[(o * LevelGenerator.x_pipes) + u].GetComponent<PipeScript>();

                baseTexture = pipeScript.GetComponentInChildren<FilledRenderer3D>();

                // UI
                pipeScript.b_isMoving = true;
                movePipe = false;
                pointCtn = 0;

                // An empty cell takes the contents of the first non-empty cell in a later row of
                // the same column, which then becomes empty. With row 1 empty, row 1 takes row 2,
                // row 2 takes row 3, and the last row stays empty for refilling.
                if (pipeScript.b_isFalling)
                {
                    // pour decaler les pipes vers le bas si besoin 
                    for (int i = o + 1; i < LevelGenerator.y_pipes; i++)
                    {
                        if (!movePipe)
                        {
                            pipeScriptFuture = LevelGenerator.Instance.l_allPipes[(i * LevelGenerator.x_pipes) + u].GetComponent<PipeScript>();
                            FilledRenderer3D futureBaseTexture = pipeScriptFuture.GetComponentInChildren<FilledRenderer3D>();

                            if (!pipeScriptFuture.b_isFalling)
                            {
                                // on update la position du script PipeScript
                                if (pipeScript.SPR_pipe != null)
                                {
                                    // Sprite, angle, name, block state, bonus and texture id are
                                    // copied together, because the connection checks and the
                                    // blocked-pipe code read them from this cell.
                                    pipeScript.SPR_pipe.spriteName = pipeScriptFuture.SPR_pipe.spriteName;
                                }

                                // Baseline != SPR !
                                baseTexture.GetComponent<EnergyBar>().valueCurrent = 0;
                                baseTexture.transform.eulerAngles = futureBaseTexture.transform.eulerAngles;
                                baseTexture.gameObject.name = futureBaseTexture.gameObject.name;
                                pipeScript.isBlockedPipe = pipeScriptFuture.isBlockedPipe;
                                pipeScript.bonusID = pipeScriptFuture.bonusID;
                                pipeScript.baseTextureID = pipeScriptFuture.baseTextureID;

                                if (pipeScript.bonusID == -1)
                                {
                                    pipeScript.TP_bonus.gameObject.SetActive(false);
                                }
                                else
                                {
                                    pipeScript.TP_bonus.gameObject.SetActive(true);
                                    pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[pipeScript.bonusID];
                                }

                                // The rotation tween and game state are rebuilt from the copied
                                // values.
                                pipeScript.InitRotateTween();
                                pipeScript.InitGame();

                                // on passe les booleens à faux
                                pipeScriptFuture.b_isFalling = true;
                                pipeScript.b_isFalling = false;

                                // on regle le tween
                                pipeScript.TP_pipe.ResetToBeginning();
                                // The tween starts at the source cell's height relative to this
                                // one and ends at 0, so the pipe slides into place from where it
                                // was.
                                pipeScript.TP_pipe.from = new Vector3(0, pipeScriptFuture.transform.localPosition.y - pipeScript.transform.localPosition.y, 0);
                                pipeScript.TP_pipe.to = new Vector3(0, 0, 0);
                                pipeScript.TP_pipe.PlayForward();

                                // The bonus icon starts from the source cell's position and tweens
                                // to its own.
                                pipeScript.TP_bonus.transform.position = pipeScriptFuture.transform.position;
                                pipeScript.TP_bonus.from = pipeScript.TP_bonus.transform.localPosition;
                                pipeScript.TP_bonus.ResetToBeginning();
                                pipeScript.TP_bonus.PlayForward();
                                movePipe = true;
                            }

                            pointCtn++;
                        }
                    }
                }
            }

            // foreach
            for (int o = 0; o < LevelGenerator.y_pipes; o++)
            {
                // Every cell in the column loses its water and canPass. Cells still empty after
                // compaction become plain new pipes with no block and no bonus. They tween down
                // from y_pipes + 3 above their place.
                pipeScript = LevelGenerator.Instance.l_allPipes[(o * LevelGenerator.x_pipes) + u].GetComponent<PipeScript>();

                pipeScript.GetComponentInChildren<EnergyBar>().valueCurrent = 0;
                pipeScript.canPass = false;

                if (pipeScript.b_isFalling)
                {
                    // Named "pipe" and unblocked so no state from the pipe that fell carries over.
                    pipeScript.GetComponentInChildren<FilledRenderer3D>().gameObject.name = "pipe";
                    if (pipeScript.isBlockedPipe) pipeScript.isBlockedPipe = false;
                    if (pipeScript.bonusID != -1)
                    {
                        pipeScript.bonusID = -1;
                        pipeScript.TP_bonus.gameObject.SetActive(false);
                    }

                    pipeScript.InitRotateTween();
                    pipeScript.InitGame();

                    pipeScript.Init();

                    pipeScript.b_isFalling = false;

                    pipeScript.TP_pipe.ResetToBeginning();
                    pipeScript.TP_pipe.from = new Vector3(0, LevelGenerator.y_pipes + 3, 0);
                    pipeScript.TP_pipe.to = new Vector3(0, 0, 0);
                    pipeScript.TP_pipe.PlayForward();

                    pipeScript.TP_bonus.ResetToBeginning();
                    pipeScript.TP_bonus.transform.position = pipeScript.TP_pipe.transform.position;
                    pipeScript.TP_bonus.from = pipeScript.TP_bonus.transform.localPosition;
                    pipeScript.TP_bonus.PlayForward();

                    // tuto pour le premier passage !
                    if (TutoArcade_NumberEnds < 5 && !bonusTutoDone && u == randomBonusTuto)
                    {
                        // On spawn un bonus
                        if (TutoArcade_NumberEnds == 1)
                        {
                            // Tutorial items, one per call in the chosen column: x2 after clear 1,
                            // time after clear 2, a blocked pipe after clear 3, a hammer after
                            // clear 4. EndMoving opens the panel for each.
                            pipeScript.bonusID = 0;
                            // bonus x2
                            pipeScript.TP_bonus.gameObject.SetActive(true);
                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[0];
                            arcade_numberBonus++;
                        }
                        else if (TutoArcade_NumberEnds == 2)
                        {
                            pipeScript.bonusID = 1;

                            //bonus time
                            pipeScript.TP_bonus.gameObject.SetActive(true);
                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[1];
                            arcade_numberBonus++;
                        }
                        else if (TutoArcade_NumberEnds == 3)
                        {
                            // The blocked sprite is chosen by the pipe's renderer name: straight,
                            // cross and curve give baseTextureID 0, 1 and 2 and their "_blocked"
                            // sprites.
                            pipeScript.isBlockedPipe = true;

                            switch (pipeScript.GetComponentInChildren<FilledRenderer3D>().gameObject.name)
                            {
                                case "pipe_straight":
                                    pipeScript.baseTextureID = 0;
                                    if (pipeScript.SPR_pipe != null)
                                    {
                                        pipeScript.SPR_pipe.spriteName = "pipe_straight_blocked";
                                    }
                                    break;
                                case "pipe_cross":
                                    pipeScript.baseTextureID = 1;
                                    if (pipeScript.SPR_pipe != null)
                                    {
                                        pipeScript.SPR_pipe.spriteName = "pipe_cross_blocked";
                                    }
                                    break;
                                case "pipe_curve":
                                    pipeScript.baseTextureID = 2;
                                    if (pipeScript.SPR_pipe != null)
                                    {
                                        pipeScript.SPR_pipe.spriteName = "pipe_curve_blocked";
                                    }
                                    break;
                            }

                            if (pipeScript.SPR_pipe == null)
                            {
                                // Without a SPR_pipe sprite, the blocked look comes from modele at
                                // the texture id plus 8.
                                pipeScript.GetComponentInChildren<FilledRenderer3D>().atlasTexturesForeground = modele[pipeScript.baseTextureID + 8].atlasTexturesForeground;
                            }
                            // Blocked pipes are worth 50 points, and the blocked count rises
                            // toward arcade_maxBlockedPipes.
                            pipeScript.points = 50;

                            // on rajoute un pipe bloqué
                            arcade_numberBlockedPipes++;
                        }
                        else if (TutoArcade_NumberEnds == 4)
                        {
                            pipeScript.bonusID = 2;

                            // bonus hammer
                            pipeScript.TP_bonus.gameObject.SetActive(true);
                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[2];
                            arcade_numberBonus++;
                        }
                        bonusTutoDone = true;
                    }
                    else if (TutoArcade_NumberEnds >= 5)
                    {
                        // si le nombre de pipe bloqués et le maximum 
                        if (arcade_numberBlockedPipes >= arcade_maxBlockedPipes && u == randomNewHammer && !spawnHammer)
                        {
                            // A hammer is placed in the chosen column only on an unblocked cell,
                            // and spawnHammer stops a second one while blocked pipes stay at the
                            // maximum.
                            if (!pipeScript.isBlockedPipe)
                            {
                                pipeScript.bonusID = 2;

                                // bonus hammer
                                pipeScript.TP_bonus.gameObject.SetActive(true);
                                pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[2];
                                arcade_numberBonus++;
                                spawnHammer = true;
                            }
                        }
                        else if (arcade_numberBlockedPipes < arcade_maxBlockedPipes)
                        {
                            // Dropping below the maximum allows the next hammer to be placed.
                            spawnHammer = false;
                            if (arcade_numberBonus == 0 && u == randomNewBonus)
                            {
                                if (!pipeScript.isBlockedPipe)
                                {
                                    // Six equal outcomes: 0, 3 and 5 give x2 (one half), 2 and 4
                                    // give a hammer (one third), 1 gives time (one sixth).
                                    int val = Random.Range(0, 6);

                                    arcade_numberBonus++;

                                    switch (val)
                                    {
                                        case 0:
                                            pipeScript.bonusID = 0;
                                            // bonus x2
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[0];
                                            break;

                                        case 1:
                                            pipeScript.bonusID = 1;

                                            //bonus time
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[1];
                                            break;

                                        case 2:
                                            pipeScript.bonusID = 2;

                                            // bonus hammer
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[2];
                                            break;
                                        case 3:
                                            pipeScript.bonusID = 0;
                                            // bonus x2
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[0];
                                            break;

                                        case 4:
                                            pipeScript.bonusID = 2;

                                            // bonus hammer
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[2];
                                            break;
                                        case 5:
                                            pipeScript.bonusID = 0;
                                            // bonus x2
                                            pipeScript.TP_bonus.gameObject.SetActive(true);
                                            pipeScript.TP_bonus.GetComponent<UISprite>().spriteName = bonus[0];
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // pipeScript now holds the last cell of the last column, so EndMoving runs when that
        // pipe's fall tween finishes.
        pipeScript.TP_pipe.onFinished.Add(new EventDelegate(this, "EndMoving"));
        // Water counters, multiplier and bonus flags restart, and b_isEnd is cleared so the timer
        // resumes.
        end_NumberPipe = end_NumberPipeInstant = 0;
        coefMultiplocator_score = 1;
        takeHammer = false;
        takeTimer = false;
        b_isEnd = false;

        // Emptied because every listed pipe has now been dropped and refilled.
        l_ARCADE_allNeedToDestroy.Clear();
    }

    public void EndMoving()
    {
        // After the pipes land, moving flags are cleared and renderers without smooth change are
        // switched off. Then the arcade check runs again, since the refill may already connect a
        // start to an end.
        for (int i = 0; i < LevelGenerator.Instance.l_allPipes.Count; i++)
        {
            PipeScript pipe = LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>();
            if (pipe.b_isMoving)
            {
                pipe.b_isMoving = false;
            }
            if (!pipe.GetComponentInChildren<FilledRenderer3D>().effectSmoothChange)
            {
                pipe.GetComponentInChildren<FilledRenderer3D>().enabled = false;
            }
        }
        Check_ConnectToValve_ARCADE();
        // Tuto
        if (SaveVar.Instance.prefTuto.val.Substring(3, 1) == "T")
        {
            // Clears 1 to 4 open the x2, time, blocked-pipe and hammer tutorials, matching the
            // items ARCADE_GoDestroy placed.
            if (TutoArcade_NumberEnds == 1)
            {
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.AR_x2;
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
            }
            if (TutoArcade_NumberEnds == 2)
            {
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.AR_Timer;
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
            }
            if (TutoArcade_NumberEnds == 3)
            {
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.AR_BlockedPipe;
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
            }
            if (TutoArcade_NumberEnds == 4)
            {
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().type = TutoPanel.parametters.AR_Hammer;
                s_pausePanel.panelTuto.GetComponent<TutoPanel>().TutoParametters();
            }

            // After the fourth clear, character 3 of prefTuto is set to F, so "FFFT" becomes
            // "FFFF" and the arcade tutorial does not run again.
            if (TutoArcade_NumberEnds > 4)
            {
                string tmpTuto = SaveVar.Instance.prefTuto.val.Substring(0, 3);

                SaveVar.Instance.prefTuto.val = tmpTuto + "F";
            }
        }
    }
    #endregion

    #region SFX
    /* ------------------------------------------------------------------------------------*\
	|* ---------------------- SFX --------- 																						*|
	\* --------------------------------------------------------------------------------- */

    public void sfxPipeRotate()
    {
        // Rotation sound, only when sounds are on.
        if (SaveVar.Instance.prefSounds.val) SoundEventManager.I.Play(refMove);
    }

    public void sfxCreatureSaved(int number_creatureSaved)
    {
        // A save right after another is delayed 0.2 s so the two sounds do not overlap. Each case
        // picks the creature clip for 1, 2 or 3; any other number plays nothing.
        float castDelayPerDeleteBestiole = 0f;
        switch (number_creatureSaved)
        {
            case 1:
                if (SaveVar.Instance.prefSounds.val)
                {
                    if (canPlay_CatchBestiole)
                    {
                        castDelayPerDeleteBestiole = 0;
                    }
                    else
                    {
                        castDelayPerDeleteBestiole = 0.2f;
                    }
                    SoundEventManager.I.Play(refBestiole1, castDelayPerDeleteBestiole);
                    SoundEventManager.I.Play(refCatchBubble, castDelayPerDeleteBestiole);
                    // The guard stays up for the delay plus 0.2 s, so back-to-back saves keep
                    // their spacing.
                    StartCoroutine(DelayPlay_CatchBestiole(castDelayPerDeleteBestiole + 0.2f));
                }
                break;

            case 2:
                if (SaveVar.Instance.prefSounds.val)
                {
                    if (canPlay_CatchBestiole)
                    {
                        castDelayPerDeleteBestiole = 0;
                    }
                    else
                    {
                        castDelayPerDeleteBestiole = 0.2f;
                    }
                    SoundEventManager.I.Play(refBestiole2, castDelayPerDeleteBestiole);
                    SoundEventManager.I.Play(refCatchBubble, castDelayPerDeleteBestiole);
                    StartCoroutine(DelayPlay_CatchBestiole(castDelayPerDeleteBestiole + 0.2f));
                }
                break;

            case 3:
                if (SaveVar.Instance.prefSounds.val)
                {
                    if (canPlay_CatchBestiole)
                    {
                        castDelayPerDeleteBestiole = 0;
                    }
                    else
                    {
                        castDelayPerDeleteBestiole = 0.2f;
                    }
                    SoundEventManager.I.Play(refBestiole3, castDelayPerDeleteBestiole);
                    SoundEventManager.I.Play(refCatchBubble, castDelayPerDeleteBestiole);
                    StartCoroutine(DelayPlay_CatchBestiole(castDelayPerDeleteBestiole + 0.2f));
                }
                break;
        }
    }

    IEnumerator DelayPlay_CatchBestiole(float delay)
    {
        // The flag is lowered at once and raised again after the delay.
        canPlay_CatchBestiole = false;
        yield return new WaitForSeconds(delay);
        if (!canPlay_CatchBestiole)
        {
            canPlay_CatchBestiole = true;
        }
    }

    public void sfxWater_Play()
    {
        AS_water.Play();
        // Outside arcade the ambiance stops while water runs; in arcade it keeps playing because
        // the round goes on.
        if (!SaveVar.isArcadeMode) AS_ambiance.Stop();
    }

    public void sfxWater_Stop()
    {
        AS_water.Stop();
    }

    public void WaterColor()
    {
        // Picks one colour at random from randomWaterColor for the water.
        int colorRandom = Random.Range(0, randomWaterColor.Length);

        c_startWaterColor = randomWaterColor[colorRandom];
    }

    public void ResetBonus_label()
    {
        // If the label is fully grown it shrinks and fades back; otherwise it is hidden straight
        // away.
        if (bonusType.transform.localScale == bonusType.GetComponent<TweenScale>().to)
        {
            bonusType.GetComponent<TweenScale>().PlayReverse();
            bonusType.GetComponent<TweenAlpha>().PlayReverse();
        }
        else
        {
            bonusType.gameObject.SetActive(false);
        }
    }

    void ExplosePipes()
    {
        // Arcade explosion: each pipe keeps its sprite in initSprite, then a roll from 0 to 8
        // decides its fate. 1, 3 and 7 swap in a broken sprite; 0, 2 and 8 hide it; 4, 5 and 6
        // leave it alone. The loop stops one short of the list's end, as ResetExplosion does, so
        // both touch the same pipes.
        particle_explosion.gameObject.SetActive(true);
        particle_explosion.Play();
        particle_smoke.gameObject.SetActive(true);

        for (int i = 0; i < LevelGenerator.Instance.l_allPipes.Count - 1; i++)
        {
            LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().initSprite = LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().TP_pipe.GetComponentInChildren<UISprite>().spriteName;
            int randomValue = Random.Range(0, 9);
            switch (randomValue)
            {
                case 1:
                    LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().TP_pipe.GetComponentInChildren<UISprite>().spriteName = "pipe_blocked02";
                    break;
                case 3:
                    LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().TP_pipe.GetComponentInChildren<UISprite>().spriteName = "pipe_straight_03";
                    break;
                case 7:
                    LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>().TP_pipe.GetComponentInChildren<UISprite>().spriteName = "pipe_straight_05";
                    break;
                case 0:
                case 2:
                case 8:
                    LevelGenerator.Instance.l_allPipes[i].SetActive(false);
                    break;
            }
        }

        // One random segment per gauge breaks and empties. On the left, segments with a lower
        // index are hidden; on the right, those with a higher index are hidden.
        int randomGauge_Left = Random.Range(0, s_leftGauge.l_allGaugeSelected.Count);
        int randomGauge_Right = Random.Range(0, s_rightGauge.l_allGaugeSelected.Count);
        for (int i = s_leftGauge.l_allGaugeSelected.Count - 1; i >= 0; i--)
        {
            if (i == randomGauge_Left)
            {
                s_leftGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().spriteName = "gauge_broken";
                s_leftGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().flip = UIBasicSprite.Flip.Vertically;
                s_leftGauge.l_allGaugeSelected[i].GetComponent<FilledRenderer3D>().effectSmoothChange = false;
                s_leftGauge.l_allGaugeSelected[i].GetComponent<EnergyBar>().valueCurrent = 0;
            }
            else if (i < randomGauge_Left)
            {
                s_leftGauge.l_allGaugeSelected[i].SetActive(false);
            }
        }
        bubbleLeft.gameObject.SetActive(false);
        s_leftGauge.t_botGauge.gameObject.SetActive(false);
        // The smoke starts at the broken left segment.
        particle_smoke.transform.position = s_leftGauge.l_allGaugeSelected[randomGauge_Left].transform.position;
        particle_smoke.Play();
        for (int i = 0; i < s_rightGauge.l_allGaugeSelected.Count; i++)
        {
            if (i == randomGauge_Right)
            {
                s_rightGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().spriteName = "gauge_broken";
                s_rightGauge.l_allGaugeSelected[i].GetComponent<FilledRenderer3D>().effectSmoothChange = false;
                s_rightGauge.l_allGaugeSelected[i].GetComponent<EnergyBar>().valueCurrent = 0;
            }
            else if (i > randomGauge_Right)
            {
                s_rightGauge.l_allGaugeSelected[i].SetActive(false);
            }
        }
        s_rightGauge.t_topGauge.gameObject.SetActive(false);

    }

    /// <summary>
    /// Undoes ExplosePipes for the same pipes: each is shown again with its saved sprite. Blocked
    /// pipes go back to plain sprites and lower the blocked count. The left gauge is refilled to
    /// 100 and the right emptied to 0.
    /// </summary>
    void ResetExplosion()
    {
        for (int i = 0; i < LevelGenerator.Instance.l_allPipes.Count - 1; i++)
        {
            LevelGenerator.Instance.l_allPipes[i].SetActive(true);
            PipeScript tempPipeScript = LevelGenerator.Instance.l_allPipes[i].GetComponent<PipeScript>();
            tempPipeScript.TP_pipe.GetComponentInChildren<UISprite>().spriteName = tempPipeScript.initSprite;
            if (tempPipeScript.isBlockedPipe)
            {
                switch (tempPipeScript.GetComponentInChildren<FilledRenderer3D>().gameObject.name)
                {
                    case "pipe_straight":
                        SaveVar.DebugLog(tempPipeScript.name + "est straight " + tempPipeScript.SPR_pipe);
                        tempPipeScript.baseTextureID = 0;
                        if (tempPipeScript.SPR_pipe != null)
                        {
                            tempPipeScript.SPR_pipe.spriteName = "pipe_straight";
                        }
                        break;
                    case "pipe_cross":
                        SaveVar.DebugLog(tempPipeScript.name + "est cross " + tempPipeScript.SPR_pipe);
                        tempPipeScript.baseTextureID = 1;
                        if (tempPipeScript.SPR_pipe != null)
                        {
                            tempPipeScript.SPR_pipe.spriteName = "pipe_cross";
                        }
                        break;
                    case "pipe_curve":
                        SaveVar.DebugLog(tempPipeScript.name + "est curve " + tempPipeScript.SPR_pipe);
                        tempPipeScript.baseTextureID = 2;
                        if (tempPipeScript.SPR_pipe != null)
                        {
                            tempPipeScript.SPR_pipe.spriteName = "pipe_curve";
                        }
                        break;
                }
                // Each unblocked pipe lowers the blocked count, so the hammer and bonus choice in
                // ARCADE_GoDestroy starts from the new count.
                arcade_numberBlockedPipes--;
                tempPipeScript.isBlockedPipe = false;
            }
        }
        for (int i = s_leftGauge.l_allGaugeSelected.Count - 1; i >= 0; i--)
        {
            s_leftGauge.l_allGaugeSelected[i].SetActive(true);
            s_leftGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().spriteName = "gauge_valve";
            s_leftGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().flip = UIBasicSprite.Flip.Vertically;
            s_leftGauge.l_allGaugeSelected[i].GetComponent<FilledRenderer3D>().effectSmoothChange = true;
            s_leftGauge.l_allGaugeSelected[i].GetComponent<EnergyBar>().valueCurrent = 100;
        }
        bubbleLeft.gameObject.SetActive(true);
        s_leftGauge.t_botGauge.gameObject.SetActive(true);
        for (int i = 0; i < s_rightGauge.l_allGaugeSelected.Count; i++)
        {
            s_rightGauge.l_allGaugeSelected[i].SetActive(true);
            s_rightGauge.l_allGaugeSelected[i].GetComponentInChildren<UISprite>().spriteName = "gauge_valve";
            s_rightGauge.l_allGaugeSelected[i].GetComponent<FilledRenderer3D>().effectSmoothChange = true;
            s_rightGauge.l_allGaugeSelected[i].GetComponent<EnergyBar>().valueCurrent = 0;
        }
        s_rightGauge.t_topGauge.gameObject.SetActive(true);
        s_rightGauge.t_topGauge.GetComponent<EnergyBar>().valueCurrent = 0;
        s_rightGauge.t_botGauge.GetComponent<EnergyBar>().valueCurrent = 0;
    }

    public void TimeAttack_SecondChance()
    {
        // Timed-mode second chance: the timer restarts and the first three creature pipes get
        // their creatures back. This needs at least three entries in l_allFatPipes and
        // s_creatures.
        f_timer = 0.0f;
        b_isEnd = false;

        // Mode timer, mouvement des tuyaux encore possible, création des bestioles en 2ème chance

        // Reset l'UIManager
        // Reset des creatures
        characterSpine.ResetChar();
        UIManager.Instance.Reset();
        // Three creatures again, matching the three drops the timer can make.
        creaturesDispo = 3;
        l_allFatPipes[0].transform.parent.GetComponent<PipeScript>().b_containCreature = true;
        l_allFatPipes[1].transform.parent.GetComponent<PipeScript>().b_containCreature = true;
        l_allFatPipes[2].transform.parent.GetComponent<PipeScript>().b_containCreature = true;
        s_creatures[0].Init();
        s_creatures[1].Init();
        s_creatures[2].Init();
        AS_ambiance.Play();
    }

    #endregion
}
