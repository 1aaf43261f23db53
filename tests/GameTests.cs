/*
 * Plays the whole game from its first scene through Play.Game and checks the flow between screens
 * and game states: the intro shown at start, a pause that freezes the player, a restart after game
 * over, each quit handler, and a repeated SetState. Screens lists the names of the UI_Screen
 * components on active objects, so it tells which screens are showing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	static string[] Screens()
	{
		return Object.FindObjectsOfType<UI_Screen>().Select(s => s.name).ToArray();
	}

	static GameState.CurrentGameState State()
	{
		return GameState.Instance().GetState();
	}

	[Fact]
	public void StartLoadsTheUIAndTheWorldAndShowsIntro()
	{
		Play.Game();
		Assert.NotNull(UIScreenManager.Instance());
		Assert.True(GameObject.Find("Player"));
		Assert.True(GameObject.Find("LevelLoader"));
		Assert.Equal(new[] { "Intro" }, Screens());
		Assert.Equal("Health: 3", Play.Find<Text>("Health").text);
	}

	[Fact]
	public void StartPauseResumeAndPauseFreezesTheWorld()
	{
		Play.Game();
		UIScreenManager.Instance().OnClick_Intro_Start();
		Assert.Equal(GameState.CurrentGameState.Playing, State());
		Assert.Empty(Screens());

		Play.Hold(KeyCode.Escape, 0);
		Assert.Equal(new[] { "Paused" }, Screens());
		Transform player = GameObject.Find("Player").transform;
		Vector3 before = player.position;
		Play.Hold(KeyCode.D, 1);
		// Holding D for a second while paused must leave the player exactly where it was, and its
		// rotation must still be a number.
		Assert.Equal(before, player.position);
		Assert.False(float.IsNaN(player.rotation.w));

		UIScreenManager.Instance().OnClick_Resume();
		Assert.Equal(GameState.CurrentGameState.Playing, State());
		Play.Hold(KeyCode.D, 1);
		// After Resume, one second of D has to carry the player more than one unit along +x.
		Assert.True(player.position.x > before.x + 1);
	}

	[Fact]
	public void RestartComesBackToIntroWithANewWorld()
	{
		Play.Game();
		UIScreenManager.Instance().OnClick_Intro_Start();
		Character player = Play.Find<Character>("Player");
		player.TakeDamage(new Character.DamageInfo { damage = 3 });
		Assert.Equal(new[] { "Game Over" }, Screens());

		UIScreenManager.Instance().OnClick_GameOver_Restart();
		Engine.RunSeconds(0.1f);
		// The old player was destroyed by the restart, so it now compares as false, and the Player
		// found afterwards is a new one that is alive.
		Assert.False(player);
		Assert.Equal(new[] { "Intro" }, Screens());
		Assert.False(Play.Find<Character>("Player").IsDead());
	}

	[Fact]
	public void EachQuitEndsTheGame()
	{
		// Each handler is sent by name through SendMessage on a freshly started game, and Play.Log
		// captures what it prints to the console.
		foreach (string handler in new[] { "OnClick_Intro_Quit", "OnClick_Pause_Quit", "OnClick_GameOver_Quit" })
		{
			Play.Game();
			Assert.Contains("Quitting...", Play.Log(() => UIScreenManager.Instance().SendMessage(handler)));
			Assert.True(Engine.quitRequested);
		}
	}

	[Fact]
	public void SettingTheSameStateAgainChangesNothing()
	{
		Play.Game();
		GameState.Instance().SetState(GameState.CurrentGameState.Paused);
		// The time scale and the Paused screen are changed by hand, so a second SetState(Paused)
		// that reapplied the state would show the screen again or reset the scale; both checks
		// below fail in that case.
		Time.timeScale = 0.5f;
		GameObject.Find("Paused").SetActive(false);
		GameState.Instance().SetState(GameState.CurrentGameState.Paused);
		Assert.Empty(Screens());
		Assert.Equal(0.5f, Time.timeScale);
	}
}
