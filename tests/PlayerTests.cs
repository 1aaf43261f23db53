/*
 * Builds small scenes through Play.Load, each with the UI, one player at spawn and whatever a test
 * adds, and checks the player's character. The tests cover keyboard and click-to-move walking,
 * pickups, the bow, death and respawn, the HUD, healing and the choice of interactable. Load keeps
 * the Player and its Character in fields, which each test reads once the scene's Starts have run.
 * xUnit makes a new instance of the class for each test, so these fields never carry over from one
 * test to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
	// Off the world's origin, which Character takes for "no goal".
	static readonly Vector3 spawn = new Vector3(0, 0, -2);
	Player player;
	Character character;

	/// <summary>
	/// The build action runs inside the scene setup after the UI and the player exist, so anything
	/// it adds is in place before the first Start.
	/// </summary>
	void Load(System.Action build = null)
	{
		Play.Load(() => {
			Scenes.BuildUI();
			player = Scenes.MakePlayer(spawn);
			if (build != null)
			{
				build();
			}
		});
		// The player is only assigned while the scene is built, so its character can be read only
		// after Play.Load returns.
		character = player.character;
	}

	[Fact]
	public void HeldKeysWalkAndTurnTheCharacterAtItsRate()
	{
		Load();
		Animator animator = player.GetComponentInChildren<Animator>();
		// The character moves before the player reads the keys, so it turns from the second frame.
		Input.SetKey(KeyCode.D, true);
		Engine.RunSeconds(2 * Engine.Step);
		// The upper bound is one step of turning at maxRotationSpeed, with 0.01 to spare, so the
		// turn is limited by that rate and is not instant.
		Assert.InRange(Vector3.Angle(Vector3.forward, character.transform.forward), 1, character.maxRotationSpeed * Engine.Step + 0.01f);
		Play.Hold(KeyCode.D, 1);
		Assert.True(character.transform.position.x > 1);
		// From spawn z = -2, the character may drift at most 0.05 in z while walking along +x.
		Assert.InRange(character.transform.position.z, -2.05f, -1.95f);
		Assert.InRange(Vector3.Angle(Vector3.right, character.transform.forward), 0, 1);
		// Just after the key is released the walk parameter is still 1, and two more seconds bring
		// it back to 0.
		Assert.Equal(1, animator.GetInteger("walk"));
		Engine.RunSeconds(2);
		Assert.Equal(0, animator.GetInteger("walk"));
	}

	[Fact]
	public void ClickToMoveWalksToTheMarkerThatHidesOnArrival()
	{
		Load();
		player.clickToMove = true;
		Input.mousePosition = new Vector3(600, 300, 0);
		Play.Hold(KeyCode.Mouse0, 0);
		GameObject marker = Object.FindObjectsOfType<Transform>().Single(t => t.name == "TargetMarker(Clone)").gameObject;
		Vector3 goal = character.GoalPos();
		// A click at (600, 300) has to put the goal more than 3 units along +x, and the marker
		// clone sits exactly on that goal.
		Assert.True(goal.x > 3);
		Assert.Equal(goal, marker.transform.position);
		Engine.RunSeconds(4);
		// After four seconds the character stands within 0.25 of the goal's x, and the marker is
		// hidden once it has arrived.
		Assert.InRange(character.transform.position.x, goal.x - 0.25f, goal.x + 0.25f);
		Assert.False(marker.activeSelf);
	}

	[Fact]
	public void OnlyAControllerThatTakesAPickupGetsIt()
	{
		Character enemy = null;
		Load(() => {
			// The enemy stands on the coin at x = 10 and drops nothing, because its list of drop
			// possibilities is empty; the second coin at (2, 0, -2) lies on the player's path from
			// spawn along +x.
			enemy = Scenes.MakeCharacter("Enemy", null, new Vector3(10, 0, 0), typeof(Enemy)).GetComponent<Character>();
			enemy.GetComponent<Enemy>().dropItemPossibilities = new string[0];
			Scenes.CoinPickup(new Vector3(10, 0, 0));
			Scenes.CoinPickup(new Vector3(2, 0, -2));
		});
		Play.Hold(KeyCode.D, 1);
		Engine.RunFrame();
		// Only the coin at x = 10 remains, and the enemy holds none, so overlapping a pickup is
		// not enough for a character that doesn't take it.
		Assert.Equal(1, character.myInventory.ItemCount("coin"));
		Assert.Equal(new[] { 10f }, Object.FindObjectsOfType<ItemPickup>().Select(p => p.transform.position.x));
		Assert.Equal(0, enemy.myInventory.ItemCount("coin"));
	}

	[Fact]
	public void TheBowAimsShootsAndHitsTheFirstCharacterInItsPath()
	{
		Character first = null, second = null;
		Load(() => {
			first = Scenes.MakeCharacter("First", null, new Vector3(5, 0, -2)).GetComponent<Character>();
			second = Scenes.MakeCharacter("Second", null, new Vector3(8, 0, -2)).GetComponent<Character>();
		});
		Play.Hold(KeyCode.B, 0);
		Assert.Equal(1, character.myInventory.ItemCount("bow"));
		Weapon_Bow bow = (Weapon_Bow)character.myWeapon;
		// Once B has given the bow, its model is hidden and is parented to the bow.
		Assert.False(bow.weaponModel.activeSelf);
		Assert.Same(bow.transform, bow.weaponModel.transform.parent);

		// Once the camera is over the player, the mouse right of the centre aims along +x.
		Engine.RunSeconds(3);
		Input.mousePosition = new Vector3(700, 300, 0);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.RunSeconds(0.5f);
		Assert.True(bow.weaponModel.activeSelf);
		Assert.InRange(Vector3.Angle(Vector3.right, character.transform.forward), 0, 1);
		Input.SetKey(KeyCode.Mouse0, false);
		Engine.RunFrame();
		Arrow arrow = Object.FindObjectOfType<Arrow>();
		Assert.False(bow.weaponModel.activeSelf);

		// The loop waits up to 60 frames for the arrow to hit; the arrow's local position is then
		// recorded so the test can check later that it stays stuck.
		for (int i = 0; i < 60 && first.GetHealth() == 3; i++)
		{
			Engine.RunFrame();
		}
		Vector3 stuck = arrow.transform.localPosition;
		Engine.RunSeconds(0.2f);
		Assert.Equal(2, first.GetHealth());
		// The hit must push the first character past x = 5.5, and the second one at x = 8, behind
		// it, keeps all 3 health.
		Assert.True(first.transform.position.x > 5.5f);
		Engine.RunSeconds(1);
		Assert.Equal(3, second.GetHealth());
		Assert.Same(first.transform, arrow.transform.parent);
		Assert.Equal(stuck, arrow.transform.localPosition);
		Engine.RunSeconds(2);
		// The arrow stays on the first character with an unchanged local position, and is
		// destroyed a few seconds later.
		Assert.False(arrow);

		Play.Hold(KeyCode.B, 0);
		// A second B adds another bow, yet the character keeps a single Weapon component, inactive
		// ones included, and the weapon goes only when the last bow is removed.
		Assert.Same(character.myWeapon, character.GetComponentsInChildren<Weapon>(true).Single());
		character.RemoveItem("bow");
		Assert.True(character.myWeapon);
		character.RemoveItem("bow");
		Assert.False(character.myWeapon);
	}

	[Fact]
	public void DeathDropsTheItemsWithAPickupAndRemovesOnlyNonPlayers()
	{
		Character victim = null;
		Load(() => {
			victim = Scenes.MakeCharacter("Victim", null, new Vector3(5, 0, 5)).GetComponent<Character>();
			victim.GetComponent<CharacterInventory>().editorDefinedItems = new[] {
				new ItemCount { itemID = "coin", count = 2 }, new ItemCount { itemID = "bow", count = 1 } };
		});
		// The victim and the player are checked the same way: each lands on the dead layer, loses
		// its controller and lies flat, with up.y near 0. Any further damage keeps health at 0.
		foreach (Character c in new[] { victim, character })
		{
			c.TakeDamage(new Character.DamageInfo { damage = 3 });
			Assert.True(c.IsDead());
			Assert.Equal(LayerIDs.LAYER_DEAD, c.gameObject.layer);
			Assert.False(c.GetComponent<CharacterController>().enabled);
			Assert.InRange(c.transform.up.y, -0.01f, 0.01f);
			c.TakeDamage(new Character.DamageInfo { damage = 1 });
			Assert.Equal(0, c.GetHealth());
		}
		// Two pickups lie on the ground, the victim's coins have left its inventory, and its bow
		// is still there.
		Assert.Equal(2, Object.FindObjectsOfType<ItemPickup>().Length);
		Assert.Equal(0, victim.myInventory.ItemCount("coin"));
		Assert.Equal(1, victim.myInventory.ItemCount("bow"));
		Assert.Equal(GameState.CurrentGameState.GameOver, GameState.Instance().GetState());
		Assert.Equal("DIED", Play.Find<Text>("Message0").text);

		// The victim is removed between 1.9 and 2.1 seconds after its death, while the dead player
		// remains.
		Engine.RunSeconds(1.9f);
		Assert.True(victim);
		Engine.RunSeconds(0.2f);
		Assert.False(victim);
		Assert.True(character);
	}

	[Fact]
	public void SpaceRespawnsADeadPlayerAtItsSpawnPoint()
	{
		Load();
		// Walking away first means the player dies somewhere other than spawn, so the respawn
		// position has to come from the spawn point.
		Play.Hold(KeyCode.D, 1);
		character.TakeDamage(new Character.DamageInfo { damage = 3 });
		Play.Hold(KeyCode.Space, 0);
		Assert.InRange((character.transform.position - spawn).magnitude, 0, 0.1f);
		Assert.Equal(3, character.GetHealth());
		Assert.Equal(LayerIDs.LAYER_PLAYER, character.gameObject.layer);
		Assert.True(character.GetComponent<CharacterController>().enabled);
		Assert.Equal(string.Empty, Play.Find<Text>("Message0").text);
		Assert.Equal("Health: 3", Play.Find<Text>("Health").text);
		Assert.Equal(GameState.CurrentGameState.Playing, GameState.Instance().GetState());
	}

	[Fact]
	public void TheHudShowsHealthAndOnlyTheOwnerClearsTheMessage()
	{
		Load();
		Text health = Play.Find<Text>("Health");
		Assert.Equal("Health: 3", health.text);
		character.TakeDamage(new Character.DamageInfo { damage = 1 });
		Assert.Equal("Health: 2", health.text);

		// The message is set with 1 as its owner, so DisablePlayerMessage(2) leaves it in place
		// and only DisablePlayerMessage(1) clears both lines.
		player.SetPlayerMessage("first", "second", 1);
		Assert.Equal("first", Play.Find<Text>("Message0").text);
		Assert.Equal("second", Play.Find<Text>("Message1").text);
		player.DisablePlayerMessage(2);
		Assert.Equal("first", Play.Find<Text>("Message0").text);
		player.DisablePlayerMessage(1);
		Assert.Equal(string.Empty, Play.Find<Text>("Message0").text);
		Assert.Equal(string.Empty, Play.Find<Text>("Message1").text);
	}

	[Fact]
	public void AddHealthHealsUpToMaxHealth()
	{
		Load();
		character.TakeDamage(new Character.DamageInfo { damage = 2 });
		// Health goes from 3 to 1 after the damage, then to 2 after the first heal; adding 5 stops
		// at the maximum of 3.
		character.AddHealth(1);
		Assert.Equal(2, character.GetHealth());
		character.AddHealth(5);
		Assert.Equal(3, character.GetHealth());
	}

	[Fact]
	public void TheInteractableAheadBeatsANearerOneBehind()
	{
		// From spawn z = -2, the sign ahead at z = 1 is 3 units away and the one behind at z = -3
		// only 1, yet the one ahead is chosen.
		Load(() => {
			Scenes.MakeSign("Ahead", new Vector3(0, 0, 1));
			Scenes.MakeSign("Behind", new Vector3(0, 0, -3));
		});
		string log = Play.Log(() => Engine.RunSeconds(0.5f));
		Assert.Equal("ActivatePotentialInteractionAhead", log.Trim());
		Transform marker = Object.FindObjectsOfType<Transform>().Single(t => t.name == "TargetMarker(Clone)");
		// The marker is placed 1.5 units above the chosen sign.
		Assert.Equal(new Vector3(0, 1.5f, 1), marker.position);

		// Turning the character around makes the sign behind the chosen one, and Space then starts
		// the interaction with it.
		character.transform.rotation = Quaternion.Euler(0, 180, 0);
		log = Play.Log(() => Engine.RunFrame());
		Assert.Contains("DeactivatePotentialInteractionAhead", log);
		Assert.Contains("ActivatePotentialInteractionBehind", log);
		Assert.Contains("Begin interaction.", Play.Log(() => Play.Hold(KeyCode.Space, 0)));
	}
}
