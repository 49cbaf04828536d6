/*
 * Drives the settings screen by simulated taps on each button's tk2dUIItem. It checks what each
 * tap saves through SaveSystem and what the screen then shows: toggle objects, the active control
 * option, sprite alpha and the message box. Some tests restart and reopen the screen to see that a
 * choice survives.
 */
using UnityEngine;
using Xunit;

/// <summary>The settings screen's buttons, opened from the menu's CN menu: sound, controls, the pad hint and the reset
/// of saved data.</summary>
public class SettingsTests : EngineTest
{
	/// <summary>
	/// Each button's child is named after its Type value and is looked up by that name under the
	/// settings screen.
	/// </summary>
	static SettingsButton Button (SettingsButton.Type type)
	{
		return MenuScene.Child (Game.game.settingsScreen, type.ToString ()).GetComponent<SettingsButton> ();
	}

	/// <summary>The menu with the settings screen that its settings button opened.</summary>
	static void Open ()
	{
		MenuScene.Build ();
		Scenes.Tap ("settings");
	}

	static void Tap (Component c) { c.GetComponent<tk2dUIItem> ().SimulateClick (); }

	/// <summary>
	/// Control option n is the child named with n appended; these tests use 1 to 4.
	/// </summary>
	static GameObject Option (int n) { return MenuScene.Child (Game.game.settingsScreen, "settingsScreenControlOption" + n); }

	[Fact]
	public void MusicAndSoundTogglesMuteAndSaveTheirChoice ()
	{
		Open ();
		SettingsButton music = Button (SettingsButton.Type.MusicOn);
		Tap (music);
		// A tap turns the MusicOn button into MusicOff and shows its toggle object; muting also
		// drops Game.Volume to 0, and the second tap brings back 1.
		Assert.Equal (SettingsButton.Type.MusicOff, music.type);
		Assert.False (SaveSystem.PrefsMusicOn ());
		Assert.True (SoundManager.musicMuted);
		Assert.Equal (0f, Game.Volume);
		Assert.True (music.toggleObject.activeSelf);
		Tap (music);
		Assert.True (SaveSystem.PrefsMusicOn ());
		Assert.False (SoundManager.musicMuted);
		Assert.Equal (1f, Game.Volume);

		Tap (Button (SettingsButton.Type.SfxOn));
		Assert.False (SaveSystem.PrefsSfxOn ());
		Assert.True (SoundManager.sfxMuted);

		// the next start's settings screen shows the saved choice
		Restart ();
		Open ();
		SettingsButton sfx = Button (SettingsButton.Type.SfxOn);
		Assert.Equal (SettingsButton.Type.SfxOff, sfx.type);
		Assert.True (sfx.toggleObject.activeSelf);
		Assert.True (SoundManager.sfxMuted);
	}

	[Fact]
	public void NextAndPreviousControlTypeStepThroughFourAndWrap ()
	{
		Open ();
		// The default control type is 3; Next steps from 3 to 4 and then wraps from 4 to 1, and
		// Previous from 1 wraps back to 4.
		Frames (1);
		Assert.Equal (3, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (3).activeSelf);
		SettingsButton next = Button (SettingsButton.Type.NextControlType);
		Tap (next);
		Assert.True (Option (4).activeSelf);
		Tap (next);
		Assert.Equal (1, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (1).activeSelf);
		Assert.False (Option (4).activeSelf);

		Tap (Button (SettingsButton.Type.PreviousControlType));
		Assert.Equal (4, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (4).activeSelf);
	}

	[Fact]
	public void MovementButtonsSwitchTheMovementTypeAndDimTheOtherOne ()
	{
		Open ();
		SettingsButton slider = Button (SettingsButton.Type.MovementSlider);
		SettingsButton dpad = Button (SettingsButton.Type.MovementDpad);
		// At first the slider sprite is at alpha 1 and the dpad at 0.5; tapping the slider saves
		// movement 1 and swaps the two, and tapping the dpad saves 0 and swaps them back.
		Assert.Equal (1f, slider.GetComponent<tk2dSprite> ().color.a);
		Assert.Equal (0.5f, dpad.GetComponent<tk2dSprite> ().color.a);
		Tap (slider);
		Assert.Equal (1, SaveSystem.GetControlMovementPrefNumber ());
		Assert.Equal (0.5f, slider.GetComponent<tk2dSprite> ().color.a);
		Assert.Equal (1f, dpad.GetComponent<tk2dSprite> ().color.a);

		Tap (dpad);
		Assert.Equal (0, SaveSystem.GetControlMovementPrefNumber ());
		Assert.Equal (1f, slider.GetComponent<tk2dSprite> ().color.a);
		Assert.Equal (0.5f, dpad.GetComponent<tk2dSprite> ().color.a);
	}

	[Fact]
	public void ThePadButtonShowsThePadsHintWhileHeld ()
	{
		Open ();
		tk2dUIItem pad = MenuScene.Child (Game.game.settingsScreen, "PadButton").GetComponent<tk2dUIItem> ();
		GameObject hint = MenuScene.Child (pad.gameObject, "PadHint");
		pad.SimulatePress ();
		Assert.True (hint.activeSelf);
		pad.SimulateRelease ();
		Assert.False (hint.activeSelf);
	}

	[Fact]
	public void ResetDataAsksFirstAndClearsProgressOnlyOnConfirm ()
	{
		Open ();
		SettingsButton reset = Button (SettingsButton.Type.ResetData);
		// Stars(7) gives the rank total of 21 seen below, so Cancel must leave it at 21, while
		// Confirm drops it, the 500 coins and level 2's unlock to zero.
		MenuScene.Stars (7);
		ScoreSystem.UnlockNextLevelFor (1, 1);
		SaveSystem.AddToTotalLooseChange (500);
		MessageBox box = Game.game.shopMessageBox.GetComponent<MessageBox> ();

		Tap (reset);
		Assert.Equal ("Reset Data", MenuScene.BoxTitle ());
		Tap (box.ButtonCancel.transform);
		Assert.False (Game.game.shopMessageBox.activeSelf);
		Assert.False (Game.game.resetDataDirty);
		Assert.Equal (21, ScoreSystem.RankTotal ());

		Tap (reset);
		Tap (box.ButtonConfirmRight.transform);
		Assert.False (Game.game.shopMessageBox.activeSelf);
		Assert.Equal (0, ScoreSystem.RankTotal ());
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Assert.False (ScoreSystem.CheckUnlockedLevel (1, 2));

		// a level's settings screen has no reset button
		Restart ();
		Build (Scenes.Chapter);
		Game.game.settingsScreen.SetActive (true);
		// Only the reset button's activeSelf is checked, after the settings screen has been turned
		// on by hand in the chapter scene.
		Assert.False (Button (SettingsButton.Type.ResetData).gameObject.activeSelf);
	}
}
