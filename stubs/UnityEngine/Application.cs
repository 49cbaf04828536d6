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

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		/// <summary>Recorded for the host: true once Quit was called; the last URL given to OpenURL.</summary>
		public static bool quitRequested { get; private set; }
		public static string lastOpenedURL { get; private set; }

		public static void Quit () { quitRequested = true; }
		public static void OpenURL (string url) { lastOpenedURL = url; }

		public static void LoadLevel (string name) { Engine.RequestLoad (name, -1, false); }
		public static void LoadLevel (int index) { Engine.RequestLoad (null, index, false); }
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLoad (name, -1, false, true); }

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
