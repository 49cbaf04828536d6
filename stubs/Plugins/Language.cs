// Stand-in for the localization package's Language class and LanguageCode enum. The tables are text
// files under Resources/Languages/<CODE>.txt (loaded with Resources.Load as TextAssets), one "key=value"
// a line. A key missing from the current table falls back to the EN table; a key in neither gives null.
// The language chosen is kept in PlayerPrefs under "M2H_lastLanguage"; before any switch it is NOTDEFINED.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode
{
	NOTDEFINED,
	EN, ES, FR, IT, JA, KO, PT, RU, TR, ZH
}

public static class Language
{
	const string prefsKey = "M2H_lastLanguage";
	static Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>> ();

	public static LanguageCode CurrentLanguage ()
	{
		string saved = PlayerPrefs.GetString (prefsKey);
		LanguageCode code;
		if (!string.IsNullOrEmpty (saved) && Enum.TryParse (saved, out code)) {
			return code;
		}
		return LanguageCode.NOTDEFINED;
	}

	public static void SwitchLanguage (LanguageCode code)
	{
		PlayerPrefs.SetString (prefsKey, code.ToString ());
	}

	public static string Get (string key)
	{
		string value;
		LanguageCode code = CurrentLanguage ();
		if (code != LanguageCode.NOTDEFINED && Table (code).TryGetValue (key, out value)) {
			return value;
		}
		if (Table (LanguageCode.EN).TryGetValue (key, out value)) {
			return value;
		}
		return null;
	}

	static Dictionary<string, string> Table (LanguageCode code)
	{
		Dictionary<string, string> table;
		if (tables.TryGetValue (code, out table)) {
			return table;
		}
		table = new Dictionary<string, string> ();
		TextAsset asset = Resources.Load ("Languages/" + code) as TextAsset;
		if (asset != null) {
			foreach (string line in asset.text.Split ('\n')) {
				int eq = line.IndexOf ('=');
				if (eq > 0) {
					table[line.Substring (0, eq).Trim ()] = line.Substring (eq + 1).TrimEnd ('\r');
				}
			}
			// Only a table that was found is kept, so a later Resources folder can still supply it.
			tables[code] = table;
		}
		return table;
	}
}
