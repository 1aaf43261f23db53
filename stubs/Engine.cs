// Stand-in for the Unity engine, not the engine itself: the frame loop, time, scenes, the
// application and the log. Engine is what the host program drives in Unity's place.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Game time of one frame at timeScale 1, fixed so that runs repeat.
		/// </summary>
		public const float Step = 1.0f / 60.0f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> loads = new List<KeyValuePair<string, LoadSceneMode>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static bool loading;

		internal static string activeScene;
		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }

		/// <summary>
		/// Registers the code that builds what the scene file of that name would hold.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Starts the game afresh: everything is destroyed, time and input start over, and the
		/// first scene is loaded at once.
		/// </summary>
		public static void Start(string firstScene)
		{
			coroutines.Clear();
			destroys.Clear();
			loads.Clear();
			Physics.contacts.Clear();
			Input.Reset();
			frameCount = 0;
			Time.time = 0;
			Time.timeScale = 1;
			quitRequested = false;
			Load(firstScene, LoadSceneMode.Single);
		}

		/// <summary>
		/// One frame: Start where due, Update, coroutines, physics contacts, then the destroys and
		/// scene loads that are due.
		/// </summary>
		public static void RunFrame()
		{
			frameCount++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();

			List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				if (Runs(b))
				{
					b.started = true;
					b.Receive("Start", null);
				}
			}
			foreach (MonoBehaviour b in live)
			{
				if (Runs(b) && b.started)
				{
					b.Receive("Update", null);
				}
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.done && c.Ready)
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);

			Physics.Simulate();

			foreach (KeyValuePair<Object, float> due in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.Key);
			}
			List<KeyValuePair<string, LoadSceneMode>> dueLoads = loads.ToList();
			loads.Clear();
			foreach (KeyValuePair<string, LoadSceneMode> load in dueLoads)
			{
				Load(load.Key, load.Value);
			}
		}

		public static void RunSeconds(float seconds)
		{
			for (int i = Math.Max(1, (int)Math.Round(seconds / Step)); i > 0 && !quitRequested; i--)
			{
				RunFrame();
			}
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
				{
					DestroyNow(g);
				}
				activeScene = name;
			}
			loading = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject g in objects.ToList())
			{
				Awaken(g);
			}
		}

		internal static void QueueLoad(string name, LoadSceneMode mode)
		{
			loads.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
		}

		// Awake for the behaviours of a live, active object that have not had it, unless a scene is
		// being built (then they get it once the whole scene stands).
		internal static void Awaken(GameObject root)
		{
			if (loading || root.IsPrefab)
			{
				return;
			}
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(false))
			{
				if (!b.awoken && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					b.Receive("Awake", null);
				}
			}
		}

		internal static Coroutine StartCoroutine(Coroutine c)
		{
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine c in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy || c.owner.destroyed))
			{
				c.done = true;
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		static void DestroyNow(Object obj)
		{
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToList())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component own in g.components)
				{
					own.destroyed = true;
				}
				g.transform.SetParent(null, false);
				objects.Remove(g);
			}
			else if (c != null)
			{
				c.gameObject.components.Remove(c);
			}
			if (!ReferenceEquals(obj, null))
			{
				obj.destroyed = true;
			}
			StopInactiveCoroutines();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1.0f;
	}

	public static class Application
	{
		// This is a built game, not the editor.
		public static bool isEditor { get { return false; } }

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>
		/// The load takes effect at the end of the frame; Single first destroys all that is loaded.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.QueueLoad(sceneName, mode);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
