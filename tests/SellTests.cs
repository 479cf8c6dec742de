/*
 * Checks selling the pet from its status dialog. RoomWithPet boots, saves a pet with 100 money and
 * one eaten food, and reboots into the room. OpenStatus presses the status button and waits a
 * frame so the dialog's labels are filled. Sales go through the yes/no dialog into the sell scene
 * and back to a reset pet.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SellTests : GameTest
{
	static Pet RoomWithPet(int faceId, int acceId, int level)
	{
		Boot();
		Save.faceId = faceId;
		Save.acceId = acceId;
		Save.level = level;
		Save.money = 100;
		Save.ateFoods = new List<int> { 1 };
		return Reboot();
	}

	static PetDialog OpenStatus()
	{
		Press("StatusButton/Button");
		Until(() => Find<PetDialog>() != null);
		PlayerLoop.Step();
		return Find<PetDialog>();
	}

	[Fact]
	public void APetSoldFromItsStatusIsPaidForAndStartsOver()
	{
		// A face 9, accessory 9 pet at level 3 is priced at 3,200.
		RoomWithPet(9, 9, 3);
		PetDialog status = OpenStatus();
		Assert.Equal("だいだいゆっくり　レベル3", status.NameLabel.text);
		Assert.Equal("現在の価格：3,200銭", status.PriceLabel.text);
		Assert.Equal("star03", status.Star.sprite.name);
		Assert.True(status.SellButton.interactable);

		Press("PetDialog/SellButton");
		AnswerSelectDialog("ゆっくりを売る", true);
		Until(() => Application.loadedLevelName == "SellScene");
		Until(() => Find<SellDialog>() != null);
		PlayerLoop.Step();
		Assert.Contains("だいだいゆっくりを\n3,200銭で売ったよ！", Find<SellDialog>().MessageLabel.text);
		// 100 saved plus 3,200 from the sale. Face, accessory and level then reset to 0, 0 and 1.
		Assert.Equal(3300, Save.money);
		Assert.Equal(0, Save.faceId);
		Assert.Equal(0, Save.acceId);
		Assert.Equal(1, Save.level);
		Assert.Empty(Save.ateFoods);

		Press("SellDialog/CloseButton");
		Until(() => Application.loadedLevelName == "RoomScene" && Find<Pet>() != null);
		PlayerLoop.Step();
		// Returning to the room from the sell dialog logs an interstitial ad.
		Assert.Contains("[ad] interstitial", Log);
		Assert.Equal("ふつうゆっくり", Find<Pet>().NameLabel.text);
		Assert.Equal("3,300", Find<Pet>().MoneyLabel.text);
	}

	[Fact]
	public void ANoAnswerKeepsThePet()
	{
		RoomWithPet(9, 9, 3);
		OpenStatus();
		Press("PetDialog/SellButton");
		AnswerSelectDialog("ゆっくりを売る", false);
		// After 120 frames the scene has not changed, and the money and level are untouched.
		PlayerLoop.Run(120);

		Assert.Equal("RoomScene", Application.loadedLevelName);
		Assert.Equal(100, Save.money);
		Assert.Equal(3, Save.level);
	}

	[Fact]
	public void ALevelOnePetCannotBeSoldAndTheStatusCloses()
	{
		Boot();
		PetDialog status = OpenStatus();
		// A level 1 pet is priced at 0 and its sell button is disabled.
		Assert.False(status.SellButton.interactable);
		Assert.Equal("現在の価格：0銭", status.PriceLabel.text);

		Press("PetDialog/CloseButton");
		Until(() => status == null, 60);
	}

	[Fact]
	public void AMixedPairIsPricedByBothRaritiesAndResetRefundsIt()
	{
		Pet pet = RoomWithPet(9, 5, 3);
		// Face 9 with accessory 5 at level 3 is priced at 1,200, below the 3,200 of the 9/9 pair.
		Assert.Equal("現在の価格：1,200銭", OpenStatus().PriceLabel.text);

		// Reset pays the same price without the sell scene: 100 + 1,200 = 1,300.
		pet.Reset();
		Assert.Equal(1300, Save.money);
		Assert.Equal(0, Save.faceId);
		Assert.Equal(1, Save.level);
		Assert.Empty(Save.ateFoods);
		Assert.Equal("ふつうゆっくり", pet.NameLabel.text);
	}
}
