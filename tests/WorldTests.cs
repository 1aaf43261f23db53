/*
 * Runs scene-level checks on the spawner, enemy AI, NPC trading, camera follow, HueCube colours
 * and trigger forwarding. Load builds the UI, puts the player at x=40 and then runs each test's
 * own setup inside Play.Load. Tests then step the engine by frames or seconds and check positions,
 * text and inventories.
 */
using System.Linq;
using ProBuilder2.Common;
using ProBuilder2.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Set inside Load and read by every test after loading.
	/// </summary>
	Player player;

	void Load(System.Action build)
	{
		Play.Load(() => {
			Scenes.BuildUI();
			player = Scenes.MakePlayer(new Vector3(40, 0, 0));
			build();
		});
	}

	/// <summary>
	/// Returns the Character of every live Enemy; tests call Single() on it to require exactly one.
	/// </summary>
	static Character[] Enemies()
	{
		return Object.FindObjectsOfType<Enemy>().Select(e => e.GetComponent<Character>()).ToArray();
	}

	[Fact]
	public void TheSpawnerKeepsOneCharacterWhileThePlayerIsNear()
	{
		CharacterSpawner spawner = null;
		Load(() => {
			// Under a parent that is moved and turned, the spawner stands at the world's origin.
			GameObject parent = Scenes.Make("Spawners", null, new Vector3(5, 0, 0));
			parent.transform.rotation = Quaternion.Euler(0, 90, 0);
			spawner = Scenes.Make("Spawner", parent, new Vector3(0, 0, -5), typeof(CharacterSpawner)).GetComponent<CharacterSpawner>();
			spawner.characterPrefab = Scenes.MakeEnemyPrefab();
			spawner.respawnDelaySeconds = 8;
		});
		// The player at x=40 is far from the spawner at the origin, and no enemy is expected in
		// six seconds.
		Engine.RunSeconds(6);
		Assert.Empty(Enemies());
		// At x=15 the player is close enough, and one enemy is expected within five seconds, near
		// its spawner.
		player.transform.position = new Vector3(15, 0, 0);
		Engine.RunSeconds(5);
		Character first = Enemies().Single();
		Assert.Same(spawner, first.mySpawner);
		Assert.InRange((first.transform.position - spawner.transform.position).magnitude, 0, 2);
		// Fourteen seconds is longer than the 8-second respawn delay, yet the same enemy must
		// remain while it lives.
		Engine.RunSeconds(14);
		Assert.Same(first, Enemies().Single());
		// After three damage, a different single enemy is expected within four seconds.
		first.TakeDamage(new Character.DamageInfo { damage = 3 });
		Engine.RunSeconds(4);
		Assert.NotSame(first, Enemies().Single());
	}

	[Fact]
	public void TheEnemyWandersChasesAttacksAndGivesUp()
	{
		Character enemy = null;
		Transform spawner = null;
		Load(() => {
			spawner = Scenes.Make("Spawner", null, new Vector3(20, 0, 0)).transform;
			enemy = Object.Instantiate(Scenes.MakeEnemyPrefab(), new Vector3(20, 0, 0), Quaternion.identity);
		});
		// The spawner is added after loading, and spawnRadius is set to 0. Each wander goal is
		// then checked against the spawner's position.
		enemy.SetSpawner(spawner.gameObject.AddComponent<CharacterSpawner>());
		enemy.mySpawner.spawnRadius = 0;
		for (int i = 0; i < 5; i++)
		{
			Engine.RunSeconds(2);
			Assert.InRange((enemy.GoalPos() - spawner.position).magnitude, 0, 10);
		}

		// Puts the player at 85% of MAX_CHASE_DIST along x, inside chase range.
		Vector3 near = enemy.transform.position + new Vector3(Enemy.MAX_CHASE_DIST * 0.85f, 0, 0);
		player.transform.position = near;
		string log = Play.Log(() => {
			// Runs up to 600 frames and stops as soon as the player's health leaves 3.
			for (int i = 0; i < 600 && player.character.GetHealth() == 3; i++)
			{
				Engine.RunFrame();
			}
		});
		Assert.Contains("(sound: attack)", log);
		Assert.Equal(2, player.character.GetHealth());

		Vector3 chased = enemy.GoalPos();
		// Moving the player 20 units farther should end the chase, and the goal returns to within
		// 10 of the spawner.
		player.transform.position = near + new Vector3(20, 0, 0);
		Engine.RunSeconds(1.5f);
		Assert.NotEqual(chased, enemy.GoalPos());
		Assert.InRange((enemy.GoalPos() - spawner.position).magnitude, 0, 10);

		player.transform.position = enemy.transform.position + Vector3.right;
		Engine.RunSeconds(1.5f);
		Assert.InRange((enemy.GoalPos() - player.transform.position).magnitude, 0, 1);
		// With the player at health 2, this three-damage hit is expected to stop the enemy
		// targeting it.
		player.character.TakeDamage(new Character.DamageInfo { damage = 3 });
		Engine.RunSeconds(1.5f);
		Assert.NotEqual(player.transform.position, enemy.GoalPos());
	}

	[Fact]
	public void TheNpcTradesOnceForWhatItAsksFor()
	{
		NPC npc = null;
		Load(() => {
			GameObject g = Scenes.MakeCharacter("Townsperson", null, new Vector3(40, 0, 2), typeof(NPC));
			g.GetComponent<CharacterInventory>().editorDefinedItems = new[] { new ItemCount { itemID = "bow", count = 1 } };
			npc = g.GetComponent<NPC>();
			npc.desiredItems = new[] { new ItemCount { itemID = "coin", count = 2 } };
		});
		// Message0 and Message1 are made by BuildUI, not by this test.
		Text line = Play.Find<Text>("Message0");
		Engine.RunFrame();
		Assert.Equal("Could you bring me: \nCoin(x2)", line.text);

		player.character.TakeItem("coin");
		// One coin of the two asked is not enough, so the trade is refused and no bow is given.
		Play.Hold(KeyCode.Space, 0);
		Assert.Equal("You don't have what I need!", line.text);
		Assert.Equal(0, player.character.myInventory.ItemCount("bow"));

		player.character.TakeItem("coin");
		Play.Hold(KeyCode.Space, 0);
		Assert.Equal("Thanks! Here you go", line.text);
		Assert.Equal(1, player.character.myInventory.ItemCount("bow"));
		Assert.Equal(0, player.character.myInventory.ItemCount("coin"));

		// Once traded, another press gives the plain greeting, and reactivating shows Hello and
		// the prompt.
		Play.Hold(KeyCode.Space, 0);
		Assert.Equal("Good evening!", line.text);
		npc.ActivatePotentialInteraction(player);
		Assert.Equal("Hello!", line.text);
		Assert.Equal("(SPACE to interact)", Play.Find<Text>("Message1").text);
	}

	[Fact]
	public void TheCameraFindsItsTargetByNameAndEasesToIt()
	{
		Load(() => { });
		Transform rig = Object.FindObjectOfType<FollowObject>().transform;
		Engine.RunSeconds(1);
		// One second in, the rig is partway to the player's x=40; five seconds in, it is within
		// 0.5.
		Assert.InRange(rig.position.x, 15, 35);
		Engine.RunSeconds(4);
		Assert.InRange(rig.position.x, 39.5f, 40.5f);
	}

	[Fact]
	public void TheHueCubeGivesEachCornerOneHueOfItsOwn()
	{
		Load(() => Scenes.Make("HueCube", null, Vector3.zero, typeof(HueCube)));
		pb_Object cube = Object.FindObjectOfType<pb_Object>();
		Color[] colors = cube.colors;
		// There are eight shared index groups, one per corner. Every vertex in a group shares one
		// colour, and the eight colours all differ.
		Assert.Equal(8, cube.sharedIndices.Length);
		Assert.All(cube.sharedIndices, g => Assert.Single(g.array.Select(i => colors[i]).Distinct()));
		Assert.Equal(8, cube.sharedIndices.Select(g => colors[g.array[0]]).Distinct().Count());
	}

	[Fact]
	public void AChildsTriggerContactReachesItsParent()
	{
		Load(() => {
			GameObject coin = Scenes.Make("Coin", null, new Vector3(40, 0, 0), typeof(ItemPickup));
			coin.GetComponent<ItemPickup>().itemID = "coin";
			// The trigger collider is on a child of the pickup. The contact must still reach the
			// parent ItemPickup and add one coin.
			Scenes.Make("Trigger", coin, Vector3.zero, typeof(SphereCollider), typeof(PropagateTriggerCollision)).GetComponent<SphereCollider>().isTrigger = true;
		});
		Engine.RunFrame();
		Assert.Equal(1, player.character.myInventory.ItemCount("coin"));
	}
}
