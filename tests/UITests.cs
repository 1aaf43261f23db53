/*
 * Checks that UI text follows game state. The inventory list shows a name row and a count row for
 * each held item once a frame has run, and data labels show their key until UpdateData gives that
 * key a value.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests
{
	[Fact]
	public void TheInventoryListHasOneEntryAnItemWithItsCount()
	{
		Player player = null;
		Play.Load(() => {
			Scenes.BuildUI();
			player = Scenes.MakePlayer(new Vector3(0, 0, -2));
		});
		Character c = player.character;
		c.TakeItem("coin");
		c.TakeItem("bow");
		c.TakeItem("coin");
		Engine.RunFrame();
		Transform items = GameObject.Find("Items").transform;
		// Passing false leaves out inactive Text children, so only the rows on show are compared.
		string[] Entries() => items.GetComponentsInChildren<Text>(false).Select(t => t.text).ToArray();
		Assert.Equal(new[] { "Coin", "2", "Bow", "1" }, Entries());

		c.RemoveItem("coin");
		c.RemoveItem("coin");
		Engine.RunFrame();
		Assert.Equal(new[] { "Bow", "1" }, Entries());
	}

	[Fact]
	public void DataLabelsShowTheirKeyAndLateOnesGetItAtOnce()
	{
		Play.Load(() => {
			Scenes.BuildUI();
			UI_LabelUpdater plain = Scenes.Label("Lives", null, "lives", typeof(UI_LabelUpdater)).GetComponent<UI_LabelUpdater>();
			plain.dataKey = "lives";
		});
		UIScreenManager.Instance().UpdateData("score", 5);
		// The Score label comes from BuildUI, not this test, and it shows a prefix before the
		// value.
		Assert.Equal("Score: 5", Play.Find<Text>("Score").text);
		Assert.Equal("lives", Play.Find<Text>("Lives").text);
		UIScreenManager.Instance().UpdateData("lives", 2);
		Assert.Equal("2", Play.Find<Text>("Lives").text);

		// This label is made after score was set to 5 and starts with empty text. One frame later
		// it is expected to show that value.
		Scenes.Label("Late", null, string.Empty, typeof(UI_LabelUpdater)).GetComponent<UI_LabelUpdater>().dataKey = "score";
		Engine.RunFrame();
		Assert.Equal("5", Play.Find<Text>("Late").text);
	}
}
