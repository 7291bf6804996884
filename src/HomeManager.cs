/*
 * Drives the home menu scene. It shows one panel at a time, animates a row of pipes with buttons
 * rising into place, and keeps ads, game-services buttons and a short-lived lock message in step
 * with what is on screen. Awake spreads the pipes over evenly spaced columns (four on Amazon
 * builds, six elsewhere) and staggers their tween delays. Update lets a click skip that intro by
 * zeroing every delay and duration, and ButtonsHome then reads those durations to decide whether
 * to play its sound. Panel changes go through ShowPanel, which fades the new panel in, hides the
 * old one and records _currentPanel and _backPanel. Start counts launches and attaches sign-in
 * handlers that OnDestroy removes.
 */
using UnityEngine;
using System.Collections;

public class HomeManager : MonoBehaviour
{

    /// <summary>
    /// Set by the most recent Awake; null until one has run.
    /// </summary>
    private static HomeManager instance;
    public static HomeManager Instance { get { return instance; } }

    [Header("Panels")]
    public GameObject panelHome;
    public GameObject panelModes;
    public GameObject panelSettings, panelLevels, panelShop, panelQuit, panelPlayGames;
    /// <summary>
    /// Panel currently shown; ShowPanel fades from it and FadePanel replaces it.
    /// </summary>
    public GameObject _currentPanel;
    /// <summary>
    /// Panel to return to from _currentPanel, set by FadePanel; null on the home panel, and left
    /// unchanged when FadePanel shows a panel it does not map.
    /// </summary>
    public GameObject _backPanel;

    [Header("Panels")]
    public GameObject pipeQuit;
    public GameObject BTN_Yes;
    public GameObject BTN_No;
    public GameObject BTN_OtherGames;

    [Header("Sounds")]
    public RefAudioClip refClick;
    public RefAudioClip refBack;
    public RefAudioClip refButtons;
    public RefAudioClip refPage;

    [Header("Buttons Home Tween")]
    public TweenPosition tp_pipe1;
    public TweenPosition tp_button1;
    public TweenScale ts_button1;
    public TweenPosition tp_pipe2;
    public TweenPosition tp_button2;
    public TweenScale ts_button2;
    public TweenPosition tp_pipe3;
    public TweenPosition tp_button3;
    public TweenScale ts_button3;
    public TweenPosition tp_pipe4;
    public TweenPosition tp_button4;
    public TweenScale ts_button4;
    public TweenPosition tp_pipe5;
    public TweenPosition tp_button5;
    public TweenScale ts_button5;
    public TweenPosition tp_pipe6;
    public TweenPosition tp_button6;
    public TweenScale ts_button6;

    public GameObject panelDialog;
    public PlayerPreference launches;

    public GameObject btnPlayGames, btnConnect, btnLeaderboards, btnAchievements;

    public TweenScale resetTutoMessage;
    public ParticleSystem killBubble;
    public UILabel labelConnexion;

