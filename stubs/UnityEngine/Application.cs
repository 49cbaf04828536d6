// Stand-in for UnityEngine.Application (Unity 4.x): level loading through the scene builders the host registered
// (Engine.RegisterScene), network state the host may set; OpenURL opens nothing.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static void OpenURL (string url) { }

		public static void LoadLevel (string name) { Engine.RequestLoad (name, -1, false); }
		public static void LoadLevel (int index) { Engine.RequestLoad (null, index, false); }
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLoad (name, -1, false, true); }

		internal static void Reset ()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = "";
			loadedLevel = 0;
			targetFrameRate = -1;
		}
	}
}
