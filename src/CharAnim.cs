/*
 * Plays a Spine SkeletonAnimation for the player character with matching sounds. ResetChar draws
 * one of four skins, pairs it with its win and lose clips and starts the looping idle. Win, Loose
 * and Explode each switch to a one-shot animation and play their clip when sounds are on. Start
 * caches the component before calling ResetChar, and Keypad5 redraws the character at any time.
 */
using UnityEngine;

public class CharAnim : MonoBehaviour {

	private SkeletonAnimation anim;

	private int randomChar;

	[Header("SFX")]
	public RefAudioClip refLoose1;
	public RefAudioClip refLoose2;
	public RefAudioClip refLoose3;
	public RefAudioClip refLoose4;
	private RefAudioClip refLoose;
	public RefAudioClip refWin1;
	public RefAudioClip refWin2;
	public RefAudioClip refWin3;
	public RefAudioClip refWin4;
	private RefAudioClip refWin;
	public RefAudioClip refExplode;

	private bool animIsPlaying;

	void Start()
	{
		anim = GetComponent<SkeletonAnimation> ();

		ResetChar ();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Keypad5))
		{
			ResetChar();
		}
	}

	void Idle()
	{	
		anim.AnimationName = "idle";
		anim.loop = true;
		anim.Reset ();
	}

	public void Win()
	{
		// animIsPlaying lets the win sounds play only once per ResetChar, while the victory
		// animation still restarts on every call.
		if (SaveVar.Instance.prefSounds.val && !animIsPlaying) {
			SoundEventManager.I.Play (refWin, 0.5f);
			SoundEventManager.I.Play (GameManager.Instance.s_pausePanel.sfx_jingleGoodJob, 0.2f);
			// A creature sound plays only when at least one creature was saved. Random.Range(0,
			// 10) yields 0 to 9, one value per case, and the initial assignment covers the switch
			// having no default.
			if (UIManager.Instance.creatures_save > 0) {
				int randomBesiole = Random.Range (0, 10);
				RefAudioClip refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole1;
				switch (randomBesiole) {
				case 0:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole1;
					break;
				case 1:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole2;
					break;
				case 2:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole3;
					break;
				case 3:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole4;
					break;
				case 4:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole5;
					break;
				case 5:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole6;
					break;
				case 6:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole7;
					break;
				case 7:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole8;
					break;
				case 8:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole10;
					break;
				case 9:
					refBesiole = GameManager.Instance.s_pausePanel.sfx_besiole11;
					break;
				}
				SoundEventManager.I.Play (refBesiole, 1.5f);
			}
			animIsPlaying = true;
		}

		anim.AnimationName = "victoire";
		anim.loop = false;
		anim.Reset ();
	}

	public void Loose()
	{
		if (SaveVar.Instance.prefSounds.val) {
			SoundEventManager.I.Play (refLoose, 0.25f);
		}
		anim.AnimationName = "defaite";
		anim.loop = false;
		anim.Reset ();
	}

	public void Explode()
	{
		if (SaveVar.Instance.prefSounds.val) {
			SoundEventManager.I.Play (refExplode, 0);
		}
		anim.AnimationName = "explosion";
		anim.loop = false;
		anim.Reset ();
	}

	public void ResetChar()
	{
		animIsPlaying = false;
		// This integer overload yields 0 to 3, one value per case. Each case sets the skin before
		// Idle runs, so the Reset call there starts the animation with that skin.
		randomChar = Random.Range (0, 4);

		switch (randomChar) {
		case 0:
			refLoose = refLoose1;
			refWin = refWin1;
			anim.initialSkinName = "doc";
			break;
		case 1:
			refLoose = refLoose2;
			refWin = refWin2;
			anim.initialSkinName = "helen";
			break;
		case 2:
			refLoose = refLoose3;
			refWin = refWin3;
			anim.initialSkinName = "max";
			break;
		case 3:
			refLoose = refLoose4;
			refWin = refWin4;
			anim.initialSkinName = "robot";
			break;
		}
		
		Idle ();
	}
}
