/*
 * Exercises the two player movement scripts on hand-built block geometry: MovementWithAnimation
 * built through Scenes, and a PlayerMovement assembled by hand. The tests cover standing, running,
 * the walk sound, jumping, stopping at a wall, sliding down a ramp and pushing a rigidbody. Each
 * test builds its own floor, steps time, then checks positions, grounded state, animations and
 * audio sources.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	static GameObject PlayerOnFloorBeforeWall()
	{
		// The floor's top is at y 0 from x −10 to 30, and the wall's left face is at x 4.
		Scenes.Block("Floor", new Vector3(-10, -1, -2), new Vector3(30, 0, 2));
		Scenes.Block("Wall", new Vector3(4, 0, -2), new Vector3(5, 5, 2));
		Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		return Scenes.Player(Vector3.zero);
	}

	[Fact]
	public void MovementWithAnimationStandsRunsJumpsAndStopsAtAWall()
	{
		GameObject player = PlayerOnFloorBeforeWall();
		MovementWithAnimation move = player.GetComponent<MovementWithAnimation>();
		// Half a second lets the player land: grounded, idle and at y 0.
		Engine.Run(0.5f);
		Assert.True(move.grounded);
		Assert.True(player.animation.IsPlaying("idle"));
		Assert.Equal(0f, player.transform.position.y, 2);

		Input.SetAxis("Horizontal", 1f);
		Engine.Run(0.3f);
		Assert.True(player.transform.position.x > 0.5f);
		// Movement stays on the z = 0 plane.
		Assert.Equal(0f, player.transform.position.z);
		Assert.Equal(0f, player.transform.position.y, 2);
		Engine.Run(2f);
		// Two more seconds of running end at the wall, with x between 3 and 3.6, which keeps the
		// player 0.4 short of the face at x 4.
		Assert.InRange(player.transform.position.x, 3f, 4f - 0.4f);
		Input.SetAxis("Horizontal", 0f);
		Engine.Run(0.5f);

		float top = 0;
		Input.SetButton("Jump", true);
		// Jump is held for 30 frames, and the highest y seen must exceed 1.
		for (int i = 0; i < 30; i++) { Engine.Frame(); top = System.Math.Max(top, player.transform.position.y); }
		Input.SetButton("Jump", false);
		Assert.True(top > 1f);
		// Two seconds later the player has landed and is grounded again.
		Engine.Run(2f);
		Assert.Equal(0f, player.transform.position.y, 2);
		Assert.True(move.grounded);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WalkingPlaysAWalkSound()
	{
		GameObject player = PlayerOnFloorBeforeWall();
		MovementWithAnimation move = player.GetComponent<MovementWithAnimation>();
		Engine.Run(1.5f);
		// A 0.3 tilt is partial input, and it must pick the walk animation and a walk clip on
		// audioSource1.
		Input.SetAxis("Horizontal", 0.3f);
		Engine.Run(0.2f);
		Assert.True(player.animation.IsPlaying("walk"));
		Assert.True(move.audioSource1.isPlaying);
		Assert.StartsWith("walk", move.audioSource1.clip.name);
	}

	[Fact]
	public void MovementWithAnimationSlidesDownARampThenStopsOnTheFloorBeyond()
	{
		Scenes.Block("Floor", new Vector3(-20, -1, -2), new Vector3(20, 0, 2));
		// Turned 30 degrees about z: the top face runs from its low end at (-2.85, 0) up to (2.35, 3).
		Scenes.Block("Ramp", new Vector3(-3, 0.567f, -2), new Vector3(3, 1.567f, 2)).transform.rotation = Quaternion.Euler(0, 0, 30);
		Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		GameObject player = Scenes.Player(new Vector3(1, 3, 0));
		MovementWithAnimation move = player.GetComponent<MovementWithAnimation>();
		// The SlideParticle clone appearing marks the start of the slide after the drop from
		// (1,3).
		Assert.True(RunUntil(() => GameObject.Find("SlideParticle(Clone)") != null, 2f));
		float x = player.transform.position.x;
		// The x drop over five frames (5/60 s), scaled by 12, gives units per second. It must stay
		// under 1 because the slide starts slowly.
		Engine.Run(5f / 60f);
		float early = (x - player.transform.position.x) * 12f;
		Engine.Run(0.5f);
		x = player.transform.position.x;
		// The x drop over 0.25 s, times 4, is the speed. With a slideSpeedMax of 10, for example,
		// it would be 5.
		Engine.Run(0.25f);
		// slideDir is the normal with its y mirrored, (-sin 30, -cos 30): at full speed x falls by slideSpeedMax * sin 30 a second.
		Assert.Equal(move.slideSpeedMax * 0.5f, (x - player.transform.position.x) * 4f, 1);
		Assert.True(early < 1f);
		Assert.True(player.animation.IsPlaying("sliding"));
		Assert.True(move.audioSource3.isPlaying);
		Assert.StartsWith("slideSounds", move.audioSource3.clip.name);

		// The particle going away ends the slide, and by then the player has passed the ramp's low
		// end at x −2.85.
		Assert.True(RunUntil(() => GameObject.Find("SlideParticle(Clone)") == null, 2f));
		Assert.True(player.transform.position.x < -2.85f);
		x = player.transform.position.x;
		// On the flat floor the player stops within a second at y 0, and the slide sound has
		// stopped.
		Engine.Run(1f);
		Assert.Equal(x, player.transform.position.x, 2);
		Assert.Equal(0f, player.transform.position.y, 2);
		Assert.False(move.audioSource3.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PlayerMovementWalksJumpsOnlyFromTheGroundAndPushesRigidbodies()
	{
		// The crate spans x 3–4 and is free to move, and PlayerMovement gets a controller centred
		// one unit up plus an Animation.
		Scenes.Block("Floor", new Vector3(-10, -1, -2), new Vector3(30, 0, 2));
		GameObject crate = Scenes.Block("Crate", new Vector3(3, 0, -1), new Vector3(4, 1, 1));
		Rigidbody body = crate.AddComponent<Rigidbody>();
		GameObject player = new GameObject("Player");
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		player.AddComponent<Animation>();
		player.AddComponent<PlayerMovement>();
		Engine.Run(0.5f);
		Assert.Equal(0f, player.transform.position.y, 2);

		float top = 0;
		// Space is held for 60 frames, and the peak must lie between 1 and 4.
		Input.SetKey(KeyCode.Space, true);
		for (int i = 0; i < 60; i++) { Engine.Frame(); top = System.Math.Max(top, player.transform.position.y); }
		Input.SetKey(KeyCode.Space, false);
		Assert.InRange(top, 1f, 4f);
		Engine.Run(2f);
		Assert.Equal(0f, player.transform.position.y, 2);

		// Holding D for 1.25 s moves the player right but leaves it short of 2.6, against the
		// crate at x 3, while the crate gets a positive x velocity from the push.
		Input.SetKey(KeyCode.D, true);
		Engine.Run(0.25f);
		Assert.True(player.transform.position.x > 0.5f);
		Engine.Run(1f);
		Input.SetKey(KeyCode.D, false);
		Assert.True(player.transform.position.x < 2.6f);
		Assert.True(body.velocity.x > 0);

		// Holding A brings the player back below x 2, still on the floor.
		Input.SetKey(KeyCode.A, true);
		Engine.Run(0.25f);
		Input.SetKey(KeyCode.A, false);
		Assert.True(player.transform.position.x < 2f);
		Assert.Equal(0f, player.transform.position.y, 2);

		// A jump pressed while walking right must still rise above 1.
		Input.SetKey(KeyCode.D, true);
		Engine.Run(1f);
		top = 0;
		Press(KeyCode.Space);
		for (int i = 0; i < 60; i++) { Engine.Frame(); top = System.Math.Max(top, player.transform.position.y); }
		Assert.True(top > 1f);
	}
}
