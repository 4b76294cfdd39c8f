// The example: does the host's part that Unity plays, from the title screen into a small level.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Title();
		Engine.Frame();
		Input.SetKey(KeyCode.Return, true);
		// Return stays held across frames until a scene asks for a level; the 1200-frame cap keeps
		// the run from hanging if none ever does.
		for (int i = 0; i < 1200 && Engine.LevelAsked == null; i++) Engine.Frame();
		Input.SetKey(KeyCode.Return, false);
		Console.WriteLine("Title: New Game asked for \"" + Engine.LevelAsked + "\"");
		Engine.EndScene();

		// Cleared first, so the Levels Completed and level 1 values printed below come only from
		// this run.
		PlayerPrefs.DeleteAll();
		Game_Controller gc = Scenes.Level(1, "Level_2");
		PickupHandler pickups = GameObject.FindWithTag("Player").GetComponent<PickupHandler>();
		Input.SetAxis("Horizontal", 1f);
		// The axis is held at 1 until the time scale drops to zero, capped at 1200 frames.
		for (int i = 0; i < 1200 && Time.timeScale > 0; i++) Engine.Frame();
		Input.SetAxis("Horizontal", 0f);
		Engine.Run(0.5f);
		string medal = "none";
		// medal keeps the name of the last medal texture drawn, or none. The names read Gold,
		// Silver or Bronze because Scenes.Art names each blank texture after its field.
		foreach (GUI.Call call in Engine.Drawn)
			if (call.texture == gc.Gold || call.texture == gc.Silver || call.texture == gc.Bronze) medal = call.texture.name;
		Console.WriteLine("Level 1 ended: " + pickups.PickupCount + " shard(s) of 20, medal " + medal);
		Console.WriteLine("PlayerPrefs: Levels Completed = " + PlayerPrefs.GetInt("Levels Completed") + ", level 1 = " + PlayerPrefs.GetInt("level 1"));
		// Return is pressed for a single frame, so LevelAsked shows what the ended level asks for
		// next.
		Input.SetKey(KeyCode.Return, true);
		Engine.Frame();
		Console.WriteLine("Next asked for \"" + Engine.LevelAsked + "\"");
		Engine.EndScene();
	}
}
