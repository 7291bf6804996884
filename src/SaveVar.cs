/*
 * Holds one persistent object with the game's saved preferences and a set of static
 * level-generation values, and derives a level's grid size, pipe rotation count and deviation
 * count from its level or chapter number. Change_XPipes sets xPipes, the Y bounds and the ecartX
 * spacing that Change_YPipes reads, and ChangeDeviations caps its result by the resulting yPipes,
 * so they need to run in that order. Cheat rewrites entries of the level-stats preference array
 * according to static flags and clears each flag after its pass, while Update routes the Escape
 * key to menu panel changes.
 */
using UnityEngine;

public class SaveVar : MonoBehaviour
{
    static SaveVar instance;

    /// <summary>
    /// Looks up the scene's SaveVar with FindObjectOfType whenever the cached reference is null,
    /// and keeps the result for later calls.
    /// </summary>
    public static SaveVar Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SaveVar>();
            }

            return instance;
        }
    }

    //Preferences

    [Header("Preferences")]
    public PlayerPreference prefHighScore;

    /// <summary>
    /// Indexed per level: with the default chapter counts, normal chapters 1–25 sit at 1–500, hard
    /// chapters 1–25 at 501–1000, later normal chapters from 2501 and later hard chapters from
    /// 5001, as Cheat's index arithmetic lays out.
    /// </summary>
    public PlayerPreferenceArrayString prefLevelsStats;
    public PlayerPreferenceBool prefFirstLaunch;
    public PlayerPreferenceBool prefFirstSignIn;
    public PlayerPreferenceBool prefSounds;
    public PlayerPreferenceString prefTuto;
    public PlayerPreference prefNumberGame;
    public PlayerPreference prefLastChapterN;
    public PlayerPreference prefLastChapterH;
    public PlayerPreferenceBool neverAsk;

    //Mechanics and memory

    //Replay
    public static bool b_isReplay = false;

    public static int current_RandomSeed;

    //Levels :
    public static int ChaptersPerMode = 25;

    /// <summary>
    /// Together with ChaptersPerMode this sizes the stats layout: (25 + 35) chapters of 20 levels
    /// in each of two modes gives the 2400 slots that resetAll walks.
    /// </summary>
    public static int AdditionalChaptersPerMode = 35;

    public static int currentLevel;

    public static int currentLevelName;

    public static int nextLevel;

    //For game parametters
    public static bool isNormalMode, isHardMode, isArcadeMode;

    public static int numberPipeRotate;

    public static int deviations;

    private int maxDeviations;

    /// <summary>
    /// Default X bounds; Change_XPipes derives ecartX = 20 / (10 - 6) - 1 = 4 from them.
    /// </summary>
    public static int min_X_Pipes = 6, max_X_Pipes = 10;

    public static int xPipes;

    public static int min_Y_Pipes = 7, max_Y_Pipes = 11;
    public static int yPipes;

    /// <summary>
    /// ecartX is set only by Change_XPipes and read by Change_YPipes, so it stays 0 until
    /// Change_XPipes has run.
    /// </summary>
    private int ecartX, ecartY, coefX;

    //For cheat parametters

    public static bool cheatMode = false;

    /// <summary>
    /// Each flag requests one Cheat action and is cleared once that action has run; every flag
    /// except resetAll also needs chapterNeedCheat above zero.
    /// </summary>
    public static bool resetLvlN120, resetLvlH120, resetLvlN, resetLvlH, completeLvlN, completeLvlH, resetAll;

    public static int chapterNeedCheat = 0;

    private int ecartLevel, coefLevel, coefYPipes, addCoefY, addCoefLevel;

    //Functions

    void Awake()
    {
        // A second SaveVar removes only this component and returns before the time-scale reset, so
        // the first instance remains the one that Instance returns.
        if (instance != null && instance != this)
        {
            Destroy(this);

            return;
        }
        else
        {
            //If instance is null, assign this to instance, and make this persist throughout changes.
            instance = this;

            DontDestroyOnLoad(this);
        }

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Menu is checked before InGame, so it is reported when both are loaded; when neither is
    /// loaded the method returns "???".
    /// </summary>
    public static string currentScene()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("Menu").isLoaded)
        {
            return "Menu";
        }
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("InGame").isLoaded)
        {
            return "InGame";
        }
        return "???";
    }

    void Update()
    {
        // Acts only in the menu and only while the current panel's alpha is exactly 1, so presses
        // during a panel fade are ignored.
        if (Input.GetKeyDown(KeyCode.Escape) && currentScene() == "Menu" && HomeManager.Instance._currentPanel.GetComponent<UIPanel>().alpha == 1f)
        {
            // On the home panel, Escape opens the quit panel; on any other panel it goes to the
            // stored back panel.
            if (HomeManager.Instance._currentPanel == HomeManager.Instance.panelHome)
            {
                HomeManager.Instance.ShowPanel(HomeManager.Instance.panelQuit);
            }
            else
            {
                HomeManager.Instance.ShowPanel(HomeManager.Instance._backPanel);
            }
        }
    }

    //Changements de variable en fonction du chapitre choisit

    public void Change_NumberRotate(int level)
    {
        // Chapters are 20 levels long: level 45 gives 44 / 20 + 1 = 3, so 50 rotations. Integer
        // division truncates toward zero, so level 0 also lands in chapter 1.
        int chapitre = (level - 1) / 20 + 1;

        if (chapitre > 0 && chapitre <= 10)
        {
            switch (chapitre)
            {
                case 1:
                    // Chapter 1 ramps up by level: levels 1–2 give 10, 3–5 give 20, 6–10 give 30
                    // and the rest give 40. Level 0 fails every test and takes the 40 branch.
                    if (level > 0 && level <= 2)
                    {
                        numberPipeRotate = 10;
                    }
                    else if (level > 2 && level <= 5)
                    {
                        numberPipeRotate = 20;
                    }
                    else if (level > 5 && level <= 10)
                    {
                        numberPipeRotate = 30;
                    }
                    else
                    {
                        numberPipeRotate = 40;
                    }
                    break;

                case 2:
                    numberPipeRotate = 50;
                    break;

                case 3:
                    numberPipeRotate = 50;
                    break;

                case 4:
                    numberPipeRotate = 60;
                    break;

                case 5:
                    numberPipeRotate = 60;
                    break;

                case 6:
                    numberPipeRotate = 70;
                    break;

                case 7:
                    numberPipeRotate = 70;
                    break;

                case 8:
                    numberPipeRotate = 80;
                    break;

                case 9:
                    numberPipeRotate = 80;
                    break;

                case 10:
                    numberPipeRotate = 90;
                    break;

                case 11:
                    numberPipeRotate = 90;
                    break;

                case 12:
                    numberPipeRotate = 100;
                    break;
            }
        }
        else
        {
            numberPipeRotate = 100;
        }
    }

    public void ChangeDeviations(int level)
    {
        // Uses the same 20-level chapters as Change_NumberRotate; for example, level 95 is chapter
        // 5, which gives 4 deviations.
        int chapitre = (level - 1) / 20 + 1;

        if (chapitre > 0 && chapitre <= 10)
        {
            switch (chapitre)
            {
                case 1:
                    deviations = 1;
                    break;

                case 2:
                    deviations = 2;
                    break;

                case 3:
                    deviations = 2;
                    break;

                case 4:
                    deviations = 3;
                    break;

                case 5:
                    deviations = 4;
                    break;

                case 6:
                    deviations = 3;
                    break;

                case 7:
                    deviations = 4;
                    break;

                case 8:
                    deviations = 5;
                    break;

                case 9:
                    deviations = 5;
                    break;

                case 10:
                    deviations = 6;
                    break;

                case 11:
                    deviations = 6;
                    break;

                case 12:
                    deviations = 6;
                    break;
            }
        }
        else
        {
            deviations = 7;
        }

        // Caps deviations at yPipes - 1, so the result depends on the yPipes left by Change_YPipes
        // or ArcadeMode_parameters. With yPipes 8, a base of 7 passes unchanged.
        maxDeviations = yPipes - 1;
        if (deviations > maxDeviations)
        {
            deviations = maxDeviations;
        }
    }

    public void Change_XPipes(int chapitre)
    {
        // With the default bounds, ecartX is 4, so the width grows by one every 4 chapters:
        // chapter 5 gives coefX 1 and xPipes 7, while chapter 20 gives 11, which is clamped to 10.
        ecartX = ((20 / (max_X_Pipes - min_X_Pipes)) - 1);
        coefX = chapitre / ecartX;

        // The clamp and the Y-bound update run only when the target width changes, so repeated
        // calls for the same chapter leave yPipes and the Y bounds untouched.
        if (xPipes != min_X_Pipes + coefX)
        {
            xPipes = min_X_Pipes + coefX;
            if (xPipes < min_X_Pipes)
            {
                xPipes = min_X_Pipes;
            }
            else if (xPipes > max_X_Pipes)
            {
                xPipes = max_X_Pipes;
            }

            // min_Y_Pipes comes to 6 + 3 - 1 = 8 with the default X bounds, and max_Y_Pipes
            // follows the width: xPipes 7 gives 7 + 4 = 11. These static bounds change for every
            // later caller.
            min_Y_Pipes = min_X_Pipes + (min_X_Pipes / 2) - 1;
            max_Y_Pipes = xPipes + ((max_X_Pipes - 1) / 2);

            if (yPipes < min_Y_Pipes)
            {
                yPipes = min_Y_Pipes;
            }
            else if (yPipes > max_Y_Pipes)
            {
                yPipes = max_Y_Pipes;
            }
        }
        // Recomputed on every call; with ecartX 4 and a Y range of 8–11 it is 20 * 3 / 4 = 15.
        ecartY = (20 * (ecartX - 1)) / ((max_Y_Pipes - min_Y_Pipes) + 1);
    }

    public void Change_YPipes(int level)
    {
        // Levels up to 60 are split into blocks of (ecartX - 1) * 20 levels with no offset; later
        // levels use blocks of ecartX * 20 and are shifted forward by 20. ecartX and the Y bounds
        // are read as Change_XPipes left them.
        if (level <= 60)
        {
            addCoefY = 1;
            addCoefLevel = 0;
        }
        else
        {
            addCoefY = 0;
            addCoefLevel = 1;
        }

        // This is the number of levels per Y step inside a block; with ecartX 4 and a Y range of
        // 8–11 it is (3 * 20) / 4 = 15.
        ecartLevel = (((ecartX - addCoefY) * 20) / ((max_Y_Pipes - min_Y_Pipes) + 1));

        if (((level - 1 + (20 * addCoefLevel)) / ((ecartX - addCoefY) * 20)) >= ecartX)
        {
            coefLevel = ecartX;
        }
        else
        {
            coefLevel = ((level - 1 + (20 * addCoefLevel)) / ((ecartX - addCoefY) * 20));
        }

        // Level 31 with ecartX 4 and a Y range of 8–11 falls in block 30 / 60 = 0 at step 30 / 15
        // = 2, so yPipes is 10. Level 81 falls in block (80 + 20) / 80 = 1 at step (100 - 80) / 20
        // = 1, so yPipes is 9.
        coefYPipes = ((level - 1 + (20 * addCoefLevel) - (((ecartX - addCoefY) * 20) * coefLevel)) / ecartLevel);

        yPipes = min_Y_Pipes + coefYPipes;

        if (yPipes < min_Y_Pipes)
        {
            yPipes = min_Y_Pipes;
        }
        else if (yPipes > max_Y_Pipes)
        {
            yPipes = max_Y_Pipes;
        }
    }

    public void ArcadeMode_parameters()
    {
        // Zeroing both sizes and clamping gives the smallest grid: with the default bounds, xPipes
        // is 6, the Y range is 8–10 and yPipes is 8.
        xPipes = yPipes = 0;

        if (xPipes < min_X_Pipes)
        {
            xPipes = min_X_Pipes;
        }
        else if (xPipes > max_X_Pipes)
        {
            xPipes = max_X_Pipes;
        }

        min_Y_Pipes = min_X_Pipes + (min_X_Pipes / 2) - 1;
        max_Y_Pipes = xPipes + ((max_X_Pipes - 1) / 2);

        if (yPipes < min_Y_Pipes)
        {
            yPipes = min_Y_Pipes;
        }
        else if (yPipes > max_Y_Pipes)
        {
            yPipes = max_Y_Pipes;
        }
    }

    //Rate appli
    public void GoAskForRate()
    {
        // The rating dialog is shown only while the neverAsk preference is false.
        if (!neverAsk.val)
        {
            GameManager.Instance.panelDialog.gameObject.SetActive(true);
            GameManager.Instance.GetComponent<DialogBoxDemoControlScript>().show();
        }
    }

    public void Cheat()
    {
        if (chapterNeedCheat > 0)
        {
            if (resetLvlN120)
            {
                // Chapters up to ChaptersPerMode use level indices directly, and later chapters
                // add 2000. Chapter 3 touches levels 41 and 60; chapter 26 touches 2501 and 2520.
                if (chapterNeedCheat <= ChaptersPerMode)
                {
                    DebugLog("[CHEAT]reset 0 bestioles lvl " + (1 + (20 * (chapterNeedCheat - 1))) + " et " + (20 + (20 * (chapterNeedCheat - 1))) + " en mode normal");
                    prefLevelsStats[1 + (20 * (chapterNeedCheat - 1))] = "FFTTT";
                    DebugLog("[CHEAT]level 1 N " + (1 + (20 * (chapterNeedCheat - 1))));
                    prefLevelsStats[20 + (20 * (chapterNeedCheat - 1))] = "FFTTT";
                    DebugLog("[CHEAT]level 20 N " + (20 + (20 * (chapterNeedCheat - 1))));
                }
                else
                {
                    DebugLog("[CHEAT]reset 0 bestioles lvl " + (1 + (20 * (chapterNeedCheat - 1)) + 2000) + " et " + (20 + (20 * (chapterNeedCheat - 1)) + 2000) + " en mode normal");
                    prefLevelsStats[1 + (20 * (chapterNeedCheat - 1)) + 2000] = "FFTTT";
                    DebugLog("[CHEAT]level 1 N " + (1 + (20 * (chapterNeedCheat - 1)) + 2000));
                    prefLevelsStats[20 + (20 * (chapterNeedCheat - 1)) + 2000] = "FFTTT";
                    DebugLog("[CHEAT]level 20 N " + (20 + (20 * (chapterNeedCheat - 1)) + 2000));
                }
                resetLvlN120 = false;
            }

            if (resetLvlH120)
            {
                if (chapterNeedCheat <= ChaptersPerMode)
                {
                    DebugLog("[CHEAT]reset 0 bestioles lvl " + (1 + (20 * (chapterNeedCheat - 1))) + " et " + (20 + (20 * (chapterNeedCheat - 1))) + " en mode hard");
                    // Hard levels follow the ChaptersPerMode * 20 normal ones, so chapter 3 in
                    // hard mode touches 541 and 560.
                    prefLevelsStats[ChaptersPerMode * 20 + 1 + (20 * (chapterNeedCheat - 1))] = "FFTTT";
                    DebugLog("[CHEAT]level 1 H " + (ChaptersPerMode * 20 + 1 + (20 * (chapterNeedCheat - 1))));
                    prefLevelsStats[ChaptersPerMode * 20 + 20 + (20 * (chapterNeedCheat - 1))] = "FFTTT";
                    DebugLog("[CHEAT]level 20 H " + (ChaptersPerMode * 20 + 20 + (20 * (chapterNeedCheat - 1))));
                }
                else
                {
                    DebugLog("[CHEAT]reset 0 bestioles lvl " + (1 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000) + " et " + (20 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000) + " en mode hard");
                    // Later hard chapters skip both 25-chapter blocks and add 4000: chapter 26
                    // gives 1 + 20 * 50 + 4000 = 5001.
                    prefLevelsStats[1 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000] = "FFTTT";
                    DebugLog("[CHEAT]level 1 H " + (1 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000));
                    prefLevelsStats[20 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000] = "FFTTT";
                    DebugLog("[CHEAT]level 20 H " + (20 + (20 * (2 * ChaptersPerMode + (chapterNeedCheat - ChaptersPerMode) - 1)) + 4000));
                }
                resetLvlH120 = false;
            }

            if (resetLvlN)
            {
                DebugLog("[CHEAT]reset lvl du chapitre " + chapterNeedCheat + " en mode normal");
                for (int i = 1; i <= 20; i++)
                {
                    if (chapterNeedCheat <= ChaptersPerMode)
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1))] = prefLevelsStats.defaultValue;
                    }
                    else
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1)) + 2000] = prefLevelsStats.defaultValue;
                    }
                }
                resetLvlN = false;
            }

            if (resetLvlH)
            {
                DebugLog("[CHEAT]reset lvl du chapitre " + chapterNeedCheat + " en mode hard");
                // The loop starts inside the hard block, so for chapter 26 the first index is 501
                // + 500 + 4000 = 5001, the same entry the first-and-last reset above uses.
                for (int i = ChaptersPerMode * 20 + 1; i <= ChaptersPerMode * 20 + 20; i++)
                {
                    if (chapterNeedCheat <= ChaptersPerMode)
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1))] = prefLevelsStats.defaultValue;
                    }
                    else
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1)) + 4000] = prefLevelsStats.defaultValue;
                    }
                }
                resetLvlH = false;
            }

            if (completeLvlN)
            {
                DebugLog("[CHEAT]100% lvl du chapitre " + chapterNeedCheat + " en mode normal");
                for (int i = 1; i <= 20; i++)
                {
                    if (chapterNeedCheat <= ChaptersPerMode)
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat -1))] = "FTTTT";
                    }
                    else
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1)) + 2000] = "FTTTT";
                    }
                }
                completeLvlN = false;
            }

            if (completeLvlH)
            {
                DebugLog("[CHEAT]100% lvl du chapitre " + chapterNeedCheat + " en mode hard");
                for (int i = ChaptersPerMode * 20 + 1; i <= ChaptersPerMode * 20 + 20; i++)
                {
                    if (chapterNeedCheat <= ChaptersPerMode)
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1))] = "FTTTT";
                    }
                    else
                    {
                        prefLevelsStats[i + (20 * (chapterNeedCheat - 1)) + 4000] = "FTTTT";
                    }
                }
                completeLvlH = false;
            }
        }

        if (resetAll)
        {
            DebugLog("[CHEAT]Reset all levels");
            // With the default counts, walks 2400 logical slots and maps each one to its stored
            // index: 1–1000 unchanged, 1001–1700 shifted by 1500 to 2501–3200, and 1701–2400
            // shifted by 3300 to 5001–5700.
            for (int i = 1; i <= 2 * ((ChaptersPerMode + AdditionalChaptersPerMode) * 20); i++)
            {
                if (i >= 1 && i <= ChaptersPerMode * 20)
                {
                    prefLevelsStats[i] = prefLevelsStats.defaultValue;
                }
                else if (i > ChaptersPerMode * 20 && i <= 2 * (ChaptersPerMode * 20))
                {
                    prefLevelsStats[i] = prefLevelsStats.defaultValue;
                }
                else if (i > 2 * (ChaptersPerMode * 20) && i <= 2 * (ChaptersPerMode * 20) + AdditionalChaptersPerMode * 20)
                {
                    prefLevelsStats[i - 2 * (ChaptersPerMode * 20) + ChaptersPerMode * 20 + 2000] = prefLevelsStats.defaultValue;
                }
                else if (i > 2 * (ChaptersPerMode * 20) + AdditionalChaptersPerMode * 20 && i <= 2 * ((ChaptersPerMode + AdditionalChaptersPerMode) * 20))
                {
                    prefLevelsStats[i - (2 * (ChaptersPerMode * 20) + AdditionalChaptersPerMode * 20) + 2 * ChaptersPerMode * 20 + 4000] = prefLevelsStats.defaultValue;
                }
            }

            prefLastChapterN.val = prefLastChapterN.defaultValue;
            prefLastChapterH.val = prefLastChapterH.defaultValue;

            resetAll = false;
        }
    }

    /// <summary>
    /// Receives every cheat message; its body is empty, so calling it has no effect.
    /// </summary>
    public static void DebugLog(string debug)
    {
    }
}
