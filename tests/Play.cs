using System.Linq;
using GlobalScripts;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes on a fresh start of the game and plays them as the example does.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		Scenes.Register();
		GlobalInfo.isSound = GlobalInfo.isMusic = GlobalInfo.isReadbolt = true;
		GlobalInfo.istankshell = GlobalInfo.isgunshell = false;
		PlayerPrefs.SetInt("LongShotTank", 0);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Engine.Said.Clear();
	}

	protected static void Menu()
	{
		Application.LoadLevel("MainMenu");
		Frames(1);
	}

	protected static GameManager Battle(int level)
	{
		GlobalInfo.levelnumber = level;
		Application.LoadLevel("BattleField");
		Frames(1);
		return GameManager.instance;
	}

	/// <summary>A mission with its briefing skipped.</summary>
	protected static GameManager Briefed(int level)
	{
		Battle(level);
		Tap("GameManager", "Skip");
		return GameManager.instance;
	}

	protected static void Tap(string objectName, string method, string value = null)
	{
		Assert.True(Program.Send(objectName, method, value));
		Frames(1);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Play(Program.Frame);
		}
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static int Count(string name)
	{
		return Engine.Objects.Count(o => o.name == name);
	}

	protected static int Said(string line)
	{
		return Engine.Said.Count(s => s == line);
	}
}
