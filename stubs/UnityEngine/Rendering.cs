// Stand-in for Unity's rendering side (Renderer, Material, Shader, Texture2D, Camera, GUITexture,
// GUI, Gizmos, ParticleSystem). Nothing is drawn: these record what they were told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object { }

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		[NonSerialized] Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();

		/// <summary>
		/// The shader argument is dropped, and the material starts with no colors or textures.
		/// Unity's constructor keeps the shader as the material's shader.
		/// </summary>
		public Material (Shader shader) { }
		public Material (Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial (source);
		}
		public void CopyPropertiesFromMaterial (Material m)
		{
			colors = new Dictionary<string, Color> (m.colors);
			textures = new Dictionary<string, Texture> (m.textures);
		}
		internal override Object CloneAsset () { return new Material (this); }

		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public void SetColor (string n, Color c) { colors [n] = c; }
		public Color GetColor (string n) { Color c; return colors.TryGetValue (n, out c) ? c : Color.white; }
		public void SetTexture (string n, Texture t) { textures [n] = t; }
		public Texture GetTexture (string n) { Texture t; return textures.TryGetValue (n, out t) ? t : null; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored, and SetPixel and Apply do nothing, so no pixel is ever
		/// stored. Unity's Texture2D keeps its size and its pixels.
		/// </summary>
		public Texture2D (int width, int height) { }
		public void SetPixel (int x, int y, Color c) { }
		public void Apply () { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		[NonSerialized] bool instanced;

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats [0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats [0] = value; instanced = false; }
		}
		// like Unity, .material / .materials give this renderer its own copies on first use
		public Material material { get { Instance (); return mats.Length > 0 ? mats [0] : null; } }
		public Material[] materials { get { Instance (); return (Material[])mats.Clone (); } }
		void Instance ()
		{
			if (instanced) return;
			instanced = true;
			if (mats.Length == 0) mats = new Material[] { new Material ((Shader)null) };
			for (int i = 0; i < mats.Length; i++) if (mats [i] != null) { Material m = new Material (mats [i]); m.name = mats [i].name + " (Instance)"; mats [i] = m; }
		}
	}

	public class MeshRenderer : Renderer { }

	/// <summary>A camera: Camera.main and its orthographicSize.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.CompareTag ("MainCamera") && g.activeInHierarchy && !g.IsAsset) {
						Camera c = g.GetComponent<Camera> ();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
	}

	public class GUIElement : Behaviour
	{
	}

	/// <summary>GUITexture: the screen rectangle is the transform's viewport position plus pixelInset (Unity 4).</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle ();
	}

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent (); } }
	}

	/// <summary>Immediate-mode GUI: draws nothing.</summary>
	public static class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get { if (!skinValue) skinValue = new GUISkin (); return skinValue; } set { skinValue = value; } }
		public static void Box (Rect position, GUIContent content) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
	}

	/// <summary>Records its state; emits nothing. isPlaying starts as playOnAwake; time advances while playing.</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		[NonSerialized] int state = -1; // -1 not told yet, 0 stopped, 1 playing, 2 paused
		[NonSerialized] float t;

		public bool isPlaying { get { return state == 1 || (state == -1 && playOnAwake); } }
		public bool isPaused { get { return state == 2; } }
		public float time { get { return t; } set { t = value; } }

		public void Play () { Play (true); }
		public void Play (bool withChildren) { state = 1; if (withChildren) ForChildren (p => p.Play (false)); }
		public void Pause () { Pause (true); }
		public void Pause (bool withChildren) { state = 2; if (withChildren) ForChildren (p => p.Pause (false)); }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { state = 0; if (withChildren) ForChildren (p => p.Stop (false)); }
		public void Clear () { }
		/// <summary>
		/// t grows without limit while playing. Unity's time is the position within the system's
		/// duration and starts over on each loop of a looping system.
		/// </summary>
		internal void Advance (float dt) { if (isPlaying && go.activeInHierarchy && !go.IsAsset) t += dt; }
		void ForChildren (Action<ParticleSystem> a)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> (true)) if (p != this) a (p);
		}
	}
}
