/*
 * Plays whole levels through the scripted engine. Each test builds a level with Scenes.Level,
 * holds keys, buttons and axes through Input, and advances time with Engine.Frame and Engine.Run.
 * It then checks Time.timeScale, the saved PlayerPrefs, the GUI calls in Engine.Drawn and the
 * scene name left in Engine.LevelAsked. Input stays held until cleared, so each test releases what
 * it sets before the next step.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests : GameTest
{
	[Fact]
	public void PauseMenuQuitAsksForTheTitle()
	{
		// Escape pauses the game, and Return held two rows down must ask for the title with no
		// exception logged.
		Scenes.Level(1, "Level_2");
		Engine.Frame();
		Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Input.SetKey(KeyCode.Return, true);
		Engine.Frame();
		Assert.Equal("Title", Engine.LevelAsked);
		Assert.Empty(Engine.Exceptions);
	}
}

public class LevelFlowMoreTests : GameTest
{
	/// <summary>
	/// Matches a recorded draw by texture name and by a rect.y within 0.01, since the expected rows
	/// are float divisions of the screen height.
	/// </summary>
	static bool DrewAt(string texture, float y)
	{
		foreach (GUI.Call c in Engine.Drawn)
			if (c.texture != null && c.texture.name == texture && System.Math.Abs(c.rect.y - y) < 0.01f) return true;
		return false;
	}

	/// <summary>
	/// Works like GameTest.Walk with a full right axis, but finds the player by tag, because these
	/// levels come from Scenes.Level rather than Stage.
	/// </summary>
	static GameObject WalkRightUntil(System.Func<bool> done)
	{
		GameObject player = GameObject.FindWithTag("Player");
		Input.SetAxis("Horizontal", 1f);
		Assert.True(RunUntil(done));
		Input.SetAxis("Horizontal", 0f);
		return player;
	}

	[Fact]
	public void HudDrawsTheShardCountAndTheBestScoreAsDigits()
	{
		PlayerPrefs.SetInt("level 1", 12);
		Scenes.Level(1, "Level_2");
		PickupHandler shards = GameObject.FindWithTag("Player").GetComponent<PickupHandler>();
		WalkRightUntil(() => shards.PickupCount == 1);
		Engine.Frame();
		// The one shard picked up must show as the digit one on the row at Screen.height / 75. The
		// saved best of 12 must show as one and two on the row at Screen.height / 19.
		Assert.True(DrewAt("one", Screen.height / 75f));
		Assert.True(DrewAt("one", Screen.height / 19f));
		Assert.True(DrewAt("two", Screen.height / 19f));
		Assert.True(shards.audioSource.isPlaying);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Pickup"));
	}

	[Fact]
	public void StartPausesThePlayerAndTheOrbAndStartAgainResumes()
	{
		Scenes.Level(1, "Level_2");
		GameObject player = GameObject.FindWithTag("Player");
		// Turns the orb spawner on, so the paused checks can show that holding E spawns no
		// Lightball.
		player.GetComponent<SpawnLightball>().enabled = true;
		Engine.Run(0.5f);
		// Start and Return go down in the same frame, and the pause must survive the held Return.
		Input.SetButton("Start", true);
		Input.SetKey(KeyCode.Return, true);
		Engine.Frame();
		Input.SetButton("Start", false);
		Engine.Frame();
		Assert.Equal(0f, Time.timeScale);
		// While paused, holding E and full right for half a second must leave x at 0, to three
		// decimals, with no idle clip playing and no orb.
		Input.SetKey(KeyCode.E, true);
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(0.5f);
		Input.ReleaseAll();
		Engine.Frame();
		Assert.Equal(0f, player.transform.position.x, 3);
		Assert.False(player.animation.IsPlaying("idle"));
		Assert.Null(GameObject.FindWithTag("Lightball"));

		Input.SetButton("Start", true);
		Engine.Frame();
		Input.SetButton("Start", false);
		Engine.Frame();
		Assert.Equal(1f, Time.timeScale);
		WalkRightUntil(() => player.transform.position.x > 1f);
	}

	[Fact]
	public void LevelEndGivesTheMedalSavesABetterScoreRaisesProgressOnceAndCountsUp()
	{
		// Starts from a prior best of 10 and one level completed. The end must save 17, which
		// beats 10, and raise progress to 2.
		PlayerPrefs.SetInt("level 1", 10);
		PlayerPrefs.SetInt("Levels Completed", 1);
		Game_Controller gc = Scenes.Level(1, "Level_2");
		PickupHandler shards = GameObject.FindWithTag("Player").GetComponent<PickupHandler>();
		Engine.Frame();
		// The 16 extra locations sit at y = 50, far above the walked floor. The walk right runs
		// until the end sets the time scale to 0.
		for (int i = 0; i < 16; i++) shards.AddPickupLocation(new Vector3(i, 50, 0));
		WalkRightUntil(() => Time.timeScale == 0f);
		Assert.Equal(17, PlayerPrefs.GetInt("level 1"));
		Assert.Equal(2, PlayerPrefs.GetInt("Levels Completed"));
		Engine.Run(0.5f);
		Assert.True(Engine.Drawn.Exists(c => c.texture == gc.Silver));
		Assert.True(Engine.Drawn.Exists(c => c.texture == gc.one) && Engine.Drawn.Exists(c => c.texture == gc.seven));
		// A second LevelEnded call must not raise Levels Completed again.
		gc.LevelEnded();
		Assert.Equal(2, PlayerPrefs.GetInt("Levels Completed"));
	}

	[Fact]
	public void LevelEndMenuOffersNextReplayLevelSelectAndTitleAndKeepsABetterBest()
	{
		// Expected request for each menu row: the next level passed to Scenes.Level, the loaded
		// level index (set to 3 below) as a string, level select, then title.
		string[] asked = { "Level_2", "3", "LevelSelect", "Title" };
		for (int option = 0; option < 4; option++)
		{
			Engine.EndScene();
			PlayerPrefs.SetInt("level 1", 18);
			Application.loadedLevel = 3;
			Game_Controller gc = Scenes.Level(1, "Level_2");
			Engine.Frame();
			// Jump is already held when the level ends, and one frame later nothing may be
			// requested. So a held button picks no row, and the score-less run keeps the stored
			// 18.
			Input.SetButton("Jump", true);
			gc.LevelEnded();
			Engine.Frame();
			Assert.Null(Engine.LevelAsked);
			Input.SetButton("Jump", false);
			for (int i = 0; i < option; i++) Press(KeyCode.DownArrow);
			Press(KeyCode.Escape);
			Input.SetKey(KeyCode.Return, true);
			Engine.Frame();
			Assert.Equal(asked[option], Engine.LevelAsked);
			Assert.Equal(18, PlayerPrefs.GetInt("level 1"));
		}
	}

	[Fact]
	public void ResetButtonRespawnsThePlayerAtTheNodeAndResetsTheSaw()
	{
		Scenes.Level(1, "Level_2");
		GameObject saw = Scenes.Trigger("Saw", new Vector3(20, 8, 0), Vector3.one);
		saw.tag = "Saw";
		SawbladeMovingDown blade = saw.AddComponent<SawbladeMovingDown>();
		GameObject player = WalkRightUntil(() => GameObject.FindWithTag("Player").transform.position.x > 4f);
		blade.Trigger();
		Engine.Run(0.5f);
		Assert.True(saw.transform.position.y < 8f);
		// One frame of Reset must put the saw back at y = 8 and start a respawn. After the respawn
		// ends and 2 s pass, the player must stand at about x = 2, y = 0.
		Input.SetButton("Reset", true);
		Engine.Frame();
		Input.SetButton("Reset", false);
		Assert.Equal(8f, saw.transform.position.y);
		Assert.True(player.GetComponent<MovementWithAnimation>().respawn);
		Assert.True(RunUntil(() => !player.GetComponent<MovementWithAnimation>().respawn));
		Engine.Run(2f);
		Assert.Equal(2f, player.transform.position.x, 1);
		Assert.Equal(0f, player.transform.position.y, 2);
	}

	[Fact]
	public void CheckFpsStepsQualityAfterThreeSlowOrFastWindows()
	{
		Scenes.Level(1, "Level_2");
		// Frames of 1/30 s are slow. After 1.95 s the level is still Good, and by 2.05 s it is
		// Simple. Then 1.6 s of 1/100 s frames must bring it back to Good.
		QualitySettings.currentLevel = QualityLevel.Good;
		Engine.Run(1.95f, 1f / 30f);
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
		Engine.Run(0.1f, 1f / 30f);
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Engine.Run(1.6f, 1f / 100f);
		Assert.Equal(QualityLevel.Good, QualitySettings.currentLevel);
	}

	[Fact]
	public void IntroFadesInFollowsTheFallAndTheTriggerAsksForTheTutorial()
	{
		GameObject camera = Scenes.Camera(new Vector3(0, 0, -10));
		Scenes.Art(new GameObject("Intro").AddComponent<FreeFallingController>());
		GameObject tracker = new GameObject("Tracker");
		tracker.AddComponent<IntroTrackPlayer>().TimeToFollow = 10f;
		Scenes.Art(Scenes.Trigger("Bottom", new Vector3(0, -40, 0), new Vector3(10, 2, 10)).AddComponent<FreeFallingTrigger>());
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(0, -2, 0);
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		player.AddComponent<Animation>();
		player.AddComponent<PlayerMovement>();
		Engine.Run(1.2f);
		// After 1.2 s the camera audio must have faded up to 1, and the tracker must sit 0.5 to
		// 2.5 above the falling player. The fall into the trigger 40 units down must ask for the
		// tutorial.
		Assert.Equal(1f, camera.audio.volume, 1);
		Assert.InRange(tracker.transform.position.y - player.transform.position.y, 0.5f, 2.5f);
		Assert.True(RunUntil(() => Engine.LevelAsked != null, 20f));
		Assert.Equal("Level_Tutorial", Engine.LevelAsked);
	}

	[Fact]
	public void EndingTakesThePlayerToTheWallThenAsksForTheOutro()
	{
		Scenes.Level(1, "Level_2");
		// The wall spans x = 8 to 9. The ending trigger at x = 3 takes control, which shows as
		// MovementWithAnimation being disabled.
		Scenes.Block("Wall", new Vector3(8, 0, -2), new Vector3(9, 5, 2));
		EndingCinematicTrigger ending = Scenes.Art(Scenes.Trigger("Ending", new Vector3(3, 1, 0), new Vector3(1, 2, 4)).AddComponent<EndingCinematicTrigger>());
		GameObject player = WalkRightUntil(() => !GameObject.FindWithTag("Player").GetComponent<MovementWithAnimation>().enabled);
		Engine.Frame();
		Assert.False(player.GetComponent<SpawnLightball>().enabled);
		// In the next frame, exactly two draws of the block texture must have a height that is
		// neither 0 nor the full screen.
		Assert.Equal(2, Engine.Drawn.FindAll(c => c.texture == ending.block && c.rect.height != 0 && System.Math.Abs(c.rect.height) < Screen.height).Count);
		Assert.True(RunUntil(() => Engine.LevelAsked != null));
		Assert.Equal("Outro", Engine.LevelAsked);
		Assert.InRange(player.transform.position.x, 7f, 7.7f);
	}

	[Fact]
	public void OutroFadesInScrollsTheCreditsAndAsksForTheTitleAfter37Seconds()
	{
		Outro outro = Scenes.Art(new GameObject("Outro").AddComponent<Outro>());
		outro.kid = new GameObject("Kid");
		outro.door1 = new GameObject("Door1");
		outro.door2 = new GameObject("Door2");
		foreach (GameObject go in new[] { outro.kid, outro.door1, outro.door2 }) go.AddComponent<Animation>();
		outro.holdTime = 1f;
		Engine.Run(3.2f);
		Assert.True(outro.kid.animation["idle"].time > 0f);
		// Two credit draws a second apart: the later one has a smaller y, so the credits move up.
		GUI.Call first = Engine.Drawn.Find(c => c.texture == outro.credits);
		Engine.Run(1f);
		GUI.Call later = Engine.Drawn.Find(c => c.texture == outro.credits);
		Assert.True(later.rect.y < first.rect.y);
		// 39.2 s have passed in total with no request, and the title must be asked for within the
		// next 2 s.
		Engine.Run(35f);
		Assert.Null(Engine.LevelAsked);
		Assert.True(RunUntil(() => Engine.LevelAsked != null, 2f));
		Assert.Equal("Title", Engine.LevelAsked);
	}
}
