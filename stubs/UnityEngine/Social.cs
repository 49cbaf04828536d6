// Stand-in for Unity's Social API (the platform sign-in service: Game Center / Play Games). Never signed in:
// Authenticate and every report call back false; the UI calls do nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
	public enum TimeScope { Today, Week, AllTime }
	public enum UserScope { Global, FriendsOnly }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate (Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
		IUserProfile[] friends { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		void ReportProgress (Action<bool> callback);
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		void ReportScore (Action<bool> callback);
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
		public string userName { get { return ""; } }
		public string id { get { return ""; } }
		public bool isFriend { get { return false; } }
		public UserState state { get { return UserState.Offline; } }
		public bool authenticated { get { return false; } }
		public bool underage { get { return false; } }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }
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
		public static ISocialPlatform Active { get { return platform; } }
		public static ILocalUser localUser { get { return platform.localUser; } }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { platform.ReportProgress (achievementID, progress, callback); }
		public static void ReportScore (long score, string board, Action<bool> callback) { platform.ReportScore (score, board, callback); }
		public static void ShowAchievementsUI () { platform.ShowAchievementsUI (); }
		public static void ShowLeaderboardUI () { platform.ShowLeaderboardUI (); }
	}
}
