using UnityEngine;
using System;

/// <summary>
/// The game's façade over the platform's sign-in service (Unity's Social): sign-in, score and
/// achievement reports, the achievements and leaderboards screens, and the more-games and rate
/// pages. What needs a signed-in player or a connection raises the matching ...Unavailable event
/// instead (Game shows a message box for each).
/// </summary>
public static class SocialSystem {

	public static event Action<bool> OnDisplayAchievementsUnavailable;
	public static event Action<bool> OnDisplayLeaderboardsUnavailable;
	public static event Action<bool> OnDisplayCNMoreGamesUnavailable;

	/// <summary>
	/// Pages opened by DisplayMoreCNGames and DisplayRateThisGame (settings; no address is known here).
	/// </summary>
	public static string moreGamesURL = "about:blank";
	public static string rateThisGameURL = "about:blank";

	/// <summary>
	/// Starts a sign-in unless the player is signed in. showUI is the caller's wish for the
	/// service's sign-in screen; the service decides whether it shows one.
	/// </summary>
	public static void AuthenticateUser (bool showUI) {
		if (Social.localUser.authenticated) {
			return;
		}
		Social.localUser.Authenticate (OnAuthenticated);
	}

	static void OnAuthenticated (bool success) {
		Debug.Log ("Social sign-in " + (success ? "succeeded" : "failed"));
	}

	public static void ReportScore (long score, string leaderboardId) {
		if (!Social.localUser.authenticated) {
			return;
		}
		Social.ReportScore (score, leaderboardId, OnReported);
	}

	public static void ReportAchievementComplete (string achievementId) {
		if (!Social.localUser.authenticated) {
			return;
		}
		Social.ReportProgress (achievementId, 100.0, OnReported);
	}

	static void OnReported (bool success) {
		if (!success) {
			Debug.Log ("Social report failed");
		}
	}

	public static void ShowAchievementUI () {
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI ();
		} else if (OnDisplayAchievementsUnavailable != null) {
			OnDisplayAchievementsUnavailable (false);
		}
	}

	public static void ShowLeaderboardUI () {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
		} else if (OnDisplayLeaderboardsUnavailable != null) {
			OnDisplayLeaderboardsUnavailable (false);
		}
	}

	public static void DisplayMoreCNGames () {
		OpenPage (moreGamesURL);
	}

	public static void DisplayRateThisGame () {
		OpenPage (rateThisGameURL);
	}

	static void OpenPage (string url) {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Application.OpenURL (url);
		} else if (OnDisplayCNMoreGamesUnavailable != null) {
			OnDisplayCNMoreGamesUnavailable (false);
		}
	}
}
