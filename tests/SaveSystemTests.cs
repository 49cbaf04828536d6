/*
 * Checks what a first start of the menu scene saves by default, and that a restart reads changed
 * values back instead of granting the defaults again.
 */
using UnityEngine;
using Xunit;

public class SaveSystemTests : EngineTest
{
	static void Boot ()
	{
		Build (Scenes.Menu);
		Frames (1);
	}

	[Fact]
	public void FirstRunGrantsDefaultsOnceAndARestartReadsThemBack ()
	{
		Boot ();
		Assert.Equal (3, SaveSystem.GetCountForPowerUp ("Keyboard"));
		Assert.Equal (3, SaveSystem.GetCountForPowerUp ("GolfCart"));
		Assert.Equal (3, SaveSystem.GetCountForPowerUp ("DoubleJump"));
		Assert.True (SaveSystem.PrefsMusicOn ());
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Mordecai"));
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Rigby"));
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Skips"));
		Assert.Equal (LanguageCode.EN, Language.CurrentLanguage ());

		SaveSystem.UsePowerUp ("Keyboard");
		SaveSystem.UsePowerUp ("Keyboard");
		Restart ();
		Boot ();
		// Two uses take Keyboard from 3 to 1; reading 1 rather than 3 after the restart shows the
		// defaults were not granted a second time.
		Assert.Equal (1, SaveSystem.GetCountForPowerUp ("Keyboard"));
		Assert.Equal (3, SaveSystem.GetCountForPowerUp ("GolfCart"));
	}
}