    void Awake()
    {
        // Only the home panel starts active, so the first ShowPanel has the home panel as the
        // single current panel to fade out.
        instance = this;
        panelHome.SetActive(true);
        panelModes.SetActive(false);
        panelLevels.SetActive(false);
        panelSettings.SetActive(false);
        panelQuit.SetActive(false);
        panelPlayGames.SetActive(false);
        TweenAlpha tween = panelHome.GetComponent<TweenAlpha>();
        tween.ResetToBeginning();
        tween.PlayForward();
        _currentPanel = panelHome;

        // Number of equal screen columns the pipes are spread over; Amazon builds drop pipes 1 and
        // 2.
        int pipeNb = 0;
        if (CheckAmazon.I.IsAmazon())
        {
            pipeNb = 4;
        }
        else
        {
            pipeNb = 6;
        }

        Camera sceneCam = null;
        // The camera is taken from three levels above the first pipe that exists in this build, so
        // that pipe must sit under the camera in the hierarchy.
        if (CheckAmazon.I.IsAmazon())
        {
            sceneCam = tp_pipe3.transform.parent.parent.parent.GetComponent<Camera>();
        }
        else
        {
            sceneCam = tp_pipe1.transform.parent.parent.parent.GetComponent<Camera>();
        }
        int pipeA = 0;
        float pipeDelay = 0.0f, pipeX = 0.0f;
        Vector3 pipePos;

        //PIPE 1
        if (CheckAmazon.I.IsAmazon())
        {
            // Amazon builds null pipes 1 and 2 so later code can test them for null; the pipeA and
            // pipeDelay set here are overwritten below.
            pipeA = 0;
            pipeDelay = 0.0f;

            tp_pipe1 = null;
        }
        else
        {
            // Column centre as a screen x for column pipeA of pipeNb. Pipe 1, with pipeA 0 and six
            // columns, lands at 0.5/6 of the width, and the later pipes land at 1.5/6, 2.5/6 and
            // so on.
            pipeX = Screen.width * ((pipeA + 0.5f) / pipeNb);
            pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
            // The world x is divided by the root's x scale to get local units. The from position
            // keeps the pipe's scene y and the to position lifts it to y 0, so each pipe slides
            // vertically into its column.
            tp_pipe1.from = tp_pipe1.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe1.transform.localPosition.y, 0);
            tp_pipe1.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
            // Each pipe starts half a second after its button tweens, and successive pipes follow
            // each other in half-second steps.
            tp_pipe1.delay = pipeDelay + 0.5f;
            tp_button1.delay = ts_button1.delay = pipeDelay;
        }

