/*
 * Steps through the title, options and level-select menus with keys and buttons, and checks where
 * each one leads. The checks are Engine.LevelAsked, Engine.QuitAsked, menu clones found by name,
 * drawn textures and saved PlayerPrefs. Menus that open other menus get them as prefabs from
 * Prefab and TitlePrefab, so an opened menu shows up as a (Clone) object. Hold and fade times are
 * shortened where a test waits on a transition.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Scene names in index order. With n levels completed, the select tests stop at index n.
	/// </summary>
	static string[] Levels = { "Level_Tutorial", "Level_1", "Level_2", "Level_3" };

	static bool Drew(string texture) { return Engine.Drawn.Any(c => c.texture != null && c.texture.name == texture); }

	/// <summary>
	/// Adds a T to a new object, lets set configure it, and registers it through Engine.Prefab so a
	/// menu can instantiate it.
	/// </summary>
	static GameObject Prefab<T>(System.Action<T> set = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		T menu = Scenes.Art(go.AddComponent<T>());
		set?.Invoke(menu);
		return Engine.Prefab(go);
	}

	static GameObject TitlePrefab() { return Engine.Prefab(Scenes.TitleMenu(null, null).gameObject); }

	[Fact]
	public void TitleIgnoresAHeldKeyThenNewGamePlaysTheIntroAndAsksForFreeFalling()
	{
		Scenes.Title();
		// Captures the intro clips first, so the test can check they played to their end.
		AnimationState[] intro = { GameObject.Find("Kid").animation["idle"], GameObject.Find("Cart").animation["idle"], GameObject.Find("Hand").animation["idle"] };
		// A Return held from the start must be ignored for 3 s. After release, Start must run the
		// intro and ask for Free Falling.
		Input.SetKey(KeyCode.Return, true);
		Engine.Run(3f);
		Assert.Null(Engine.LevelAsked);
		Input.SetKey(KeyCode.Return, false);
		Engine.Frame();
		Input.SetButton("Start", true);
		Assert.True(RunUntil(() => Engine.LevelAsked != null));
		Assert.Equal("Free Falling", Engine.LevelAsked);
		foreach (AnimationState idle in intro)
			Assert.Equal(idle.length, idle.time);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TitleRowsOpenLevelSelectAndOptionsAtTheCameraAndQuit()
	{
		// Press i on row r uses entry (r + i) mod 4. So row 1 uses S, row 2 uses Vertical then Up,
		// and row 3 uses Up, DownArrow, then S.
		System.Action[] down = {
			() => Input.SetKey(KeyCode.DownArrow, true), () => Input.SetKey(KeyCode.S, true),
			() => Input.SetAxis("Vertical", -1f), () => Input.SetAxis("Up", -1f) };
		for (int row = 1; row <= 3; row++)
		{
			Engine.EndScene();
			GameObject select = Prefab<LevelSelect2>(), options = Prefab<Options>();
			TitleScreen title = Scenes.Title(select, options);
			Engine.Frame();
			for (int i = 0; i < row; i++)
			{
				down[(row + i) % down.Length]();
				Engine.Frame();
				Input.ReleaseAll();
				Engine.Frame();
			}
			// Moving down plays hoverSound2 and moving up plays hoverSound. The final Down returns
			// to the row before Jump selects it.
			Assert.True(title.hoverSound2.isPlaying);
			Press(KeyCode.UpArrow);
			Assert.True(title.hoverSound.isPlaying);
			Press(KeyCode.DownArrow);
			Input.SetButton("Jump", true);
			Engine.Run(3f);
			// Row 3 quits. Rows 1 and 2 destroy the title and open their clone at the main
			// camera's position.
			if (row == 3) { Assert.True(Engine.QuitAsked); continue; }
			Assert.True(title == null);
			GameObject opened = GameObject.Find(row == 1 ? "LevelSelect2(Clone)" : "Options(Clone)");
			Assert.NotNull(opened);
			Assert.Equal(Camera.main.transform.position, opened.transform.position);
		}
	}

	[Fact]
	public void OptionsTogglesFullScreenErasesOnlyOnYesAndReturnsToTheTitle()
	{
		Scenes.Camera(Vector3.zero);
		new GameObject("Kid"); new GameObject("Cart"); new GameObject("Hand");
		new GameObject("MainMenuMusic").AddComponent<AudioSource>();
		Options options = Scenes.Art(new GameObject("Options").AddComponent<Options>());
		options.title = TitlePrefab();
		options.holdTime = 0.5f;
		options.fadeTime = 1f;
		PlayerPrefs.SetInt("Levels Completed", 3);
		PlayerPrefs.Save();
		Engine.Frame();
		// Return on the first row flips Screen.fullScreen.
		bool full = Screen.fullScreen;
		Press(KeyCode.Return);
		Assert.Equal(!full, Screen.fullScreen);

		// The first erase attempt answers with Return and keeps progress at 3. The second presses
		// Left before confirming, which erases it to 0.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Press(KeyCode.Return);
		Assert.Equal(3, PlayerPrefs.GetInt("Levels Completed"));
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Return);
		Assert.Equal(0, PlayerPrefs.GetInt("Levels Completed"));

		// Going back takes under 2 s with a 0.5 s hold and 1 s fade. Options is destroyed, and the
		// title clone's fourth row quits.
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Engine.Run(2f);
		Assert.True(options == null);
		Assert.NotNull(GameObject.Find("Title(Clone)").GetComponent<TitleScreen>());
		for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Engine.Run(3f);
		Assert.True(Engine.QuitAsked);
		// Save at setup wrote the key to PlayerPrefs.txt, so its absence shows the erase reached
		// the file.
		Assert.DoesNotContain("Levels Completed", System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt")));
	}

	[Fact]
	public void LevelSelect2StepsUpToTheLevelsCompletedShowsScoreMedalAndLabelAndLoads()
	{
		Scenes.Camera(Vector3.zero);
		PlayerPrefs.SetInt("Levels Completed", 2);
		PlayerPrefs.SetInt("level 1", 18);
		LevelSelect2 select = Scenes.Art(new GameObject("LevelSelect2").AddComponent<LevelSelect2>());
		select.loadLevel = Levels;
		select.holdTime = 0.5f;
		Engine.Run(0.5f);
		// With 2 completed and a best of 18, one Right shows Silver, a dash, and the draws one,
		// eight, slash, two, zero in order.
		Press(KeyCode.RightArrow);
		Engine.Run(1f);
		Assert.True(Drew("Silver"));
		Assert.Equal(new[] { "one", "eight", "slash", "two", "zero" }, Engine.Drawn.Select(c => c.texture == null ? null : c.texture.name)
			.Where(n => n == "one" || n == "eight" || n == "slash" || n == "two" || n == "zero").Take(5));
		Assert.True(Drew("dash"));
		// Three more Rights stop at index 2, where no Silver is drawn, and Return asks for
		// Level_2.
		for (int i = 0; i < 3; i++) { Press(KeyCode.RightArrow); Engine.Run(1f); }
		Assert.False(Drew("Silver"));
		Input.SetKey(KeyCode.Return, true);
		Assert.True(RunUntil(() => Engine.LevelAsked != null));
		Assert.Equal("Level_2", Engine.LevelAsked);
	}

	[Fact]
	public void LevelSelect2HomeBringsTheTitleBack()
	{
		Scenes.Camera(Vector3.zero);
		new GameObject("MainMenuMusic").AddComponent<AudioSource>();
		LevelSelect2 select = Scenes.Art(new GameObject("LevelSelect2").AddComponent<LevelSelect2>());
		select.title = TitlePrefab();
		select.holdTime = 0.5f;
		Engine.Frame();
		// Down then Return picks home: the select is destroyed, a title clone appears, and no
		// level is asked for.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Engine.Run(3f);
		Assert.True(select == null);
		Assert.NotNull(GameObject.Find("Title(Clone)").GetComponent<TitleScreen>());
		Assert.Null(Engine.LevelAsked);
	}

	[Fact]
	public void LevelSelectGridMovesOverUnlockedLevelsOnlyAndGoesBackToTheTitle()
	{
		PlayerPrefs.SetInt("Levels Completed", 1);
		LevelSelect grid = Scenes.Art(new GameObject("LevelSelect").AddComponent<LevelSelect>());
		grid.loadLevel = Levels;
		grid.holdTime = 0.2f;
		grid.fadeTime = 0.2f;
		Engine.Frame();
		// With one level completed, three Rights stop at index 1.
		for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow);
		Input.SetKey(KeyCode.Return, true);
		Assert.True(RunUntil(() => Engine.LevelAsked != null));
		Assert.Equal("Level_1", Engine.LevelAsked);

		// Backspace, Push, Reset, or Down then Return must each make a fresh grid ask for the
		// title.
		foreach (System.Action back in new System.Action[] {
			() => Input.SetKey(KeyCode.Backspace, true), () => Input.SetButton("Push", true), () => Input.SetButton("Reset", true),
			() => { Input.SetKey(KeyCode.DownArrow, true); Engine.Frame(); Input.ReleaseAll(); Engine.Frame(); Input.SetKey(KeyCode.Return, true); } })
		{
			Engine.EndScene();
			grid = Scenes.Art(new GameObject("LevelSelect").AddComponent<LevelSelect>());
			grid.loadLevel = Levels;
			Engine.Frame();
			back();
			Assert.True(RunUntil(() => Engine.LevelAsked != null));
			Assert.Equal("Title", Engine.LevelAsked);
		}
	}

	[Fact]
	public void PauseMenuLevelSelectLoadsALevelResumesOrCloses()
	{
		PlayerPrefs.SetInt("Levels Completed", 2);
		Game_Controller gc = Scenes.Level(1, "Level_2");
		gc.levelSelect = Prefab<LevelSelect_pauseMenu>(m => { m.loadLevel = Levels; m.holdTime = 0.2f; m.fadeTime = 0.2f; });
		// Opens the pause menu and picks its second row, then returns the level-select clone or
		// null.
		System.Func<LevelSelect_pauseMenu> open = () =>
		{
			Engine.Frame();
			Press(KeyCode.Escape);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Return);
			GameObject menu = GameObject.Find("LevelSelect_pauseMenu(Clone)");
			return menu == null ? null : menu.GetComponent<LevelSelect_pauseMenu>();
		};
		LevelSelect_pauseMenu select = open();
		Assert.NotNull(select);
		// Down then Return closes the select and restores the time scale, and Escape also closes
		// it.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.True(select == null);
		Assert.Equal(1f, Time.timeScale);

		select = open();
		Press(KeyCode.Escape);
		Assert.True(select == null);

		Engine.EndScene();
		gc = Scenes.Level(1, "Level_2");
		gc.levelSelect = Prefab<LevelSelect_pauseMenu>(m => { m.loadLevel = Levels; m.holdTime = 0.2f; m.fadeTime = 0.2f; });
		select = open();
		// On a fresh level one Right selects index 1, so Return asks for Level_1.
		Press(KeyCode.RightArrow);
		Engine.Run(1f);
		Input.SetKey(KeyCode.Return, true);
		Assert.True(RunUntil(() => Engine.LevelAsked != null));
		Assert.Equal("Level_1", Engine.LevelAsked);
	}
}
