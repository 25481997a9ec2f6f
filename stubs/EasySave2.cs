// Stand-in for Easy Save 2: a small working replacement. An identifier "file?tag=name" keeps each
// tag's value in that file, one "tag=value" line each, so that it survives a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// No code here reads these settings: the stub never encrypts and always writes the identifier's
/// file, whereas Easy Save 2 applies them.
/// </summary>
public class ES2Settings
{
	public bool encrypt;
	public string pcDataPath;
	public ES2.SaveLocation saveLocation;
}

public static class ES2
{
	public enum SaveLocation { PlayerPrefs }

	public static void Save<T>(T data, string identifier)
	{
		string file = File(identifier, out string tag);
		Dictionary<string, string> tags = Read(file);
		tags[tag] = Uri.EscapeDataString(Convert.ToString(data, CultureInfo.InvariantCulture));
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
		System.IO.File.WriteAllLines(file, tags.Select(t => t.Key + "=" + t.Value));
	}

	public static T Load<T>(string identifier)
	{
		string file = File(identifier, out string tag);
		return (T)Convert.ChangeType(Uri.UnescapeDataString(Read(file)[tag]), typeof(T), CultureInfo.InvariantCulture);
	}

	public static bool Exists(string identifier)
	{
		string file = File(identifier, out string tag);
		return Read(file).ContainsKey(tag);
	}

	static string File(string identifier, out string tag)
	{
		int mark = identifier.IndexOf("?tag=", StringComparison.Ordinal);
		tag = identifier.Substring(mark + 5);
		return identifier.Substring(0, mark);
	}

	static Dictionary<string, string> Read(string file)
	{
		if (!System.IO.File.Exists(file)) return new Dictionary<string, string>();
		return System.IO.File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]);
	}
}
