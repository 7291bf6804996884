/*
 * Animates one creature in a pipe level. A pair of coroutines makes it play idle animations at
 * random times. The ID field sets its role: 0 and up are bound to GameManager's fat pipe with that
 * index, -1 bobs up and down, and -2 drives a separate holder object. Init resets the tweens and
 * binds the creature to its pipe. Update then plays a one-time save (shrink and spin) or loss
 * (grow and fade) animation when the pipe empties. On the ID 0 creature, Init also picks three
 * different random skins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Creature : MonoBehaviour {

	/// <summary>
	/// Skin names, in the same order as the randomBody cases in Init.
	/// </summary>
	public static List<string> all_creature;
	/// <summary>
	/// A working copy that RandomSprite removes picks from, so no skin is drawn twice.
	/// </summary>
	public static List<string> all_creature_copy;

	static Creature()
	{
		all_creature = new List<string>{"SPR_beast_skin_basic","SPR_beast_skin_black","SPR_beast_skin_atom","SPR_beast_skin_coal","SPR_beast_skin_fire","SPR_beast_skin_gold","SPR_beast_skin_mercury","SPR_beast_skin_photon","SPR_beast_skin_slime","SPR_beast_skin_spark"};
	}

	private Animator anim;
	private bool isPlaying = false;
	private float randomDelay;
	private int randomAnimTime;
	private int randomBody;
	public UISprite body;
	public GameObject creatureHolder;
	private string nameSprite;
	private TweenPosition tweenP;
	private TweenRotation tweenR;
	private TweenScale tweenS;
	private TweenAlpha tweenA;
	[Range(-2, 2)]
	public int ID;
	/// <summary>
	/// Makes sure only one end animation runs for each Init.
	/// </summary>
	private bool playOnce = false;
	private PipeScript fatPipe;
	public UISprite modele;
	public UISprite save;
	private bool isSaved = false;
	/// <summary>
	/// Holds the original scale curve, so Init can put it back after an explosion has swapped in
	/// explodeCurve.
	/// </summary>
	private AnimationCurve init_scaleCurve;
	public AnimationCurve explodeCurve;
	public float explodeDuration;
	public RefAudioClip voice1;
	public RefAudioClip voice2;
	public RefAudioClip voice3;
	public RefAudioClip voice4;
	public RefAudioClip defaite;

	// Use this for initialization
	void Start () {

		// Creatures with a negative ID set themselves up here. For ID 0 and up, tweenS is assigned
		// only in Init, so Init must already have run.
		if (ID < 0) {
			Init();
		}

		if(ID >= 0){
			init_scaleCurve = tweenS.animationCurve;
		}

		if (SaveVar.currentScene () == "InGame") {
			if(LevelGenerator.isArcadeMode){
				StopCoroutine("CreatureAnim");
				gameObject.SetActive(false);
			}
			else{
				// Random.Range with int arguments gives a whole number of seconds from 1 to 9.
				randomDelay = UnityEngine.Random.Range(1, 10);
				StartCoroutine("CreatureAnim", randomDelay);
			}
		}
		else{
			randomDelay = UnityEngine.Random.Range(1, 10);
			StartCoroutine("CreatureAnim", randomDelay);
		}
	}
	
	void Update () {
		if (SaveVar.currentScene () == "InGame"){
			// In normal mode, once the level ends and the pipe no longer holds the creature, it
			// shrinks to zero over one second while spinning, and is marked saved.
			if(LevelGenerator.isNormalMode && !LevelGenerator.isHardMode){
				if(fatPipe != null && !fatPipe.b_containCreature && !playOnce && GameManager.Instance.b_isEnd){
					isSaved = true;
					tweenS.duration = 1;
					tweenS.from = transform.localScale;
					tweenS.to = Vector3.zero;
					tweenR.PlayForward();
					tweenS.PlayForward();
					playOnce = true;
				}
			}
			else if(LevelGenerator.isHardMode && !LevelGenerator.isNormalMode){
				// In hard mode, the creature counts as saved only if the level ended before the
				// timer reached its maximum.
				if(fatPipe != null && !fatPipe.b_containCreature && !playOnce && GameManager.Instance.b_isEnd && GameManager.Instance.f_timer < GameManager.Instance.maxTime_Timer){
					isSaved = true;
					tweenS.duration = 1;
					tweenS.from = transform.localScale;
					tweenS.to = Vector3.zero;
					tweenR.PlayForward();
					tweenS.PlayForward();
					playOnce = true;
				}
				else if(fatPipe != null && !fatPipe.b_containCreature && ((!GameManager.Instance.b_isEnd || (GameManager.Instance.b_isEnd && GameManager.Instance.f_timer >= GameManager.Instance.maxTime_Timer)))){
					if(!playOnce){
						isSaved = false;
						tweenS.duration = explodeDuration;
						tweenS.animationCurve = explodeCurve;//Cela pour modifier l'animCurve sinon la fonction rappelle au moins deux fois le même son
						tweenS.from = Vector3.zero;
						// Grows to 1.5 times the current scale, so (1,1,1) becomes (1.5,1.5,1.5).
						tweenS.to = transform.localScale + transform.localScale/2;
						tweenS.PlayForward();
						tweenA.PlayForward ();
						playOnce = true;
						StartCoroutine("SFX_looseCreature", explodeDuration);
						if (SaveVar.Instance.prefSounds.val) {
							SoundEventManager.I.Play(GameManager.Instance.refLooseBestiole, 0);
						}
					}
				}

			}
		}
		// These checks run in every scene. playOnce stops them from repeating an animation the
		// branches above already started. This explosion path plays no sound.
		if(fatPipe != null && !fatPipe.b_containCreature && !playOnce && GameManager.Instance.b_isEnd){
			isSaved = true;
			tweenS.duration = 1;
			tweenS.from = transform.localScale;
			tweenS.to = Vector3.zero;
			tweenR.PlayForward();
			tweenS.PlayForward();
			playOnce = true;
		}
		else if(fatPipe != null && !fatPipe.b_containCreature && !playOnce && !GameManager.Instance.b_isEnd){
			isSaved = false;
			tweenS.duration = explodeDuration;
			tweenS.animationCurve = explodeCurve;//Cela pour modifier l'animCurve sinon la fonction rappelle au moins deux fois le même son
			tweenS.from = Vector3.zero;
			tweenS.to = transform.localScale + transform.localScale/2;
			tweenS.PlayForward();
			tweenA.PlayForward ();
			playOnce = true;
		}
	}

	/// <summary>
	/// CreatureAnim and CreatureIdle schedule each other in a loop. After a wait of 1–9 seconds the
	/// play flag is set for 0.2 or 0.4 seconds, then cleared. isPlaying keeps a stray call from
	/// starting a second cycle.
	/// </summary>
	IEnumerator CreatureAnim(float delay){
		yield return new WaitForSeconds(delay);
		if(!isPlaying){
			isPlaying = true;
			// Gives 0 or 1, because the upper bound of an int range is excluded.
			randomAnimTime = UnityEngine.Random.Range(0, 2);
			switch(randomAnimTime)
			{
				case 0:
					randomDelay = 0.2f;
					break;
				case 1:
					randomDelay = 0.4f;
					break;
			}
			anim.SetBool("play", true);
			StartCoroutine("CreatureIdle", randomDelay);
		}
	}

	IEnumerator CreatureIdle(float delay){
		yield return new WaitForSeconds(delay);
		if(isPlaying){
			isPlaying = false;
			randomDelay = UnityEngine.Random.Range(1, 10);
			anim.SetBool("play", false);
			StartCoroutine("CreatureAnim", randomDelay);
		}
	}

	public void Init(){
		// ID -2 uses the holder's Animator. Only IDs above -2 have their own rotation and scale
		// tweens.
		if(ID > -2){
			anim = GetComponent<Animator>();
		}
		else{
			anim = creatureHolder.GetComponent<Animator>();
		}

		tweenP = GetComponent<TweenPosition>();
		tweenP.ResetToBeginning();

		if(ID > -2){
			tweenR = GetComponent<TweenRotation>();
			tweenR.ResetToBeginning();

			tweenS = GetComponent<TweenScale>();
			if(init_scaleCurve != null){

				tweenS.animationCurve = init_scaleCurve;
			}
			tweenS.enabled = false;
			tweenS.ResetToBeginning();
		}
		playOnce = false;

		if(ID >= 0){
			if(!LevelGenerator.isArcadeMode){
				if(LevelGenerator.b_needCreatures){
					fatPipe = GameManager.Instance.l_allFatPipes[ID].transform.parent.GetComponent<PipeScript>();
					tweenP.ResetToBeginning();
					// Dividing by the root scale turns the pipe's world position into
					// root-relative units. The tween moves from 20 units above to 20 below. A pipe
					// at y=100 with root scale 2 gives a path from 70 to 30.
					tweenP.from = new Vector3(GameManager.Instance.l_allFatPipes[ID].transform.position.x / transform.root.localScale.x, GameManager.Instance.l_allFatPipes[ID].transform.position.y / transform.root.localScale.y + 20, 0);
					tweenP.to = new Vector3(GameManager.Instance.l_allFatPipes[ID].transform.position.x / transform.root.localScale.x, GameManager.Instance.l_allFatPipes[ID].transform.position.y / transform.root.localScale.y - 20, 0);
					tweenP.PlayForward();

					transform.localScale = LevelGenerator.Instance.t_level.localScale * transform.root.localScale.x / 1.5f;

					tweenA = GetComponent<TweenAlpha>();
					tweenA.enabled = false;
					tweenA.ResetToBeginning();
					// Cancels a loss sound still pending from the last round.
					StopCoroutine("SFX_looseCreature");
					// Also resets the creature referenced by save.
					save.GetComponent<Creature>().Init();
				}
			}
		}
		else if(ID == -1){
			tweenP.ResetToBeginning();
			tweenP.from = new Vector3(0, transform.position.y + 50, 0);
			tweenP.to = new Vector3(0, transform.position.y - 50, 0);
			tweenP.PlayForward();
		}
			else if(ID == -2){
			GetComponent<TweenPosition>().ResetToBeginning();
			GetComponent<TweenPosition>().enabled = false;

			creatureHolder.GetComponent<TweenPosition>().ResetToBeginning();
			creatureHolder.GetComponent<TweenPosition>().enabled = false;
			creatureHolder.GetComponent<TweenRotation>().ResetToBeginning();
			creatureHolder.GetComponent<TweenRotation>().enabled = false;
		}

		//Random body sprites implementation
		if(ID == 0){
			// Only the ID 0 creature refills the list and picks the skins, for all three creatures
			// at once.
			all_creature_copy = new List<string>(all_creature);
			RandomSprite();
		}
		// Creatures with ID 0 and up get their skins from RandomSprite, so only negative IDs use
		// the switch below.
		if(ID >= 0){
			return;
		}

		// randomBody is written only by RandomSprite. The cases follow the order of all_creature.
		switch(randomBody)
		{
			case 0:
				nameSprite = "SPR_beast_skin_basic";
				break;
			case 1:
				nameSprite = "SPR_beast_skin_black";
				break;
			case 2:
				nameSprite = "SPR_beast_skin_atom";
				break;
			case 3:
				nameSprite = "SPR_beast_skin_coal";
				break;
			case 4:
				nameSprite = "SPR_beast_skin_fire";
				break;
			case 5:
				nameSprite = "SPR_beast_skin_gold";
				break;
			case 6:
				nameSprite = "SPR_beast_skin_mercury";
				break;
			case 7:
				nameSprite = "SPR_beast_skin_photon";
				break;
			case 8:
				nameSprite = "SPR_beast_skin_slime";
				break;
			case 9:
				nameSprite = "SPR_beast_skin_spark";
				break;
		}
		body.spriteName = nameSprite;
	}

	public void ActiveMove_CreatureSaved(){
		// Reads isSaved from the Creature on modele's parent and copies its skin before the
		// celebration tweens start.
		if(modele.transform.parent.GetComponent<Creature>().isSaved){
			body.spriteName = modele.spriteName;
			tweenP.PlayForward();
			creatureHolder.GetComponent<TweenPosition>().PlayForward();
			creatureHolder.GetComponent<TweenRotation>().PlayForward();
		}
	}

	public void StopJump(){
		creatureHolder.GetComponent<TweenPosition>().enabled = false;
		creatureHolder.GetComponent<TweenRotation>().enabled = false;
	}

	IEnumerator SFX_looseCreature (float delay) {
		yield return new WaitForSeconds(delay);//Le bon moment
		if (SaveVar.Instance.prefSounds.val) {
			SoundEventManager.I.Play(defaite, 0);
		}
	}

	public void RandomSprite()
	{
		// Draws without replacement. Picks come from 10, then 9, then 8 names, so the three
		// creatures and their matching UI stars always differ. This needs at least three names and
		// three entries in s_creatures.
		for (int it = 0; it < 3; it++)
		{
			randomBody = UnityEngine.Random.Range(0, all_creature_copy.Count);

			GameManager.Instance.s_creatures[it].body.spriteName = all_creature_copy[randomBody];
			switch (it)
			{
				case 0:
					UIManager.Instance.UIstars_1.spriteName = all_creature_copy[randomBody];	
					break;
				case 1:
					UIManager.Instance.UIstars_2.spriteName = all_creature_copy[randomBody];	
					break;
				case 2:
					UIManager.Instance.UIstars_3.spriteName = all_creature_copy[randomBody];	
					break;
			}
			all_creature_copy.RemoveAt(randomBody);
		}
	}
}
