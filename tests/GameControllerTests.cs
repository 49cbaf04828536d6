/*
 * Drives the game pad through the engine's simulated Input and checks that the menus and a level
 * react to it. Each test names a connected pad with SetJoystickNames, except the one that checks a
 * missing pad. The tests then set axes and keys on Input and run frames so the scripts read them.
 * StartLevel runs the menu for one frame before loading the chapter scene, so whatever the menu's
 * start-up stores in PlayerPrefs is there when the level reads it.
 */
using UnityEngine;
using Xunit;

/// <summary>GameController: the game pad through Input, in the menus (GameControllerSelection) and in play (PlayerJoystick).</summary>
public class GameControllerTests : EngineTest
{
	/// <summary>
	/// The first entry of playersInGame is taken as the leader, so this fails if the list is empty.
	/// </summary>
	static Player Leader { get { return Game.game.playersInGame [0].GetComponent<Player> (); } }

	/// <summary>Chapter 1 level 8 (past the tutorial) after a start from the menu (its SaveSystem sets "ControlSetup3"),
	/// waves held.</summary>
	static Player StartLevel ()
	{
		// Set before any scene loads, so the chapter scene built below starts at level 8.
		ScoreSystem.CurrentLevel = 8;
		Scenes.Register ();
		Application.LoadLevel ("menu");
		// One frame lets the menu's start-up run before the chapter scene replaces it.
		Frames (1);
		Application.LoadLevel (Scenes.ChapterScene);
		// Held before the scene's frames run, so no wave acts during the three frames of start-up.
		SpawnController.PauseWave ();
		Frames (3);
		return Leader;
	}

	/// <summary>
	/// Holds the axis for ten frames, a third of a second at 30 frames a second, then releases it
	/// and runs one more frame so the release is read before the next input.
	/// </summary>
	static void Press (string axis, float value)
	{
		Input.SetAxis (axis, value);
		Engine.Run (10, 1f / 30f);
		Input.SetAxis (axis, 0f);
		Engine.Run (1, 1f / 30f);
	}

	/// <summary>
	/// The selection marker is a child named Selection under the level's object, so a level counts
	/// as marked while that path resolves.
	/// </summary>
	static bool Marked (string level) { return GameObject.Find (level + "/Selection") != null; }

	[Fact]
	public void InTheMenuThePadTurnsTheChapterPagesOpensAChapterAndPressesALevel ()
	{
		Input.SetJoystickNames ("Pad");
		bool loaded = false;
		// The chapter scene is registered with a callback that only records the load, so pressing
		// a level can be checked without building the level.
		Engine.RegisterScene (Scenes.ChapterScene, delegate { loaded = true; });
		MainMenu menu = MenuScene.Build ();
		Scroller scroller = menu.scroller.GetComponent<Scroller> ();
		Assert.True (GameObject.Find ("ScrollerSelectionBrackets") != null);
		// Right on the X axis turns to page 1, and left turns back to page 0.
		Press (GameController.axisX, 1f);
		Assert.Equal (1, scroller.CurrentPage ());
		Press (GameController.axisX, -1f);
		Assert.Equal (0, scroller.CurrentPage ());

		// Button A is pressed and released over two frames, which opens the chapter with its level
		// buttons shown and Level_1 marked.
		Input.SetKey (GameController.buttonA, true);
		Frames (1);
		Input.SetKey (GameController.buttonA, false);
		Frames (1);
		Assert.True (menu.levelButtons.activeSelf);
		Assert.True (Marked ("Level_1"));
		// Down on Y (negative) moves the mark from Level_1 to Level_2, and up brings it back.
		Press (GameController.axisY, -1f);
		Assert.True (Marked ("Level_2"));
		Assert.False (Marked ("Level_1"));
		Press (GameController.axisY, 1f);
		Assert.True (Marked ("Level_1"));

		// A is held for two frames with no release, and the load callback and CurrentLevel 1 show
		// that Level_1 was pressed.
		Input.SetKey (GameController.buttonA, true);
		Frames (2);
		Assert.True (loaded);
		Assert.Equal (1, ScoreSystem.CurrentLevel);
	}

	[Fact]
	public void InPlayThePadsRightAndJumpDriveTheLeaderAndItsPauseOpensThePauseScreen ()
	{
		Input.SetJoystickNames ("Pad");
		Player p = StartLevel ();
		Assert.Equal ("ControlSetup3", PlayerPrefs.GetString ("Control_Setup_Type"));
		float x0 = p.transform.position.x;

		// The axis is held for 15 frames, half a second, and the leader must move more than 30
		// units right and face right.
		Input.SetAxis (GameController.axisX, 1f);
		Frames (15);
		Assert.True (p.transform.position.x > x0 + 30, "x " + p.transform.position.x);
		Assert.False (p.playerFacingLeft);
		// After the release, two frames let the leader stop, and the next five must leave x
		// unchanged.
		Input.SetAxis (GameController.axisX, 0f);
		Frames (2);
		float x1 = p.transform.position.x;
		Frames (5);
		Assert.Equal (x1, p.transform.position.x);

		// B is the jump: six frames lift the leader more than 20 above the spawn point.
		Input.SetKey (GameController.buttonB, true);
		Frames (6);
		Assert.True (p.transform.position.y > Scenes.SpawnPoint.y + 20, "y " + p.transform.position.y);
		Input.SetKey (GameController.buttonB, false);

		Assert.False (Game.game.pauseScreen.activeSelf);
		// The pause button opens the pause screen in a single frame.
		Input.SetKey (GameController.buttonPause, true);
		Frames (1);
		Assert.True (Game.game.pauseScreen.activeSelf);
		Assert.True (Game.isPaused ());
	}

	[Fact]
	public void WithNoPadConnectedPadInputIsIgnored ()
	{
		Player p = StartLevel ();
		// No joystick names were set in this test, so the game reports no controller.
		Assert.False (GameController.UsingController ());
		float x0 = p.transform.position.x;

		// the pad's axis says right and its pause button is down, but no pad is connected
		Input.SetAxis (GameController.axisX, 1f);
		Input.SetKey (GameController.buttonPause, true);
		Frames (15);
		Assert.Equal (x0, p.transform.position.x);
		Assert.False (Game.game.pauseScreen.activeSelf);
	}

	[Fact]
	public void TheRightStickPressesTheSelectedItemsUIEvent ()
	{
		Input.SetJoystickNames ("Pad");
		StartLevel ();
		// The power-up shelf must be showing, since the right stick acts on its selected item.
		Assert.True (Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpShelfGroup.activeInHierarchy);
		Frames (1);

		// Negative right Y for one frame presses the selected shelf item, the pause item here, so
		// the pause screen opens.
		Input.SetAxis (GameController.axisRightY, -1f);
		Frames (1);
		Assert.True (Game.game.pauseScreen.activeSelf);
		Assert.True (Game.isPaused ());

		// a second press of the pause item closes the pause screen
		UIEvent pause = GameObject.Find ("Pause/Button").GetComponent<UIEvent> ();
		// OnPress true then false is a full tap of the same UIEvent, and it toggles the pause off.
		pause.OnPress (true);
		pause.OnPress (false);
		Assert.False (Game.game.pauseScreen.activeSelf);
		Assert.False (Game.isPaused ());
	}
}