        if (CheckAmazon.I.IsAmazon())
        {
            // With pipeA -1 and four columns, pipe 3 (pipeA + 1.5 = 0.5) takes the first column. A
            // pipeDelay of -0.5 makes pipe 3 start at 0.5 s with its button at 0 s, the same
            // timing pipe 1 gets elsewhere.
            pipeA = -1;
            pipeDelay = -0.5f;

            tp_pipe2 = null;
        }
        else
        {
            // Elsewhere, pipeA 1 and pipeDelay 0.5 put pipe 2 in the second column, and pipes 3 to
            // 6 then use offsets 1.5 to 4.5 from pipeA.
            pipeA = 1;
            pipeDelay = 0.5f;

            //PIPE 2
            pipeX = Screen.width * ((pipeA + 0.5f) / pipeNb);
            pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
            tp_pipe2.from = tp_pipe2.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe2.transform.localPosition.y, 0);
            tp_pipe2.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
            tp_pipe2.delay = pipeDelay + 0.5f;
            tp_button2.delay = ts_button2.delay = pipeDelay;
        }

        //PIPE 3
        pipeX = Screen.width * ((pipeA + 1.5f) / pipeNb);
        pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
        tp_pipe3.from = tp_pipe3.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe3.transform.localPosition.y, 0);
        tp_pipe3.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
        // Example with six columns: pipe 3 sits at 2.5/6 of the width, with a pipe delay of 1.5 s
        // and a button delay of 1.0 s. On Amazon the same pipe gets 0.5/4, 0.5 s and 0 s.
        tp_pipe3.delay = pipeDelay + 1.0f;
        tp_button3.delay = ts_button3.delay = pipeDelay + 0.5f;

        //PIPE 4
        pipeX = Screen.width * ((pipeA + 2.5f) / pipeNb);
        pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
        tp_pipe4.from = tp_pipe4.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe4.transform.localPosition.y, 0);
        tp_pipe4.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
        tp_pipe4.delay = pipeDelay + 1.5f;
        tp_button4.delay = ts_button4.delay = pipeDelay + 1.0f;

        //PIPE 5
        pipeX = Screen.width * ((pipeA + 3.5f) / pipeNb);
        pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
        tp_pipe5.from = tp_pipe5.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe5.transform.localPosition.y, 0);
        tp_pipe5.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
        tp_pipe5.delay = pipeDelay + 2.0f;
        tp_button5.delay = ts_button5.delay = pipeDelay + 1.5f;

        //PIPE 6
        pipeX = Screen.width * ((pipeA + 4.5f) / pipeNb);
        pipePos = sceneCam.ScreenToWorldPoint(new Vector3(pipeX, 0, 0));
        tp_pipe6.from = tp_pipe6.transform.localPosition = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, tp_pipe6.transform.localPosition.y, 0);
        tp_pipe6.to = new Vector3(pipePos.x / sceneCam.transform.root.localScale.x, 0, 0);
        // Pipe 6 is the last to rise; Update compares tp_pipe6 with its target to tell whether the
        // intro is still running.
        tp_pipe6.delay = pipeDelay + 2.5f;
        tp_button6.delay = ts_button6.delay = pipeDelay + 2.0f;


        // Returns the lock message tween to its start before LockMessage first shows it.
        resetTutoMessage.ResetToBeginning();

        // Automatic sign-in is tried once. The flag is set right after the call without waiting
        // for its result, so later launches skip it.
        if(!SaveVar.Instance.prefFirstSignIn.val && !CheckAmazon.I.IsAmazon())
        {
            AndroidPlugin.GameServices.signIn();
            SaveVar.Instance.prefFirstSignIn.val = true;
        }
    }
    void Start()
    {
        PluginScript.Instance.track("home");

        if (!CheckAmazon.I.IsAmazon())
        {
            PluginScript.Instance.showPromo();
        }

        // Counts home-scene starts; the dialog opens on the 10th, 20th, 30th start and so on,
        // unless neverAsk is set.
        SaveVar.Instance.prefNumberGame.val++;
        if (SaveVar.Instance.prefNumberGame.val % 10 == 0 && !SaveVar.Instance.neverAsk.val)//a partir de 10
        {
            panelDialog.gameObject.SetActive(true);
            GetComponent<DialogBoxDemoControlScript>().show();
        }

        // Clears all three ad slots for the home panel, matching what FadePanel does when
        // returning home.
        PluginScript.Instance.hidePub(0);
        PluginScript.Instance.hidePub(1);
        PluginScript.Instance.hidePub(2);

        // Amazon builds stop here: no game-services buttons, subscriptions or sign-in check.
        if (CheckAmazon.I.IsAmazon())
            return;

        // These buttons start dimmed until CheckGSState reports a signed-in player.
        btnLeaderboards.GetComponent<UISprite>().color = new Color(0.5F, 0.5F, 0.5F, 0.7F);
        btnAchievements.GetComponent<UISprite>().color = new Color(0.5F, 0.5F, 0.5F, 0.7F);
        // One handler serves success, failure and cancel, since it rereads the signed-in state
        // rather than relying on which event fired. The handlers must be removed in OnDestroy
        // because the events are static and would otherwise keep calling into this destroyed
        // object.
        MyEventHandler.eventGameServices_onSignInSucceeded += CheckGSState;
        MyEventHandler.eventGameServices_onSignInFailed += CheckGSState;
        MyEventHandler.eventGameServices_onSignInCanceled += CheckGSState;
        // Applies the current state at once, in case sign-in finished before these handlers were
        // attached.
        CheckGSState();
    }

    void OnDestroy()
    {
        // Mirrors Start; removing a handler that was never added, as on Amazon, has no effect.
        MyEventHandler.eventGameServices_onSignInSucceeded -= CheckGSState;
        MyEventHandler.eventGameServices_onSignInFailed -= CheckGSState;
        MyEventHandler.eventGameServices_onSignInCanceled -= CheckGSState;
    }

    void Update()
    {
        // Skipping is allowed only while the intro runs (pipe 6 not yet at its target) and after
        // the first pipe of this build has risen to y -50 or higher.
        if (tp_pipe6.transform.localPosition != tp_pipe6.to
            && ((CheckAmazon.I.IsAmazon() && tp_pipe3.transform.localPosition.y >= -50)
            || (!CheckAmazon.I.IsAmazon() && tp_pipe1.transform.localPosition.y >= -50)))
        {
            // A click then finishes the intro at once, because zero duration and delay make each
            // tween jump to its end when replayed. The zero durations stay set, which is how
            // ButtonsHome knows the intro was skipped.
            if (Input.GetMouseButtonDown(0))
            {
                // Pipes 1 and 2 are null on Amazon builds.
                if (tp_pipe1 != null)
                {
                    tp_pipe1.duration = tp_pipe1.delay = 0;
                    tp_button1.duration = tp_button1.delay = 0;
                    ts_button1.duration = ts_button1.delay = 0;
                    tp_pipe1.ResetToBeginning();
                    tp_pipe1.PlayForward();
                    ts_button1.ResetToBeginning();
                    ts_button1.PlayForward();
                    tp_button1.ResetToBeginning();
                    tp_button1.PlayForward();
                }
                if (tp_pipe2 != null)
                {
                    tp_pipe2.duration = tp_pipe2.delay = 0;
                    tp_button2.duration = tp_button2.delay = 0;
                    ts_button2.duration = ts_button2.delay = 0;
                    tp_pipe2.ResetToBeginning();
                    tp_pipe2.PlayForward();
                    ts_button2.ResetToBeginning();
                    ts_button2.PlayForward();
                    tp_button2.ResetToBeginning();
                    tp_button2.PlayForward();
                }

                tp_pipe3.duration = tp_pipe3.delay = 0;
                tp_button3.duration = tp_button3.delay = 0;
                ts_button3.duration = ts_button3.delay = 0;
                tp_pipe3.ResetToBeginning();
                tp_pipe3.PlayForward();
                ts_button3.ResetToBeginning();
                ts_button3.PlayForward();
                tp_button3.ResetToBeginning();
                tp_button3.PlayForward();

                tp_pipe4.duration = tp_pipe4.delay = 0;
                tp_button4.duration = tp_button4.delay = 0;
                ts_button4.duration = ts_button4.delay = 0;
                tp_pipe4.ResetToBeginning();
                tp_pipe4.PlayForward();
                ts_button4.ResetToBeginning();
                ts_button4.PlayForward();
                tp_button4.ResetToBeginning();
                tp_button4.PlayForward();

                tp_pipe5.duration = tp_pipe5.delay = 0;
                tp_button5.duration = tp_button5.delay = 0;
                ts_button5.duration = ts_button5.delay = 0;
                tp_pipe5.ResetToBeginning();
                tp_pipe5.PlayForward();
                ts_button5.ResetToBeginning();
                ts_button5.PlayForward();
                tp_button5.ResetToBeginning();
                tp_button5.PlayForward();

                tp_pipe6.duration = tp_pipe6.delay = 0;
                tp_button6.duration = tp_button6.delay = 0;
                ts_button6.duration = ts_button6.delay = 0;
                tp_pipe6.ResetToBeginning();
                tp_pipe6.PlayForward();
                ts_button6.ResetToBeginning();
                ts_button6.PlayForward();
                tp_button6.ResetToBeginning();
                tp_button6.PlayForward();
            }
        }
    }

    /// <summary>
    /// Entry point for switching panels. The panel needs a TweenAlpha and must differ from
    /// _currentPanel, because FadePanel deactivates the old panel after this activates the new one
    /// and would hide it.
    /// </summary>
    public void ShowPanel(GameObject panel)
    {
        panel.SetActive(true);

        FadePanel(panel, _currentPanel);
    }

    private void FadePanel(GameObject panel, GameObject currentPanel)
    {
        // The new panel fades in by replaying its alpha tween from the start.
        TweenAlpha tween = panel.GetComponent<TweenAlpha>();

        // The quit panel also replays its pipe and button animations; BTN_OtherGames is optional.
        if (panel == panelQuit)
        {
            tween.ResetToBeginning();
            tween.PlayForward();

            pipeQuit.GetComponent<TweenPosition>().ResetToBeginning();
            pipeQuit.GetComponent<TweenPosition>().PlayForward();
            BTN_Yes.GetComponent<TweenScale>().ResetToBeginning();
            BTN_Yes.GetComponent<TweenScale>().PlayForward();
            BTN_No.GetComponent<TweenScale>().ResetToBeginning();
            BTN_No.GetComponent<TweenScale>().PlayForward();
            if (BTN_OtherGames != null)
            {
                BTN_OtherGames.GetComponent<TweenScale>().ResetToBeginning();
                BTN_OtherGames.GetComponent<TweenScale>().PlayForward();
            }
        }
        else
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        // Each panel sets its own ad layout; the slots are hidden first so that only the slot
        // shown afterwards stays visible.
        if (panel == panelQuit)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            PluginScript.Instance.showPub(1, 0, 50);
        }

        if (panel == panelSettings)
        {
            // Sets the sound toggle's starting state from the saved preference so it matches when
            // the panel opens.
            panelSettings.GetComponentInChildren<UIToggle>().startsActive = SaveVar.Instance.prefSounds.val;
        }

        if (panel == panelHome)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
        }

        if (panel == panelHome)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
        }
        if (panel == panelSettings)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            PluginScript.Instance.showPub(0, 0, 0);
        }
        if (panel == panelModes)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            PluginScript.Instance.showPub(0, 0, 0);
        }
        if (panel == panelLevels)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            PluginScript.Instance.showPub(0, 0, 0);
        }

        if (panel == panelPlayGames)
        {
            PluginScript.Instance.hidePub(0);
            PluginScript.Instance.hidePub(1);
            PluginScript.Instance.hidePub(2);
            PluginScript.Instance.showPub(0, 0, 0);
        }

        // The old panel's fade is reset before it is switched off, so it fades in again from the
        // start next time.
        tween = currentPanel.GetComponent<TweenAlpha>();

        if (currentPanel == panelQuit)
        {
            tween.ResetToBeginning();
        }
        else
        {
            tween.ResetToBeginning();
        }
        currentPanel.SetActive(false);

        // Back navigation is fixed per panel: levels return to modes, the other listed panels
        // return to home, and home has no back panel.
        _currentPanel = panel;
        if (_currentPanel == panelHome)
        {
            _backPanel = null;
        }
        else if (_currentPanel == panelModes)
        {
            _backPanel = panelHome;
        }
        else if (_currentPanel == panelLevels)
        {
            _backPanel = panelModes;
        }
        else if (_currentPanel == panelSettings)
        {
            _backPanel = panelHome;
        }
        else if (_currentPanel == panelQuit)
        {
            _backPanel = panelHome;
        }
        else if (_currentPanel == panelPlayGames)
        {
            _backPanel = panelHome;
        }
    }

    public void GoIG(int modeSelected, int levelSelected)
    {
        // Exactly one mode flag is set for 0, 1 or 2; any other value leaves the flags as they
        // were.
        switch (modeSelected)
        {
            case 0:
                SaveVar.isNormalMode = true;
                SaveVar.isHardMode = false;
                SaveVar.isArcadeMode = false;
                break;
            case 1:
                SaveVar.isNormalMode = false;
                SaveVar.isHardMode = true;
                SaveVar.isArcadeMode = false;
                break;
            case 2:
                SaveVar.isNormalMode = false;
                SaveVar.isHardMode = false;
                SaveVar.isArcadeMode = true;
                break;
        }

        PluginScript.Instance.hidePub(0);
        PluginScript.Instance.hidePub(1);
        PluginScript.Instance.hidePub(2);

        // The game is reached through the Loading scene, with the static SaveVar flags carrying
        // the mode choice across.
        Application.LoadLevel("Loading");
    }

    public void ButtonsHome()
    {
        // Plays the button sound only if no intro tween was skipped and sound is enabled. A pipe
        // passes when it is null (Amazon) or its button scale tween still has a non-zero duration.
        if ((tp_pipe1 != null && ts_button1.duration != 0) || tp_pipe1 == null)
        {
            if ((tp_pipe2 != null && ts_button2.duration != 0) || tp_pipe2 == null)
            {
                if (ts_button3.duration != 0 && ts_button4.duration != 0 && ts_button5.duration != 0 && ts_button6.duration != 0)
                {
                    if (SaveVar.Instance.prefSounds.val)
                        SoundEventManager.I.Play(refButtons, 0);
                }
            }
        }
    }

    void CheckGSState()
    {
        if (!CheckAmazon.I.IsAmazon())
        {
            // Reads the live sign-in state, so all three events lead to the same display.
            switchPlayGames(AndroidPlugin.GameServices.isSignedIn());
        }
    }

    public void switchPlayGames(bool connected)
    {

        // The label offers the action opposite to the current state. The leaderboard and
        // achievement buttons are fully opaque only while connected, and the disconnected colours
        // match those Start sets.
        if (connected)
        {
            btnPlayGames.GetComponent<UISprite>().color = new Color(173 / 255.0F, 207 / 255.0F, 74 / 255.0F, 255 / 255.0F);
            labelConnexion.text = TextManager.translate["res_google_disconnect"];
            btnLeaderboards.GetComponent<UISprite>().color = new Color(255 / 255.0F, 255 / 255.0F, 255 / 255.0F, 255 / 255.0F);
            btnAchievements.GetComponent<UISprite>().color = new Color(255 / 255.0F, 255 / 255.0F, 255 / 255.0F, 255 / 255.0F);
        }
        else
        {
            btnPlayGames.GetComponent<UISprite>().color = new Color(153 / 255.0F, 153 / 255.0F, 153 / 255.0F, 255 / 255.0F);
            labelConnexion.text = TextManager.translate["res_google_connect"];
            btnLeaderboards.GetComponent<UISprite>().color = new Color(0.5F, 0.5F, 0.5F, 0.7F);
            btnAchievements.GetComponent<UISprite>().color = new Color(0.5F, 0.5F, 0.5F, 0.7F);
        }

    }

    public void LockMessage(Vector3 targetPosition)
    {
        // A message still on screen (non-zero scale) is burst in place and its pending hide is
        // cancelled, so only the new timer can hide the restarted message.
        if (resetTutoMessage.transform.localScale != Vector3.zero)
        {
            StopCoroutine("Kill_LockMessage");
            killBubble.transform.position = resetTutoMessage.transform.position;
            killBubble.Play();
        }
        resetTutoMessage.ResetToBeginning();
        resetTutoMessage.PlayForward();
        // Started by name so StopCoroutine with the same name can cancel it; hides the message
        // about 2 seconds later.
        StartCoroutine("Kill_LockMessage", 2);
    }

    public void InstantKill_LockMessage()
    {
        // Hides at once and cancels any pending timed hide, playing the burst even if the message
        // is already hidden.
        StopCoroutine("Kill_LockMessage");
        resetTutoMessage.enabled = false;
        resetTutoMessage.ResetToBeginning();
        killBubble.transform.position = resetTutoMessage.transform.position;
        killBubble.Play();
    }

    /// <summary>
    /// Checks the scale again after the wait, so nothing plays if the message is no longer showing.
    /// </summary>
    IEnumerator Kill_LockMessage(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (resetTutoMessage.transform.localScale != Vector3.zero)
        {
            // Disabling stops the tween from updating, and ResetToBeginning returns it to its
            // starting pose.
            resetTutoMessage.enabled = false;
            resetTutoMessage.ResetToBeginning();
            killBubble.transform.position = resetTutoMessage.transform.position;
            killBubble.Play();
        }
    }

}
