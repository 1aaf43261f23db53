// The host's stand-in for the game's three scene files: code that builds what each would hold,
// every script placed and set up as the inspector would set it.
using System;
using ProBuilder2.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the contents of each scene as code. Engine.Load calls these builders with its loading
/// flag set, so no Awake runs until a builder has returned and the whole scene stands.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program passes this name to Engine.Start. It must match a name given to RegisterScene below,
	/// because Engine.Load looks the scene up by name.
	/// </summary>
	public const string First = "Loader";
	// The layer of arrows in flight.
	public const int LAYER_ARROWS = 2;

	/// <summary>
	/// Main calls this before Engine.Start. Loading a scene whose name was never registered fails
	/// on the dictionary lookup in Engine.Load.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(First, () => new GameObject("LevelLoader", typeof(LevelLoader)));
		Engine.RegisterScene("UI", BuildUI);
		Engine.RegisterScene("MainWorld_Scripting", BuildWorld);

		// The project's physics settings: an arrow passes its shooter, the trigger spheres, pickups,
		// the dead and other arrows.
		foreach (int layer in new[] { LAYER_ARROWS, LayerIDs.LAYER_PLAYER, LayerIDs.LAYER_PICKUP_TRIGGERS, LayerIDs.LAYER_PICKUPS, LayerIDs.LAYER_DEAD })
		{
			Physics.IgnoreLayerCollision(LAYER_ARROWS, layer);
		}
	}

	/// <summary>
	/// Passing false to SetParent keeps localPosition relative to the parent. A null parent gives a
	/// root, and a Single load destroys every root together with all its children.
	/// </summary>
	public static GameObject Make(string name, GameObject parent, Vector3 localPosition, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.transform.SetParent(parent ? parent.transform : null, false);
		g.transform.localPosition = localPosition;
		return g;
	}

	/// <summary>
	/// Text is added after the listed components, so it comes last on the object.
	/// </summary>
	public static GameObject Label(string name, GameObject parent, string text, params Type[] components)
	{
		GameObject g = Make(name, parent, Vector3.zero, components);
		g.AddComponent<Text>().text = text;
		return g;
	}

	/// <summary>
	/// Every screen and the HUD sit under the UIScreenManager root, because Program.Show prints
	/// only the Text objects found beneath that manager.
	/// </summary>
	public static void BuildUI()
	{
		GameObject root = new GameObject("UI", typeof(UIScreenManager));
		MakeScreen(root, "Intro", GameState.CurrentGameState.Intro, "OnClick_Intro_Start", "OnClick_Intro_Quit");
		MakeScreen(root, "Paused", GameState.CurrentGameState.Paused, "OnClick_Resume", "OnClick_Pause_Quit");
		MakeScreen(root, "Game Over", GameState.CurrentGameState.GameOver, "OnClick_GameOver_Restart", "OnClick_GameOver_Quit");
		new GameObject("GameState", typeof(GameState));

		GameObject hud = Make("HUD", root, Vector3.zero);
		Label("Health", hud, string.Empty, typeof(UI_HealthDisplay));
		// Makes Message0 and Message1, with messageIndex 0 and 1.
		for (int i = 0; i < 2; i++)
		{
			GameObject message = Label("Message" + i, hud, string.Empty, typeof(UI_PlayerMessage));
			message.GetComponent<UI_PlayerMessage>().textObj = message.GetComponent<Text>();
			message.GetComponent<UI_PlayerMessage>().messageIndex = i;
		}
		UI_InventoryList list = Make("Inventory", hud, Vector3.zero, typeof(UI_InventoryList)).GetComponent<UI_InventoryList>();
		list.itemListParent = Make("Items", list.gameObject, Vector3.zero).transform;
		// As a prefab this is only a template: Engine.Awaken skips prefab roots, so it never gets
		// Awake.
		list.inventoryEntryPrefab = new GameObject("InventoryEntry").MakePrefab();
		Make("iconRoot", list.inventoryEntryPrefab, Vector3.zero);
		Label("label_Count", list.inventoryEntryPrefab, string.Empty);
		UI_LabelUpdater score = Label("Score", hud, string.Empty, typeof(UI_LabelUpdater)).GetComponent<UI_LabelUpdater>();
		score.dataKey = "score";
		score.defaultString = "Score: {0}";
	}

	/// <summary>
	/// Each button is a Label named after its handler, placed under the screen. Program.Click finds
	/// the button by that name, needs a UI_Screen above it, and sends the name to UIScreenManager
	/// as a message.
	/// </summary>
	static void MakeScreen(GameObject root, string title, GameState.CurrentGameState state, params string[] buttons)
	{
		GameObject screen = Label(title, root, title, typeof(UI_Screen));
		screen.GetComponent<UI_Screen>().showForState = state;
		foreach (string handler in buttons)
		{
			Label(handler, screen, "[" + handler + "]");
		}
	}

	/// <summary>
	/// Awake runs only after this builder returns, so the objects here may refer to one another
	/// regardless of the order they are made in.
	/// </summary>
	static void BuildWorld()
	{
		MakeItems();
		MakePlayer(new Vector3(0, 0, -2));
		MakeCamera();
		Make("Spawner", null, new Vector3(8, 0, 8), typeof(CharacterSpawner)).GetComponent<CharacterSpawner>().characterPrefab = MakeEnemyPrefab();

		GameObject npc = MakeCharacter("Townsperson", null, new Vector3(-8, 0, 0), typeof(NPC));
		// Euler(0, 90, 0) turns forward (0, 0, 1) into (1, 0, 0). Standing at x = -8, the
		// townsperson therefore faces the origin.
		npc.transform.rotation = Quaternion.Euler(0, 90, 0);
		// The item IDs here must match the itemID values in MakeItems.
		npc.GetComponent<CharacterInventory>().editorDefinedItems = new[] { new ItemCount { itemID = "bow", count = 1 } };
		npc.GetComponent<NPC>().desiredItems = new[] { new ItemCount { itemID = "coin", count = 2 } };

		MakeSign("Signpost", new Vector3(0, 0, -10));
		Make("HueCube", null, new Vector3(4, 0, -4), typeof(HueCube), typeof(DoColorShift));
		CoinPickup(new Vector3(3, 0, -2));
		CoinPickup(new Vector3(-3, 0, 3));
		CoinPickup(new Vector3(5, 0, -5));
	}

	/// <summary>
	/// The item definitions: a coin that lies about as a pickup, and a bow that shoots arrows.
	/// </summary>
	public static ItemDefinitions MakeItems()
	{
		GameObject coinIcon = Label("CoinIcon", null, "Coin").MakePrefab();
		Make("icon", coinIcon, Vector3.zero);
		GameObject bowIcon = Label("BowIcon", null, "Bow").MakePrefab();
		Make("icon", bowIcon, Vector3.zero);

		// The arrow uses layer 2, so the collision pairs ignored in Register apply to it. Because
		// its rigidbody is kinematic, physics does not move it.
		GameObject arrow = Make("Arrow", null, Vector3.zero, typeof(SphereCollider), typeof(Rigidbody), typeof(Arrow)).MakePrefab();
		arrow.layer = LAYER_ARROWS;
		arrow.GetComponent<SphereCollider>().isTrigger = true;
		arrow.GetComponent<SphereCollider>().radius = 0.1f;
		arrow.GetComponent<Rigidbody>().isKinematic = true;

		Weapon_Bow bow = Make("Bow", null, Vector3.zero, typeof(Weapon_Bow)).MakePrefab().GetComponent<Weapon_Bow>();
		bow.itemID = "bow";
		bow.arrowPrefab = arrow;
		bow.weaponModel = Make("BowModel", bow.gameObject, new Vector3(0, 1, 0.8f));

		ItemDefinitions definitions = new GameObject("ItemDefinitions", typeof(ItemDefinitions), typeof(LayerIDs)).GetComponent<ItemDefinitions>();
		// The coin's spawnPrefab comes from CoinPickup, so dropped coins are set up the same way
		// as the coins placed in the world.
		definitions.items = new[] {
			new ItemDefinition { itemID = "coin", readableName = "Coin", spawnPrefab = CoinPickup(Vector3.zero).MakePrefab(), UIPrefab = coinIcon },
			new ItemDefinition { itemID = "bow", readableName = "Bow", weaponPrefab = bow.gameObject, UIPrefab = bowIcon }
		};
		return definitions;
	}

	public static Player MakePlayer(Vector3 position)
	{
		GameObject player = MakeCharacter("Player", null, position, typeof(Player));
		// Arrows ignore this layer, so a player's own arrows pass through the player.
		player.layer = LayerIDs.LAYER_PLAYER;
		player.GetComponent<Player>().character = player.GetComponent<Character>();
		player.GetComponent<Player>().targetMarkerPrefab = new GameObject("TargetMarker").MakePrefab();
		Make("Model", player, Vector3.zero, typeof(Animator));
		// The child trigger sphere, radius 3, is on the pickup-trigger layer, which arrows also
		// ignore.
		GameObject trigger = Make("InteractionTrigger", player, Vector3.zero, typeof(SphereCollider), typeof(PropagateTriggerCollision));
		trigger.layer = LayerIDs.LAYER_PICKUP_TRIGGERS;
		trigger.GetComponent<SphereCollider>().isTrigger = true;
		trigger.GetComponent<SphereCollider>().radius = 3;
		return player.GetComponent<Player>();
	}

	/// <summary>
	/// The main camera looks straight down from above the player, so the screen's centre is the
	/// player.
	/// </summary>
	public static FollowObject MakeCamera()
	{
		GameObject rig = Make("CameraRig", null, Vector3.zero, typeof(FollowObject));
		// This must match the object name "Player" given in MakePlayer.
		rig.GetComponent<FollowObject>().targetName = "Player";
		// A 90-degree turn about x makes the camera's forward (0, -1, 0), so the ray through the
		// screen centre (400, 300) points straight down.
		Make("Main Camera", rig, new Vector3(0, 15, 0), typeof(Camera)).transform.localRotation = Quaternion.Euler(90, 0, 0);
		return rig.GetComponent<FollowObject>();
	}

	public static Character MakeEnemyPrefab()
	{
		GameObject enemy = MakeCharacter("Enemy", null, Vector3.zero, typeof(Enemy), typeof(AudioSource)).MakePrefab();
		enemy.layer = LayerIDs.LAYER_ENEMIES;
		enemy.GetComponent<Character>().walkSpeed = 5;
		Enemy ai = enemy.GetComponent<Enemy>();
		ai.dropItemPossibilities = new[] { "coin" };
		ai.numDropItemsMin = 1;
		ai.numDropItemsMax = 3;
		ai.attackDistance = 1;
		// The AudioSource stub logs this as "(sound: attack)".
		ai.attackSound = new AudioClip { name = "attack" };
		return enemy.GetComponent<Character>();
	}

	public static InteractableTest MakeSign(string name, Vector3 position)
	{
		GameObject sign = Make(name, null, position, typeof(SphereCollider), typeof(InteractableTest));
		sign.layer = LayerIDs.LAYER_PICKUP_TRIGGERS;
		sign.GetComponent<SphereCollider>().isTrigger = true;
		return sign.GetComponent<InteractableTest>();
	}

	/// <summary>
	/// The controller types are added after Character and CharacterInventory and before the
	/// CharacterController. The inventory starts as an empty array rather than null, and callers
	/// can overwrite it afterwards, as the townsperson does.
	/// </summary>
	public static GameObject MakeCharacter(string name, GameObject parent, Vector3 position, params Type[] controller)
	{
		GameObject g = Make(name, parent, position, typeof(Character), typeof(CharacterInventory));
		foreach (Type t in controller)
		{
			g.AddComponent(t);
		}
		// The controller's center is raised 1 unit above the object's position.
		g.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		g.GetComponent<CharacterInventory>().editorDefinedItems = new ItemCount[0];
		return g;
	}

	public static GameObject CoinPickup(Vector3 position)
	{
		GameObject coin = Make("CoinPickup", null, position, typeof(SphereCollider), typeof(Rigidbody), typeof(ItemPickup));
		// Arrows ignore this layer too.
		coin.layer = LayerIDs.LAYER_PICKUPS;
		coin.GetComponent<SphereCollider>().isTrigger = true;
		coin.GetComponent<ItemPickup>().itemID = "coin";
		return coin;
	}
}
