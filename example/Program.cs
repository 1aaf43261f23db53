// The host program: plays Unity's part for the game's scripts. It registers the scenes, loads the
// first and runs frames while it reads commands from standard input, one a line:
//   wait S          run S seconds of game time with no input
//   hold KEY S      hold a key S seconds, then release it (S = 0: a tap of one frame)
//   mouse X Y       move the mouse to screen pixel (X, Y)
//   click S         hold the left mouse button S seconds, then release it
//   button NAME     click the button object of that name on a screen that is shown
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		UnityEngine.Random.InitState(1);
		Engine.Start(Scenes.First);
		Show();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(words))
				{
					Console.WriteLine("Unknown command: " + words[0]);
					continue;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("Can't read: " + line.Trim());
				continue;
			}
			Show();
		}
	}

	static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Engine.RunSeconds(Number(words[1]));
				return true;
			case "hold":
				Hold((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), Number(words[2]));
				return true;
			case "mouse":
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				return true;
			case "click":
				Hold(KeyCode.Mouse0, Number(words[1]));
				return true;
			case "button":
				Click(words[1]);
				return true;
		}
		return false;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Held for S seconds (a frame at least), then released in the frame after.
	static void Hold(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Engine.RunSeconds(seconds);
		Input.SetKey(key, false);
		if (!Engine.quitRequested)
		{
			Engine.RunFrame();
		}
	}

	// A button calls the UIScreenManager handler it is named after, as the UI's button would; a
	// button on a hidden screen can't be clicked.
	static void Click(string name)
	{
		GameObject button = GameObject.Find(name);
		if (!button || !button.GetComponentInParent<UI_Screen>() || !UIScreenManager.Instance())
		{
			Console.WriteLine("No button " + name + " is shown.");
			return;
		}
		UIScreenManager.Instance().SendMessage(name);
		if (!Engine.quitRequested)
		{
			Engine.RunFrame();
		}
	}

	static void Show()
	{
		string[] screens = UnityEngine.Object.FindObjectsOfType<UI_Screen>().Select(s => s.name).ToArray();
		Console.WriteLine("[{0:0.00}s] {1}, screens: {2}", Time.time, GameState.Instance() ? GameState.Instance().GetState().ToString() : "loading",
			screens.Length > 0 ? string.Join(", ", screens) : "none");
		Text[] texts = UIScreenManager.Instance() ? UIScreenManager.Instance().GetComponentsInChildren<Text>(false) : new Text[0];
		foreach (Text text in texts.Where(t => t.text != string.Empty))
		{
			Console.WriteLine("  {0}: {1}", text.name, text.text.Replace("\n", " "));
		}
		foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>())
		{
			Console.WriteLine("  {0} at {1}, health {2}{3}", c.name, c.transform.position, c.GetHealth(), c.IsDead() ? ", dead" : string.Empty);
		}
	}
}
