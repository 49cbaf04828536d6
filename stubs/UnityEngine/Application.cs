// Stand-in for UnityEngine.Application (Unity 4.x): level loading through the scene builders the host registered
// (Engine.RegisterScene), platform/network state the host may set, OpenURL/Quit recorded.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13,
		FlashPlayer = 15, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22,
		TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSMPlayer = 26, XboxOne = 27
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown, Hungarian = 18
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.SceneCount; } }
		public static bool isLoadingLevel { get { return false; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "com.standin.game";
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine (AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string persistentDataPath {
			get { string d = Path.GetDirectoryName (Path.GetFullPath (PlayerPrefs.FilePath)); return d ?? Directory.GetCurrentDirectory (); }
		}
		public static string temporaryCachePath { get { return Path.GetTempPath (); } }

		/// <summary>Recorded for the host: true once Quit was called; the last URL given to OpenURL.</summary>
		public static bool quitRequested { get; private set; }
		public static string lastOpenedURL { get; private set; }

		public static void Quit () { quitRequested = true; }
		public static void OpenURL (string url) { lastOpenedURL = url; }

		public static void LoadLevel (string name) { Engine.RequestLoad (name, -1, false); }
		public static void LoadLevel (int index) { Engine.RequestLoad (null, index, false); }
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLoad (name, -1, false, true); }
		public static AsyncOperation LoadLevelAsync (int index) { return Engine.RequestLoad (null, index, false, true); }
		public static void LoadLevelAdditive (string name) { Engine.RequestLoad (name, -1, true); }
		public static void LoadLevelAdditive (int index) { Engine.RequestLoad (null, index, true); }
		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return Engine.RequestLoad (name, -1, true, true); }

		internal static void Reset ()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = "";
			loadedLevel = 0;
			targetFrameRate = -1;
			quitRequested = false;
			lastOpenedURL = null;
			runInBackground = false;
		}
	}
}
