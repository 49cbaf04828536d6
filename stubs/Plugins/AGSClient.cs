// Stand-in for the Amazon GameCircle client (AGSClient). The service is never available: Init raises
// ServiceNotReadyEvent("not available") to those already listening, and the player is never signed in.
using System;

public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static void Init (bool supportsAchievements, bool supportsLeaderboards, bool supportsWhispersync)
	{
		if (ServiceNotReadyEvent != null) {
			ServiceNotReadyEvent ("not available");
		}
	}

	public static void SetPopUpEnabled (bool enabled)
	{
	}
}
