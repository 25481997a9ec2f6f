using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a level of the example's game on a fresh engine, with its own saves and data folders, and
/// plays the player's part.
/// </summary>
static class Game
{
	public static StringWriter Output;
	static string folder;

	/// <summary>The level is built and awake; no frame has run yet. keepSaves is the next start of the same game.</summary>
	public static void Start(string level, bool keepSaves = false)
	{
		Engine.Reset();
		if (!keepSaves)
		{
			folder = Path.Combine(Path.GetTempPath(), "picture-book-test-" + Guid.NewGuid());
			IAP.paid.Clear();
		}
		Application.persistentDataPath = folder;
		Application.dataPath = Path.Combine(folder, "Data");
		Output = new StringWriter();
		Console.SetOut(Output);
		Levels.Register();
		Engine.Load(level);
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }
	public static string Level { get { return Application.loadedLevelName; } }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static void Click(string name) { Find(name).SendMessage("OnClick"); }

	public static void Hold(string name, float seconds)
	{
		GameObject button = Find(name);
		button.SendMessage("OnPress", true);
		Wait(seconds);
		button.SendMessage("OnPress", false);
	}

	public static string Saved(string tag)
	{
		string id = folder + "/saves.txt?tag=" + tag;
		return ES2.Exists(id) ? ES2.Load<string>(id) : null;
	}
}
