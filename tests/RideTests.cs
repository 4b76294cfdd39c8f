/*
 * Covers the rides that carry the orb (minecart, bucket and geyser) and the pushable boulder. Each
 * ride is a Moveable block with art and child models. The player is brought into range, where
 * SpawnLightball.scriptedLightball becomes true and the B Callout2 prompt fades in. Push then
 * starts the ride, and endScriptedOnThis marks its end. Controller.Reset is then expected to put
 * the object back, hide it, and show it again.
 */
using UnityEngine;
using Xunit;

public class RideTests : GameTest
{
	/// <summary>
	/// The prompt is found by its clone name, and a GUITexture alpha above about half counts as
	/// shown.
	/// </summary>
	static GameObject Prompt() { return GameObject.Find("B Callout2(Clone)"); }

	/// <summary>
	/// One frame with Push down, then one with it up, so the input reads as a single press.
	/// </summary>
	static void Push()
	{
		Input.SetButton("Push", true);
		Engine.Frame();
		Input.SetButton("Push", false);
		Engine.Frame();
	}

	/// <summary>
	/// One minecart path node linked to the cart and to its successor, where a null successor marks
	/// the end.
	/// </summary>
	static GameObject Node(string name, Vector3 at, GameObject cart, GameObject next)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		MinecartNode node = go.AddComponent<MinecartNode>();
		node.Minecart = cart;
		node.nextNode = next;
		return go;
	}

	[Fact]
	public void TheMinecartCarriesTheOrbAlongItsNodesWithThePlayerBesideItAndGrowsBackAfterReset()
	{
		Stage();
		GameObject cart = Scenes.Block("Minecart", new Vector3(2, 0, -1), new Vector3(4, 1, 1));
		cart.tag = "Moveable";
		Minecart minecart = Scenes.Art(cart.AddComponent<Minecart>());
		minecart.model = Scenes.Child(cart, "model");
		minecart.model.AddComponent<MeshRenderer>();
		minecart.wheels = Scenes.Child(cart, "wheels");
		minecart.wheels.AddComponent<MeshRenderer>();
		// Nodes are built back to front so each can link to the next: Start at x 3, 27 steps from
		// 3.25 to 9.75 in 0.25 increments, Middle at 10 and End at 16.
		GameObject end = Node("End", new Vector3(16, 0.5f, 0), cart, null);
		end.GetComponent<MinecartNode>().EndNode = true;
		GameObject next = Node("Middle", new Vector3(10, 0.5f, 0), cart, end);
		for (int i = 27; i > 0; i--) next = Node("Step", new Vector3(3 + i * 0.25f, 0.5f, 0), cart, next);
		Node("Start", new Vector3(3, 0.5f, 0), cart, next).GetComponent<MinecartNode>().StartNode = true;
		SpawnLightball spawn = Player.GetComponent<SpawnLightball>();
		// With the player in range the ride is armed, the prompt shows, and the model's blue
		// channel is low.
		Engine.Run(1f);
		Assert.True(spawn.scriptedLightball);
		Assert.True(Prompt().GetComponent<GUITexture>().color.a > 0.5f);
		Assert.True(minecart.model.renderer.material.color.b < 0.5f);

		// The clip is made 100 s long so it cannot end during the test, and with the source
		// disabled, a pause and unpause before the ride must not start it.
		minecart.audioSource.clip.length = 100;
		minecart.audioSource.enabled = false; // off in the scene until the cart rolls
		minecart.Paused(true);
		minecart.Paused(false);
		Assert.False(minecart.audioSource.isPlaying);
		Push();
		// The orb created by the push is the one that rides in the cart.
		GameObject orb = GameObject.FindWithTag("Lightball");
		Engine.Run(1f);
		// Pausing mid-ride stops the cart sound, and unpausing resumes it.
		minecart.Paused(true);
		Assert.False(minecart.audioSource.isPlaying);
		minecart.Paused(false);
		Assert.True(minecart.audioSource.isPlaying);
		Assert.True(cart.transform.position.x > 5f);
		// The player walks about 2 units behind the cart while the orb stays within 0.1 of the
		// cart's x.
		Assert.InRange(cart.transform.position.x - Player.transform.position.x, 1.9f, 2.1f);
		Assert.InRange(cart.transform.position.x - orb.transform.position.x, -0.1f, 0.1f);
		// The ride ends between x 15 and 16. The orb disappears within 2 s, the cart settles at
		// the End node at 16, and its sound stops.
		Assert.True(RunUntil(() => spawn.endScriptedOnThis, 10f));
		Assert.InRange(cart.transform.position.x, 15f, 16f);
		Assert.True(RunUntil(() => orb == null, 2f));
		Assert.InRange(cart.transform.position.x, 15.8f, 16.2f);
		Assert.False(minecart.audioSource.isPlaying);

		// Reset returns the cart to the Start x of 3 with its model hidden. It grows back to unit
		// scale within 5 s and shows its model and collider again.
		Controller.Reset();
		Engine.Frame();
		Assert.Equal(3f, cart.transform.position.x);
		Assert.False(minecart.model.renderer.enabled);
		Assert.True(RunUntil(() => cart.transform.localScale == Vector3.one, 5f));
		Assert.True(minecart.model.renderer.enabled && cart.collider.enabled);
	}

	/// <summary>
	/// A bucket centred on x 3 whose travel is bounded by MaxHeight at y 10 and MinHeight at y −8.
	/// downThenUp chooses a dip before the climb.
	/// </summary>
	static Bucket MakeBucket(bool downThenUp)
	{
		GameObject go = Scenes.Block("Bucket", new Vector3(2.5f, 0, -0.5f), new Vector3(3.5f, 1, 0.5f));
		go.tag = "Moveable";
		go.AddComponent<LineRenderer>();
		Bucket bucket = Scenes.Art(go.AddComponent<Bucket>());
		bucket.withRenderer = Scenes.Child(go, "model");
		bucket.withRenderer.AddComponent<MeshRenderer>();
		bucket.MaxHeight = new GameObject("Max").transform;
		bucket.MaxHeight.position = new Vector3(3, 10, 0);
		bucket.MinHeight = new GameObject("Min").transform;
		bucket.MinHeight.position = new Vector3(3, -8, 0);
		bucket.DownThenUp = downThenUp;
		return bucket;
	}

	[Fact]
	public void TheBucketCarriesTheOrbUpEasingIntoItsStopAndReturnsOnReset()
	{
		Stage();
		Bucket bucket = MakeBucket(false);
		// Walks right until the ride is armed.
		Walk(1f, () => Player.GetComponent<SpawnLightball>().scriptedLightball);
		Engine.Run(1f);
		Assert.True(Prompt().GetComponent<GUITexture>().color.a > 0.5f);
		Push();
		GameObject orb = GameObject.FindWithTag("Lightball");
		// The pulley's rotation is saved so the test can detect that it turned.
		Quaternion pulley = bucket.MaxHeight.rotation;
		Engine.Frame();
		Assert.True(bucket.audioSource1.isPlaying && bucket.audioSource2.isPlaying);
		Assert.True(RunUntil(() => Player.GetComponent<SpawnLightball>().endScriptedOnThis, 20f));
		// The bucket's centre ends at 9, one below MaxHeight, with the orb at 10 and the pulley
		// turned.
		Assert.Equal(9f, bucket.transform.position.y, 1);
		Assert.Equal(10f, orb.transform.position.y, 1);
		Assert.True(bucket.MaxHeight.rotation != pulley);

		// Reset puts the bucket back at its starting centre y of 0.5, hidden until its model
		// reappears.
		Controller.Reset();
		Engine.Frame();
		Assert.Equal(0.5f, bucket.transform.position.y);
		Assert.False(bucket.withRenderer.renderer.enabled);
		Assert.True(RunUntil(() => bucket.withRenderer.renderer.enabled, 5f));
	}

	[Fact]
	public void ADownThenUpBucketEasesIntoBothStops()
	{
		Stage();
		Bucket bucket = MakeBucket(true);
		Walk(1f, () => Player.GetComponent<SpawnLightball>().scriptedLightball);
		Engine.Run(0.5f);
		Push();
		// lastDown keeps the last downward step taken before any upward one, and lastUp keeps the
		// last upward step. Each must be under 1/60 in size, slower than one unit per second at 60
		// frames, so the bucket eases into the low stop and into the top stop.
		float y = bucket.transform.position.y, lastDown = 0, lastUp = 0;
		Assert.True(RunUntil(() =>
		{
			float step = bucket.transform.position.y - y;
			y = bucket.transform.position.y;
			if (step < 0 && lastUp == 0) lastDown = step;
			if (step > 0) lastUp = step;
			return Player.GetComponent<SpawnLightball>().endScriptedOnThis;
		}, 40f));
		Assert.Equal(9f, bucket.transform.position.y, 1);
		Assert.InRange(lastDown, -1f / 60f, 0f);
		Assert.InRange(lastUp, 0f, 1f / 60f);
	}

	[Fact]
	public void TheGeyserLiftsTheOrbWithSteamAndSoundAndTheFlightsSoundPlaysOnce()
	{
		Stage();
		// The geyser sits in the floor at x 1.5–2.5 and lifts to a MaxHeight of 4.
		GameObject go = Scenes.Block("Geyser", new Vector3(1.5f, -1, -0.5f), new Vector3(2.5f, 0, 0.5f));
		AirGeyser geyser = Scenes.Art(go.AddComponent<AirGeyser>());
		geyser.withSMR = Scenes.Child(go, "model");
		geyser.withSMR.AddComponent<MeshRenderer>();
		geyser.steam = go.AddComponent<ParticleEmitter>();
		geyser.MaxHeight = 4f;
		SpawnLightball spawn = Player.GetComponent<SpawnLightball>();
		Walk(1f, () => spawn.scriptedLightball);
		Engine.Run(0.5f);
		Assert.True(Prompt().GetComponent<GUITexture>().color.a > 0.4f);
		Push();
		GameObject orb = GameObject.FindWithTag("Lightball");
		Assert.True(geyser.audioSource.isPlaying);
		Engine.Run(3f);
		// After 3 s the orb hovers 4 units from the geyser's centre. The steam's maxEnergy is 3,
		// and a steam particle clone exists.
		Assert.Equal(4f, (orb.transform.position - go.transform.position).magnitude, 1);
		Assert.Equal(3f, geyser.steam.maxEnergy);
		Assert.NotNull(GameObject.Find("CubeSteamParticle(Clone)"));

		// E launches the flight off the geyser. Every frame until the orb is gone, the audio clip
		// must remain the very same object, so no second flight sound is started.
		Input.SetKey(KeyCode.E, true);
		Engine.Frame();
		Input.SetKey(KeyCode.E, false);
		AudioClip clip = spawn.audioSource.clip;
		Assert.True(RunUntil(() =>
		{
			Assert.Same(clip, spawn.audioSource.clip);
			return GameObject.FindWithTag("Lightball") == null;
		}, 5f));
		// The player ends above y 4, at the height the orb reached.
		Assert.True(Player.transform.position.y > 4f);
	}

	[Fact]
	public void TheBoulderMovesWhenPushedOrPulledFallsOffALedgeBreaksAPlatformAndFliesHomeOnReset()
	{
		// The floor ends at x 8 above a breakable platform (top at y −5) and a low floor whose top
		// is at y −10.
		Scenes.Camera(new Vector3(0, 2, -10));
		Scenes.Block("Floor", new Vector3(-20, -1, -2), new Vector3(8, 0, 2));
		Scenes.Block("Low floor", new Vector3(8, -11, -2), new Vector3(40, -10, 2));
		GameObject platform = Scenes.Block("Platform", new Vector3(7, -6, -2), new Vector3(14, -5, 2));
		platform.tag = "Breakable";
		BreakablePlatform breakable = Scenes.Art(platform.AddComponent<BreakablePlatform>());
		breakable.model = new GameObject("model");
		breakable.model.AddComponent<Animation>();
		Controller = Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		GameObject rock = new GameObject("Boulder") { tag = "Moveable" };
		rock.transform.position = new Vector3(3, 1, 0);
		CharacterController cc = rock.AddComponent<CharacterController>();
		cc.radius = 0.5f;
		rock.AddComponent<AudioSource>();
		Boulder boulder = Scenes.Art(rock.AddComponent<Boulder>());
		boulder.withRenderer = Scenes.Child(rock, "model");
		boulder.withRenderer.AddComponent<MeshRenderer>();
		boulder.ShowPrompt = true;
		Player = Scenes.Player(Vector3.zero);
		Engine.Run(1f);
		Assert.True(Prompt().GetComponent<GUITexture>().color.a > 0.5f);
		// After a 1/30 s frame, SetDir(right) moves the boulder at once by 201/60/30, about 0.112
		// units.
		Engine.Frame(1f / 30f);
		float x = rock.transform.position.x;
		boulder.SetDir(Vector3.right);
		Assert.Equal(201f / 60f / 30f, rock.transform.position.x - x, 3);

		// reach releases Push, walks the player to within 0.95 of the boulder's x, lets it settle,
		// then holds Push so the player grips the boulder.
		System.Action reach = () =>
		{
			Input.SetButton("Push", false);
			Walk(1f, () => Player.transform.position.x > rock.transform.position.x - 0.95f);
			Engine.Run(1f);
			Input.SetButton("Push", true);
			Engine.Frame();
		};
		reach();
		// The boulder is pushed past x 4 with its rolling sound, pulled back under 3.5, then
		// pushed right until it drops below y −2 off the floor's end.
		Walk(1f, () => rock.transform.position.x > 4f);
		Assert.True(rock.audio.isPlaying);
		reach();
		Walk(-1f, () => rock.transform.position.x < 3.5f);
		reach();
		Walk(1f, () => rock.transform.position.y < -2f);
		Input.SetButton("Push", false);
		// The falling boulder breaks the platform, whose collider goes off, and falls on below y
		// −8.
		Assert.True(RunUntil(() => !platform.collider.enabled, 5f));
		Assert.True(RunUntil(() => rock.transform.position.y < -8f, 5f));

		// Reset brings the boulder back exactly to (3,1,0), then shows its model and collider
		// again.
		Controller.Reset();
		Assert.True(RunUntil(() => rock.transform.position == new Vector3(3, 1, 0), 5f));
		Assert.True(RunUntil(() => boulder.withRenderer.renderer.enabled && rock.collider.enabled, 5f));
		Assert.Empty(Engine.Exceptions);
	}
}
