using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, with no input held and no saved settings.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.EndScene();
		PlayerPrefs.DeleteAll();
		Random.seed = 7;
	}

	protected static GameObject Player;
	protected static Game_Controller Controller;

	/// <summary>A floor, the level's controller and the player at x = 0.</summary>
	protected static GameObject Stage()
	{
		Scenes.Camera(new Vector3(0, 2, -10));
		Scenes.Block("Floor", new Vector3(-20, -1, -2), new Vector3(40, 0, 2));
		Controller = Scenes.Controller(1, "Level_2", new GameObject("End").transform);
		return Player = Scenes.Player(Vector3.zero);
	}

	/// <summary>Holds the Horizontal axis until the condition holds, then lets go.</summary>
	protected static void Walk(float axis, System.Func<bool> until)
	{
		Input.SetAxis("Horizontal", axis);
		Assert.True(RunUntil(until));
		Input.SetAxis("Horizontal", 0f);
	}

	/// <summary>Holds a key for one frame, then releases it for one.</summary>
	protected static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds; returns whether it held.</summary>
	protected static bool RunUntil(System.Func<bool> done, float seconds = 10f)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			if (done()) return true;
			Engine.Frame();
		}
		return done();
	}
}
