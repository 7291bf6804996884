// Stand-in for the Unity editor's InGame scene: its objects and what the inspector set on them.
using EnergyBarToolkit;
using UnityEngine;
using T = Click.EnumButtonType;

public static partial class Scenes
{
	/// <summary>
	/// Builds the InGame scene and fills the inspector fields. GameManager and LevelGenerator come
	/// first, so each later step can write into them: the board, gauges and effects go under the
	/// game camera, the HUD under the UI camera, the pause panel under its own camera, and the
	/// creatures come last.
	/// </summary>
	static void InGame()
	{
		GameObject root = Root("UI Root (InGame)");
		GameManager gm = Add<GameManager>(Obj("GameManager", null));
		LevelGenerator lg = Add<LevelGenerator>(Obj("LevelGenerator", null));
		// the reminders are scheduled again when the app leaves during a level too
		Obj("IOSLocalNotif", null, typeof(IOSLocalNotif));

		// ---------- board, gauges and effects (game camera) ----------
		GameObject game = Obj("GameCamera", root, typeof(Camera));
		gm.camera_game = game.GetComponent<Camera>();
		// One Pipes transform serves as GameManager's pipe holder and as LevelGenerator's level
		// parent, so the pipes the generator lays out are the ones the manager reads.
		gm.t_PipesHolder = lg.t_level = Obj("Pipes", game).transform;
		lg.t_stock = Obj("Stock", game).transform;
		// The model pipe stays inactive under Stock. Program.Find matches only objects active in
		// the hierarchy, so the model is never tapped or counted as a board cell.
		lg.go_pipe = Off(Pipe(lg.t_stock.gameObject));
		gm.t_LimitLeft = Obj("LimitLeft", game).transform;
		gm.t_LimitRight = Obj("LimitRight", game).transform;
		// Only the upper and lower limits get positions here, at y 540 and y -500.
		gm.t_LimitUp = Obj("LimitUp", game, 0, 540).transform;
		gm.t_LimitDown = Obj("LimitDown", game, 0, -500).transform;
		// the gauges stand in world units at the board's sides (15 % and 85 % of the width)
		float side = Screen.width * 0.35f * RootScale;
		// Left and Right have no parent, so ±side is their position without any parent transform
		// applied; each gauge is built under one of them.
		GameObject left = Obj("Left", null, -side, 0), right = Obj("Right", null, side, 0);
		gm.s_leftGauge = Gauge("LeftGauge", left);
		gm.s_rightGauge = Gauge("RightGauge", right);
		GameObject bubbles = Off(Obj("BubbleLeft", left));
		gm.bubbleLeft = bubbles.transform;
		for (int i = 0; i < 3; i++)
		{
			// Each bubble gets its own BubbleHolder, so its position tween works relative to that
			// holder and not to the shared, inactive BubbleLeft.
			GameObject b = Obj("Bubble", Obj("BubbleHolder", bubbles), typeof(UISprite), typeof(TweenPosition), typeof(Bubbles));
			b.GetComponent<Bubbles>().isUISprite = true;
			b.GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
		}
		// Explosion and smoke start inactive, while the splash starts active and carries
		// DestroyParticle.
		gm.particle_explosion = Particle("Explosion", game, false);
		gm.particle_smoke = Particle("Smoke", game, false);
		Add<DestroyParticle>(Particle("Splash", game, true).gameObject);
		GameObject stock = Off(Obj("StockCopies", game));
		gm.t_stockPipeCopies = stock.transform;
		// A pool of 60 falling-pipe copies, all inactive under StockCopies and listed in
		// l_stockPipesCopies in the order they were made.
		for (int i = 0; i < 60; i++)
		{
			GameObject copy = Off(Obj("fallingPipe", stock, typeof(UISprite), typeof(Rigidbody), typeof(RemoveFallingPipe)));
			// Kinematic, so physics does not move a copy until code clears the flag.
			copy.GetComponent<Rigidbody>().isKinematic = true;
			copy.GetComponent<RemoveFallingPipe>().water = Sprite("water", copy, "");
			gm.l_stockPipesCopies.Add(copy);
		}
		// Program.Board reads the skin and the animation name from this object's SkeletonAnimation
		// for the "character" line.
		gm.characterSpine = Add<CharAnim>(Obj("Character", game, typeof(SkeletonAnimation)));
		// Source looks up the clip by the lowercased object name ("Water" becomes "water"); only
		// the ambiance loops.
		gm.AS_water = Source("Water", game, false);
		gm.AS_ambiance = Source("Ambiance", game, true);
		gm.f_WaterSpeed = 400;
		gm.c_startWaterColor = new Color(0.2f, 0.5f, 1f, 1f);
		// The start colour is also the first entry, so a random pick from this list can return it.
		gm.randomWaterColor = new[] { gm.c_startWaterColor, new Color(0.3f, 0.9f, 0.4f, 1f), new Color(0.9f, 0.4f, 0.8f, 1f) };
		gm.arcade_maxBlockedPipes = 3;
		// The order matters: Program.Mark turns bonusID 0, 1 and 2 into "2", "T" and "H", matching
		// x2, timer and hammer here.
		gm.bonus = new[] { "SPR_bonus_x2_60", "SPR_bonus_timer_60", "SPR_bonus_hammer_60" };

		// ---------- HUD ----------
		GameObject hud = Cam("UICamera", root);
		UIManager ui = Add<UIManager>(hud);
		// GameManager reaches the HUD through this reference.
		gm.s_UIManager = ui;
		GameObject timer = Obj("Timer", hud);
		ui.timerHolder = Obj("TimerHolder", timer).transform;
		ui.t_timerGauge = Sprite("TimerGauge", ui.timerHolder.gameObject, "SPR_timer").transform;
		// The stars start with empty sprite names. In hard mode, Program.Board counts a star as
		// kept while its colour's red channel is 1.
		ui.UIstars_1 = Sprite("Star1", timer, "");
		ui.UIstars_2 = Sprite("Star2", timer, "");
		ui.UIstars_3 = Sprite("Star3", timer, "");
		ui.eyes1 = Sprite("Eyes1", ui.UIstars_1.gameObject, "yeux_ouverts");
		ui.eyes2 = Sprite("Eyes2", ui.UIstars_2.gameObject, "yeux_ouverts");
		ui.eyes3 = Sprite("Eyes3", ui.UIstars_3.gameObject, "yeux_ouverts");
		ui.barSeparator1 = Sprite("Separator1", timer, "SPR_separator").gameObject;
		ui.barSeparator2 = Sprite("Separator2", timer, "SPR_separator").gameObject;
		// UIManager keeps the score as a GameObject and GameManager keeps it as a UILabel. The
		// grow tween scales it from 1 to 1.3 in 0.2 s.
		UILabel score = Label("LBL_score", hud, "");
		Grow(score.gameObject, Vector3.one, Vector3.one * 1.3f, 0.2f);
		ui.score = score.gameObject;
		gm.label_Score = score;
		GameObject pause = Button("Pause", hud, T.IG_Pause);
		ui.button_pause = pause.transform;
		gm.go_buttonPause = pause;
		gm.bonusType = Label("LBL_bonus", hud, "");
		// The pop and the fade both last 0.4 s. When the pop ends, GameManager's ResetBonus_label
		// runs.
		On(Pop(gm.bonusType.gameObject, 0.4f), gm, "ResetBonus_label");
		Alpha(gm.bonusType.gameObject, 0, 1, 0.4f);
		// While TutoRotate is active, Program.Board prints the turn-the-pipes hint.
		gm.TutoRotate = Sprite("TutoRotate", hud, "SPR_tuto_hand").gameObject;
		// RateDialog puts its control script on GameManager's own object.
		gm.panelDialog = RateDialog(hud, gm);

		gm.s_pausePanel = PausePanel(root);

		// in-level creatures after the board's builder, which initializes them before their Start
		gm.s_creatures = new Creature[3];
		// s_creatures[i] gets ID i (0 to 2), which keeps those IDs apart from the -1 and -2 used
		// for the menu creature and the saved displays.
		for (int i = 0; i < 3; i++)
		{
			Creature c = gm.s_creatures[i] = Creature(Obj("Creature" + i, game), i);
			// The explosion overshoots: the curve goes 0, then 1.2 at 70 % of the time, and
			// settles at 1.
			c.explodeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.2f), new Keyframe(1, 1));
			c.explodeDuration = 0.5f;
			Add<UIWidget>(c.gameObject);
			// The fade from 1 to 0 uses explodeDuration, so it lasts exactly as long as the
			// explosion.
			Alpha(c.gameObject, 1, 0, c.explodeDuration);
			// Creature built these tweens with from equal to to. Here the position tween is set to
			// ping-pong and the rotation target becomes a full turn.
			c.GetComponent<TweenPosition>().style = UITweener.Style.PingPong;
			c.GetComponent<TweenRotation>().to = new Vector3(0, 0, 360);

