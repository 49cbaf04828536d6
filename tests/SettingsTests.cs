using UnityEngine;
using Xunit;

/// <summary>The settings screen's buttons on the menu (MenuScene): sound, controls and the reset of saved data.</summary>
public class SettingsTests : EngineTest
{
	static SettingsButton Button (SettingsButton.Type type)
	{
		SettingsButton b = null;
		Build (delegate {
			GameObject go = MenuScene.Button<SettingsButton> (type.ToString (), MainMenu.menu.SettingsScreen);
			b = go.GetComponent<SettingsButton> ();
			b.type = type;
			b.toggleObject = Scenes.Obj ("Toggle", go);
			b.toggleObject.AddComponent<tk2dSprite> ();
		});
		return b;
	}

	static SettingsButton Menu (SettingsButton.Type type)
	{
		MenuScene.Build ().SettingsScreen.SetActive (true);
		return Button (type);
	}

	static void Tap (Component c) { c.GetComponent<tk2dUIItem> ().SimulateClick (); }

	static GameObject Option (int n) { return MenuScene.Child (Game.game.settingsScreen, "settingsScreenControlOption" + n); }

	[Fact]
	public void MusicAndSoundTogglesMuteAndSaveTheirChoice ()
	{
		SettingsButton music = Menu (SettingsButton.Type.MusicOff);
		Assert.Equal (SettingsButton.Type.MusicOn, music.type);
		Tap (music);
		Assert.False (SaveSystem.PrefsMusicOn ());
		Assert.True (SoundManager.musicMuted);
		Assert.Equal (0f, Game.Volume);
		Assert.True (music.toggleObject.activeSelf);
		Tap (music);
		Assert.True (SaveSystem.PrefsMusicOn ());
		Assert.False (SoundManager.musicMuted);
		Assert.Equal (1f, Game.Volume);

		SettingsButton sfx = Button (SettingsButton.Type.SfxOn);
		Tap (sfx);
		Assert.False (SaveSystem.PrefsSfxOn ());
		Assert.True (SoundManager.sfxMuted);

		// a new settings screen shows the saved choice
		sfx = Button (SettingsButton.Type.SfxOn);
		Assert.Equal (SettingsButton.Type.SfxOff, sfx.type);
		Assert.True (sfx.toggleObject.activeSelf);
	}

	[Fact]
	public void NextControlTypeStepsToFourThenWrapsToOne ()
	{
		SettingsButton next = Menu (SettingsButton.Type.NextControlType);
		Frames (1);
		Assert.Equal (3, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (3).activeSelf);
		Tap (next);
		Assert.True (Option (4).activeSelf);
		Tap (next);
		Assert.Equal (1, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (1).activeSelf);
		Assert.False (Option (4).activeSelf);
	}

	[Fact]
	public void PreviousControlTypeWrapsFromOneToFour ()
	{
		SettingsButton previous = Menu (SettingsButton.Type.PreviousControlType);
		SaveSystem.SettingsControlTypePref (1);
		Tap (previous);
		Assert.Equal (4, SaveSystem.GetControlTypePrefNumber ());
		Assert.True (Option (4).activeSelf);
	}

	[Fact]
	public void MovementButtonsSwitchTheMovementTypeAndDimTheOtherOne ()
	{
		SettingsButton slider = Menu (SettingsButton.Type.MovementSlider);
		Assert.Equal (1f, slider.GetComponent<tk2dSprite> ().color.a);
		Tap (slider);
		Assert.Equal (1, SaveSystem.GetControlMovementPrefNumber ());
		Assert.Equal (0.5f, slider.GetComponent<tk2dSprite> ().color.a);
		Assert.Equal (1f, slider.toggleObject.GetComponent<tk2dSprite> ().color.a);

		Tap (Button (SettingsButton.Type.MovementDpad));
		Assert.Equal (0, SaveSystem.GetControlMovementPrefNumber ());
	}

	[Fact]
	public void ResetDataAsksFirstAndClearsProgressOnlyOnConfirm ()
	{
		SettingsButton reset = Menu (SettingsButton.Type.ResetData);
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

		// outside the main menu the button hides itself
		Game.game.inMainMenu = false;
		Assert.False (Button (SettingsButton.Type.ResetData).gameObject.activeSelf);
	}
}
