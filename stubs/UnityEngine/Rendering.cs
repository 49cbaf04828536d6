// Stand-in for Unity's rendering side (Renderer, Material, Shader, Texture2D, Camera, GUITexture,
// GUI, Gizmos, ParticleSystem). Nothing is drawn: these record what they were told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();
		public static Shader Find (string name)
		{
			Shader s;
			if (!shaders.TryGetValue (name, out s) || !s) { s = new Shader (); s.name = name; shaders [name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		[NonSerialized] Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		[NonSerialized] Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float> ();
		[NonSerialized] Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		[NonSerialized] Dictionary<string, Vector2> scales = new Dictionary<string, Vector2> ();

		public Material (Shader shader) { this.shader = shader ?? Shader.Find ("Diffuse"); }
		public Material (Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			CopyPropertiesFromMaterial (source);
		}
		public void CopyPropertiesFromMaterial (Material m)
		{
			colors = new Dictionary<string, Color> (m.colors);
			textures = new Dictionary<string, Texture> (m.textures);
			floats = new Dictionary<string, float> (m.floats);
			offsets = new Dictionary<string, Vector2> (m.offsets);
			scales = new Dictionary<string, Vector2> (m.scales);
		}
		internal override Object CloneAsset () { return new Material (this); }

		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public void SetColor (string n, Color c) { colors [n] = c; }
		public Color GetColor (string n) { Color c; return colors.TryGetValue (n, out c) ? c : Color.white; }
		public void SetTexture (string n, Texture t) { textures [n] = t; }
		public Texture GetTexture (string n) { Texture t; return textures.TryGetValue (n, out t) ? t : null; }
		public float GetFloat (string n) { float v; return floats.TryGetValue (n, out v) ? v : 0f; }
		public void SetInt (string n, int v) { floats [n] = v; }
		public int GetInt (string n) { return (int)GetFloat (n); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D (int width, int height) : this (width, height, TextureFormat.ARGB32, true) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
		}
		internal override Object CloneAsset () { Texture2D t = (Texture2D)base.CloneAsset (); if (pixels != null) t.pixels = (Color[])pixels.Clone (); return t; }
		Color[] Pixels { get { if (pixels == null) { pixels = new Color[Math.Max (0, width * height)]; for (int i = 0; i < pixels.Length; i++) pixels [i] = Color.white; } return pixels; } }
		public void SetPixel (int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels [y * width + x] = c; }
		public void Apply () { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		[NonSerialized] bool instanced;

		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds (transform.position, new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z)));
			}
		}
		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats [0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats [0] = value; instanced = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])mats.Clone (); } set { mats = value == null ? new Material[0] : (Material[])value.Clone (); instanced = false; } }
		// like Unity, .material / .materials give this renderer its own copies on first use
		public Material material {
			get { Instance (); return mats.Length > 0 ? mats [0] : null; }
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials { get { Instance (); return (Material[])mats.Clone (); } set { sharedMaterials = value; instanced = true; } }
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
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class Font : Object { }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState (), active = new GUIStyleState ();
		public Font font;
		public string name = "";
		public static GUIStyle none { get { return new GUIStyle (); } }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle ();
	}

	public class GUIContent
	{
		public string text = "";
		public GUIContent () { }
		public GUIContent (string text) { this.text = text; }
		public static GUIContent none { get { return new GUIContent (""); } }
	}

	/// <summary>Immediate-mode GUI: draws nothing, buttons are never pressed.</summary>
	public static class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get { if (!skinValue) skinValue = new GUISkin (); return skinValue; } set { skinValue = value; } }
		public static Color color = Color.white;
		public static bool enabled = true;
		public static void Box (Rect position, GUIContent content) { }
		public static bool Toggle (Rect position, bool value, string text) { return value; }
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
		public bool loop = true, playOnAwake = true;
		public float playbackSpeed = 1;
		[NonSerialized] int state = -1; // -1 not told yet, 0 stopped, 1 playing, 2 paused
		[NonSerialized] float t;
		[NonSerialized] int emitted;

		public bool isPlaying { get { return state == 1 || (state == -1 && playOnAwake); } }
		public bool isPaused { get { return state == 2; } }
		public float time { get { return t; } set { t = value; } }

		public void Play () { Play (true); }
		public void Play (bool withChildren) { state = 1; if (withChildren) ForChildren (p => p.Play (false)); }
		public void Pause () { Pause (true); }
		public void Pause (bool withChildren) { state = 2; if (withChildren) ForChildren (p => p.Pause (false)); }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { state = 0; if (withChildren) ForChildren (p => p.Stop (false)); }
		public void Clear () { Clear (true); }
		public void Clear (bool withChildren) { emitted = 0; if (withChildren) ForChildren (p => p.Clear (false)); }
		public void Simulate (float t) { this.t += t; }
		internal void Advance (float dt) { if (isPlaying && go.activeInHierarchy && !go.IsAsset) t += dt * playbackSpeed; }
		void ForChildren (Action<ParticleSystem> a)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> (true)) if (p != this) a (p);
		}
	}
}