			// the saved-creature display beside the gauge
			GameObject shown = Obj("Saved" + i, hud, 200 + 80 * i, -600, typeof(UISprite));
			// The displays sit at x 200, 280 and 360 (200 + 80i), all at y -600.
			c.save = shown.GetComponent<UISprite>();
			Creature s = Creature(shown, -2);
			// The display refers to the live creature's body sprite through modele.
			s.modele = c.body;
			// The jump rises 40 units, from y -600 to -560, in 0.5 s. When it ends, StopJump runs
			// on the display.
			Move(shown, V(200 + 80 * i, -600), V(200 + 80 * i, -560), 0.5f);
			On(shown.GetComponent<TweenPosition>(), s, "StopJump");
			// When the creature's scale tween ends, the display's ActiveMove_CreatureSaved starts.
			On(c.GetComponent<TweenScale>(), s, "ActiveMove_CreatureSaved");
		}
	}

	/// <summary>
	/// A creature: body sprite, animator and tweens. A saved-creature display (-2) keeps its
	/// animator and jump in a holder.
	/// </summary>
	static Creature Creature(GameObject go, int id)
	{
		// Only a saved display (ID -2) gets a separate Holder with the Animator; any other ID,
		// including -1 from the menu, uses the object itself.
		GameObject holder = id == -2 ? Obj("Holder", go, typeof(Animator)) : go;
		if (id == -2)
		{
			// The holder bobs 30 units and tilts 20 degrees, both ping-ponging every 0.3 s.
			Move(holder, V(0, 0), V(0, 30), 0.3f).style = UITweener.Style.PingPong;
			Turn(holder, V(0, 0), new Vector3(0, 0, 20), 0.3f).style = UITweener.Style.PingPong;
		}
		else
		{
			Add<Animator>(go);
			// In every non-display case, from equals to, so as built these tweens leave position,
			// rotation and scale as they are.
			Move(go, go.transform.localPosition, go.transform.localPosition, 1f);
			Turn(go, V(0, 0), V(0, 0), 1f);
			Grow(go, Vector3.one, Vector3.one, 1f);
		}
		Creature c = Add<Creature>(go);
		c.ID = id;
		c.creatureHolder = holder;
		// The body goes on the holder, so in a display it moves with the bob and tilt.
		c.body = Sprite("Body", holder, "SPR_beast_skin_basic");
		return c;
	}

	/// <summary>
	/// The model pipe LevelGenerator copies: the look (sprite and slide tween) holding the water
	/// bar, whose name is the pipe type and whose z angle its rotation; the bonus icon and the fat
	/// pipe of a creature.
	/// </summary>
	static GameObject Pipe(GameObject parent)
	{
		// Program.Tappable accepts any object with a PipeScript, so "tap pipe_COLUMN_ROW" reaches
		// this root. The BoxCollider is what a held press would hit.
		PipeScript p = Add<PipeScript>(Obj("pipe", parent, typeof(BoxCollider)));
		GameObject look = Obj("Look", p.gameObject, typeof(UISprite));
		p.SPR_pipe = look.GetComponent<UISprite>();
		p.TP_pipe = Move(look, V(0, 0), V(0, 0), 0.4f);
		// This bar is the EnergyBar that Program.Flow finds with GetComponentInChildren; a current
		// value above 0 shows as "~".
		GameObject bar = Obj("pipe", look, typeof(FilledRenderer3D), typeof(EnergyBar));
		Turn(bar, V(0, 0), V(0, 0), 0.15f);
		// The bonus icon and the fat pipe are both made inactive.
		p.TP_bonus = Move(Off(Sprite("Bonus", p.gameObject, "").gameObject), V(0, 0), V(0, 0), 0.4f);
		p.fatPipe = Add<FilledRenderer3D>(Off(Obj("FatPipe", p.gameObject)));
		return p.gameObject;
	}

	/// <summary>
	/// A gauge: eight segments from the t_botGauge end (top) down to the t_topGauge end.
	/// </summary>
	static GaugesManager Gauge(string name, GameObject parent)
	{
		GaugesManager g = Add<GaugesManager>(Obj(name, parent));
		// The segments sit at y -1 to -8 (i = 0 gives -1, i = 7 gives -8), and the top end is at
		// -9, below them. l_allGauge lists them in that order.
		g.t_botGauge = Obj("GaugeBot", g.gameObject, typeof(EnergyBar)).transform;
		for (int i = 0; i < 8; i++)
		{
			GameObject s = Obj("Gauge" + i, g.gameObject, 0, -(i + 1), typeof(FilledRenderer3D), typeof(EnergyBar));
			Sprite("Valve", s, "gauge_valve");
			g.l_allGauge.Add(s);
		}
		g.t_topGauge = Obj("GaugeTop", g.gameObject, 0, -9, typeof(EnergyBar)).transform;
		return g;
	}

	static ParticleSystem Particle(string name, GameObject parent, bool active)
	{
		GameObject go = Obj(name, parent, typeof(ParticleSystem), typeof(Renderer), typeof(SetRenderQueue));
		// Each particle system gets its own new material named "particle".
		go.GetComponent<Renderer>().sharedMaterial = new Material { name = "particle" };
		go.GetComponent<ParticleSystem>().duration = 1f;
		go.SetActive(active);
		return go.GetComponent<ParticleSystem>();
	}

	static AudioSource Source(string name, GameObject parent, bool loop)
	{
		AudioSource s = Add<AudioSource>(Obj(name, parent));
		s.clip = Clip(name.ToLowerInvariant());
		s.loop = loop;
		return s;
	}

	/// <summary>
	/// The pause / end panel, the loading cover, the tutorial popup and the video offer.
	/// </summary>
	static PausePanel PausePanel(GameObject root)
	{
		// The pause, loading, tutorial and video popups all hang under one PauseCamera that
		// carries PausePanel.
		GameObject cam = Obj("PauseCamera", root, typeof(Camera));
		PausePanel pp = Add<PausePanel>(cam);

		GameObject loading = Obj("panelLoading", cam, typeof(UIPanel));
		// The loading cover fades from fully shown to clear in 0.5 s.
		pp.BGloading = Alpha(loading, 1, 0, 0.5f);

		pp.panelPause = Obj("panelPause", cam, typeof(UIPanel));
		GameObject bg = Obj("Background", pp.panelPause, typeof(UITexture));
		// The pause background fades only to 0.8 alpha in 0.3 s. DisablePausePanel is hooked to
		// that fade.
		pp.background = Alpha(bg, 0, 0.8f, 0.3f);
		On(pp.background, pp, "DisablePausePanel");
		pp.tp_panel = Obj("Panel", pp.panelPause).transform;
		GameObject panel = pp.tp_panel.gameObject;

		GameObject pipePause = Obj("PipePause", panel, typeof(UISprite));
		// The pause pipe drops from y 1000 to y 500 in 0.4 s.
		pp.pipePause = Move(pipePause, V(0, 1000), V(0, 500), 0.4f);
		pp.go_Pause = Obj("PauseMenu", pipePause);
		pp.LBL_pause = Label("LBL_pause", pp.go_Pause, "");
		pp.lbl_level = Label("LBL_level", pp.go_Pause, "");
		pp.lbl_highScore = Label("LBL_highScore", pp.go_Pause, "");
		pp.BTN_settings = Button("SoundPause", pp.go_Pause, T.Settings_Sound);
		pp.icon_sound = Sprite("ICN_sound", pp.BTN_settings, "ICN_sound");

		pp.go_GoodJob = Obj("GoodJob", panel);
		pp.splash = Pop(Obj("Splash", pp.go_GoodJob, 0, 300, typeof(UISprite)), 0.4f);
		pp.UIL_endMessage = Label("LBL_endMessage", pp.splash.gameObject, "");
		pp.pipe_creatures = Obj("PipeCreatures", pp.go_GoodJob, typeof(UISprite));
		// Both end-of-level pipes rise from y -800 to 0 in 0.4 s.
		pp.pipeCreatures = Move(pp.pipe_creatures, V(0, -800), V(0, 0), 0.4f);
		GameObject[] medals = new GameObject[4];
		// Four medals, each with a pop and a fade of 0.4 s. Program.Board reports how many of the
		// four are active as "medals n/4".
		for (int i = 0; i < 4; i++)
		{
			medals[i] = Sprite("Medal" + i, pp.pipe_creatures, "SPR_ui_checker").gameObject;
			Pop(medals[i], 0.4f);
			Alpha(medals[i], 0, 1, 0.4f);
		}
		pp.creature_0 = medals[0];
		pp.creature_1 = medals[1];
		pp.creature_2 = medals[2];
		pp.creature_3 = medals[3];
		pp.pipe_score = Obj("PipeScore", pp.go_GoodJob, typeof(UISprite));
		pp.pipeScore = Move(pp.pipe_score, V(0, -800), V(0, 0), 0.4f);
		pp.UIL_score = Label("LBL_endScore", pp.pipe_score, "");
		pp.UIL_highScore = Label("LBL_endHighScore", pp.pipe_score, "");

		GameObject home = Button("Home", panel, T.IGPause_Home);
		GameObject replay = Button("Replay", panel, T.IGPause_Replay);
		GameObject next = Button("Next", panel, T.IGPause_NextLevel);
		pp.button_home = home.transform;
		pp.button_replay = replay.transform;
		pp.button_next = next.transform;
		// PausePanel keeps both each button's transform and its pop tween.
		pp.BTNhome = Pop(home);
		pp.BTNreplay = Pop(replay);
		pp.BTNnext = Pop(next);
		pp.BTN_spriteNext = Sprite("ICN_next", next, "ICN_arrow_256");

		// tutorial popup: slides in, unfolds, then its content fades in
		GameObject tuto = Obj("panelTuto", cam);
		pp.panelTuto = tuto;
		// The slide ends at y 0 after 0.4 s and then calls ShowTuto. The title, text and picture
		// fade in over 0.3 s.
		On(Move(tuto, V(0, -1500), V(0, 0), 0.4f), pp, "ShowTuto");
		TutoPanel tp = Add<TutoPanel>(tuto);
		tp.s_pausePanel = pp;
		// The tutorial and video popups each get their own ninepatch.
		pp.modeleNinepatchTuto = Ninepatch(tuto);
		tp.lbl_tutoTitle = Label("LBL_tutoTitle", tuto, "");
		tp.lbl_tutoTexte = Label("LBL_tutoText", tuto, "");
		tp.spr_tuto = Sprite("SPR_tuto", tuto, "");
		foreach (UIWidget w in new UIWidget[] { tp.lbl_tutoTitle, tp.lbl_tutoTexte, tp.spr_tuto })
			Alpha(w.gameObject, 0, 1, 0.3f);
		tp.btn_OK = Pop(Button("OK", tuto, T.Tuto_btnOK, false));
		tp.tutoArrow = Sprite("TutoArrow", tuto, "SPR_arrow").transform;
		// The arrow's target position is fixed at (250, 600).
		tp.arrowPosition = Obj("ArrowPosition", tuto, 250, 600).transform;

		// second-chance offer: the popup is the buttons' grandparent
		GameObject ads = Obj("panelUnityAds", cam);
		pp.panelUnityAds = ads;
		// ShowUnityAds runs the same way, after the same slide from y -1500.
		On(Move(ads, V(0, -1500), V(0, 0), 0.4f), pp, "ShowUnityAds");
		PopupUnityAds pu = Add<PopupUnityAds>(ads);
		pp.modeleNinepatchUnityAds = Ninepatch(ads);
		Alpha(Sprite("SPR_video", ads, "ICN_video").gameObject, 0, 1, 0.3f);
		GameObject buttons = Obj("Buttons", ads);
		pu.btn_Yes = AdsButton("BTN_Yes", buttons);
		pu.btn_No = AdsButton("BTN_No", buttons);
		return pp;
	}

	static Transform Ninepatch(GameObject popup)
	{
		GameObject go = Obj("Ninepatch", popup, typeof(UISprite));
		// The ninepatch unfolds from 0.11 of its height to full height in 0.4 s, with width
		// unchanged.
		Grow(go, new Vector3(1, 0.11f, 1), Vector3.one, 0.4f);
		return go.transform;
	}

	static TweenScale AdsButton(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, typeof(UISprite), typeof(BoxCollider));
		// The pop tween is what the popup keeps as btn_Yes or btn_No.
		TweenScale ts = Pop(go);
		ButtonScaleUnityAds b = Add<ButtonScaleUnityAds>(go);
		// The appear animation scales from 0 to 1 in 0.3 s, and a click shrinks from 1 to 0.9 in
		// 0.2 s. Both curves are empty AnimationCurves.
		b.initFrom = Vector3.zero;
		b.initTo = Vector3.one;
		b.initCurve = new AnimationCurve();
		b.initDuration = 0.3f;
		b.clickFrom = Vector3.one;
		b.clickTo = Vector3.one * 0.9f;
		b.clickCurve = new AnimationCurve();
		b.clickDuration = 0.2f;
		return ts;
	}
}
