using UnityEngine;
using Xunit;

/// <summary>GameController: the game pad through Input, in the menus (GameControllerSelection) and in play (PlayerJoystick).</summary>
public class GameControllerTests : EngineTest
{
	static Player Leader { get { return Game.game.playersInGame [0].GetComponent<Player> (); } }

	/// <summary>Chapter 1 level 4 after a start (SaveSystem sets "ControlSetup3"), waves held.</summary>
	static Player StartLevel ()
	{
		ScoreSystem.CurrentLevel = 4;
		Build (delegate {
			Scenes.Obj ("SaveSystem").AddComponent<SaveSystem> ();
			Scenes.Chapter ();
		});
		SpawnController.PauseWave ();
		Frames (3);
		return Leader;
	}

	[Fact]
	public void InAMenuThePadsDownMovesToTheNextButtonAndAClicksIt ()
	{
		Input.SetJoystickNames ("Pad");
		GameObject screen = null;
		Build (delegate {
			Scenes.Menu ();
			screen = Scenes.Obj ("CNMenu");
			screen.SetActive (false);
			GameControllerSelection selection = screen.AddComponent<GameControllerSelection> ();
			// a type of its own, so the menu's other selection (type None) stays out of it
			selection.selectionType = GameControllerSelection.ControllerSelectionType.SettingsScreen;
			foreach (string name in new [] { "achievements", "settings" }) {
				GameObject button = MenuScene.Button<CNMenuButton> (name, screen);
				selection.selections.Add (Scenes.Obj ("Brackets", button).transform);
			}
		});
		Build (delegate {
			MainMenu.menu.SettingsScreen = Scenes.Obj ("SettingsScreen");
			MainMenu.menu.SettingsScreen.SetActive (false);
		});
		Frames (1);
		screen.SetActive (true);
		Frames (1);
		Assert.True (GameObject.Find ("achievements/Brackets") != null);
		Assert.True (GameObject.Find ("settings/Brackets") == null);

		Input.SetAxis (GameController.axisY, -1f);
		Frames (1);
		Input.SetAxis (GameController.axisY, 0f);
		Frames (1);
		Assert.True (GameObject.Find ("achievements/Brackets") == null);
		Assert.True (GameObject.Find ("settings/Brackets") != null);
		Assert.False (MainMenu.menu.SettingsScreen.activeSelf);

		Input.SetKey (GameController.buttonA, true);
		Frames (1);
		Assert.True (MainMenu.menu.SettingsScreen.activeSelf);
	}

	[Fact]
	public void InPlayThePadsRightAndJumpDriveTheLeaderAndItsPauseOpensThePauseScreen ()
	{
		Input.SetJoystickNames ("Pad");
		Player p = StartLevel ();
		Assert.Equal ("ControlSetup3", PlayerPrefs.GetString ("Control_Setup_Type"));
		float x0 = p.transform.position.x;

		Input.SetAxis (GameController.axisX, 1f);
		Frames (15);
		Assert.True (p.transform.position.x > x0 + 30, "x " + p.transform.position.x);
		Assert.False (p.playerFacingLeft);
		Input.SetAxis (GameController.axisX, 0f);
		Frames (2);
		float x1 = p.transform.position.x;
		Frames (5);
		Assert.Equal (x1, p.transform.position.x);

		Input.SetKey (GameController.buttonB, true);
		Frames (6);
		Assert.True (p.transform.position.y > Scenes.SpawnPoint.y + 20, "y " + p.transform.position.y);
		Input.SetKey (GameController.buttonB, false);

		Assert.False (Game.game.pauseScreen.activeSelf);
		Input.SetKey (GameController.buttonPause, true);
		Frames (1);
		Assert.True (Game.game.pauseScreen.activeSelf);
		Assert.True (Game.isPaused ());
	}

	[Fact]
	public void WithNoPadTheTouchPadsDriveTheLeaderAndPadInputIsIgnored ()
	{
		Player p = StartLevel ();
		Assert.False (GameController.UsingController ());
		float x0 = p.transform.position.x;

		// the pad's axis says right (no pad connected), the move pad's finger says left
		Input.SetAxis (GameController.axisX, 1f);
		Input.SetKey (GameController.buttonPause, true);
		Input.SetTouches (new Touch (0, new Vector2 (300, 100), TouchPhase.Began));
		Frames (1);
		Input.SetTouches (new Touch (0, new Vector2 (250, 100), TouchPhase.Moved));
		Frames (15);
		Assert.True (p.transform.position.x < x0 - 30, "x " + p.transform.position.x);
		Assert.True (p.playerFacingLeft);
		Assert.False (Game.game.pauseScreen.activeSelf);
	}

	[Fact]
	public void TheRightStickPressesTheSelectedItemsUIEvent ()
	{
		Input.SetJoystickNames ("Pad");
		StartLevel ();
		GameObject shelf = null;
		Build (delegate {
			shelf = Scenes.Obj ("Shelf");
			shelf.SetActive (false);
			GameControllerSelection selection = shelf.AddComponent<GameControllerSelection> ();
			selection.selectionType = GameControllerSelection.ControllerSelectionType.PowerUpShelf;
			GameObject item = Scenes.Obj ("PauseItem", shelf);
			selection.selections.Add (Scenes.Obj ("Brackets", item).transform);
			Scenes.Obj ("Button", item).AddComponent<UIEvent> ().type = UIEvent.Type.Pause;
		});
		shelf.SetActive (true);
		Frames (1);

		Input.SetAxis (GameController.axisRightY, -1f);
		Frames (1);
		Assert.True (Game.game.pauseScreen.activeSelf);
		Assert.True (Game.isPaused ());
	}
}
