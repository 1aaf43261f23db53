using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scenes made of the host's parts and plays them as the host does.
/// </summary>
static class Play
{
	/// <summary>
	/// A scene with the item definitions and the camera, then what build adds; its Starts have run.
	/// </summary>
	public static void Load(Action build)
	{
		Scenes.Register();
		Engine.RegisterScene("Test", () => { Scenes.MakeItems(); Scenes.MakeCamera(); build(); });
		UnityEngine.Random.InitState(1);
		Engine.Start("Test");
		Engine.RunFrame();
	}

	/// <summary>
	/// The whole game, from its first scene on.
	/// </summary>
	public static void Game()
	{
		Scenes.Register();
		UnityEngine.Random.InitState(1);
		Engine.Start(Scenes.First);
		Engine.RunSeconds(0.1f);
	}

	public static void Hold(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Engine.RunSeconds(seconds);
		Input.SetKey(key, false);
		Engine.RunFrame();
	}

	/// <summary>
	/// What the game logs while the action runs.
	/// </summary>
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
