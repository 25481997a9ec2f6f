// The start: does the engine's part and no more. It registers the levels, starts at the first one (or
// at the level named as argument, as the editor plays an open level), runs the frames in simulated
// time and passes the player's input, a line each from standard input, to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Saved data goes under a ".picture-book" folder in the user's home folder, with Data
		// inside it as dataPath.
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".picture-book");
		Application.persistentDataPath = folder;
		Application.dataPath = Path.Combine(folder, "Data");
		Levels.Register();
		Engine.Load(args.Length > 0 ? args[0] : "Splash");
		// One frame runs before any input, so the first level's Start methods have run when the
		// first command arrives.
		Engine.Frame(1f / 30f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// The line splits at the first space only: "click Book1" gives command "click" and
			// argument "Book1", and an argument may itself contain spaces.
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				// Run steps whole frames of 1/30 s, rounded: "wait 0.5" runs 15 frames.
				case "wait": Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
				case "click": Send(argument, "OnClick"); break;
				// Press and release both send OnPress, with true or false, and UIButtonMessage
				// picks its trigger from that flag.
				case "press": Send(argument, "OnPress", true); break;
				case "release": Send(argument, "OnPress", false); break;
				case "touch": Send(argument, "OnMouseDown"); break;
				// The tap lasts one frame, because Frame clears anyKey and mouseUp after OnGUI.
				case "tap": Engine.Tap(); Engine.Frame(1f / 30f); break;
				case "key": Engine.Key(); Engine.Frame(1f / 30f); break;
				case "show": Show(); break;
				case "": break;
				default: Console.WriteLine("commands: wait S, click NAME, press NAME, release NAME, touch NAME, tap, key, show"); break;
			}
		}
	}

	/// <summary>
	/// With no value the message goes without an argument; otherwise only value[0] is sent.
	/// </summary>
	static void Send(string name, string message, params object[] value)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) Console.WriteLine("no active object is named " + name);
		else if (value.Length == 0) go.SendMessage(message);
		else go.SendMessage(message, value[0]);
	}

	static void Show()
	{
		// Lists active objects only, then the GUI draws of the last frame.
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0.00} s", Application.loadedLevelName, Time.time));
		foreach (GameObject go in Engine.Objects)
		{
			List<string> shown = new List<string>();
			UILabel label = go.GetComponent<UILabel>();
			if (label != null) shown.Add("label \"" + label.text + "\"");
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null) shown.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0} alpha {1:0.00} fill {2:0.00}", sprite.spriteName, sprite.alpha, sprite.fillAmount));
			Animation animation = go.GetComponent<Animation>();
			if (animation != null) shown.Add("animation " + (animation.playingClip ?? "stopped"));
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null) shown.Add("sound " + (audio.isPlaying ? audio.clip.name : "stopped") + (audio.mute ? " (muted)" : ""));
			UITweener tween = go.GetComponent<UITweener>();
			if (tween != null) shown.Add("tween " + (tween.forward == null ? "unplayed" : tween.forward.Value ? "forward" : "back"));
			Console.WriteLine("  " + go.name + (shown.Count > 0 ? ": " + string.Join("; ", shown) : ""));
		}
		Console.WriteLine("GUI:");
		foreach (string draw in Engine.Draws) Console.WriteLine("  " + draw);
	}
}
