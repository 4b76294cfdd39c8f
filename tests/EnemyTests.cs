/*
 * Drives the enemy scripts (shambler, angler, maw and the angler reveal) through simulated frames
 * in small scenes of blocks, and checks their positions, state flags, sounds, animation clips and
 * material colours. Most tests build a stage and a player, add an enemy made by Body plus its
 * movement script, then advance time with Engine.Frame, Engine.Run or RunUntil and assert on the
 * script's public fields. Positions are compared against the block edges set up in each test.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	/// <summary>An enemy's body: a controller, the trigger that touches the player, and the Enemy tag.</summary>
	static GameObject Body(string name, Vector3 at, float height)
	{
		// The initializer runs after the constructor, so the Enemy tag replaces the constructor's
		// Untagged. The controller is 0.8 wide (radius 0.4), and the 1-wide box is a trigger, so
		// it never becomes an obstacle that stops another controller.
		GameObject go = new GameObject(name) { tag = "Enemy" };
		go.transform.position = at;
		CharacterController cc = go.AddComponent<CharacterController>();
		cc.radius = 0.4f;
		cc.height = height;
		BoxCollider touch = go.AddComponent<BoxCollider>();
		touch.isTrigger = true;
		touch.size = new Vector3(1f, height, 1f);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static ShamblerMovement Shambler(Vector3 at)
	{
		GameObject go = Body("Shambler", at, 2f);
		ShamblerMovement shambler = go.AddComponent<ShamblerMovement>();
		shambler.ChargeWindup = 0.5f;
		shambler.TimeToWait = 2f;
		shambler.smr = Scenes.Child(go, "mesh");
		shambler.smr.AddComponent<SkinnedMeshRenderer>();
		shambler.smr.AddComponent<CheckVisibility>();
		GameObject model = Scenes.Child(go, "model");
		Animation clips = model.AddComponent<Animation>();
		foreach (string clip in new[] { "walk", "notice", "charge", "bite", "idle" }) clips[clip].length = 100f;
		model.AddComponent<ShamblerAnimation>().parent = go;
		return Scenes.Art(shambler);
	}

	[Fact]
	public void TheShamblerPatrolsTurningAtLedgesAndWallsAndRestsWhenFarAndUnseen()
	{
		Scenes.Block("Floor", new Vector3(-40, -1, -2), new Vector3(10, 0, 2));
		Scenes.Block("Wall", new Vector3(-5, 0, -2), new Vector3(-4, 5, 2));
		Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		Player = Scenes.Player(new Vector3(-20, 0, 0));
		ShamblerMovement shambler = Shambler(new Vector3(2, 1, 0));
		Animation clips = GameObject.Find("model").animation;
		float min = 2, max = 2;
		// The lowest and highest x reached over the run show how far the patrol went each way.
		for (int i = 0; i < 1800; i++)
		{
			Engine.Frame();
			min = System.Math.Min(min, shambler.transform.position.x);
			max = System.Math.Max(max, shambler.transform.position.x);
		}
		// The floor ends at x = 10, so a maximum of 10 or less means the shambler turned at the
		// ledge instead of walking off.
		Assert.InRange(max, 7f, 10f);
		// The wall's right face is at x = -4 and the controller is 0.4 wide on each side, so the
		// centre can get no closer than -3.6; a minimum of 0 or less shows it walked left at least
		// that far.
		Assert.InRange(min, -4f + 0.4f, 0f);
		Assert.True(shambler.walk && clips.IsPlaying("walk"));
		Player.transform.position = new Vector3(-38, 0, 0);
		shambler.smr.renderer.enabled = false;
		// The first half second lets the shambler settle, and the next second must leave it
		// exactly where it was.
		Engine.Run(0.5f);
		Vector3 still = shambler.transform.position;
		Engine.Run(1f);
		Assert.Equal(still, shambler.transform.position);
	}

	[Fact]
	public void TheShamblerSeesThePlayerWindsUpChargesBitesAndWaits()
	{
		Stage();
		Scenes.Block("Wall", new Vector3(-4, 0, -2), new Vector3(-3, 5, 2));
		ShamblerMovement shambler = Shambler(new Vector3(-2, 1, 0));
		Animation clips = GameObject.Find("model").animation;
		Player.transform.position = new Vector3(5, 0, 0);
		Assert.True(RunUntil(() => shambler.notice, 5f));
		Assert.True(shambler.chargeSound.isPlaying);
		Engine.Frame();
		Assert.True(clips.IsPlaying("notice"));
		Assert.True(RunUntil(() => shambler.charge, 1f));
		Assert.True(RunUntil(() => shambler.idle, 5f));
		// The charge has carried the shambler past x = 3, toward the player at x = 5.
		Assert.True(shambler.transform.position.x > 3f);
		Engine.Frame();
		Assert.True(clips.IsPlaying("idle"));
		Vector3 waiting = shambler.transform.position;
		Engine.Run(1f);
		// The precision argument makes xUnit compare the two x values rounded to one decimal
		// place, so only drift, not rest, fails the test.
		Assert.Equal(waiting.x, shambler.transform.position.x, 1);
		Walk(-1f, () => Player.GetComponent<MovementWithAnimation>().respawn);
		Assert.True(shambler.bite);
		Engine.Frame();
		Assert.True(clips.IsPlaying("bite"));
	}

	[Fact]
	public void TheShamblerDoesNotSeeThePlayerThroughAWall()
	{
		Stage();
		// The wall stands from x = 1 to 2 and is 5 high, between the shambler at x = -3 and the
		// player at x = 4.
		Scenes.Block("Wall", new Vector3(1, 0, -2), new Vector3(2, 5, 2));
		ShamblerMovement shambler = Shambler(new Vector3(-3, 1, 0));
		Player.transform.position = new Vector3(4, 0, 0);
		Engine.Run(3f);
		Assert.False(shambler.notice || shambler.charge);
	}

	static AnglerMovement Angler(Vector3 at)
	{
		AnglerMovement angler = Body("Angler", at, 1f).AddComponent<AnglerMovement>();
		angler.moveSpeed = 2f;
		angler.TimeTillChangeDirection = 2f;
		angler.WallCheckDistance = 1f;
		angler.VisionRange = 5f;
		angler.ChargeWindup = 0.5f;
		angler.StunTime = 1f;
		angler.FloorY = 0f;
		return Scenes.Art(angler);
	}

	[Fact]
	public void TheAnglerSwimsInItsPlaneThenWindsUpAndChargesThePlayer()
	{
		Stage();
		Player.transform.position = new Vector3(30, 0, 0);
		AnglerMovement angler = Angler(new Vector3(0, 6, 0));
		Engine.Run(2f);
		Assert.True(angler.moving && angler.audioSource1.isPlaying);
		// The angler must have moved more than 1 from its start, stayed in the z = 0 plane and
		// kept above y = 1, which is above its FloorY of 0.
		Assert.True((angler.transform.position - new Vector3(0, 6, 0)).magnitude > 1f);
		Assert.Equal(0f, angler.transform.position.z);
		Assert.True(angler.transform.position.y > 1f);

		Walk(-1f, () => angler.mouthOpen);
		Assert.True(angler.audioSource2.isPlaying);
		Assert.True(RunUntil(() => angler.attacking, 1f));
		Assert.True(RunUntil(() => Player.GetComponent<MovementWithAnimation>().respawn, 10f));
	}

	[Fact]
	public void AnAnglerChargingIntoAWallIsStunned()
	{
		Stage();
		// The 12-high wall between the angler at x = 0 and the player at x = 4 ends the charge, so
		// the player is not respawned and swimming starts again within 3 seconds.
		Scenes.Block("Wall", new Vector3(1.5f, 0, -2), new Vector3(2, 12, 2));
		Player.transform.position = new Vector3(4, 0, 0);
		AnglerMovement angler = Angler(new Vector3(0, 3, 0));
		Assert.True(RunUntil(() => angler.mouthClose, 5f));
		Assert.False(Player.GetComponent<MovementWithAnimation>().respawn);
		Assert.True(RunUntil(() => angler.moving, 3f));
	}

	[Fact]
	public void AnAnglerAwayFromTheOriginFacesTheWayItSwims()
	{
		Stage();
		AnglerMovement angler = Angler(new Vector3(-30, 125, 0));
		// A long direction interval keeps the swim direction fixed while the heading is sampled.
		angler.TimeTillChangeDirection = 10f;
		Engine.Run(2f);
		Vector3 from = angler.transform.position;
		Engine.Run(0.25f);
		Vector3 swim = (angler.transform.position - from).normalized;
		// A dot product above 0.9 between the forward axis and the unit swim direction means they
		// differ by less than about 26 degrees.
		Assert.True(Vector3.Dot(angler.transform.rotation * Vector3.forward, swim) > 0.9f);
	}

	static MawMovement Maw(Vector3 at)
	{
		MawMovement maw = Body("Maw", at, 1f).AddComponent<MawMovement>();
		maw.ChargeWindup = 1f;
		return maw;
	}

	[Fact]
	public void TheMawPatrolsThenChargesAnOrbThatStaysNearAndEatsIt()
	{
		// The floor ends at x = 2 and the ledge starts at x = 4, so the maw, which starts at x =
		// 8, has a gap between the two.
		Scenes.Block("Floor", new Vector3(-10, -1, -2), new Vector3(2, 0, 2));
		Scenes.Block("Ledge", new Vector3(4, -1, -2), new Vector3(12, 0, 2));
		Controller = Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		Player = Scenes.Player(new Vector3(-2, 0, 0));
		MawMovement maw = Maw(new Vector3(8, 0.5f, 0));
		float min = 8, max = 8;
		for (int i = 0; i < 900; i++)
		{
			Engine.Frame();
			min = System.Math.Min(min, maw.transform.position.x);
			max = System.Math.Max(max, maw.transform.position.x);
		}
		Assert.Equal(Color.grey, maw.renderer.material.color);
		// A minimum between 4 and 6 and a maximum between 10 and 12 show the maw patrolled the
		// ledge without dropping into the gap or off its far end.
		Assert.InRange(min, 4f, 6f);
		Assert.InRange(max, 10f, 12f);
		Player.GetComponent<SpawnLightball>().lifeTime = 30f;
		Press(KeyCode.E);
		Assert.True(RunUntil(() => maw.renderer.material.color == Color.blue, 3f));
		Assert.True(RunUntil(() => maw.renderer.material.color == Color.red, 2f));
		float x = maw.transform.position.x;
		Engine.Run(0.25f);
		// The drop in x over 0.25 seconds, divided by 0.25, is the leftward speed; for example, a
		// drop of 2 gives 8 per second, which must lie within 10 percent of ChargeSpeed.
		Assert.InRange((x - maw.transform.position.x) / 0.25f, 0.9f * maw.ChargeSpeed, 1.1f * maw.ChargeSpeed);
		Assert.True(RunUntil(() => GameObject.FindWithTag("Lightball") == null, 10f));
		Assert.Null(GameObject.FindWithTag("Shadow"));
	}

	[Fact]
	public void TheMawRespawnsThePlayerItTouchesAndEscapesABox()
	{
		Stage();
		MawMovement maw = Maw(new Vector3(3, 0.5f, 0));
		Walk(1f, () => Player.GetComponent<MovementWithAnimation>().respawn);

		// The first scene is ended so that the second starts without the first scene's maw and
		// player.
		Engine.EndScene();
		Stage();
		// Two 0.6-high blocks, with inner faces at x = -1 and 1, box in the maw at x = 0; passing
		// |x| > 1.6 means it got beyond a block's outer face.
		Scenes.Block("Left", new Vector3(-1.6f, 0, -2), new Vector3(-1f, 0.6f, 2));
		Scenes.Block("Right", new Vector3(1f, 0, -2), new Vector3(1.6f, 0.6f, 2));
		Player.transform.position = new Vector3(-30, 0, 0);
		maw = Maw(new Vector3(0, 0.5f, 0));
		Assert.True(RunUntil(() => System.Math.Abs(maw.transform.position.x) > 1.6f, 10f));
	}

	[Fact]
	public void TheAnglerRevealLightsAndSlidesTheAnglerByOnceThenBothGo()
	{
		Stage();
		GameObject model = new GameObject("AnglerModel");
		AnglerReveil reveal = Scenes.Trigger("Reveal", new Vector3(3, 1, 0), new Vector3(1, 2, 2)).AddComponent<AnglerReveil>();
		reveal.AnglerModel = model;
		reveal.light = Scenes.Child(reveal.gameObject, "Light").AddComponent<Light>();
		Engine.Frame();
		Assert.False(reveal.light.enabled);
		Walk(1f, () => model.transform.position.x > 0f);
		Assert.True(reveal.light.enabled);
		Engine.Run(5.2f);
		// Object's == treats a destroyed object as null, so this checks that both the model and
		// the reveal component were destroyed.
		Assert.True(model == null && reveal == null);
	}
}
