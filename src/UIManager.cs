/*
 * Drives the in-game HUD: places the pause button and timer from screen fractions, shows stars or
 * a score depending on LevelGenerator's mode flags, shrinks the timer gauge with GameManager's
 * timer and greys out lost stars. In hard and arcade mode, Update starts and stops the SFX_Timer
 * coroutine, which alternates tic and tac sounds at a shrinking interval and reschedules itself.
 * When paused, the coroutine stops itself and sets isPause, and Update restarts it with lastDelay
 * once the pause ends.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour {

    static UIManager instance;
    /// <summary>
    /// Returns the cached instance and falls back to a scene search when it is null.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIManager>();
            }

            return instance;
        }
    }

    public UISprite UIstars_1;
    public UISprite UIstars_2;
    public UISprite UIstars_3;

    public UISprite eyes1;
    public UISprite eyes2;
    public UISprite eyes3;

    public GameObject barSeparator1, barSeparator2;

    public GameObject score;

    /// <summary>
    /// Assigns the instance unconditionally and stores the stars' starting colour so Reset can
    /// restore it.
    /// </summary>
    void Awake()
    {
        instance = this;

        initColor = UIstars_1.color;
    }

    public Transform t_timerGauge;
    public Transform timerHolder;

    public Transform button_pause;

    public Transform button_hammer;

    public GameObject[] creature;

    public int creatures_save = 0;

    float lastDelay = 0f;

    Color initColor;

    bool goTicTac = false, goPlaySFXEnd = false, isTac = false, once = false, isPause = false;

    // Use this for initialization
    void Start () 
    {
        //Trouver les coordonnee du bouton pause et du timer
        float buttonPause_ScreenX = Screen.width * 0.91f;
        // This first Y value is always replaced below: 87% of screen height when
        // PluginScript.Instance.pub is set, otherwise 94%.
        float buttonPause_ScreenY = Screen.height * 0.96f;

        if(PluginScript.Instance.pub)
        {
            buttonPause_ScreenY = Screen.height * 0.87f;
        }
        else
        {
            buttonPause_ScreenY = Screen.height * 0.94f;
        }

        // Converts the screen point through this object's camera and keeps the button's own z.
        Vector3 buttonPause_WorldCoord = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(buttonPause_ScreenX, buttonPause_ScreenY, 0));
        button_pause.position = new Vector3(buttonPause_WorldCoord.x, buttonPause_WorldCoord.y, button_pause.position.z);

        float timer_ScreenY = 0;

        if(PluginScript.Instance.pub)
        {
            timer_ScreenY = Screen.height * 0.87f;
        }
        else
        {
            timer_ScreenY = Screen.height * 0.94f;
        }

        Vector3 timer_WorldCoord = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, timer_ScreenY, 0));
        // Only the timer holder's y follows the screen position; its x and z stay where they were.
        timerHolder.position = new Vector3(timerHolder.position.x, timer_WorldCoord.y, timerHolder.position.z);


        if(!LevelGenerator.isHardMode && !LevelGenerator.isArcadeMode)
        {
            // The gauge's grandparent holds the whole timer and is hidden unless hard or arcade
            // mode is on.
            t_timerGauge.transform.parent.parent.gameObject.SetActive(false);
        }

        score.GetComponent<TweenScale>().ResetToBeginning();

        if (LevelGenerator.isHardMode)
        {
            UIstars_1.gameObject.SetActive(true);
            UIstars_2.gameObject.SetActive(true);
            UIstars_3.gameObject.SetActive(true);
            barSeparator1.SetActive(true);
            barSeparator2.SetActive(true);
        }

        // Arcade mode hides the stars and separators and shows a score label built from the
        // translated score word and GameManager.score.
        if(LevelGenerator.isArcadeMode)
        {
            UIstars_1.gameObject.SetActive(false);
            UIstars_2.gameObject.SetActive(false);
            UIstars_3.gameObject.SetActive(false);
            barSeparator1.SetActive(false);
            barSeparator2.SetActive(false);

            score.GetComponent<UILabel>().text = GameManager.Instance.ts_score.str + " : " + GameManager.Instance.score.ToString();
            score.SetActive(true);
        }
        else
        {
            score.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (LevelGenerator.isHardMode || LevelGenerator.isArcadeMode)
        {
            if (GameManager.Instance.f_timer < GameManager.Instance.maxTime_Timer)
            {
                // The gauge width is the remaining fraction of time: maxTime_Timer 60 and f_timer
                // 45 give 15 / 60 = 0.25.
                t_timerGauge.localScale = new Vector3((1f / GameManager.Instance.maxTime_Timer) * (GameManager.Instance.maxTime_Timer - GameManager.Instance.f_timer), 1f, 1f);

                if (LevelGenerator.isArcadeMode)
                {
                    if (t_timerGauge.localScale.x <= 0.3f)
                    {
                        if (!goTicTac)
                        {
                            // goTicTac keeps a second ticking coroutine from starting on every
                            // frame, and setting isTac false makes the first sound a tic.
                            StartCoroutine("SFX_Timer", 0f);
                            isTac = false;
                            goTicTac = true;
                        }

                        // If the coroutine stopped itself during a pause, it is restarted at the
                        // interval it had reached.
                        if(!GameManager.Instance.b_isPause && isPause && goTicTac)
                        {
                            StartCoroutine("SFX_Timer", lastDelay);
                            isPause = false;
                        }
                    }
                    else
                    {
                        StopCoroutine("SFX_Timer");
                        goTicTac = false;
                    }
                }
                else
                {
                    if (!GameManager.Instance.b_isEnd)
                    {
                        // Hard mode ticks in three bands, the last part of each third of the
                        // gauge: (0, 1/9], (1/3, 4/9] and (2/3, 7/9]. At 0.72 it ticks; at 0.5 it
                        // stops.
                        if ((t_timerGauge.localScale.x > 0f && t_timerGauge.localScale.x <= (1f / 9f)) ||
                           (t_timerGauge.localScale.x > 2f / 6f && t_timerGauge.localScale.x <= (4f / 9f)) ||
                           (t_timerGauge.localScale.x > 4f / 6f && t_timerGauge.localScale.x <= (7f / 9f)))
                        {
                            if (!goTicTac)
                            {
                                StartCoroutine("SFX_Timer", 0f);
                                isTac = false;
                                goTicTac = true;
                            }

                            if (!GameManager.Instance.b_isPause && isPause && goTicTac)
                            {
                                StartCoroutine("SFX_Timer", lastDelay);
                                isPause = false;
                            }
                        }
                        else
                        {
                            StopCoroutine("SFX_Timer");
                            goTicTac = false;
                        }
                    }
                    else
                    {
                        StopCoroutine("SFX_Timer");
                        goTicTac = false;
                    }
                }
            }
            else
            {
                StopCoroutine("SFX_Timer");
                goTicTac = false;

                // Time has run out, so ticking stops; in arcade mode goPlaySFXEnd is set once.
                if(LevelGenerator.isArcadeMode && !goPlaySFXEnd)
                {
                    goPlaySFXEnd = true;
                }
            }
        }
	}

    /// <summary>
    /// max_stars is the number of stars still available: 2 greys out the third star and swaps its
    /// eyes, 1 does the second and 0 the first. Each call changes one star, and any other value
    /// changes nothing.
    /// </summary>
    public void checkStars_IG(int max_stars)
    {
        switch (max_stars)
        {
            case 2:
                UIstars_3.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
                eyes3.spriteName = "yeux_morts";
                break;
            case 1:
                UIstars_2.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
                eyes2.spriteName = "yeux_morts";
                break;
            case 0:
                UIstars_1.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
                eyes1.spriteName = "yeux_morts";
                break;
        }
    }

    public void Reset()
    {
        UIstars_1.color = UIstars_2.color = UIstars_3.color = initColor;
        eyes1.spriteName = eyes2.spriteName = eyes3.spriteName = "yeux_ouverts";

        t_timerGauge.localScale = new Vector3(1f, 1f, 1f);

        // Shows or hides the timer container to match the current mode, and only changes it when
        // its state differs.
        if(!LevelGenerator.isHardMode && !LevelGenerator.isArcadeMode && t_timerGauge.transform.parent.parent.gameObject.activeSelf)
        {
            t_timerGauge.transform.parent.parent.gameObject.SetActive(false);
        }
        else if(LevelGenerator.isHardMode || LevelGenerator.isArcadeMode)
        {
            if(!t_timerGauge.transform.parent.parent.gameObject.activeSelf)
            {
                t_timerGauge.transform.parent.parent.gameObject.SetActive(true);
            }
        }


        if(LevelGenerator.isArcadeMode)
        {
            UIstars_1.gameObject.SetActive(false);
            UIstars_2.gameObject.SetActive(false);
            UIstars_3.gameObject.SetActive(false);
            barSeparator1.SetActive(false);
            barSeparator2.SetActive(false);

            score.GetComponent<UILabel>().text = GameManager.Instance.ts_score.str + " : " + GameManager.Instance.score.ToString();
            score.SetActive(true);
        }
        else
        {
            UIstars_1.gameObject.SetActive(true);
            UIstars_2.gameObject.SetActive(true);
            UIstars_3.gameObject.SetActive(true);
            barSeparator1.SetActive(true);
            barSeparator2.SetActive(true);
            score.SetActive(false);
        }

        

        creatures_save = 0;

        // Clearing the ticking flags makes the next round start with a tic at the initial
        // interval.
        isTac = goTicTac = goPlaySFXEnd = isPause = false;

        lastDelay = 0f;
    }

    private IEnumerator SFX_Timer(float delay)
    {
        once = false;

        yield return new WaitForSeconds(delay);

        if (!once)
        {
            if (isTac)
            {
                // The sound plays only when the sounds preference is on, but the alternation and
                // timing carry on either way.
                if (SaveVar.Instance.prefSounds.val)
                {
                    SoundEventManager.I.Play(GameManager.Instance.refTimerTac);
                }
            }
            else
            {
                if (SaveVar.Instance.prefSounds.val)
                {
                    SoundEventManager.I.Play(GameManager.Instance.refTimerTic);
                }
            }

            isTac = !isTac;

            // An initial delay of 0 becomes a 1-second base. Above 0.3, each tick shortens it by
            // 0.045 s in arcade or 0.12 s in hard; at or below 0.3, it is set to 0.3. Starting
            // from 0, hard mode runs 0.88, 0.76, 0.64, 0.52, 0.40, 0.28 and then stays at 0.3.
            if (delay == 0f)
            {
                delay = 1f;
            }

            if (delay > 0.3f)
            {
                if (LevelGenerator.isArcadeMode)
                {
                    delay = delay - 0.045f;
                }
                else if (LevelGenerator.isHardMode)
                {
                    delay = delay - 0.12f;
                }
            }
            else
            {
                delay = 0.3f;
            }

            // Stored so that Update can restart ticking at this interval after a pause.
            lastDelay = delay;

            once = true;

            // Reschedules itself while the game is unpaused. When paused, it sets isPause for
            // Update and stops every SFX_Timer started by name, including this one.
            if (!GameManager.Instance.b_isPause)
            {
                StartCoroutine("SFX_Timer", delay);
            }
            else
            {
                isPause = true;

                StopCoroutine("SFX_Timer");
            }
        }
    }
}
