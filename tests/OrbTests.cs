/*
 * Drives the player's light orb through simulated input and frames, checking the cast, the
 * teleport to the mirrored shadow, the cooldown, pausing, blocked shadows, runes, respawn nodes
 * and shard pickups. Time moves only through Engine.Run, Engine.Frame and RunUntil, and state is
 * read back through tags and components. Most tests follow one order: settle the player, cast,
 * then walk so the shadow moves away from the orb.
 */
using UnityEngine;
using Xunit;

public class OrbTests : GameTest
{
	/// <summary>The stage, with the player settled on the floor.</summary>
	static GameObject Settled()
	{
		Stage();
		// The 1.5 s run lets the player come to rest before any input, so later position checks
		// start from y 0.
		Engine.Run(1.5f);
		return Player;
	}

	/// <summary>
	/// Holds the horizontal axis for the given time, releases it, then runs one more second so the
	/// player has stopped before the caller asserts anything.
	/// </summary>
	static void Walk(float axis, float seconds)
	{
		Input.SetAxis("Horizontal", axis);
		Engine.Run(seconds);
		Input.SetAxis("Horizontal", 0f);
		Engine.Run(1f);
	}

	/// <summary>
	/// Unity returns null when no active object carries the tag, and the tests use that to detect
	/// that an orb or a shadow is gone.
	/// </summary>
	static GameObject Tagged(string tag) { return GameObject.FindWithTag(tag); }

