/*
 * Boots the game from its first scene to the room, then checks the loaded tables, the pet's labels
 * and the written save file. A second test changes a saved game, saves it, and boots again on the
 * same persistentDataPath to check what comes back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootsFromTheLoadingSceneToTheRoomWithTheStartingPet()
	{
		Pet pet = Boot();

		LevelingData data = LevelingData.Instance;
		Assert.Equal(20, data.charaDatas.datas.Count);
		Assert.Equal(8, data.rareDatas.datas.Count);
		Assert.Equal(10, data.sweetDatas.datas.Count);
		Assert.Equal(10, data.levelDatas.datas.Count);
		Assert.Equal(400, data.nameDatas.datas.Count);
		Assert.Equal("ふつうゆっくり", pet.NameLabel.text);
		Assert.Equal("1(0/50)", pet.LevelLabel.text);
		Assert.Equal("0", pet.MoneyLabel.text);
		Assert.True(File.Exists(Application.persistentDataPath + "/savedata"));
		Assert.NotNull(GameObject.Find("Static"));
	}

	[Fact]
	public void AGameSavedAndBootedAgainComesBackTheSame()
	{
		Boot();
		Save.money = 1234;
		Save.level = 3;
		Save.faceId = 5;
		Save.acceId = 219;
		Save.foods = new List<int> { 1, 219 };
		Save.ateFoods = new List<int> { 2, 219 };
		Save.SetCollectionUnlock(5, 6, true);
		Save.SetSweetUnlock(2, true);
		Pet pet = Reboot();

		Assert.Equal(1234, Save.money);
		Assert.Equal(3, Save.level);
		Assert.Equal(5, Save.faceId);
		// Ids of 219, whether set as the accessory or held in both food lists, come back as 19, so
		// values are not simply copied through the reboot; sweetUnlocks also comes back with ten
		// entries, as many as the sweet table has rows.
		Assert.Equal(19, Save.acceId);
		Assert.Equal(new[] { 1, 19 }, Save.foods);
		Assert.Equal(new[] { 2, 19 }, Save.ateFoods);
		Assert.True(Save.GetCollectionUnlock(5, 6));
		Assert.True(Save.GetSweetUnlock(2));
		Assert.Equal(10, Save.sweetUnlocks.Count);
		Assert.Equal("きいろたいよう", pet.NameLabel.text);
		Assert.Equal(2, Object.FindObjectsOfType<Food>().Length);
	}
}
