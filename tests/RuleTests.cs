/*
 * Checks CharacterInventory's rules in a loaded scene: an unknown item ID logs an error and
 * changes nothing, and removing the last of an item removes its key.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void TheInventoryCountsKnownItemsOnlyAndDropsEmptyKeys()
	{
		CharacterInventory inventory = null;
		Play.Load(() => inventory = Scenes.MakeCharacter("Holder", null, Vector3.one).GetComponent<CharacterInventory>());
		int changes = 0;
		inventory.OnInventoryChanged += i => changes++;
		string log = Play.Log(() => inventory.AddItem("gem"));
		Assert.Contains("Couldn't find item def: gem", log);
		Assert.Equal(0, inventory.ItemCount("gem"));
		Assert.Equal(0, changes);

		inventory.AddItem("coin");
		inventory.AddItem("coin");
		Assert.Equal(2, inventory.ItemCount("coin"));
		inventory.RemoveItem("coin");
		inventory.RemoveItem("coin");
		Assert.False(inventory.Items.ContainsKey("coin"));
		// Four changes come from two adds and two removes, while the failed gem add fired none.
		Assert.Equal(4, changes);
	}
}
