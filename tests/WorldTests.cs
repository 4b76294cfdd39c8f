/*
 * Checks the camera systems, the audio zones and the level dressing scripts. Camera_Node chains
 * are built back to front with floor and ceiling markers, the player is walked through them, and
 * the camera's coordinates are compared with fixed numbers. CameraController_V1 is checked against
 * anchor objects. The remaining tests each set up one audio, decoration or editor-icon component,
 * advance frames, and assert volumes, rotations, animation state or drawn icons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Each camera node stands at height 1. A node with a successor is a standard room, and one
	/// without is the level end.
	/// </summary>
	static Camera_Node CameraNode(string name, float x, Transform next, Transform floor, Transform ceiling)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 1, 0);
		go.AddComponent<MeshRenderer>();
		Camera_Node node = go.AddComponent<Camera_Node>();
		node.nextNode = next;
		node.Floor = floor;
		node.Ceiling = ceiling;
		node.StandardRoom = next != null;
		node.LevelEnd = next == null;
		return node;
	}

	static Transform Marker(float y)
	{
		GameObject go = new GameObject("Marker");
		go.transform.position = new Vector3(0, y, 0);
		return go.transform;
	}

	/// <summary>A chain of standard rooms from x = 0, gap apart, ending at a level-end node; the first is the level beginning.</summary>
	static Camera_Node[] Chain(float gap, int rooms, float ceiling)
	{
		// All rooms share one floor marker at y 0 and one ceiling marker.
		Transform floor = Marker(0), top = Marker(ceiling);
		Camera_Node[] nodes = new Camera_Node[rooms + 1];
		// The end node is made first so each earlier node can link to it. With gap 10 and 3 rooms,
		// nodes stand at x 0, 10 and 20 and the end at 30.
		nodes[rooms] = CameraNode("End", gap * rooms, null, null, null);
		for (int i = rooms - 1; i >= 0; i--) nodes[i] = CameraNode("Node" + i, gap * i, nodes[i + 1].transform, floor, top);
		nodes[0].LevelBeginning = true;
		return nodes;
	}

	[Fact]
	public void CameraNodesFrameTheActiveRoomHandOverAndHoldTheViewInsideTheLevel()
	{
		Stage();
		Player.transform.position = new Vector3(2, 0, 0);
		Chain(10f, 3, 8f);
		Engine.Frame();
		Transform cam = Camera.main.transform;
		// On the first frame the camera is at x 5. It then eases to x 5.2, y 4 and z −6.7.
		Assert.Equal(5f, cam.position.x, 1);
		Engine.Run(2f);
		Assert.Equal(5.2f, cam.position.x, 1);
		Assert.Equal(4f, cam.position.y, 1);
		Assert.Equal(-6.7f, cam.position.z, 1);
		Walk(1f, () => Player.transform.position.x > 15f);
		Engine.Run(2f);
		// In the middle room the camera tracks the player's x.
		Assert.Equal(Player.transform.position.x, cam.position.x, 1);
		Walk(1f, () => Player.transform.position.x > 28f);
		Engine.Run(2f);
		// Near the end node at 30 the view holds at 30 − 5.2, the same distance as the hold at the
		// start.
		Assert.Equal(30f - 5.2f, cam.position.x, 1);
		// Walking back hands control to the middle room again.
		Walk(-1f, () => Player.transform.position.x < 15f);
		Engine.Run(2f);
		Assert.Equal(Player.transform.position.x, cam.position.x, 1);
	}

	[Fact]
	public void TheFirstNodeFollowsAnOrbPastItsHoldPoint()
	{
		Stage();
		Player.transform.position = new Vector3(2, 0, 0);
		Chain(6f, 2, 10f);
		// The orb at x 13 lies past the whole chain (end node at 12), and the camera follows it
		// there.
		Object.Instantiate(Scenes.Orb(), new Vector3(13, 1, 0), Quaternion.identity);
		Engine.Run(3f);
		Assert.Equal(13f, Camera.main.transform.position.x, 1);
	}

	[Fact]
	public void CameraControllerV1EasesOntoTheRoomsAnchorAndFollowsUpInVerticalRooms()
	{
		Stage();
		GameObject[] anchors = { new GameObject("Normal1"), new GameObject("Normal2"), new GameObject("Vertical3") };
		// Anchors stand at x 0, 18 and 36, at y 4 and z −10.
		for (int i = 0; i < anchors.Length; i++) anchors[i].transform.position = new Vector3(18 * i, 4, -10);
		GameObject target = new GameObject("Target");
		CameraController_V1 follow = Player.AddComponent<CameraController_V1>();
		follow.cameraPositions = anchors;
		follow.target = target;
		Transform cam = Camera.main.transform;
		Engine.Run(1f);
		Assert.Same(anchors[0].transform, cam.parent);
		Assert.Equal(Vector3.zero, cam.localPosition);
		// Target x 10 is 8 from the second anchor and 10 from the first, and the camera must move
		// to the second. x 28 is likewise nearer the third.
		target.transform.position = new Vector3(10, 0, 0);
		Engine.Run(1f);
		Assert.Same(anchors[1].transform, cam.parent);
		Assert.True((cam.position - anchors[1].transform.position).magnitude < 0.1f);
		target.transform.position = new Vector3(28, 0, 0);
		Engine.Run(1f);
		Assert.Same(anchors[2].transform, cam.parent);
		// In the third room the camera follows the target up to y 15.
		target.transform.position = new Vector3(36, 15, 0);
		Engine.Run(1f);
		Assert.Equal(15f, cam.position.y, 0);
	}

	/// <summary>
	/// A zone at x with its own sound and three target sources, ramping them up or down. next is
	/// the later zone whose finish removes this one.
	/// </summary>
	static AudioTrigger Zone(float x, AudioSource[] targets, bool up, GameObject next)
	{
		GameObject go = Scenes.Trigger("Zone", new Vector3(x, 1, 0), new Vector3(1, 2, 2));
		go.AddComponent<AudioSource>().clip = new AudioClip();
		AudioTrigger zone = go.AddComponent<AudioTrigger>();
		zone.targetAudioSource1 = targets[0];
		zone.targetAudioSource2 = targets[1];
		zone.targetAudioSource3 = targets[2];
		zone.rampUp = up;
		zone.rampDown = !up;
		zone.nextTriggerToDestroyLast = next;
		return zone;
	}

	[Fact]
	public void AudioZonesPlayRampTheirSourcesAndTheEarlierZoneGoesOnceTheNextHasFinished()
	{
		Stage();
		AudioSource[] music = new AudioSource[6];
		// Clips are 100 s long so none ends during the test.
		for (int i = 0; i < 6; i++) { music[i] = new GameObject("Music").AddComponent<AudioSource>(); music[i].clip = new AudioClip { length = 100 }; }
		// The down zone at x 6 drives sources 3–5. The up zone at x 2 drives 0–2 and names the
		// down zone as its successor.
		AudioTrigger down = Zone(6, music.Skip(3).ToArray(), false, null);
		AudioTrigger up = Zone(2, music, true, down.gameObject);
		Walk(1f, () => Player.transform.position.x > 3f);
		Assert.True(up.audio.isPlaying && music[1].isPlaying);
		float volume = music[0].volume;
		Engine.Run(1f);
		// Ramping up adds 0.2 volume per second, and ramping down (below) removes 0.2.
		Assert.Equal(0.2f, music[0].volume - volume, 2);
		Walk(1f, () => Player.transform.position.x > 7f);
		Assert.True(down.audio.isPlaying);
		volume = music[3].volume;
		Engine.Run(1f);
		Assert.Equal(-0.2f, music[3].volume - volume, 2);
		// The up zone survives until the down zone has ramped its sources to zero, and is
		// destroyed within 10 s.
		Assert.NotNull(up.gameObject.GetComponent<AudioTrigger>());
		Assert.True(RunUntil(() => up == null, 10f));
		Assert.True(music[5].volume <= 0f);
	}

	[Fact]
	public void AFallZonePlaysItsSoundAndFadesItOut()
	{
		Stage();
		GameObject zone = Scenes.Trigger("Fall", new Vector3(2, 1, 0), new Vector3(1, 2, 2));
		CharacterFall fall = Scenes.Art(zone.AddComponent<CharacterFall>());
		// The long clip cannot end on its own. Half a second after entry the volume is about half,
		// and a second later the sound has stopped with volume restored to 1.
		fall.audioSource.clip.length = 100;
		Walk(1f, () => fall.audioSource.isPlaying);
		Engine.Run(0.5f);
		Assert.InRange(fall.audioSource.volume, 0.4f, 0.6f);
		Engine.Run(1f);
		Assert.False(fall.audioSource.isPlaying);
		Assert.Equal(1f, fall.audioSource.volume);
	}

	[Fact]
	public void TheAudioHandlerPlaysAWalkClipWhileDIsHeld()
	{
		GameObject go = new GameObject("Sounds");
		go.AddComponent<AudioSource>();
		AudioHandler sounds = Scenes.Art(go.AddComponent<AudioHandler>());
		// Nothing plays until D is held, and then one of the walk clips plays.
		Engine.Frame();
		Assert.False(go.audio.isPlaying);
		Input.SetKey(KeyCode.D, true);
		Engine.Frame();
		Assert.True(go.audio.isPlaying);
		Assert.Contains(go.audio.clip, sounds.walk);
	}

	[Fact]
	public void TheLevelDressingDoesWhatItsCodeSays()
	{
		Stage();
		Light light = new GameObject("Lamp").AddComponent<Light>();
		light.intensity = 3f;
		light.gameObject.AddComponent<PulsateLight>();
		GameObject flag = new GameObject("Flag");
		flag.AddComponent<Animation>()["flag"].length = 4f;
		flag.AddComponent<RandomizeFlag>();
		GameObject moon = new GameObject("Moon");
		moon.transform.position = new Vector3(5, 0, 0);
		moon.AddComponent<Orbit>().speed = 1f;
		Gear stepped = new GameObject("Gear").AddComponent<Gear>(), spinning = new GameObject("Gear2").AddComponent<Gear>();
		spinning.setToRotate = true;
		spinning.rotateSpeed = 90f;
		Clock clock = new GameObject("Clock").AddComponent<Clock>();
		clock.hours = new GameObject("h").transform;
		clock.minutes = new GameObject("m").transform;
		clock.seconds = new GameObject("s").transform;
		GameObject far = new GameObject("Steam");
		far.transform.position = new Vector3(50, 0, 0);
		far.AddComponent<ParticleEmitter>();
		far.AddComponent<SpeedUpParticles>().time = 3;
		GameObject walls = new GameObject("Walls");
		walls.AddComponent<DeactivateCollisionRenderers>();
		Scenes.Child(walls, "w1").AddComponent<MeshRenderer>();
		GameObject puff = Scenes.Effect("Puff");
		puff = (GameObject)Object.Instantiate(puff, Vector3.zero, Quaternion.identity);
		GameObject kid = Scenes.Animated("Kid");

		// After one frame the moon has swung to z −5·sin 1°, and the spinning gear has turned
		// 1.5°, which is 90 °/s over a 1/60 s frame.
		Engine.Frame();
		Assert.Equal(-5f * (float)System.Math.Sin(System.Math.PI / 180), moon.transform.position.z, 4);
		Assert.True((Quaternion.Euler(0, 1.5f, 0) * Vector3.forward - spinning.transform.rotation * Vector3.forward).magnitude < 1e-4f);
		AnimationState waving = flag.animation["flag"];
		Assert.True(waving.speed == 1f || waving.speed == -1f);
		Assert.InRange(waving.time, 1f, 4f);
		Assert.False(walls.transform.Cast<Transform>().First().GetComponent<MeshRenderer>().enabled);
		Assert.False(far.GetComponent<ParticleEmitter>().enabled);
		// The second hand is at −6° per current second. The 0.11 tolerance admits one 6° tick, a
		// chord of about 0.105, in case the second changes.
		Assert.True((Quaternion.Euler(0, 0, System.DateTime.Now.Second * -6f) * Vector3.up - clock.seconds.localRotation * Vector3.up).magnitude < 0.11f);
		Engine.Frame();
		// The kid's idle clip plays only after PlayThis.
		Assert.False(kid.animation.IsPlaying("idle"));
		kid.GetComponent<DebugAnimTime>().PlayThis();
		Engine.Frame();
		Assert.True(kid.animation.IsPlaying("idle"));
		// Over 12 s of frames the lamp, set at 3, must swing between about 1.25 and 4.
		float low = 10, high = 0;
		for (int i = 0; i < 60 * 12; i++)
		{
			Engine.Frame();
			low = System.Math.Min(low, light.intensity);
			high = System.Math.Max(high, light.intensity);
		}
		Assert.InRange(low, 1.2f, 1.3f);
		Assert.InRange(high, 3.95f, 4.05f);
		// The moon keeps its radius of 5 while orbiting.
		Assert.Equal(5f, moon.transform.position.magnitude, 3);
		// The stepped gear has reached 20° in total.
		Assert.True((Quaternion.Euler(0, 20, 0) * Vector3.forward - stepped.transform.rotation * Vector3.forward).magnitude < 1e-4f);
		// A destroyed Unity object compares equal to null, so this shows the Puff instance removed
		// itself.
		Assert.True(puff == null);
	}

	[Fact]
	public void TheEditorIconsDrawTheirIconsWhereTheirObjectsStand()
	{
		GameObject go = new GameObject("Marker");
		go.transform.position = new Vector3(1, 2, 0);
		// Each icon script draws when its OnDrawGizmos is called directly.
		go.AddComponent<CameraNodeIcon>().OnDrawGizmos();
		go.AddComponent<MinecartNodeIcon>().OnDrawGizmos();
		go.AddComponent<PingPongNodeIcon>().OnDrawGizmos();
		go.AddComponent<RespawnNodeIcon>().OnDrawGizmos();
		go.AddComponent<PlayerMarkerIcon>().OnDrawGizmos();
		// There are five icons in all. The camera node icon sits at the object's y of 2 and the
		// player marker at 4.65.
		Assert.Equal(5, Engine.Drawn.Count(c => c.kind == "Icon"));
		Assert.Contains(Engine.Drawn, c => c.text == "camera node.png" && c.rect.y == 2f);
		Assert.Contains(Engine.Drawn, c => c.text == "Player_Marker.png" && System.Math.Abs(c.rect.y - 4.65f) < 1e-4f);
		// After a frame, no icon entries remain.
		Engine.Frame();
		Assert.DoesNotContain(Engine.Drawn, c => c.kind == "Icon");
	}
}
