// Stand-in for the Unity engine: PlayerPrefs, kept in the text file Host.PrefsPath, one entry a
// line: kind (i, s), key and value separated by tabs, with \\ \t \n \r escaped. As in the engine,
// values live in memory and are written on Save() and when the program ends (Unload); the file is
// read on first use and again whenever Host.PrefsPath changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string loadedFrom;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data == null || loadedFrom != Host.PrefsPath)
				{
					Unload();
					Load();
				}
				return data;
			}
		}

		// Writes what is loaded, then forgets it.
		internal static void Unload()
		{
			Save();
			data = null;
		}

		static void Load()
		{
			data = new Dictionary<string, object>();
			loadedFrom = Host.PrefsPath;
			if (!File.Exists(loadedFrom))
				return;
			foreach (string line in File.ReadAllLines(loadedFrom))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3)
					continue;
				string key = Unescape(part[1]), value = Unescape(part[2]);
				if (part[0] == "i")
					data[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else
					data[key] = value;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		// Writes what is loaded where it was read from; nothing loaded, nothing to write.
		public static void Save()
		{
			if (data == null)
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in data)
			{
				string kind = e.Value is int ? "i" : "s";
				sb.Append(kind).Append('\t').Append(Escape(e.Key)).Append('\t');
				sb.Append(Escape(System.Convert.ToString(e.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(loadedFrom, sb.ToString());
		}

		static void Set(string key, object value)
		{
			Data[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}
	}
}
