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
