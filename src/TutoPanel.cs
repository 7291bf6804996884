/*
 * Fills a tutorial popup with a sprite, a title and a text chosen by its type, then after a short
 * delay calls the pause panel's Go_Tuto. Reset cancels any pending show and returns the panel's
 * position tween, the pause panel's nine-patch scale tween, the child alpha tweens and the OK
 * button tween to their starts. It also hides the arrow and restores normal time speed.
 */
using UnityEngine;
using System.Collections;

public class TutoPanel : MonoBehaviour {

    public UILabel lbl_tutoTitle, lbl_tutoTexte;

    public UISprite spr_tuto;

    public Transform tutoArrow, arrowPosition;

    public enum parametters
    {
        CH_Creatures,
        CH_Timer,
        AR_x2,
        AR_Timer,
        AR_BlockedPipe,
        AR_Hammer
    };
    public parametters type;

    public PausePanel s_pausePanel;

    public TweenScale btn_OK;

    public bool isReset;

    public TranslatedString str_CH_Creatures;
    
    public TranslatedString str_CH_CreaturesTitle;

    public TranslatedString str_CH_Timer;
    
    public TranslatedString str_CH_TimerTitle;

    public TranslatedString str_AR_x2;
    
    public TranslatedString str_AR_x2Title;

    public TranslatedString str_AR_Timer;
    
    public TranslatedString str_AR_TimerTitle;

    public TranslatedString str_AR_BlockedPipe;
    
    public TranslatedString str_AR_BlockedPipeTitle;

    public TranslatedString str_AR_Hammer;
    
    public TranslatedString str_AR_HammerTitle;

	// Use this for initialization
	void Start () 
    {
        // The panel starts with the arrow hidden and the OK button's scale tween at its start
        // values.
        tutoArrow.gameObject.SetActive(false);
        btn_OK.ResetToBeginning();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Reads the current type field, so type must be set before the call; each case writes the
    /// sprite and both labels before scheduling the show.
    /// </summary>
    public void TutoParametters()
    {
        switch (type)
        {
            case parametters.CH_Creatures:
                spr_tuto.spriteName = "SPR_ui_beast_alive";
                lbl_tutoTitle.text = str_CH_CreaturesTitle.str;
                lbl_tutoTexte.text = str_CH_Creatures.str;

                // Started by name so that Reset's StopCoroutine("Delay_ShowTuto") can cancel it.
                // CH_Creatures waits 1 second and every other type waits 0.5.
                StartCoroutine("Delay_ShowTuto", 1f);
                break;

            case parametters.CH_Timer:
                spr_tuto.spriteName = "SPR_ui_beast_alive";
                lbl_tutoTitle.text = str_CH_TimerTitle.str;
                lbl_tutoTexte.text = str_CH_Timer.str;

                StartCoroutine("Delay_ShowTuto", 0.5f);
                break;

            case parametters.AR_x2:
                spr_tuto.spriteName = "SPR_bonus_x2_60";
                lbl_tutoTitle.text = str_AR_x2Title.str;
                lbl_tutoTexte.text = str_AR_x2.str;

                StartCoroutine("Delay_ShowTuto", 0.5f);
                break;

            case parametters.AR_Timer:
                spr_tuto.spriteName = "SPR_bonus_timer_60";
                lbl_tutoTitle.text = str_AR_TimerTitle.str;
                lbl_tutoTexte.text = str_AR_Timer.str;

                StartCoroutine("Delay_ShowTuto", 0.5f);
                break;

            case parametters.AR_BlockedPipe:
                spr_tuto.spriteName = "pipe_straight_blocked";
                lbl_tutoTitle.text = str_AR_BlockedPipeTitle.str;
                lbl_tutoTexte.text = str_AR_BlockedPipe.str;

                StartCoroutine("Delay_ShowTuto", 0.5f);
                break;

            case parametters.AR_Hammer:
                spr_tuto.spriteName = "SPR_bonus_hammer_60";
                lbl_tutoTitle.text = str_AR_HammerTitle.str;
                lbl_tutoTexte.text = str_AR_Hammer.str;

                StartCoroutine("Delay_ShowTuto", 0.5f);
                break;
        }
    }

    private IEnumerator Delay_ShowTuto(float delay)
    {
        // WaitForSeconds runs on scaled time, so while Time.timeScale is 0 this wait does not
        // finish.
        yield return new WaitForSeconds(delay);
        s_pausePanel.Go_Tuto();
    }

    public void Reset()
    {
        StopCoroutine("Delay_ShowTuto");

        TweenPosition tp = GetComponent<TweenPosition>();
        TweenScale ts_tutoPanel = s_pausePanel.modeleNinepatchTuto.GetComponent<TweenScale>();
        TweenAlpha[] ta = GetComponentsInChildren<TweenAlpha>();
                
        // PlayForward sets the direction to forward so that ResetToBeginning samples the tween's
        // start values; disabling it then keeps it from playing on.
        tp.PlayForward();
        tp.ResetToBeginning();
        tp.enabled = false;

        ts_tutoPanel.PlayForward();
        ts_tutoPanel.ResetToBeginning();
        ts_tutoPanel.enabled = false;

        for (int i = 0; i < ta.Length; i++)
        {
            ta[i].PlayForward();
            ta[i].ResetToBeginning();
            ta[i].enabled = false;
        }

        btn_OK.PlayForward();
        btn_OK.ResetToBeginning();
        btn_OK.enabled = false;

        tutoArrow.gameObject.SetActive(false);

        Time.timeScale = 1f;
    }
}
