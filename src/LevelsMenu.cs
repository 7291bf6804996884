/*
 * Drives the level-selection screen for one difficulty, "N" or "H". It fills a list of level
 * buttons with the 20 levels of the current chapter and dims the chapter arrows at the ends of the
 * range. When paging, it slides the new page in while the page of the chapter being left slides
 * out. Awake sets a static Instance, and ReloadChapter redraws the current chapter whenever
 * SaveVar's level stats change. LoadLevel_IG writes the chosen level's settings and mode flags
 * into SaveVar, hides the pub slots and switches to the "Loading" scene. A separate bubble tween
 * is shown by LockMessage for three seconds and popped with a particle burst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AndroidPlugin;

public class LevelsMenu : MonoBehaviour
{
    /// <summary>
    /// Holds the last LevelsMenu whose Awake ran; ReloadChapter goes through it rather than through
    /// this.
    /// </summary>
    static LevelsMenu instance = null;
    [Header("Prefs Modes Challenge")]
    public List<Button_LevelChoice> li_levels;
    public string difficulty;
    public int chapter;
    public List<string> li_levelsParameters;
    public int deviations;
    public int x;
    public int y;
    public int ecartX;
    public int ecartY;
    public int coefX;
    public int coefY;
    [Header("UI")]
    public UILabel label_chap;
    public TranslatedString ts_chapter;
    public UILabel label_mode;
    public TranslatedString ts_modeMedium;
    public TranslatedString ts_modeHard;
    public UISprite leftArrow;
    public UISprite rightArrow;
    [Header("Tween")]
    public TweenPosition background1;
    public TweenPosition grid1;
    public TweenPosition background2;
    public TweenPosition grid2;
    /// <summary>
    /// Starting local x of grid2, read in Awake before any tween moves it; ChangeChapter derives
    /// both the slide distance and the slide side from it.
    /// </summary>
    float initPos_grid2;
    public TweenScale lockMessage;
    public ParticleSystem killBubble;

    /// <summary>
    /// Set by ChangeChapter to 0 for "N" and 1 for "H"; in hard mode it shifts level numbers past
    /// all ChaptersPerMode*20 main levels.
    /// </summary>
    public int coefMode;
    /// <summary>
    /// Set by ChangeChapter to 0 for main chapters, and to 2000 ("N") or 4000 ("H") for chapters
    /// past ChaptersPerMode.
    /// </summary>
    public int coefAddChap;

    #region Base

    public static LevelsMenu Instance
    {
        get
        {
            return instance;
        }
    }

		/// <summary>
		/// Runs once: chapter starts at 1 and the panel is filled at once, so SaveVar.Instance must
		/// already exist, because ChangeChapter calls Change_XPipes.
		/// </summary>
		void Awake ()
		{
				instance = this;
				li_levelsParameters = new List<string> ();
				// Puts the bubble at its tween's opening pose rather than wherever the scene left
				// it.
				lockMessage.ResetToBeginning ();
				chapter = 1;
				initPos_grid2 = grid2.transform.localPosition.x;
				ChargePanel (difficulty, chapter);
		}

    void OnEnable ()
    {
				// Stays subscribed while the menu is enabled; OnDisable and OnDestroy both remove
				// it, and removing a handler that is no longer attached does nothing in C#.
				SaveVar.Instance.prefLevelsStats.onchange += ReloadChapter;
    }
		void OnDisable ()
		{
				// SaveVar may already be gone when the scene is torn down, so the unsubscription
				// is skipped then.
				if (SaveVar.Instance == null) {
					return;
					}
				SaveVar.Instance.prefLevelsStats.onchange -= ReloadChapter;
		}
		void OnDestroy ()
		{
				if (SaveVar.Instance == null) {
					return;
					}
				SaveVar.Instance.prefLevelsStats.onchange -= ReloadChapter;
		}

    public void ReloadChapter (int level, string newParam)
    {
				// Both arguments are ignored: any stats change redraws the whole current chapter
				// with direction 0, so no slide plays.
				Instance.ChangeChapter(Instance.chapter,0);
    }

    #endregion Base
						
    #region Loops
    void Update ()
    {
    }
    #endregion Loops

    #region Personal Meth

    // Charge le panel affichant 20 niveaux du chapitre indiqué
    public void ChargePanel (string difficulty, int chapitre)
    {
        // Only "N" and "H" set the mode label; any other difficulty leaves the label as it was and
        // keeps the previous coefMode and coefAddChap in ChangeChapter.
        if (difficulty == "N")
        {
            label_mode.text = ts_modeMedium.str;
        }
        else if (difficulty == "H")
        {
            label_mode.text = ts_modeHard.str;
        }
        label_chap.text = string.Format (ts_chapter.str, chapitre);
        ChangeChapter (chapitre,0);
    }

    /// <summary>
    /// direction -1 or 1 steps the chapter within 1 to ChaptersPerMode+AdditionalChaptersPerMode
    /// and plays the slide, while 0 only refills the current page; a step past either end is
    /// dropped and the chapter stays put.
    /// </summary>
    public void ChangeChapter (int chapitre, int direction)
    {
        if (direction == -1)
        {
            if (chapitre > 1)
            {
                chapitre--;
            }
        }
        else if (direction == 1)
        {
            if (chapitre < SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode)
            {
                chapitre++;
            }
        }

        // Arrows turn grey (0.3) at the first and last chapter; each swap tests the red channel
        // against the exact value this method writes, so a colour set elsewhere is left alone.
        if (chapitre == 1)
        {
            if (leftArrow.color.r == 1)
            {
                leftArrow.color = new Color (0.3f, 0.3f, 0.3f, 1);
            }
        }
        else if (leftArrow.color.r == 0.3f)
        {
            leftArrow.color = new Color (1f, 1f, 1f, 1);
        }

        if (chapitre == (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode))
        {
            if (rightArrow.color.r == 1)
            {
                rightArrow.color = new Color (0.3f, 0.3f, 0.3f, 1);
            }
        }
        else if (rightArrow.color.r == 0.3f)
        {
            rightArrow.color = new Color (1f, 1f, 1f, 1);
        }

        // Worked offsets: in "H" a main chapter adds ChaptersPerMode*20 (coefMode 1), and an
        // additional chapter adds that plus 4000; additional chapters in "N" add only 2000.
        if (difficulty == "N")
        {
            if (chapitre <= SaveVar.ChaptersPerMode)
            {
                coefMode = 0;
                coefAddChap = 0;
            }
            else
            {
                coefMode = 0;
                coefAddChap = 2000;
            }
        }
        else if (difficulty == "H")
        {
            if (chapitre <= SaveVar.ChaptersPerMode)
            {
                coefMode = 1;
                coefAddChap = 0;
            }
            else
            {
                coefMode = 1;
                coefAddChap = 4000;
            }
        }

        // chapter is stored before the buttons are refilled: a level they open raises onchange,
        // and ReloadChapter must redraw the chapter coming in.
        chapter = chapitre;
        if (direction == 0)
        {
            // Fills the incoming page. Example in "N", chapter 3, a = 4: level = 40+4 = 44,
            // levelName 44, object "Level-44", label "4". In chapter 1, a = 7 gives "Level-07".
            for (int a = 1; a < li_levels.Count + 1 - 20; a++)
            {
                // level carries the mode and additional-chapter offsets, while levelName stays
                // 20*(chapter-1)+a without them.
                li_levels [a - 1].level = 20 * (chapitre - 1) + a + SaveVar.ChaptersPerMode * 20 * coefMode + coefAddChap;
                // Numbers below 10 get a leading 0 in the object name so every name keeps two
                // digits.
                if (20 * (chapitre - 1) + a < 10)
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1) + a;
                    li_levels [a - 1].gameObject.name = "Level-0" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = a.ToString ();
                }
                else
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1) + a;
                    li_levels [a - 1].gameObject.name = "Level-" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = a.ToString ();
                }
                if (difficulty == "N")
                {
                    li_levels [a - 1].isHardMode = false;
                }
                else if (difficulty == "H")
                {
                    li_levels [a - 1].isHardMode = true;
                }
                // Lets the button refresh from the fields just written, so it must come after
                // them.
                li_levels [a - 1].ChangeChapter ();
                }
        }
        else
        {
            // Same fill as the direction 0 branch; this branch also fills the outgoing page and
            // starts the slide.
            for (int a = 1; a < li_levels.Count + 1 - 20; a++)
            {
                li_levels [a - 1].level = 20 * (chapitre - 1) + a + SaveVar.ChaptersPerMode * 20 * coefMode + coefAddChap;
                if (20 * (chapitre - 1) + a < 10)
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1) + a;
                    li_levels [a - 1].gameObject.name = "Level-0" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = a.ToString ();
                }
                else
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1) + a;
                    li_levels [a - 1].gameObject.name = "Level-" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = a.ToString ();
                }
                if (difficulty == "N")
                {
                    li_levels [a - 1].isHardMode = false;
                }
                else if (difficulty == "H")
                {
                    li_levels [a - 1].isHardMode = true;
                }
                li_levels [a - 1].ChangeChapter ();
            }
            // the page leaving keeps the offset of its own chapter
            int coefAddLeft = chapitre - direction <= SaveVar.ChaptersPerMode ? 0 : 2000 * (coefMode + 1);
            for (int a = 21; a < li_levels.Count + 1; a++)
            {
                // Buttons from index 20 on show levels 1 to 20 of the chapter being left, labelled
                // a - 20.
                li_levels [a - 1].level = 20 * (chapitre -1- direction) + (a - 20) + SaveVar.ChaptersPerMode * 20 * coefMode + coefAddLeft;
                if (20 * (chapitre - 1 - direction) + (a - 20) < 10)
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1 - direction) + (a - 20);
                    li_levels [a - 1].gameObject.name = "Level-0" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = (a - 20).ToString ();
                }
                else
                {
                    li_levels [a - 1].levelName = 20 * (chapitre - 1 - direction) + (a - 20);
                    li_levels [a - 1].gameObject.name = "Level-" + li_levels [a - 1].levelName;
                    li_levels [a - 1].label_level.text = (a - 20).ToString ();
                }
                if (difficulty == "N")
                {
                    li_levels [a - 1].isHardMode = false;
                }
                else if (difficulty == "H")
                {
                    li_levels [a - 1].isHardMode = true;
                }
                li_levels [a - 1].ChangeChapter ();
            }
            // Each tween is reset before from and to are rewritten so it replays from the new
            // start. With direction 1, grid1 enters from x = initPos_grid2 to 0 and grid2 leaves
            // from 0 to -initPos_grid2; direction -1 mirrors both.
            grid1.ResetToBeginning ();
            grid1.from = new Vector3 (initPos_grid2 * direction, grid1.transform.localPosition.y, 0);
            grid1.to = new Vector3 (0, grid1.transform.localPosition.y, 0);
            grid1.PlayForward ();
            grid2.ResetToBeginning ();
            grid2.from = new Vector3 (0, grid2.transform.localPosition.y, 0);
            grid2.to = new Vector3 (initPos_grid2 * - direction, grid2.transform.localPosition.y, 0);
            grid2.PlayForward ();
        }
        label_chap.text = string.Format (ts_chapter.str, chapitre);
				// Tells SaveVar which chapter is now shown, on every redraw, including those from
				// ReloadChapter.
				SaveVar.Instance.Change_XPipes(chapitre);
    }

    /// <summary>
    /// level feeds SaveVar's per-level setters and becomes currentLevelName, and realLevel becomes
    /// currentLevel; mode flags and nextLevel are set only for "N" or "H".
    /// </summary>
    public void LoadLevel_IG (int level, int realLevel)
    {
        SaveVar.Instance.Change_NumberRotate (level);
        SaveVar.Instance.Change_YPipes (level);
        SaveVar.Instance.ChangeDeviations (level);
        SaveVar.currentLevelName = level;
        SaveVar.currentLevel = realLevel;
				if (difficulty == "N")
				{
						SaveVar.isNormalMode = true;
						SaveVar.isHardMode = false;
						SaveVar.isArcadeMode = false;
						// nextLevel is 0 after the last level of all chapters: with T chapters in
						// total, level 20*T-1 gets 20*T, and level 20*T gets 0.
						if (level < (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode)*20)
						{
								SaveVar.nextLevel = level + 1;
						}
						else
						{
								SaveVar.nextLevel = 0;
						}
				}
				else if (difficulty == "H")
        {
						SaveVar.isNormalMode = false;
						SaveVar.isHardMode = true;
						SaveVar.isArcadeMode = false;
						if (level < (SaveVar.ChaptersPerMode + SaveVar.AdditionalChaptersPerMode)*20)
            {
                SaveVar.nextLevel = level + 1;
            }
            else
            {
                SaveVar.nextLevel = 0;
            }
        }
				// Hides pub slots 0, 1 and 2 before the scene change; the Loading component in the
				// "Loading" scene then loads "InGame" asynchronously.
				PluginScript.Instance.hidePub(0);
				PluginScript.Instance.hidePub(1);
				PluginScript.Instance.hidePub(2);
		        Application.LoadLevel ("Loading");
		
    }

    /// <summary>
    /// lock_message
    /// </summary>
    /// <param name="targetPosition">Target position.</param>
    public void LockMessage (Vector3 targetPosition)
    {
        // A non-zero scale means the bubble is still showing, so its pending hide is cancelled and
        // a burst marks the old bubble before the tween restarts.
        if (lockMessage.transform.localScale != Vector3.zero)
        {
            StopCoroutine ("Kill_LockMessage");
            killBubble.transform.position = lockMessage.transform.position;
            killBubble.Play ();
        }
        lockMessage.ResetToBeginning ();
        lockMessage.PlayForward ();
        // Started by name so that StopCoroutine with the same string, here and in the other
        // methods, can cancel it; the bubble hides after 3 seconds unless it is shown again.
        StartCoroutine ("Kill_LockMessage", 3);
    }

    /// <summary>
    /// Makes the bubble disappear instantly.
    /// </summary>
    public void InstantKill_LockMessage ()
    {
        StopCoroutine ("Kill_LockMessage");
        // The tween is disabled before the reset so it does not keep animating the bubble back in.
        lockMessage.enabled = false;
        lockMessage.ResetToBeginning ();
        killBubble.transform.position = lockMessage.transform.position;
        killBubble.Play ();
    }

    IEnumerator Kill_LockMessage (float delay)
    {
        yield return new WaitForSeconds (delay);
        // Skips the burst if the bubble was already hidden during the wait.
        if (lockMessage.transform.localScale != Vector3.zero)
        {
            lockMessage.enabled = false;
            lockMessage.ResetToBeginning ();
            killBubble.transform.position = lockMessage.transform.position;
            killBubble.Play ();
        }
    }
    #endregion Personal Meth
}
