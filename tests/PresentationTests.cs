/*
 * Checks visual feedback: shop card tints for locked and unlocked characters, achievement banners
 * and their queue, the camera following the leader and its visible extents, and an enemy's white
 * flash when hit. Tint reads a card's model color; the other tests build the menu or level 8 and
 * step frames before reading banners, materials or the camera.
 */
using UnityEngine;
using Xunit;

/// <summary>Effects, CameraFollow and AchievementBanner, through the shop cards, the menu and the level.</summary>
public class PresentationTests : EngineTest
{
	static Color Tint (string card)
	{
		// The card is found by name, then its Group/PlayerModel child; Renderer.material gives
		// that renderer's own material, whose _TintColor is returned.
		return GameObject.Find (card).transform.Find ("Group/PlayerModel").GetComponent<Renderer> ().material.GetColor ("_TintColor");
	}

	[Fact]
	public void ALockedCharactersCardIsABlackSilhouetteUntilItUnlocks ()
	{
		Build (Scenes.Menu);
		Frames (1);
		// The upgrade shop is turned on and one frame stepped, so the cards have set their tints.
		Game.game.shopUpgrades.SetActive (true);
		Frames (1);
		Assert.Equal (0f, Tint ("Mordecai").a);
		// An unlocked card has a clear tint (alpha 0); a locked one is tinted opaque black.
		Assert.Equal (new Color (0f, 0f, 0f, 1f), Tint ("Pops"));

		// The unlock shows without a frame step: the tint clears and the card's New marker
		// appears.
		SaveSystem.UnlockCharacter ("Pops");
		Assert.Equal (0f, Tint ("Pops").a);
		Assert.True (GameObject.Find ("Pops/New").activeSelf);
	}

	[Fact]
	public void AnUnlockedAchievementShowsItsBannerAndItsEndShowsTheNextQueuedOne ()
	{
		Build (Scenes.Menu);
		Frames (2);

		SaveSystem.UnlockAchievementId (SaveSystem.RSGT_thepower);
		SaveSystem.UnlockAchievementId (SaveSystem.RSGT_sweetkicks);
		AchievementBanner[] banners = Object.FindObjectsOfType<AchievementBanner> ();
		// Two unlocks show one banner, for the first, while the queue counts both.
		Assert.Single (banners);
		Assert.Equal (SaveSystem.RSGT_thepower, banners [0].achievementId);
		Assert.Equal (SaveSystem.AchievementTitleForId (SaveSystem.RSGT_thepower), banners [0].titleText.text);
		Assert.Equal (SaveSystem.AchievementTextForId (SaveSystem.RSGT_thepower), banners [0].descriptionText.text);
		Assert.NotEqual (banners [0].titleText.text, SaveSystem.AchievementTitleForId (SaveSystem.RSGT_sweetkicks));
		Assert.Equal (2, SaveSystem.AchievementQueueCount ());

		// The clip's finish callback is called directly and the banner destroyed; a frame later
		// the queue holds one and the next banner shows the second achievement.
		banners [0].transform.Find ("Clip").GetComponent<AnimationCallback> ().FinishedAchievementBanner ();
		Object.Destroy (banners [0].gameObject);
		Frames (1);
		Assert.Equal (1, SaveSystem.AchievementQueueCount ());
		banners = Object.FindObjectsOfType<AchievementBanner> ();
		Assert.Single (banners);
		Assert.Equal (SaveSystem.RSGT_sweetkicks, banners [0].achievementId);
		Assert.Equal (SaveSystem.AchievementTitleForId (SaveSystem.RSGT_sweetkicks), banners [0].titleText.text);
	}

	[Fact]
	public void TheCameraFollowsTheLeaderAsItMoves ()
	{
		ScoreSystem.CurrentLevel = 8;
		Build (Scenes.Chapter);
		SpawnController.PauseWave ();
		Frames (3);
		Transform leader = Game.game.playersInGame [0];
		Camera cam = Camera.main;
		Assert.Same (leader.gameObject, cam.GetComponent<CameraFollow> ().player);
		float y = cam.transform.position.y;
		Assert.Equal (leader.position.x, cam.transform.position.x);

		// The leader is moved 80 units right directly; after one frame the camera's x matches it
		// and its y is unchanged.
		leader.position += new Vector3 (80, 0, 0);
		Frames (1);
		Assert.Equal (leader.position.x, cam.transform.position.x);
		Assert.Equal (y, cam.transform.position.y);
		// the visible area, which the keyboard power-up places itself by: 2 x 160 high at 1136 x 640
		Rect view = cam.GetComponent<CameraFollow> ().screenExtents;
		// 320 × 1136 / 640 = 568 units wide.
		Assert.Equal (320f * 1136f / 640f, view.width, 2);
		// The extents are centred on the leader, so the left edge sits at x − 284.
		Assert.Equal (leader.position.x - view.width / 2f, view.x, 2);
	}

	[Fact]
	public void AHitEnemyFlashesWhiteForAMomentThenShowsItsOwnColours ()
	{
		ScoreSystem.CurrentLevel = 8;
		Build (Scenes.Chapter);
		SpawnController.PauseWave ();
		Frames (2);
		Transform prefab = Game.game.spawnController.NPCPrefabFromType (NPC.Type.GhostIce);
		NPC npc = ((Transform)Object.Instantiate (prefab, new Vector3 (300, 20, 0), Quaternion.identity)).GetComponent<NPC> ();
		npc.prototype = false;
		npc.health = 300;
		Frames (1);
		Material m = npc.GetComponent<Effects> ().renderers [0].material;

		// Hit (10, false) takes 300 to 290 and tints the material white at once; six frames later
		// the tint's alpha is back to 0.
		npc.Hit (10, false);
		Assert.Equal (290, npc.health);
		Assert.Equal (Color.white, m.GetColor ("_TintColor"));
		Frames (6);
		Assert.Equal (0f, m.GetColor ("_TintColor").a);
	}
}
