/*
 * Builds the level's moving and switchable parts from plain GameObjects with the Scenes helpers,
 * then drives the player with Walk, Press and Engine time. The parts covered are switches, doors,
 * a gate, platforms, ping-pong movers, the rising floor, the saw and cinematic triggers. A door's
 * collider is the measure of its state: it is disabled once its target fires and enabled again
 * when the door closes. Resets go through Game_Controller.Reset or a component's own Reset. Most
 * tests start from Stage: a floor, the controller and the player at x = 0.
 */
using UnityEngine;
using Xunit;

public class MechanismTests : GameTest
{
	/// <summary>
	/// Builds a one-unit block carrying Door and TriggerFromSwitch, the target the switches fire.
	/// model is the animated object the Door drives, if any.
	/// </summary>
	static GameObject Door(string name, Vector3 at, GameObject model = null)
	{
		GameObject door = Scenes.Block(name, at, at + Vector3.one);
		Door script = Scenes.Art(door.AddComponent<Door>());
		script.model = model;
		door.AddComponent<TriggerFromSwitch>();
		return door;
	}

	/// <summary>
	/// Adds an Animation whose named clip has a known length, so the tests can reason about clip
	/// times.
	/// </summary>
	static GameObject Animated(string name, string clip, float length)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Animation>()[clip].length = length;
		return go;
	}

	/// <summary>
	/// Builds a Switch-tagged trigger box with an Animation, a Switch2 and two child renderers,
	/// part1 and part2, aimed at target.
	/// </summary>
	static Switch2 Switch(Vector3 at, GameObject target)
	{
		GameObject go = Scenes.Trigger("Switch", at, new Vector3(1, 2, 2));
		go.tag = "Switch";
		go.AddComponent<Animation>();
		Switch2 s = go.AddComponent<Switch2>();
		s.part1 = Scenes.Child(go, "part1");
		s.part1.AddComponent<MeshRenderer>();
		s.part2 = Scenes.Child(go, "part2");
		s.part2.AddComponent<MeshRenderer>();
		s.target = target;
		return Scenes.Art(s);
	}

	[Fact]
	public void Switch2PromptsFiresItsTargetsAndRisesWhenItsTimeRunsOutOrOnReset()
	{
		Stage();
		GameObject door = Door("Door", new Vector3(20, 0, 0)), door2 = Door("Door", new Vector3(25, 0, 0));
		// The timed switch fires two doors and has a 1 s limit, and the plain switch at x = 6 has
		// no limit.
		Switch2 timed = Switch(new Vector3(2, 1, 0), door);
		timed.target2 = door2;
		timed.HasTimeLimit = true;
		timed.TimeLimit = 1f;
		Switch2 plain = Switch(new Vector3(6, 1, 0), Door("Door", new Vector3(30, 0, 0)));
		Walk(1f, () => Player.transform.position.x > 2f);
		Engine.Run(0.5f);
		// Standing at the timed switch, its prompt clone must be mostly opaque and 2 units above
		// the switch, and part1's green channel must be below 0.7.
		GameObject prompt = GameObject.Find("B Callout2(Clone)");
		Assert.True(prompt.GetComponent<GUITexture>().color.a > 0.5f);
		Assert.Equal(timed.transform.position + Vector3.up * 2, prompt.transform.position);
		Assert.True(timed.part1.renderer.material.color.g < 0.7f);
		// One frame of Push opens both doors and plays goingdown with sound. After 1.2 s the 1 s
		// limit has passed, so both doors close and the switch plays goingup.
		Input.SetButton("Push", true);
		Engine.Frame();
		Input.SetButton("Push", false);
		Assert.False(door.collider.enabled || door2.collider.enabled);
		Assert.True(timed.animation.IsPlaying("goingdown") && timed.audioSource.isPlaying);
		Engine.Run(1.2f);
		Assert.True(door.collider.enabled && door2.collider.enabled);
		Assert.True(timed.animation.IsPlaying("goingup"));

		Walk(1f, () => Player.transform.position.x > 6f);
		Input.SetButton("Push", true);
		Engine.Frame();
		Input.SetButton("Push", false);
		// The plain switch keeps its door open past 2 s. Only Controller.Reset closes the door and
		// raises the switch.
		Assert.False(plain.target.collider.enabled);
		Engine.Run(2f);
		Assert.False(plain.target.collider.enabled);
		Controller.Reset();
		Assert.True(plain.target.collider.enabled && plain.animation.IsPlaying("goingup"));
		// Once the player is past x = 9, the prompt must be gone within 3 s.
		Walk(1f, () => Player.transform.position.x > 9f);
		Engine.Run(3f);
		Assert.Null(GameObject.Find("B Callout2(Clone)"));
	}

	[Fact]
	public void Switch1FiresItsTargetOnlyWithinReach()
	{
		Stage();
		GameObject door = Door("Door", new Vector3(20, 0, 0));
		GameObject go = new GameObject("Switch1");
		go.transform.position = new Vector3(3, 0, 0);
		go.AddComponent<Animation>();
		go.AddComponent<Switch1>().target = door;
		// The switch is at x = 3. Pushing from x = 0 leaves the door shut for 0.2 s, but one frame
		// of Push after walking past x = 2 opens it and plays goingdown.
		Engine.Run(0.5f);
		Input.SetButton("Push", true);
		Engine.Run(0.2f);
		Assert.True(door.collider.enabled);
		Input.SetButton("Push", false);
		Walk(1f, () => Player.transform.position.x > 2f);
		Input.SetButton("Push", true);
		Engine.Frame();
		Assert.False(door.collider.enabled);
		Assert.True(go.animation.IsPlaying("goingdown"));
	}

	[Fact]
	public void DoorsOpenByTheirClipCloseWhenReversedResetUnlessNotResetableAndHandsPlay()
	{
		// The plain door opens toward Z with drop1. The Gate is Reversed, SlideDown and
		// NotResetable, with model2's slide clip. The hand has only HandScript.
		GameObject model = Animated("model", "drop1", 1f), model2 = Animated("model2", "slide", 1f);
		GameObject door = Door("Door", new Vector3(0, 0, 0), model);
		door.GetComponent<Door>().OpenToZ = true;
		GameObject reversed = Door("Gate", new Vector3(5, 0, 0), model2);
		reversed.GetComponent<Door>().Reversed = true;
		reversed.GetComponent<Door>().SlideDown = true;
		reversed.GetComponent<TriggerFromSwitch>().NotResetable = true;
		GameObject hand = Animated("Hand", "idle", 2f);
		hand.AddComponent<HandScript>();
		hand.AddComponent<TriggerFromSwitch>();
		Engine.Frame();
		// After one frame the Gate has been renamed Door and already plays slide.
		Assert.Equal("Door", reversed.name);
		Assert.True(model2.animation.IsPlaying("slide"));
		// Triggering all three: the plain door plays drop1 forward with its sound, the gate plays
		// slide at speed -1, and the hand plays idle.
		foreach (GameObject go in new[] { door, reversed, hand }) go.GetComponent<TriggerFromSwitch>().TriggerThis();
		Assert.True(door.GetComponent<Door>().audioSource.isPlaying);
		Assert.Equal(1f, model.animation["drop1"].speed);
		Assert.Equal(-1f, model2.animation["slide"].speed);
		Assert.True(model2.animation.IsPlaying("slide"));
		Assert.True(hand.animation.IsPlaying("idle"));
		Engine.Run(1.5f);
		// 1.5 s of a 1 s clip run backward leaves slide at time 0.
		Assert.Equal(0f, model2.animation["slide"].time);
		// Reset runs drop1 backward on the plain door. The NotResetable gate's slide speed stays
		// -1.
		foreach (GameObject go in new[] { door, reversed }) go.GetComponent<TriggerFromSwitch>().Reset();
		Assert.Equal(-1f, model.animation["drop1"].speed);
		Assert.True(model.animation.IsPlaying("drop1"));
		Assert.Equal(-1f, model2.animation["slide"].speed);
	}

	[Fact]
	public void TheGateOpensAsThePlayerEntersAndClosesAsItLeaves()
	{
		Stage();
		Gate_Open gate = Scenes.Art(Scenes.Trigger("Gate", new Vector3(3, 1, 0), new Vector3(1, 2, 2)).AddComponent<Gate_Open>());
		gate.top = Animated("top", "open", 2f);
		gate.bottom = Animated("bottom", "open", 2f);
		// Entering plays open forward on top and bottom with gateSound. Walking on until top's
		// speed turns negative shows that leaving plays it backward on both.
		Walk(1f, () => gate.top.animation.IsPlaying("open"));
		Assert.True(gate.bottom.animation.IsPlaying("open") && gate.gateSound.isPlaying);
		Assert.Equal(1f, gate.top.animation["open"].speed);
		Walk(1f, () => gate.top.animation["open"].speed < 0);
		Assert.True(gate.top.animation.IsPlaying("open") && gate.bottom.animation["open"].speed < 0);
	}

	[Fact]
	public void ABreakablePlatformShakesWhenLandedOnFallsAndComesBackOnReset()
	{
		// The floor's top is at y = -10 and the platform's top at 0. A player placed at y = 1
		// lands on the platform, and a fall ends on the floor.
		Scenes.Block("Floor", new Vector3(-20, -11, -2), new Vector3(40, -10, 2));
		Controller = Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		GameObject platform = Scenes.Block("Platform", new Vector3(-2, -1, -2), new Vector3(2, 0, 2));
		platform.tag = "Breakable";
		BreakablePlatform breakable = Scenes.Art(platform.AddComponent<BreakablePlatform>());
		breakable.model = Animated("model", "shaking", 1f);
		breakable.timerSound = new AudioClip();
		breakable.timeTillBreak = 1f;
		Player = Scenes.Player(new Vector3(0, 1, 0));
		// After 1 s on the platform the player stands at y = 0, shaking plays, and the timer pitch
		// is above 1.3.
		Engine.Run(1f);
		Assert.Equal(0f, Player.transform.position.y, 2);
		Assert.True(breakable.model.animation.IsPlaying("shaking"));
		Assert.True(breakable.audioSource.pitch > 1.3f);
		// Past the 1 s timeTillBreak the collider is off and the falling horizontal clip has
		// started. 2 s later the player rests at -10, and Controller.Reset restores the collider.
		Engine.Run(1.2f);
		Assert.False(platform.collider.enabled);
		Assert.True(breakable.model.animation["falling horizontal"].time > 0f);
		Engine.Run(2f);
		Assert.Equal(-10f, Player.transform.position.y, 2);
		Controller.Reset();
		Assert.True(platform.collider.enabled);
	}

	[Fact]
	public void TheOlderBreakingPlatformBreaksAfterASecondOfCallsAndComesBackAfterThree()
	{
		GameObject platform = Scenes.Block("Platform", new Vector3(0, -1, -1), new Vector3(4, 0, 1));
		BreakingPlatform breaking = platform.AddComponent<BreakingPlatform>();
		System.Func<bool> shown = () => platform.renderer.enabled && platform.collider.enabled;
		// Break is called once per frame. 30 frames leave the platform shown, and further calls
		// hide it within a second. 120 frames of Reset calls keep it hidden, and it reappears
		// within 1.5 s more.
		for (int i = 0; i < 30; i++) { Engine.Frame(); breaking.Break(); }
		Assert.True(shown());
		Assert.True(RunUntil(() => { breaking.Break(); return !shown(); }, 1f));
		for (int i = 0; i < 120; i++) { Engine.Frame(); breaking.Reset(); }
		Assert.False(shown());
		Assert.True(RunUntil(() => { breaking.Reset(); return shown(); }, 1.5f));
	}

	[Fact]
	public void PingPongNodesShuttleTheTargetAndTheTriggerHoldsAndReleasesIt()
	{
		Stage();
		GameObject target = new GameObject("Platform");
		target.transform.position = new Vector3(0.2f, 5, 0);
		// Nodes A and B are one-unit blocks centred at x = 0 and x = 4, each pointing at the
		// other. Over 600 frames the target's x must come within 0.2 of both ends.
		GameObject a = Scenes.Block("A", new Vector3(-0.5f, 4.5f, -0.5f), new Vector3(0.5f, 5.5f, 0.5f));
		GameObject b = Scenes.Block("B", new Vector3(3.5f, 4.5f, -0.5f), new Vector3(4.5f, 5.5f, 0.5f));
		PingPongNode na = a.AddComponent<PingPongNode>(), nb = b.AddComponent<PingPongNode>();
		na.Target = nb.Target = target;
		na.otherNode = b;
		nb.otherNode = a;
		float min = 10, max = -10;
		for (int i = 0; i < 600; i++)
		{
			Engine.Frame();
			min = System.Math.Min(min, target.transform.position.x);
			max = System.Math.Max(max, target.transform.position.x);
		}
		Assert.InRange(min, -0.2f, 0.2f);
		Assert.InRange(max, 3.8f, 4.2f);

		// While the player stands in this trigger the target halts on a node, exactly 0 or 4. With
		// activate set, leaving and re-entering releases it, so x changes.
		GameObject hold = Scenes.Trigger("PingPongTrigger", new Vector3(-3, 1, 0), new Vector3(1, 2, 2));
		PingPongTrigger trigger = hold.AddComponent<PingPongTrigger>();
		trigger.target1 = a;
		trigger.target2 = b;
		Walk(-1f, () => Player.transform.position.x < -3f);
		Engine.Run(5f);
		float x = target.transform.position.x;
		Engine.Run(1f);
		Assert.Equal(x, target.transform.position.x);
		Assert.True(x == 0 || x == 4);
		trigger.activate = true;
		Walk(1f, () => Player.transform.position.x > 0f);
		Walk(-1f, () => Player.transform.position.x < -3f);
		Engine.Run(1f);
		Assert.NotEqual(x, target.transform.position.x);

		// A node whose otherNode has no PingPongNode disables itself after a frame and turns its
		// material red.
		PingPongNode lone = Scenes.Block("C", new Vector3(9.5f, 4.5f, -0.5f), new Vector3(10.5f, 5.5f, 0.5f)).AddComponent<PingPongNode>();
		lone.Target = target;
		lone.otherNode = hold;
		Engine.Frame();
		Assert.False(lone.enabled);
		Assert.Equal(Color.red, lone.renderer.material.color);
	}

	[Fact]
	public void TheRisingFloorStartsRisesAtItsOwnFastAndSlowSpeedsRespawnsThePlayerAndGoesBack()
	{
		Stage();
		GameObject floor = Scenes.Trigger("RisingFloor", new Vector3(0, -20, 0), new Vector3(40, 2, 4));
		RisingFloor rising = floor.AddComponent<RisingFloor>();
		// The default frame is 1/60 s. The fast phase rises 0.01 × (1 + 0.5) = 0.015 per frame,
		// and twice that in a 1/30 s frame. The slow phase rises 0.01 × (1 - 0.2) = 0.008.
		rising.RisingSpeed = 0.01f;
		rising.RisingSpeedFastPercentage = 0.5f;
		rising.RisingSpeedSlowPercentage = 0.2f;
		Scenes.Trigger("Start", new Vector3(2, 1, 0), new Vector3(1, 2, 2)).AddComponent<RisingTrigger>().RisingFloor = floor;
		Engine.Run(1f);
		// The floor stays at -20 until the player walks through the Start trigger at x = 2.
		Assert.Equal(-20f, floor.transform.position.y);
		Walk(1f, () => floor.transform.position.y > -20f);
		Engine.Run(0.5f);
		float y = floor.transform.position.y;
		Engine.Frame();
		Assert.Equal(0.015f, floor.transform.position.y - y, 4);
		y = floor.transform.position.y;
		Engine.Frame(1f / 30f);
		Assert.Equal(0.03f, floor.transform.position.y - y, 4);
		// 0.3 s after the floor passes y = -4.5 it is in the slow phase.
		Assert.True(RunUntil(() => floor.transform.position.y > -4.5f, 30f));
		Engine.Run(0.3f);
		y = floor.transform.position.y;
		Engine.Frame();
		Assert.Equal(0.008f, floor.transform.position.y - y, 4);
		// The floor must cause a respawn within 15 s, and 6 s later it is back at -20.
		// Controller.Reset also returns it within 4 s.
		Assert.True(RunUntil(() => Player.GetComponent<MovementWithAnimation>().respawn, 15f));
		Engine.Run(6f);
		Assert.Equal(-20f, floor.transform.position.y);

		Walk(1f, () => floor.transform.position.y > -20f);
		Engine.Run(0.5f);
		Controller.Reset();
		Engine.Run(4f);
		Assert.Equal(-20f, floor.transform.position.y);

		// A floor left at its defaults must respawn a player placed inside it within 1 s, without
		// exceptions.
		Engine.EndScene();
		Stage();
		Scenes.Trigger("RisingFloor", new Vector3(0, -20, 0), new Vector3(40, 2, 4)).AddComponent<RisingFloor>();
		Engine.Frame();
		Player.transform.position = new Vector3(0, -20, 0);
		Assert.True(RunUntil(() => Player.GetComponent<MovementWithAnimation>().respawn, 1f));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSawDropsWhenTriggeredButNotByARespawnsBallRespawnsThePlayerAndResets()
	{
		Stage();
		GameObject saw = Scenes.Trigger("Saw", new Vector3(3, 4, 0), Vector3.one);
		saw.tag = "Saw";
		SawbladeMovingDown blade = saw.AddComponent<SawbladeMovingDown>();
		// The saw hangs at y = 4 and drops 3 units, and its trigger is at x = 3.
		blade.distance = 3f;
		Scenes.Trigger("SawTrigger", new Vector3(3, 1, 0), new Vector3(0.5f, 2, 2)).AddComponent<SawTrigger>().triggerThis = saw;
		Engine.Run(1f);
		// Moving the player to x = 6 skips the trigger. The respawn that follows must leave the
		// saw at 4 and bring the player back below x = 1.
		Player.transform.position = new Vector3(6, 0, 0);
		Engine.Frame();
		Player.GetComponent<Respawn>().RespawnPlayer();
		Assert.True(RunUntil(() => !Player.GetComponent<MovementWithAnimation>().respawn));
		Assert.True(Player.transform.position.x < 1f);
		Assert.Equal(4f, saw.transform.position.y);

		// Passing the trigger drops the saw to 4 - 3 = 1. Walking back into it respawns the player
		// and resets the saw to 4. After the respawn the player stays still for 2 s.
		Walk(1f, () => Player.transform.position.x > 4.5f);
		Engine.Run(1f);
		Assert.Equal(1f, saw.transform.position.y, 3);
		Walk(-1f, () => Player.GetComponent<MovementWithAnimation>().respawn);
		Assert.Equal(4f, saw.transform.position.y);
		Assert.True(RunUntil(() => !Player.GetComponent<MovementWithAnimation>().respawn));
		float x = Player.transform.position.x;
		Engine.Run(2f);
		Assert.Equal(x, Player.transform.position.x, 2);
	}

	[Fact]
	public void TheShadowEndsScriptedModeThePlayerEndsTheTutorialPrompt()
	{
		Stage();
		GameObject prompt = new GameObject("Prompt");
		prompt.AddComponent<TutorialPrompt>();
		GameObject end = Scenes.Trigger("EndPrompt", new Vector3(-2, 1, 0), new Vector3(1, 2, 2));
		end.AddComponent<EndTutorialPrompt>().tutorialTrigger = prompt;
		Scenes.Trigger("ScriptedEnd", new Vector3(5, 1, 0), new Vector3(1, 2, 2)).AddComponent<ScriptedEndTrigger>();
		GameObject shadow = Scenes.Trigger("Double", new Vector3(3, 1, 0), new Vector3(0.5f, 0.5f, 0.5f));
		shadow.tag = "Shadow";
		shadow.AddComponent<Rigidbody>();
		Engine.Run(1f);
		// Walking left into the trigger at x = -2 must destroy both the prompt and the trigger,
		// which Unity's == reports as null.
		Walk(-1f, () => prompt == null);
		Assert.True(end == null);
		Assert.False(Player.GetComponent<SpawnLightball>().endScriptedOnThis);
		// Moving the Shadow-tagged body into the trigger at x = 5 sets the player's
		// endScriptedOnThis.
		shadow.transform.position = new Vector3(5, 1, 0);
		Engine.Frame();
		Assert.True(Player.GetComponent<SpawnLightball>().endScriptedOnThis);
	}

	[Fact]
	public void TheCinematicFreezesThePlayerPlaysTheHandExplodesTheShadowOpensTheDoorAndLetsGo()
	{
		Stage();
		GameObject door = Door("Door", new Vector3(20, 0, 0));
		GameObject main = new GameObject("Cinematic");
		main.AddComponent<MeshRenderer>();
		CinematicTriggerMain cinematic = Scenes.Art(main.AddComponent<CinematicTriggerMain>());
		cinematic.triggerThis = door;
		cinematic.hand = Animated("CinematicHand", "idle", 2f);
		cinematic.handRenderer = Scenes.Child(cinematic.hand, "mesh");
		cinematic.handRenderer.AddComponent<SkinnedMeshRenderer>();
		// The cinematic's two child triggers: the orb trigger at x = -2 and the player trigger at
		// x = 2.
		Scenes.Trigger("OrbTrigger", new Vector3(-2, 1, 0), new Vector3(0.5f, 0.5f, 2)).transform.parent = main.transform;
		Scenes.Trigger("PlayerTrigger", new Vector3(2, 1, 0), new Vector3(1, 2, 2)).transform.parent = main.transform;
		foreach (Transform child in main.transform) child.gameObject.AddComponent<CinematicTrigger>();
		MovementWithAnimation move = Player.GetComponent<MovementWithAnimation>();
		// Crossing the player trigger alone leaves movement on. Going back to the orb trigger and
		// pressing E disables it.
		Walk(1f, () => Player.transform.position.x > 3f);
		Engine.Run(1f);
		Assert.True(move.enabled);
		Walk(-1f, () => Player.transform.position.x < -2f);
		Press(KeyCode.E);
		Engine.Frame();
		Assert.False(move.enabled);
		// Then, in turn: the hand plays idle with the cinematic's sound, the door opens, no Shadow
		// or Lightball remains, and movement returns. Finally the cinematic is destroyed and an
		// Exploding Resized clone exists.
		Assert.True(RunUntil(() => cinematic.hand.animation.IsPlaying("idle"), 2f));
		Assert.True(cinematic.audioSource.isPlaying);
		Assert.True(RunUntil(() => !door.collider.enabled, 2f));
		Engine.Frame();
		Assert.Null(GameObject.FindWithTag("Shadow"));
		Assert.Null(GameObject.FindWithTag("Lightball"));
		Assert.True(RunUntil(() => move.enabled, 2f));
		Assert.True(cinematic == null);
		Assert.NotNull(GameObject.Find("Exploding Resized(Clone)"));
	}
}
