// Stand-in for Unity's Social API (the platform sign-in service: Game Center / Play Games). Never signed in:
// Authenticate and every report call back false; the UI calls do nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ReportScore (long score, string board, Action<bool> callback);
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		/// <summary>
		/// The callback runs before Authenticate returns; on a real platform it comes once sign-in
		/// ends.
		/// </summary>
		public void Authenticate (Action<bool> callback) { if (callback != null) callback (false); }
	}

	internal class Platform : ISocialPlatform
	{
		internal static readonly LocalUser user = new LocalUser ();
		public ILocalUser localUser { get { return user; } }
		public void ReportProgress (string achievementID, double progress, Action<bool> callback) { if (callback != null) callback (false); }
		public void ReportScore (long score, string board, Action<bool> callback) { if (callback != null) callback (false); }
		public void ShowAchievementsUI () { }
		public void ShowLeaderboardUI () { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static readonly ISocialPlatform platform = new Platform ();
		public static ILocalUser localUser { get { return platform.localUser; } }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { platform.ReportProgress (achievementID, progress, callback); }
		public static void ReportScore (long score, string board, Action<bool> callback) { platform.ReportScore (score, board, callback); }
		public static void ShowAchievementsUI () { platform.ShowAchievementsUI (); }
		public static void ShowLeaderboardUI () { platform.ShowLeaderboardUI (); }
	}
}
