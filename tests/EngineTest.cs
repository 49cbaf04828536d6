using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a clean engine, clean PlayerPrefs in a file of the test run's own, and the game's static
/// fields back at their start values (a process restart, as far as the scripts can tell).
/// </summary>
public abstract class EngineTest
{
	static readonly string prefsFile = Path.Combine (Path.GetTempPath (), "game-tests-" + Environment.ProcessId + ".prefs");
	static List<KeyValuePair<FieldInfo, object>> statics;

	protected EngineTest ()
	{
		if (statics == null) statics = SnapshotStatics ();
		Restart ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
	}

	/// <summary>A restart: new engine and start values of the statics; PlayerPrefs read back from the file.</summary>
	protected static void Restart ()
	{
		PlayerPrefs.FilePath = prefsFile;
		Engine.Reset ();
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue (null, s.Value);
	}

	static List<KeyValuePair<FieldInfo, object>> SnapshotStatics ()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>> ();
		foreach (Assembly a in new [] { typeof (Game).Assembly, typeof (iTween).Assembly })
			foreach (Type t in a.GetTypes ()) {
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral || f.IsInitOnly) continue;
					object v = f.GetValue (null);
					if (v == null || v is string || f.FieldType.IsValueType) list.Add (new KeyValuePair<FieldInfo, object> (f, v));
				}
			}
		return list;
	}

	/// <summary>Builds a scene as Unity loads one: Awake runs after the inspector values are set.</summary>
	protected static void Build (Action build) { Engine.BuildScene (build); }

	protected static void Frames (int n, float dt = 1f / 30f) { Engine.Run (n, dt); }
}
