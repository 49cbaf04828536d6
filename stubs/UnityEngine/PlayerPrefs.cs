// Stand-in for UnityEngine.PlayerPrefs: typed key/values persisted to one file (PlayerPrefs.FilePath), written on
// Save, at the end of every frame step when changed, and on Engine.Reset (which then reloads the file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> values;
		static bool dirty;

		/// <summary>The file (default: env GAME_PREFS, else &lt;current dir&gt;/game.prefs). Setting it saves pending
		/// changes to the old file, then the values come from the new file.</summary>
		public static string FilePath {
			get {
				if (path == null) {
					string e = Environment.GetEnvironmentVariable ("GAME_PREFS");
					path = string.IsNullOrEmpty (e) ? Path.Combine (Directory.GetCurrentDirectory (), "game.prefs") : e;
				}
				return path;
			}
			set { FlushIfDirty (); path = value; values = null; }
		}

		static Dictionary<string, object> Values {
			get { if (values == null) Load (); return values; }
		}

		static void Load ()
		{
			values = new Dictionary<string, object> ();
			dirty = false;
			if (!File.Exists (FilePath)) return;
			foreach (string line in File.ReadAllLines (FilePath, Encoding.UTF8)) {
				string[] p = line.Split ('\t');
				if (p.Length != 3) continue;
				string key = Unescape (p [1]), v = Unescape (p [2]);
				if (p [0] == "i") values [key] = int.Parse (v, CultureInfo.InvariantCulture);
				else if (p [0] == "f") values [key] = float.Parse (v, CultureInfo.InvariantCulture);
				else values [key] = v;
			}
		}

		internal static void Reload () { FlushIfDirty (); values = null; }
		internal static void FlushIfDirty () { if (dirty) Save (); }

		public static void Save ()
		{
			if (values == null) return;
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in values) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (kv.Value, CultureInfo.InvariantCulture);
				sb.Append (t).Append ('\t').Append (Escape (kv.Key)).Append ('\t').Append (Escape (v)).Append ('\n');
			}
			string dir = Path.GetDirectoryName (Path.GetFullPath (FilePath));
			if (!string.IsNullOrEmpty (dir)) Directory.CreateDirectory (dir);
			File.WriteAllText (FilePath, sb.ToString (), new UTF8Encoding (false));
			dirty = false;
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r"); }
		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				char c = s [i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s [++i];
					sb.Append (n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append (c);
			}
			return sb.ToString ();
		}

		static void Set (string key, object v) { Values [key] = v; dirty = true; }
		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value ?? ""); }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { object v; return Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) { object v; return Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteAll () { Values.Clear (); dirty = true; }
	}
}
