// Stand-in for Unity's engine (UnityEngine), which can't be had here: the scene list and frame loop
// that the host (example/) drives, and the engine's static services that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in: scenes are built by the builders registered under their names,
	/// Play runs one frame, and Said holds the stand-ins' own lines (ads, URLs) for the host to show.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static readonly List<string> Said = new List<string>();

		public static string Scene { get; private set; }
		public static bool QuitAsked { get; internal set; }
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		public static void Register(string scene, Action build)
		{
			builders[scene] = build;
		}

		internal static void Say(string line)
		{
			Said.Add(line);
		}

		internal static void Load(string scene)
		{
			foreach (GameObject o in objects.ToList().Where(o => !o.kept))
			{
				Remove(o);
			}
			Scene = scene;
			builders[scene]();
			Wake();
		}

		/// <summary>
		/// Plays one frame: the Starts that are due, then Update, coroutines, OnGUI, and last the
		/// objects destroyed in it go.
		/// </summary>
		public static void Play(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.clock += Time.deltaTime;
			for (List<MonoBehaviour> due = Due(); due.Count > 0; due = Due())
			{
				foreach (MonoBehaviour b in due.Where(b => b.Live))
				{
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.Live))
			{
				b.Call("Update");
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				b.Resume();
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.Live))
			{
				b.Call("OnGUI");
			}
			doomed.ForEach(Remove);
			doomed.Clear();
			Input.last = Input.mousePosition;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static List<MonoBehaviour> Due()
		{
			Wake();
			return Behaviours().Where(b => !b.started && b.Live).ToList();
		}

		static void Wake()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
			{
				b.awoken = true;
				b.Call("Awake");
			}
		}

		static void Remove(GameObject o)
		{
			o.gone = true;
			objects.Remove(o);
			o.transform.children.ForEach(c => Remove(c.gameObject));
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		internal static double clock;
		public static float timeScale = 1;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static Vector3 last;

		/// <summary>"Mouse X" and "Mouse Y": the pointer's movement since the last frame.</summary>
		public static float GetAxis(string axisName)
		{
			Vector3 moved = mousePosition - last;
			return axisName == "Mouse X" ? moved.x : axisName == "Mouse Y" ? moved.y : 0;
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Engine.Load(name);
		}

		public static void Quit()
		{
			Engine.QuitAsked = true;
		}

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL(string url)
		{
			Engine.Say("OpenURL " + url);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>There is no physics world here, so a ray hits nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class GUI
	{
		public static Color color;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight, fogColor;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
