// Stand-in for UnityEngine.Resources and TextAsset: loads files under Resources.Root by path without extension.
// Text files are real; audio, images, materials and prefabs are blank placeholders. Null where no file is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString (data).TrimStart ('\uFEFF'); } }
		public override string ToString () { return text; }
	}

	public sealed class Resources
	{
		static string root;
		static Dictionary<string, Object> cache = new Dictionary<string, Object> ();

		/// <summary>The folder searched (default: AppContext.BaseDirectory/Resources).</summary>
		public static string Root {
			get { return root ?? Path.Combine (AppContext.BaseDirectory, "Resources"); }
			set { root = value; cache.Clear (); }
		}

		internal static void Reset () { cache.Clear (); }

		static readonly string[] textExt = { ".txt", ".csv", ".bytes", ".xml", ".json", ".html", ".htm", ".yaml" };
		static readonly string[] audioExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };
		static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };

		static Type KindOf (string file)
		{
			string e = Path.GetExtension (file).ToLowerInvariant ();
			if (Array.IndexOf (textExt, e) >= 0) return typeof (TextAsset);
			if (Array.IndexOf (audioExt, e) >= 0) return typeof (AudioClip);
			if (Array.IndexOf (imageExt, e) >= 0) return typeof (Texture2D);
			if (e == ".mat") return typeof (Material);
			if (e == ".anim") return typeof (AnimationClip);
			return typeof (GameObject);
		}

		static bool Fits (Type kind, Type wanted)
		{
			if (wanted == null || wanted == typeof (Object) || wanted.IsAssignableFrom (kind)) return true;
			return wanted == typeof (Component) || (typeof (Component).IsAssignableFrom (wanted) && kind == typeof (GameObject));
		}

		static Object Make (string file, Type kind)
		{
			string name = Path.GetFileNameWithoutExtension (file);
			Object o;
			if (kind == typeof (TextAsset)) o = new TextAsset { data = File.ReadAllBytes (file) };
			else if (kind == typeof (AudioClip)) o = new AudioClip ();
			else if (kind == typeof (Texture2D)) o = new Texture2D (1, 1);
			else if (kind == typeof (Material)) o = new Material ((Shader)null);
			else if (kind == typeof (AnimationClip)) o = new AnimationClip ();
			else o = Engine.Prefab (new GameObject (name));
			o.name = name;
			return o;
		}

		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty (path)) return null;
			string key = path + "|" + systemTypeInstance;
			Object o;
			if (cache.TryGetValue (key, out o) && o) return o;
			o = null;
			string dir = Path.Combine (Root, Path.GetDirectoryName (path) ?? "");
			string stem = Path.GetFileName (path);
			if (Directory.Exists (dir)) {
				List<string> files = new List<string> (Directory.GetFiles (dir));
				files.Sort (StringComparer.Ordinal);
				foreach (bool exact in new bool[] { true, false }) {
					foreach (string f in files) {
						string s = Path.GetFileNameWithoutExtension (f);
						if (!(exact ? s == stem : string.Equals (s, stem, StringComparison.OrdinalIgnoreCase))) continue;
						Type kind = KindOf (f);
						if (!Fits (kind, systemTypeInstance)) continue;
						o = Make (f, kind);
						if (o is GameObject && systemTypeInstance != null && typeof (Component).IsAssignableFrom (systemTypeInstance))
							o = ((GameObject)o).GetComponent (systemTypeInstance);
						break;
					}
					if (o != null) break;
				}
			}
			if (o != null) cache [key] = o;
			return o;
		}

		/// <summary>
		/// Does nothing here: the asset stays loaded and stays in the cache, whereas Unity frees
		/// its data.
		/// </summary>
		public static void UnloadAsset (Object assetToUnload) { }
		/// <summary>
		/// The operation is finished at once, with isDone already true. Unity runs the unload
		/// asynchronously, so its operation may still be pending when returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { done = true }; }
	}
}
