/*
 * Runs the game scripts as a console program. It loads "MainMenu" and plays one frame. Then for
 * each input line it echoes the line, turns it into a wait, a pointer drag or a message, plays
 * frames, and prints what is on screen. Show keeps the last root object in shown and the last
 * object list in seen between calls, which lets it tell a new scene from objects spawned or
 * removed. An exception thrown by a command or by a script it reaches is printed, and the loop
 * goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the host's part: starts in "MainMenu", reads the player's actions from standard input, one a
/// line, and after each prints what the screen would show.
///   OBJECT METHOD [VALUE]  sends METHOD to the active object named OBJECT, as SendMessage does
///   wait SECONDS           plays frames of 1/30 s for that long
///   drag DX DY             moves the pointer by DX, DY pixels in one frame
/// </summary>
public static class Program
{
	/// <summary>
	/// One frame in seconds, about 0.0333; Wait turns seconds into a count of these.
	/// </summary>
	public const float Frame = 1f / 30;
	/// <summary>
	/// Root object of the last Show; a different root next time means a new scene.
	/// </summary>
	static GameObject shown;
	/// <summary>
	/// All objects at the last Show, compared with the current list to print what spawned or went.
	/// </summary>
	static List<GameObject> seen = new List<GameObject>();

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		// Load has only run Awake; this frame runs every Start before the first screen is printed.
		Engine.Play(Frame);
		Show();
		string line;
		// Stops at end of input, or once a script has called Application.Quit.
		while (!Engine.QuitAsked && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				// Splits on spaces only; empty entries are dropped so repeated spaces don't count
				// as words.
				Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Show();
		}
	}

	public static void Wait(float seconds)
	{
		// Rounds to whole frames: 1 s plays 30 frames, 0.5 s plays 15, and anything under half a
		// frame plays none.
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
		{
			Engine.Play(Frame);
		}
	}

	/// <summary>
	/// Delivers a tap, a hit or a collision, handing on the named level button, a collision or a number;
	/// false when there is no such object or the value doesn't fit.
	/// </summary>
	public static bool Send(string objectName, string method, string value)
	{
		// Only active objects are found, so a hidden object counts as "no such object".
		GameObject target = GameObject.Find(objectName);
		float number = 0;
		// OnCollisionEnter always gets a new Collision and ignores the value. With no value the
		// argument is null. For ClickLevel the value names an active object whose UIButton is
		// passed. Otherwise the value is parsed as an invariant-culture float, so "0.5" works and
		// "0,5" gives null.
		object argument = method == "OnCollisionEnter" ? new Collision()
			: value == null ? null
			: method == "ClickLevel" ? GameObject.Find(value)?.GetComponent<UIButton>()
			: float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : null;
		// A value that is given but yields a null argument (an unparsable number, an unknown
		// button) is refused, and nothing is sent.
		if (target == null || (value != null && argument == null))
		{
			return false;
		}
		target.SendMessage(method, argument);
		return true;
	}

	static void Do(string[] words)
	{
		float a, b;
		// "wait" needs exactly one number after it; "wait x" falls through to Send, which finds no
		// object named "wait".
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a))
		{
			Wait(a);
		}
		else if (words.Length == 3 && words[0] == "drag" && float.TryParse(words[1], out a) && float.TryParse(words[2], out b))
		{
			// Input.GetAxis reports this move as the difference from the last frame's pointer, and
			// Play then saves the new position, so the drag shows in exactly one frame.
			Input.mousePosition += new Vector3(a, b, 0);
			Engine.Play(Frame);
		}
		else if (words.Length < 2 || words.Length > 3 || !Send(words[0], words[1], words.ElementAtOrDefault(2)))
		{
			// Reached for a single word, for more than three words, or when Send refuses.
			Console.WriteLine("can't follow: no such object, or a value it can't take");
		}
		else
		{
			// A delivered message gets one frame so the scripts react before the screen is
			// printed.
			Engine.Play(Frame);
		}
	}

	static void Show()
	{
		// The menu scene has a "GUI" root and the battle has "GameManager"; the first active one
		// found wins.
		GameObject root = GameObject.Find("GUI") ?? GameObject.Find("GameManager");
		if (root != shown)
		{
			shown = root;
			// Every object was replaced on a scene load, so no spawned or gone lists are printed
			// here.
			Console.WriteLine("scene " + Engine.Scene);
		}
		else
		{
			Changes("spawned", Engine.Objects.Except(seen));
			Changes("gone", seen.Except(Engine.Objects));
		}
		seen = Engine.Objects.ToList();
		// Lists the active descendants of the root in creation order, each formatted by Describe.
		Console.WriteLine("  screen: " + string.Join(" ", Engine.Objects.Where(o => o != root && o.activeInHierarchy && Under(o, root)).Select(Describe)));
		if (GameManager.instance != null && root.GetComponent<GameManager>() != null)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  view {0:0} timeScale {1:0.00} targets {2} shells {3}",
				Camera.main.fieldOfView, Time.timeScale, GameManager.childcount, GameManager.shellCount));
			GameObject tank = GameObject.FindGameObjectWithTag("mytank");
			foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				// dynamic lets carronSP and pd be read from either car script; the cast to
				// MonoBehaviour lets ?? join the two types.
				dynamic car = (MonoBehaviour)o.GetComponent<ArmycarBehaviour>() ?? o.GetComponent<ModernArmycarBehaviour>();
				CivilianCarBehaviour civilian = o.GetComponent<CivilianCarBehaviour>();
				if (car != null && tank != null)
				{
					Transform muzzle = car.carronSP;
					// 0 degrees means the car's muzzle points straight at the tank.
					float miss = Vector3.Angle(muzzle.forward, tank.transform.position - muzzle.position);
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} health {1:0} gun misses the tank by {2:0.0} degrees", o.name, car.pd, miss));
				}
				else if (civilian != null)
				{
					Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} health {1:0} at z {2:0.0}", o.name, civilian.pd, o.transform.position.z));
				}
			}
		}
		// Lines queued by the engine since the last screen are printed once and then dropped.
		Engine.Said.ForEach(s => Console.WriteLine("  * " + s));
		Engine.Said.Clear();
	}

	static void Changes(string what, IEnumerable<GameObject> objects)
	{
		// Same-named objects are merged: three "Shell(Clone)" print as "Shell(Clone) x3".
		string[] names = objects.GroupBy(o => o.name).Select(g => g.Count() == 1 ? g.Key : g.Key + " x" + g.Count()).ToArray();
		if (names.Length > 0)
		{
			Console.WriteLine("  " + what + ": " + string.Join(", ", names));
		}
	}

	static bool Under(GameObject o, GameObject root)
	{
		// Walks up from the object itself, so the root itself would count as under the root.
		for (Transform t = o.transform; t != null; t = t.parent)
		{
			if (t.gameObject == root)
			{
				return true;
			}
		}
		return false;
	}

	static string Describe(GameObject o)
	{
		UILabel label = o.GetComponent<UILabel>();
		UIButton button = o.GetComponent<UIButton>();
		UISlider slider = o.GetComponent<UISlider>();
		UISprite sprite = o.GetComponent<UISprite>();
		// The first match decides. A label shows its text in quotes, with "(red)" when its top
		// gradient has no green. A button shows its normal sprite, a slider its value, and a
		// sprite that isn't a button its fill, e.g. "HealthBar=0.50". Anything else shows just its
		// name.
		return label != null ? o.name + "\"" + label.text + "\"" + (label.gradientTop.g == 0 ? "(red)" : "")
			: button != null && button.normalSprite != null ? o.name + "[" + button.normalSprite + "]"
			: slider != null ? o.name + "=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture)
			: sprite != null && button == null ? o.name + "=" + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
			: o.name;
	}
}
