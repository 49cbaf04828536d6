// Stand-in for Unity's rendering side (Renderer, Material, Shader, Texture2D, Mesh, Camera, GUITexture/GUIText,
// GUI, Gizmos, Light, ParticleSystem, Handheld movies). Nothing is drawn: these record what they were told.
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
		public bool isSupported { get { return true; } }
		public static int PropertyToID (string name) { return Animator.StringToHash (name); }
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
		public Vector2 mainTextureOffset { get { return GetTextureOffset ("_MainTex"); } set { SetTextureOffset ("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale ("_MainTex"); } set { SetTextureScale ("_MainTex", value); } }
		public void SetColor (string n, Color c) { colors [n] = c; }
		public Color GetColor (string n) { Color c; return colors.TryGetValue (n, out c) ? c : Color.white; }
		public void SetTexture (string n, Texture t) { textures [n] = t; }
		public Texture GetTexture (string n) { Texture t; return textures.TryGetValue (n, out t) ? t : null; }
		public void SetFloat (string n, float v) { floats [n] = v; }
		public float GetFloat (string n) { float v; return floats.TryGetValue (n, out v) ? v : 0f; }
		public void SetInt (string n, int v) { floats [n] = v; }
		public int GetInt (string n) { return (int)GetFloat (n); }
		public void SetVector (string n, Vector4 v) { colors [n] = new Color (v.x, v.y, v.z, v.w); }
		public void SetTextureOffset (string n, Vector2 v) { offsets [n] = v; }
		public Vector2 GetTextureOffset (string n) { Vector2 v; return offsets.TryGetValue (n, out v) ? v : Vector2.zero; }
		public void SetTextureScale (string n, Vector2 v) { scales [n] = v; }
		public Vector2 GetTextureScale (string n) { Vector2 v; return scales.TryGetValue (n, out v) ? v : Vector2.one; }
		public bool HasProperty (string n) { return true; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; }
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
		public Color GetPixel (int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? Pixels [y * width + x] : Color.clear; }
		public Color[] GetPixels () { return (Color[])Pixels.Clone (); }
		public void SetPixels (Color[] colors) { if (colors != null && colors.Length == Pixels.Length) pixels = (Color[])colors.Clone (); }
		public void Apply () { }
		public void Apply (bool updateMipmaps) { }
		public void Apply (bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize (int w, int h) { width = w; height = h; pixels = null; return true; }
		public bool LoadImage (byte[] data) { return data != null && data.Length > 0; }
		public static Texture2D whiteTexture { get { return new Texture2D (4, 4); } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D (4, 4); for (int i = 0; i < 16; i++) t.SetPixel (i % 4, i / 4, Color.black); return t; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds = new Bounds (Vector3.zero, Vector3.one);
		public void Clear () { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds () { }
		public void RecalculateNormals () { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh (); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		Material[] mats = new Material[0];
		[NonSerialized] bool instanced;

		public bool isVisible { get { return true; } }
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
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A camera; the screen/world conversions work for the orthographic case (and roughly for perspective).</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public Rect rect = new Rect (0, 0, 1, 1);
		public Color backgroundColor = new Color (0.19f, 0.3f, 0.47f, 0);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		[NonSerialized] float aspectSet = -1;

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
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return (Camera[])Object.FindObjectsOfType (typeof (Camera)); } }

		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public Rect pixelRect { get { return new Rect (rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
		public float aspect { get { return aspectSet > 0 ? aspectSet : (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); } set { aspectSet = value; } }
		public void ResetAspect () { aspectSet = -1; }

		float HalfHeight (float z) { return orthographic ? orthographicSize : Math.Abs (z) * (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint (Vector3 p)
		{
			float hh = HalfHeight (p.z), hw = hh * aspect;
			Transform t = transform;
			return t.position + t.right * ((p.x - 0.5f) * 2 * hw) + t.up * ((p.y - 0.5f) * 2 * hh) + t.forward * p.z;
		}
		public Vector3 WorldToViewportPoint (Vector3 w)
		{
			Transform t = transform;
			Vector3 d = w - t.position;
			float z = Vector3.Dot (d, t.forward);
			float hh = HalfHeight (z), hw = hh * aspect;
			return new Vector3 (Vector3.Dot (d, t.right) / (2 * hw) + 0.5f, Vector3.Dot (d, t.up) / (2 * hh) + 0.5f, z);
		}
		public Vector3 ScreenToViewportPoint (Vector3 p) { Rect r = pixelRect; return new Vector3 ((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint (Vector3 p) { Rect r = pixelRect; return new Vector3 (p.x * r.width + r.x, p.y * r.height + r.y, p.z); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return ViewportToWorldPoint (ScreenToViewportPoint (p)); }
		public Vector3 WorldToScreenPoint (Vector3 w) { return ViewportToScreenPoint (WorldToViewportPoint (w)); }
		public Ray ScreenPointToRay (Vector3 p) { return ViewportPointToRay (ScreenToViewportPoint (p)); }
		public Ray ViewportPointToRay (Vector3 p)
		{
			if (orthographic) return new Ray (ViewportToWorldPoint (new Vector3 (p.x, p.y, nearClipPlane)), transform.forward);
			Vector3 far = ViewportToWorldPoint (new Vector3 (p.x, p.y, 1));
			return new Ray (transform.position, far - transform.position);
		}
		public void Render () { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest (Vector3 screenPosition) { return GetScreenRect ().Contains (screenPosition); }
		public bool HitTest (Vector3 screenPosition, Camera camera) { return HitTest (screenPosition); }
		public virtual Rect GetScreenRect () { return new Rect (); }
		public Rect GetScreenRect (Camera camera) { return GetScreenRect (); }
	}

	/// <summary>GUITexture: the screen rectangle is the transform's viewport position plus pixelInset (Unity 4).</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public int border;
		public override Rect GetScreenRect ()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			return new Rect (p.x * Screen.width + pixelInset.x - s.x * Screen.width * 0.5f, p.y * Screen.height + pixelInset.y - s.y * Screen.height * 0.5f,
				pixelInset.width + s.x * Screen.width, pixelInset.height + s.y * Screen.height);
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public Material material;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1;
		public FontStyle fontStyle;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1;
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset () { }
		public RectOffset (int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState (), hover = new GUIStyleState (), active = new GUIStyleState (), focused = new GUIStyleState ();
		public GUIStyleState onNormal = new GUIStyleState (), onHover = new GUIStyleState (), onActive = new GUIStyleState (), onFocused = new GUIStyleState ();
		public RectOffset border = new RectOffset (), margin = new RectOffset (), padding = new RectOffset (), overflow = new RectOffset ();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText, stretchWidth, stretchHeight;
		public float fixedWidth, fixedHeight;
		public string name = "";
		public GUIStyle () { }
		public GUIStyle (GUIStyle other)
		{
			if (other == null) return;
			normal = other.normal; hover = other.hover; active = other.active; font = other.font; fontSize = other.fontSize;
			fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
		}
		public static GUIStyle none { get { return new GUIStyle (); } }
		public Vector2 CalcSize (GUIContent content) { int n = content == null || content.text == null ? 0 : content.text.Length; return new Vector2 (n * Math.Max (fontSize, 12) * 0.6f, Math.Max (fontSize, 12)); }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle (), label = new GUIStyle (), button = new GUIStyle (), textField = new GUIStyle (), textArea = new GUIStyle ();
		public GUIStyle toggle = new GUIStyle (), window = new GUIStyle (), horizontalSlider = new GUIStyle (), verticalSlider = new GUIStyle ();
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent () { }
		public GUIContent (string text) { this.text = text; }
		public GUIContent (Texture image) { this.image = image; }
		public GUIContent (string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent (string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent (GUIContent src) { text = src.text; tooltip = src.tooltip; image = src.image; }
		public static GUIContent none { get { return new GUIContent (""); } }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>Immediate-mode GUI: draws nothing, buttons are never pressed.</summary>
	public static class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get { if (!skinValue) skinValue = new GUISkin (); return skinValue; } set { skinValue = value; } }
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true, changed;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Box (Rect position, string text) { }
		public static void Box (Rect position, Texture image) { }
		public static void Box (Rect position, GUIContent content) { }
		public static void Box (Rect position, string text, GUIStyle style) { }
		public static void Box (Rect position, GUIContent content, GUIStyle style) { }
		public static void Label (Rect position, string text) { }
		public static void Label (Rect position, Texture image) { }
		public static void Label (Rect position, GUIContent content) { }
		public static void Label (Rect position, string text, GUIStyle style) { }
		public static void Label (Rect position, GUIContent content, GUIStyle style) { }
		public static bool Button (Rect position, string text) { return false; }
		public static bool Button (Rect position, Texture image) { return false; }
		public static bool Button (Rect position, GUIContent content) { return false; }
		public static bool Button (Rect position, string text, GUIStyle style) { return false; }
		public static bool Button (Rect position, GUIContent content, GUIStyle style) { return false; }
		public static void DrawTexture (Rect position, Texture image) { }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static string TextField (Rect position, string text) { return text; }
		public static bool Toggle (Rect position, bool value, string text) { return value; }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label (string text, params GUILayoutOption[] options) { }
		public static void Label (Texture image, params GUILayoutOption[] options) { }
		public static void Box (string text, params GUILayoutOption[] options) { }
		public static bool Button (string text, params GUILayoutOption[] options) { return false; }
		public static void Space (float pixels) { }
		public static void FlexibleSpace () { }
		public static void BeginHorizontal (params GUILayoutOption[] options) { }
		public static void EndHorizontal () { }
		public static void BeginVertical (params GUILayoutOption[] options) { }
		public static void EndVertical () { }
		public static void BeginArea (Rect screenRect) { }
		public static void EndArea () { }
		public static GUILayoutOption Width (float w) { return new GUILayoutOption (); }
		public static GUILayoutOption Height (float h) { return new GUILayoutOption (); }
	}

	public struct Matrix4x4
	{
		public static Matrix4x4 identity { get { return new Matrix4x4 (); } }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 (); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawRay (Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
		public static void DrawSphere (Vector3 center, float radius) { }
		public static void DrawWireCube (Vector3 center, Vector3 size) { }
		public static void DrawCube (Vector3 center, Vector3 size) { }
		public static void DrawIcon (Vector3 center, string name) { }
		public static void DrawIcon (Vector3 center, string name, bool allowScaling) { }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1, range = 10, spotAngle = 30;
	}

	/// <summary>Records its state; emits nothing. isPlaying starts as playOnAwake; time advances while playing.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true, enableEmission = true;
		public float emissionRate = 10, startLifetime = 5, startSpeed = 5, startSize = 1, startRotation, startDelay, gravityModifier;
		public float duration = 5, playbackSpeed = 1;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public int randomSeed;
		[NonSerialized] int state = -1; // -1 not told yet, 0 stopped, 1 playing, 2 paused
		[NonSerialized] float t;
		[NonSerialized] int emitted;

		public bool isPlaying { get { return state == 1 || (state == -1 && playOnAwake); } }
		public bool isPaused { get { return state == 2; } }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public bool isAlive () { return isPlaying; }
		public bool IsAlive () { return isPlaying; }
		public bool IsAlive (bool withChildren) { return isPlaying; }
		public float time { get { return t; } set { t = value; } }
		public int particleCount { get { return isPlaying ? emitted : 0; } }

		public void Play () { Play (true); }
		public void Play (bool withChildren) { state = 1; if (withChildren) ForChildren (p => p.Play (false)); }
		public void Pause () { Pause (true); }
		public void Pause (bool withChildren) { state = 2; if (withChildren) ForChildren (p => p.Pause (false)); }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { state = 0; if (withChildren) ForChildren (p => p.Stop (false)); }
		public void Clear () { Clear (true); }
		public void Clear (bool withChildren) { emitted = 0; if (withChildren) ForChildren (p => p.Clear (false)); }
		public void Simulate (float t) { this.t += t; }
		public void Emit (int count) { emitted += count; }
		internal void Advance (float dt) { if (isPlaying && go.activeInHierarchy && !go.IsAsset) t += dt * playbackSpeed; }
		void ForChildren (Action<ParticleSystem> a)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem> (true)) if (p != this) a (p);
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	/// <summary>Device services: a movie request is recorded (Handheld.lastMovie), vibration counted.</summary>
	public static class Handheld
	{
		public static string lastMovie;
		public static int vibrations;
		public static bool PlayFullScreenMovie (string path) { lastMovie = path; return true; }
		public static bool PlayFullScreenMovie (string path, Color bgColor) { lastMovie = path; return true; }
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode) { lastMovie = path; return true; }
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { lastMovie = path; return true; }
		public static void Vibrate () { vibrations++; }
		public static void SetActivityIndicatorStyle (int style) { }
		public static void StartActivityIndicator () { }
		public static void StopActivityIndicator () { }
	}
}
