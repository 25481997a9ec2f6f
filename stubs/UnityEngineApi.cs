// Stand-in for the Unity engine's services, assets and built-in components (namespace UnityEngine),
// not the engine itself: simulated time, the input the host sets for one frame, a 1024 x 768 screen,
// GUI draws kept for the host to print, text resources and file:// loads, and components that only
// hold what the engine would play. The renderer, the sound device and the movie player are not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown,
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.levels[loadedLevel].Key; } }
		public static int levelCount { get { return Engine.levels.Count; } }

		/// <summary>The language of this machine's culture; English when it names none.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.Name == "") return SystemLanguage.English;
				SystemLanguage language;
				return Enum.TryParse(new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name); }

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		public static bool anyKey { get { return Engine.anyKey; } }
		/// <summary>
		/// Only button 0 can report a release here; Unity reports a release for any mouse button.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return Math.Max(0f, Math.Min(1f, value)); }
		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }

		/// <summary>Moves an angle towards a target as a critically damped spring over Time.deltaTime.</summary>
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float delta = ((target - current) % 360f + 540f) % 360f - 180f;
			target = current + delta;
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float x = omega * Time.deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			// Unlike Unity's SmoothDampAngle, this has no maximum speed, and a step that passes
			// the target is not pulled back onto it, so the angle can overshoot.
			return target + (change + temp) * decay;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min up to max, leaving out max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(); } }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
	}

	/// <summary>Keeps only the rotation that GUIUtility.RotateAroundPivot adds.</summary>
	public struct Matrix4x4
	{
		internal float rotation;
		public static Matrix4x4 identity { get { return new Matrix4x4(); } }
	}

	/// <summary>Records each draw of the frame for the host to print; nothing is rendered.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image)
		{
			string rotation = matrix.rotation == 0f ? "" : string.Format(CultureInfo.InvariantCulture, " turned {0:0}", matrix.rotation);
			Engine.draws.Add(string.Format(CultureInfo.InvariantCulture, "texture {0} at {1} alpha {2:0.00}{3}", image == null ? "none" : image.name, position, color.a, rotation));
		}

		public static void Label(Rect position, string text) { Engine.draws.Add("label \"" + text + "\" at " + position + " " + color); }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// pivotPoint is ignored and only the angle adds up in GUI.matrix, whereas Unity multiplies
		/// GUI.matrix by a turn around the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.rotation += angle; }
	}

	public class GUISkin : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A text file of the Resources folder copied beside the program, by its path without extension.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// systemTypeInstance is ignored: any file that matches is read as text into a
			// TextAsset, where Unity returns an asset of the requested type or null.
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>Reads a file:// address at once: an error when it is missing, else the image it holds.</summary>
	public class WWW
	{
		public string error;
		public Texture2D texture;

		public WWW(string url)
		{
			string path = new Uri(url).LocalPath;
			try
			{
				StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path));
				texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileName(path) };
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public enum WrapMode { Default, Once, Loop }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		float startTime;

		public AnimationState this[string name] { get { AnimationState state; return states.TryGetValue(name, out state) ? state : null; } }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, clip = clip }; }
		public AnimationClip GetClip(string name) { return this[name] == null ? null : this[name].clip; }

		public bool Play(string animation)
		{
			current = this[animation];
			startTime = Time.time;
			return current != null;
		}

		/// <summary>
		/// fadeLength is ignored and the clip starts at once, where Unity blends from the clips
		/// already playing over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { current = null; }

		/// <summary>For the host: the clip that plays now (a looping one until stopped), or null.</summary>
		public string playingClip
		{
			get { return current != null && (current.wrapMode == WrapMode.Loop || Time.time < startTime + current.clip.length) ? current.name : null; }
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		AudioClip playing;
		float startTime;

		public void Play()
		{
			playing = clip;
			startTime = Time.time;
		}

		public bool isPlaying { get { return playing != null && playing == clip && (loop || Time.time < startTime + clip.length); } }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float startTime = float.NegativeInfinity;

		public void Play() { startTime = Time.time; }
		public bool isPlaying { get { return Time.time < startTime + duration; } }
	}

	public class GUIText : Behaviour { }

	public class Renderer : Component { }

	public enum FullScreenMovieControlMode { CancelOnInput }

	public enum FullScreenMovieScalingMode { Fill }

	public static class Handheld
	{
		/// <summary>The device's movie player is not rebuilt: the movie's name is printed.</summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine("[movie] " + path);
		}
	}
}
