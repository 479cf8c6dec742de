/*
 * Checks the shop and unlock scenes where sweets are made, unlocked and placed. Row finds the one
 * row component whose index matches, and fails if there is none or several. ShowTab presses a
 * rarity star and runs two frames so the rows rebuild. Placing goes through the yes/no dialog and
 * loads the room with the sweet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static T Row<T>(System.Func<T, int> row, int index) where T : Object
	{
		return Object.FindObjectsOfType<T>().Single(r => row(r) == index);
	}

	static void ShowTab(int rare)
	{
		Press("StarButtons/Star" + rare);
		PlayerLoop.Run(2);
	}

	[Fact]
	public void ASweetIsMadeThenPlacedInTheRoom()
	{
		Boot();
		Save.money = 1000;
		Load("ShopScene");
		ShowTab(3);
		// The chosen tab is saved, and its star button is disabled.
		Assert.Equal(3, Save.shopTabRare);
		Assert.False(Button("StarButtons/Star3").interactable);
		ShopRow row = Row<ShopRow>(r => r.Row, 2);
		Assert.Equal("クッキーを作ろう", row.DescriptionLabel.text);
		Assert.Equal("300\n銭", row.PriceLabel.text);

		row.MakeButton.onClick.Invoke();
		// Making costs 300 (1000 to 700). The row then offers placing at 100.
		Assert.Equal(700, Save.money);
		Assert.True(Save.GetSweetUnlock(2));
		Assert.True(row.PutButton.gameObject.activeSelf);
		Assert.Equal("100\n銭", row.PriceLabel.text);

		row.PutButton.onClick.Invoke();
		AnswerSelectDialog("あまあまを置く", true);
		Until(() => Application.loadedLevelName == "RoomScene" && Find<Sweet>() != null);
		PlayerLoop.Step();
		Assert.Equal(2, Save.sweetId);
		Assert.Equal(600, Save.money);
		// Placing resets the pop timer, so foods pop by the new sweet from now on.
		Assert.True((System.DateTime.Now - Save.lastPopFoodTime.Time).TotalSeconds < 5);
		Assert.Equal("sweet02", Find<Sweet>().GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void WithoutEnoughMoneyNothingIsMadeOrPlaced()
	{
		Boot();
		Save.money = 60;
		Load("ShopScene");
		ShowTab(3);
		ShopRow row = Row<ShopRow>(r => r.Row, 2);
		Assert.False(row.MakeButton.interactable);
		// The handler is called directly as well, so the money check does not rest on the disabled
		// button alone.
		row.OnPushMakeButton();
		Assert.False(Save.GetSweetUnlock(2));

		ShowTab(2);
		Save.money = 40;
		// 40 is short of the row's price, so no dialog is shown and nothing is paid.
		Row<ShopRow>(r => r.Row, 1).OnPushPutButton();
		Assert.DoesNotContain("あまあまを置く", Log);
		Assert.Equal(40, Save.money);
	}

	[Fact]
	public void EachTabListsItsRarityLeavingOutSweetsThatCannotBeBoughtOrHaveAnUnlockCondition()
	{
		Boot();
		Load("ShopScene");
		ShowTab(2);
		// Each rarity tab shows only the sweets listed in the test name, here row 1 in tab 2 and
		// row 7 in tab 8.
		Assert.Equal(new[] { 1 }, Object.FindObjectsOfType<ShopRow>().Select(r => r.Row));
		ShowTab(8);
		Assert.Equal(new[] { 7 }, Object.FindObjectsOfType<ShopRow>().Select(r => r.Row));
	}

	[Fact]
	public void ASweetIsUnlockedByCollectedPairsThenPlaced()
	{
		Boot();
		Save.money = 1000;
		for (int acce = 1; acce <= 3; acce++) Save.SetCollectionUnlock(5, acce, true);
		Load("UnlockScene");
		// Three pairs for face 5 make rows 8 and 9 available.
		Assert.Equal(new[] { 8, 9 }, Object.FindObjectsOfType<UnlockRow>().Select(r => r.Row).OrderBy(r => r));
		UnlockRow row = Row<UnlockRow>(r => r.Row, 9);
		Assert.Equal("きいろ種を3つ集めよう", row.OrderLabel.text);
		Assert.True(row.UnlockButton.interactable);

		row.UnlockButton.onClick.Invoke();
		Assert.True(Save.GetSweetUnlock(9));
		Assert.Equal("300\n銭", row.PriceLabel.text);
		row.PutButton.onClick.Invoke();
		AnswerSelectDialog("あまあまを置く", true);
		Until(() => Application.loadedLevelName == "RoomScene");
		Assert.Equal(9, Save.sweetId);
		// The unlock itself costs nothing. Only the 300 for placing is paid: 1000 - 300 = 700.
		Assert.Equal(700, Save.money);
	}

	[Fact]
	public void FaceZeroCountsEveryFacesPairsAndAnyOtherFaceOnlyItsOwn()
	{
		Boot();
		foreach (int[] pair in new[] { new[] { 5, 1 }, new[] { 5, 2 }, new[] { 1, 1 }, new[] { 2, 2 }, new[] { 3, 3 } }) {
			Save.SetCollectionUnlock(pair[0], pair[1], true);
		}
		Load("UnlockScene");
		Assert.True(Row<UnlockRow>(r => r.Row, 8).UnlockButton.interactable);
		UnlockRow row = Row<UnlockRow>(r => r.Row, 9);
		// Face 5 has two of the three pairs row 9 needs. The pairs of faces 1 to 3 do not count
		// toward it, though they do for row 8.
		Assert.False(row.UnlockButton.interactable);
		row.OnPushUnlockButton();
		Assert.False(Save.GetSweetUnlock(9));
	}
}