	[Fact]
	public void ECastsTheOrbAndTeleportsThePlayerToTheShadowThenCoolsDown()
	{
		GameObject player = Settled();
		Press(KeyCode.E);
		GameObject orb = Tagged("Lightball");
		// The orb appears one unit above the settled player at the origin.
		Assert.Equal(new Vector3(0, 1, 0), orb.transform.position);
		Walk(-1f, 0.4f);
		GameObject shadow = Tagged("Shadow");
		// The shadow mirrors the player's point one unit up through the orb: 2·orb − (player +
		// up). For example, with the orb at (0,1,0) and the player walked to x −1.2, the shadow
		// lands at (1.2,1,0), which is why its x must exceed 1.
		Vector3 expected = orb.transform.position * 2 - (player.transform.position + Vector3.up);
		Assert.Equal(expected, shadow.transform.position);
		Assert.True(shadow.transform.position.x > 1f);

		Press(KeyCode.E);
		// The second press starts the teleport, and the orb vanishes once it completes, within 3
		// s.
		Assert.True(RunUntil(() => Tagged("Lightball") == null, 3f));
		Assert.Equal(expected.x, player.transform.position.x, 1);
		Assert.Null(Tagged("Shadow"));
		// A press right after the teleport casts nothing, because the ability is cooling down.
		Press(KeyCode.E);
		Assert.Null(Tagged("Lightball"));
		// After a second the player is back on the floor and the cooldown is over, so the next
		// press casts again.
		Engine.Run(1f);
		Assert.Equal(0f, player.transform.position.y, 2);
		Press(KeyCode.E);
		Assert.NotNull(Tagged("Lightball"));
		// No script exception may be recorded over the whole sequence.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFullFire1PullCastsAndItsReleaseTeleports()
	{
		GameObject player = Settled();
		// An axis value of −1 is a full trigger pull, and the orb is cast in that same frame.
		Input.SetAxis("Fire1", -1f);
		Engine.Frame();
		Assert.NotNull(Tagged("Lightball"));
		Walk(-1f, 0.4f);
		float target = Tagged("Shadow").transform.position.x;
		// Letting the axis return to 0 is the release that starts the teleport, which ends at the
		// shadow x read just before.
		Input.SetAxis("Fire1", 0f);
		Assert.True(RunUntil(() => Tagged("Lightball") == null, 3f));
		Assert.Equal(target, player.transform.position.x, 1);
	}

	[Fact]
	public void AShadowAgainstAWallIsBlockedAndNoTeleportStarts()
	{
		// The block spans x 0.8–5 and y 1.5–3 and covers where the shadow goes after the walk, so
		// the shadow must report blocked.
		Scenes.Block("Ceiling", new Vector3(0.8f, 1.5f, -2), new Vector3(5, 3, 2));
		GameObject player = Settled();
		Press(KeyCode.E);
		Walk(-1f, 0.4f);
		GameObject shadow = Tagged("Shadow");
		Assert.True(shadow.GetComponent<Shadow>().blocked);
		float x = player.transform.position.x;
		// With the shadow blocked, the press does nothing: the player stays where it was and the
		// orb remains.
		Press(KeyCode.E);
		Engine.Run(1f);
		Assert.Equal(x, player.transform.position.x, 2);
		Assert.NotNull(Tagged("Lightball"));
	}

	[Fact]
	public void AnUnusedOrbExpiresAfterItsLifetimeButNotWhilePaused()
	{
		GameObject player = Settled();
		Press(KeyCode.E);
		// Escape pauses the game, and six paused seconds must not count toward the orb's lifetime.
		Press(KeyCode.Escape);
		Engine.Run(6f);
		Assert.NotNull(Tagged("Lightball"));
		// After unpausing, the orb survives 4.5 s and is gone within one more second. This puts
		// its unpaused lifetime between 4.5 and 5.5 s, and the shadow goes with it.
		Press(KeyCode.Escape);
		Engine.Run(4.5f);
		Assert.NotNull(Tagged("Lightball"));
		Engine.Run(1f);
		Assert.Null(Tagged("Lightball"));
		Assert.Null(Tagged("Shadow"));
	}

	[Fact]
	public void TheShadowsStateAndClipFollowItsTravel()
	{
		// The shadow is placed alone at (5,5,0) and moved by hand instead of by an orb.
		Scenes.Player(Vector3.zero);
		GameObject shadow = (GameObject)Object.Instantiate(Scenes.Shadow(), new Vector3(5, 5, 0), Quaternion.identity);
		Shadow state = shadow.GetComponent<Shadow>();
		Animation clips = state.fbx.animation;
		Engine.Frame();
		// Each step is applied over two frames. Afterwards exactly one direction flag must be set,
		// in the order up, diagonal up, horizontal, diagonal down, down, and idle for no movement.
		// Null marks the up step, which has no clip to check.
		Vector3[] steps = { new Vector3(0, 0.1f, 0), new Vector3(0.1f, 0.1f, 0), new Vector3(0.1f, 0, 0), new Vector3(0.1f, -0.1f, 0), new Vector3(0, -0.1f, 0), Vector3.zero };
		string[] clip = { null, "diagonalup", "horizontal", "diagonaldown", "down", "idle" };
		for (int i = 0; i < steps.Length; i++)
		{
			for (int k = 0; k < 2; k++)
			{
				shadow.transform.position = shadow.transform.position + steps[i];
				Engine.Frame();
			}
			bool[] flags = { state.up, state.diagonalup, state.horizontal, state.diagonaldown, state.down, state.idle };
			// Flag f must be true only when it matches step i.
			for (int f = 0; f < flags.Length; f++) Assert.Equal(f == i, flags[f]);
			if (clip[i] != null) Assert.True(clips.IsPlaying(clip[i]), clip[i]);
		}
	}

	/// <summary>
	/// A unit-cube door that a rune can fire, with its corner at the given point.
	/// </summary>
	static GameObject Door(Vector3 at)
	{
		GameObject door = Scenes.Block("Door", at, at + Vector3.one);
		Scenes.Art(door.AddComponent<Door>());
		door.AddComponent<TriggerFromSwitch>();
		return door;
	}

	/// <summary>
	/// Spawns the Pickup prefab, and shards are found again afterwards through the Pickup tag.
	/// </summary>
	static GameObject Shard(Vector3 at) { return (GameObject)Object.Instantiate(Resources.Load("Pickup"), at, Quaternion.identity); }

	[Fact]
	public void RunesTurnTheOrbOnAndOffAndFireTheirLinkedObjects()
	{
		GameObject player = Settled();
		SpawnLightball spawn = player.GetComponent<SpawnLightball>();
		// The orb ability starts disabled, so the test can see the first rune enable it.
		spawn.enabled = false;
		GameObject door = Door(new Vector3(20, 0, 0)), door2 = Door(new Vector3(22, 0, 0));
		// The rune at x 2 turns the orb on and fires the first door. The rune at x 5, of the
		// second node type, turns it off and fires the second door after a one-second limit.
		GameObject on = Scenes.Trigger("Rune", new Vector3(2, 1, 0), new Vector3(1, 2, 1));
		LightActivationNode rune = on.AddComponent<LightActivationNode>();
		rune.turnOn = true;
		rune.affectedObject = door;
		GameObject off = Scenes.Trigger("Rune", new Vector3(5, 1, 0), new Vector3(1, 2, 1));
		LightActivationNode2 rune2 = off.AddComponent<LightActivationNode2>();
		rune2.affectedObject = door2;
		rune2.hasTimeLimit = true;
		rune2.timeLimit = 1f;
		Input.SetAxis("Horizontal", 1f);
		// Reaching the first rune turns the orb on and removes both its door and the rune itself,
		// with renderer and collider off.
		Assert.True(RunUntil(() => spawn.enabled));
		Assert.False(door.renderer.enabled || door.collider.enabled);
		Assert.False(on.renderer.enabled || on.collider.enabled);
		// Reaching the second rune turns the orb off. Its door stays solid until the limit runs
		// out, and 1.2 s later the door is gone and the rune's collider is off.
		Assert.True(RunUntil(() => !spawn.enabled));
		Input.SetAxis("Horizontal", 0f);
		Assert.True(door2.collider.enabled);
		Engine.Run(1.2f);
		Assert.False(door2.renderer.enabled || door2.collider.enabled);
		Assert.False(off.collider.enabled);
	}

	[Fact]
	public void AnOlderTimedRuneFiresAfterItsTimeAndOnlyThePlayerSetsItOff()
	{
		GameObject player = Settled();
		SpawnLightball spawn = player.GetComponent<SpawnLightball>();
		GameObject door = Door(new Vector3(20, 0, 0));
		// This off rune uses the older LightActivationNode type, with a timed door.
		GameObject off = Scenes.Trigger("Rune", new Vector3(-3, 1, 0), new Vector3(1, 2, 1));
		LightActivationNode rune = off.AddComponent<LightActivationNode>();
		rune.affectedObject = door;
		rune.hasTimeLimit = true;
		rune.timeLimit = 1f;
		// A rigidbody Rock placed inside the rune's volume must not set it off.
		Scenes.Trigger("Rock", new Vector3(-3, 1, 0), Vector3.one).AddComponent<Rigidbody>();
		Engine.Frame();
		// After a frame with the rock inside, the orb is still enabled and the rune still solid.
		Assert.True(spawn.enabled && off.collider.enabled);
		Walk(-1f, () => !spawn.enabled);
		Assert.True(door.collider.enabled);
		Engine.Run(1.2f);
		Assert.False(door.renderer.enabled || door.collider.enabled);
		Assert.False(off.renderer.enabled || off.collider.enabled);
	}

	[Fact]
	public void ANodeTouchedBecomesTheSpawnPointAndRespawnFliesThePlayerBack()
	{
		GameObject player = Settled();
		Respawn_Node node = Scenes.RespawnNode(new Vector3(3, 1, 0));
		Engine.Frame();
		Input.SetAxis("Horizontal", 1f);
		// Walking right until the node's Light turns on, which must also switch on the inside
		// particles, switch off the outside ones and play the activation sound.
		Assert.True(RunUntil(() => node.Light.active));
		Assert.True(node.InsideParticles.active && !node.OutsideParticles.active);
		Assert.True(node.activateSound.isPlaying);
		// The player walks on past the node, so the respawn has distance to cover.
		Walk(1f, 0.5f);
		Assert.True(player.transform.position.x > 4f);

		// Respawning hides the character mesh and spawns a TeleportBall2 clone. move.respawn
		// clears once the player has been carried exactly to the node's position.
		player.GetComponent<Respawn>().RespawnPlayer();
		Engine.Frame();
		Assert.False(player.GetComponent<SpawnLightball>().Character.GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.NotNull(GameObject.Find("TeleportBall2(Clone)"));
		MovementWithAnimation move = player.GetComponent<MovementWithAnimation>();
		Assert.True(RunUntil(() => !move.respawn));
		Assert.Equal(new Vector3(3, 1, 0), player.transform.position);
		// One frame later respawnFall plays, and 1.5 s on the player stands on the floor below the
		// node with the mesh shown again.
		Engine.Frame();
		Assert.True(player.animation.IsPlaying("respawnFall"));
		Engine.Run(1.5f);
		Assert.Equal(3f, player.transform.position.x, 2);
		Assert.Equal(0f, player.transform.position.y, 2);
		Assert.True(player.GetComponent<SpawnLightball>().Character.GetComponent<SkinnedMeshRenderer>().enabled);
	}

	[Fact]
	public void TouchingAShardCollectsItAndATeleportEndingNearOnePullsItIn()
	{
		GameObject player = Settled();
		PickupHandler shards = player.GetComponent<PickupHandler>();
		// One shard lies on the walking path at x −1.5. The other at (3,3.5) is out of walking
		// reach and is expected to be pulled in after the teleport.
		Shard(new Vector3(-1.5f, 1, 0));
		Shard(new Vector3(3, 3.5f, 0));
		Engine.Frame();
		Press(KeyCode.E);
		Walk(-1f, 0.4f);
		// The walk collects the first shard and plays a collectSounds clip.
		Assert.Equal(1, shards.PickupCount);
		Assert.StartsWith("collectSounds", shards.audioSource.clip.name);
		Press(KeyCode.E);
		// After the teleport the second shard comes to the player within 5 s, and no Pickup-tagged
		// object remains.
		Assert.True(RunUntil(() => shards.PickupCount == 2, 5f));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Pickup"));
	}

	[Fact]
	public void OnADeathOnlyTheShardsSinceTheLastNodeComeBack()
	{
		GameObject player = Settled();
		PickupHandler shards = player.GetComponent<PickupHandler>();
		// Along x: the level-beginning node at −3, a shard at 1.5, a node at 4 and a shard at 6.
		// The walk touches the node at 4 between the two shards.
		Scenes.RespawnNode(new Vector3(-3, 1, 0)).LevelBeginning = true;
		Shard(new Vector3(1.5f, 1, 0));
		Scenes.RespawnNode(new Vector3(4, 1, 0));
		Shard(new Vector3(6, 1, 0));
		Walk(1f, 1.6f);
		Assert.Equal(2, shards.PickupCount);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Pickup"));
		// After respawn only the shard collected after the last touched node returns. The count
		// drops from 2 to 1, and the one restored shard is back at (6,1,0).
		player.GetComponent<Respawn>().RespawnPlayer();
		Engine.Run(5f);
		Assert.Equal(1, shards.PickupCount);
		GameObject[] back = GameObject.FindGameObjectsWithTag("Pickup");
		Assert.Single(back);
		Assert.Equal(new Vector3(6, 1, 0), back[0].transform.position);
	}
}
