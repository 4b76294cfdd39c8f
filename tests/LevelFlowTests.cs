using UnityEngine;
using Xunit;

public class LevelFlowTests : GameTest
{
	[Fact]
	public void PauseMenuQuitAsksForTheTitle()
	{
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
