// Stand-in for the Unity engine's PlayerPrefs: keys kept in the file PlayerPrefs.txt under
// Application.persistentDataPath (one "key<TAB>type<TAB>value" line each), written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, object> values;
		static string loadedFrom;

		/// <summary>
		/// Unlike Unity, which uses the registry on Windows and plist files on macOS, the values
		/// live in a text file under persistentDataPath.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (!File.Exists(loadedFrom)) return values;
				foreach (string line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string v = Unescape(p[2]);
					values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static void Set(string key, object value)
		{
			// Every Set, DeleteKey and DeleteAll rewrites the whole file at once; Unity keeps
			// changes in memory and writes them only on Save or when the application quits.
			lock (gate) { Values[key] = value; Save(); }
		}

		static object Get(string key)
		{
			lock (gate) { object v; return Values.TryGetValue(key, out v) ? v : null; }
		}

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue) { string v = Get(key) as string; return v ?? defaultValue; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }

		public static bool HasKey(string key) { return Get(key) != null; }

		public static void DeleteKey(string key) { lock (gate) { Values.Remove(key); Save(); } }

		public static void DeleteAll() { lock (gate) { Values.Clear(); Save(); } }

		public static void Save()
		{
			lock (gate)
			{
				StringBuilder b = new StringBuilder();
				foreach (KeyValuePair<string, object> kv in Values)
				{
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
					b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
				}
				File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
			}
		}
	}
}
