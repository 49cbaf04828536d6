using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a clean engine, clean PlayerPrefs in a file of the test run's own, and the static fields of
/// the game and plugins (values, references and lists) back at their start values (a process restart, as far as the scripts can tell).
/// </summary>
public abstract class EngineTest
{
	static readonly string prefsFile = Path.Combine (Path.GetTempPath (), "game-tests-" + Environment.ProcessId + ".prefs");
	static List<KeyValuePair<FieldInfo, object>> statics;

	protected EngineTest ()
	{
		if (statics == null) statics = SnapshotStatics ();
		Restart ();
		AppStore.Reset ();
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
	}

	/// <summary>A restart: new engine and start values of the statics; PlayerPrefs read back from the file. The store
	/// (AppStore) is a server: what it has marked paid stays.</summary>
	protected static void Restart ()
	{
		PlayerPrefs.FilePath = prefsFile;
		Engine.Reset ();
		foreach (KeyValuePair<FieldInfo, object> s in statics) {
			ArrayList list = s.Value as ArrayList;
			IList now = s.Key.GetValue (null) as IList;
			if (list != null && now != null) {
				now.Clear ();
				foreach (object o in list) now.Add (o);
			} else if (list == null) s.Key.SetValue (null, s.Value);
		}
	}

	static List<KeyValuePair<FieldInfo, object>> SnapshotStatics ()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>> ();
		foreach (Assembly a in new [] { typeof (Game).Assembly, typeof (iTween).Assembly })
			foreach (Type t in a.GetTypes ()) {
				if (t.ContainsGenericParameters || t == typeof (AppStore)) continue;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral) continue;
					object v = f.GetValue (null);
					if (f.IsInitOnly && (!(v is IList) || v is Array)) continue;
					if (v is IList && !(v is Array)) v = new ArrayList ((IList) v);
					else if (v is IDictionary) continue;
					if (v == null || v is string || v is IList || f.FieldType.IsValueType) list.Add (new KeyValuePair<FieldInfo, object> (f, v));
				}
			}
		return list;
	}

	/// <summary>Builds a scene as Unity loads one: Awake runs after the inspector values are set.</summary>
	protected static void Build (Action build) { Engine.BuildScene (build); }

	protected static void Frames (int n, float dt = 1f / 30f) { Engine.Run (n, dt); }
}
