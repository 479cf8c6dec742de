/*
 * Drives the room scene through the shared GameTest harness to check what the pet and its foods
 * do. Each test sets fields on Save after Boot, then Reboot rebuilds the room from that save, or
 * it steps the player loop directly. Foods are found in the scene and driven through their
 * TouchUpDrag handlers with synthetic pointer events. Assertions read back Save, label texts, the
 * Log and scene objects. The evolution and review tests wait with Until until a dialog scene has
 * loaded before they press anything in it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RoomTests : GameTest
{
	/// <summary>
	/// Re-queried on every read, so destroyed foods drop out and newly popped ones appear.
	/// </summary>
	static Food[] Foods { get { return Object.FindObjectsOfType<Food>(); } }

	static void Tap(Food food)
	{
		// A press and release with no movement counts as a tap, which sends the pet to eat the
		// food.
		var touch = food.GetComponent<TouchUpDrag>();
		var press = new PointerEventData();
		touch.OnPointerDown(press);
		touch.OnPointerUp(press);
	}

	static void DragOut(Food food)
	{
		var touch = food.GetComponent<TouchUpDrag>();
		var press = new PointerEventData();
		touch.OnPointerDown(press);
		// Moving the pointer to x = 30 before the drag and release carries the food out of the
		// room, which sells it.
		press.position = new Vector2(30, 0);
		touch.OnDrag(press);
		touch.OnPointerUp(press);
	}

	/// <summary>A room whose save holds these foods, restored on boot.</summary>
	static Pet RoomWithFoods(params int[] foods)
	{
		Boot();
		// Set between the two boots so the foods are restored from the save rather than popped.
		Save.foods = foods.ToList();
		return Reboot();
	}

	/// <summary>A pet of that kind, having eaten these nine foods, is fed a tenth (of kind 9) and
	/// evolves.</summary>
	static Pet EvolveOnATenthFood(int kind, params int[] eaten)
	{
		Boot();
		Save.faceId = kind;
		Save.acceId = kind;
		Save.ateFoods = eaten.ToList();
		// A single food of kind 9 on the floor, so the tap in this helper always hits it.
		Save.foods = new List<int> { 9 };
		Pet pet = Reboot();
		Tap(Foods.Single());
		// Returns only once the tenth food has been eaten and the evolution dialog has loaded.
		Until(() => Find<EvolutionDialog>() != null);
		return pet;
	}

	[Fact]
	public void TheRoomShowsThePetAndItsSavedFoodsWander()
	{
		Boot();
		Save.faceId = 5;
		Save.acceId = 6;
		Save.level = 2;
		Save.money = 12345;
		Save.ateFoods = new List<int> { 1, 2 };
		Save.foods = new List<int> { 1, 2, 3 };
		Pet pet = Reboot();

		// The name label is built from the saved face and accessory ids, here 5 and 6.
		Assert.Equal("きいろみどり", pet.NameLabel.text);
		Assert.Equal("2(10/60)", pet.LevelLabel.text);
		Assert.Equal("12,345", pet.MoneyLabel.text);
		// The how-to prompt is logged exactly once on this boot, and the tutorial flag in the save
		// is then set to 1.
		Assert.Single(Regex.Matches(Log, "あそびかた"));
		Assert.Equal(1, Save.tutorial);

		Food[] foods = Foods;
		Assert.Equal(3, foods.Length);
		// Each food's targets are recorded so the test can tell when it has picked a new place to
		// walk to.
		var targets = foods.ToDictionary(f => f, f => new List<Vector3> { f.GetComponent<MoveTo>().TargetPosition });
		for (int frame = 0; frame < 1500; frame++) {
			PlayerLoop.Step();
			foreach (Food food in foods) {
				Vector3 p = food.transform.position, target = food.GetComponent<MoveTo>().TargetPosition;
				bool sameTarget = target.Equals(targets[food].Last());
				if (!sameTarget) targets[food].Add(target);
				// Foods never leave the box from 40 to 600 in x and 100 to 450 in y.
				Assert.InRange(p.x, 40, 600);
				Assert.InRange(p.y, 100, 450);
				Transform chara = food.transform.Find("Chara");
				// The sprite faces its heading. It is mirrored (x scale below 0) while the food
				// walks right toward its target. The check is skipped on the frame a new target
				// appears and once the food has reached the target's x.
				if (sameTarget && p.x != target.x) Assert.Equal(p.x < target.x, chara.localScale.x < 0);
				// Lower foods draw on top: y = 100 gives order 19000, and y = 450 gives 15500.
				Assert.Equal((int)((2000 - p.y) * 10), chara.GetComponent<SpriteRenderer>().sortingOrder);
			}
		}
		// A count of three means the first target plus at least two later ones within the 1500
		// frames.
		Assert.All(foods, f => Assert.True(targets[f].Count >= 3, "each food walks again after its first walk"));
	}

	[Fact]
	public void FoodPopsByThePlacedSweetAndTheSweetRunsOut()
	{
		Boot();
		Save.sweetId = 2;
		// The sweet was just placed, and the last pop was 31 seconds ago, so a food pops within
		// two frames.
		Save.lastSweetTime.Time = System.DateTime.Now;
		Save.lastPopFoodTime.Time = System.DateTime.Now.AddSeconds(-31);
		PlayerLoop.Run(2);

		Assert.Single(Foods);
		Assert.Single(Save.foods);
		SweetManager sweets = Find<SweetManager>();
		// The sweet lasts ten minutes. Either reading is accepted because a second may tick
		// between setting the time and reading the label.
		Assert.Matches("^(9:59|10:00)$", sweets.TimeLabel.text);
		Assert.False(sweets.Arrow.gameObject.activeSelf);

		// Moving the placement back 601 seconds makes the sweet run out on the next frame. The id
		// resets to 0, the timer text empties, and the arrow to the shop is shown.
		Save.lastSweetTime.Time = System.DateTime.Now.AddSeconds(-601);
		PlayerLoop.Step();
		Assert.Equal(0, Save.sweetId);
		Assert.Equal(string.Empty, sweets.TimeLabel.text);
		Assert.True(sweets.Arrow.gameObject.activeSelf);

		Press("Arrow/ArrowButton");
		Until(() => Application.loadedLevelName == "ShopScene");
	}

	[Fact]
	public void PoppedFoodIsOfALowerRarityOrTheSweetsSpecialKind()
	{
		Boot();
		Save.sweetId = 3;
		SweetManager sweets = Find<SweetManager>();
		// PopFood is called directly 25 times. Every id must be 9 or below rarity 4, and at least
		// one of each must appear.
		for (int i = 0; i < 25; i++) sweets.PopFood();

		Assert.All(Save.foods, id => Assert.True(id == 9 || LevelingData.Instance.GetCharaData(id).rare < 4));
		Assert.Contains(9, Save.foods);
		Assert.Contains(Save.foods, id => id != 9);
	}

	[Fact]
	public void ThirtyFoodsStopThePopping()
	{
		Boot();
		Save.foods = Enumerable.Repeat(1, 30).ToList();
		// An hour overdue, yet with 30 foods saved none pops. The pop timer is still moved to now.
		Save.lastPopFoodTime.Time = System.DateTime.Now.AddHours(-1);
		PlayerLoop.Run(2);

		Assert.Equal(30, Save.foods.Count);
		Assert.Empty(Foods);
		Assert.True((System.DateTime.Now - Save.lastPopFoodTime.Time).TotalSeconds < 5);
	}

	[Fact]
	public void ATappedFoodIsWalkedToAndEaten()
	{
		Pet pet = RoomWithFoods(3);
		Food food = Foods.Single();
		Tap(food);

		Until(() => food == null);
		Assert.Equal(new[] { 3 }, Save.ateFoods);
		Assert.Empty(Save.foods);
		// One food of kind 3 at level 1 moves the label from 1(0/50) to 1(5/50).
		Assert.Equal("1(5/50)", pet.LevelLabel.text);
		Assert.Contains("Eat", pet.GetComponent<Animator>().triggers);

		// After the reboot the food is not restored from the save.
		Reboot();
		Assert.Equal(new[] { 3 }, Save.ateFoods);
		Assert.Empty(Foods);
	}

	[Fact]
	public void ThePetEvolvesAtItsLevelsExp()
	{
		// Nine foods of kind 9 plus the tenth bring a kind-0 pet to level 2. Face and accessory
		// both become 9, the eaten list is cleared and pair (9,9) is unlocked.
		Pet pet = EvolveOnATenthFood(0, Enumerable.Repeat(9, 9).ToArray());
		Assert.Equal(9, Save.faceId);
		Assert.Equal(9, Save.acceId);
		Assert.Equal(2, Save.level);
		Assert.Empty(Save.ateFoods);
		Assert.True(Save.GetCollectionUnlock(9, 9));
		Assert.Equal("だいだいゆっくり", pet.NameLabel.text);
		EvolutionDialog dialog = Find<EvolutionDialog>();
		// The dialog text is filled in a frame after the dialog is found.
		PlayerLoop.Step();
		Assert.Equal("ゆっくりは成長して\nレベル2\nだいだいゆっくり\nになった！", dialog.Message.text);
		Assert.Equal("star03", dialog.Star.sprite.name);

		Press("EvolutionDialog/CloseButton");
		Until(() => dialog == null);
		Assert.DoesNotContain("showReviewAlert", Log);
	}

	[Fact]
	public void TheFaceOnlyTurnsRarerAndTheAccessoryComesFromAnotherEatenKind()
	{
		// The eaten kinds are 5 five times and 9 five times, counting the tenth. The face stays 9
		// while the accessory takes kind 5.
		EvolveOnATenthFood(9, 5, 5, 5, 5, 5, 9, 9, 9, 9);
		Assert.Equal(9, Save.faceId);
		Assert.Equal(5, Save.acceId);
	}

	[Fact]
	public void ClosingTheEvolutionDialogAsksForAReviewOnlyPastTenPairs()
	{
		Boot();
		// Ten pairs unlocked for face 1 are not enough for closing the dialog to ask for a review.
		for (int acce = 0; acce < 10; acce++) Save.SetCollectionUnlock(1, acce, true);
		Application.LoadLevelAdditive("EvolutionDialog");
		Until(() => Find<EvolutionDialog>() != null);
		Press("EvolutionDialog/CloseButton");
		Until(() => Find<EvolutionDialog>() == null);
		Assert.DoesNotContain("showReviewAlert", Log);

		Save.SetCollectionUnlock(2, 0, true);
		Application.LoadLevelAdditive("EvolutionDialog");
		Until(() => Find<EvolutionDialog>() != null);
		Press("EvolutionDialog/CloseButton");
		// The completion id is read from the logged review request. It is empty if the request was
		// not logged.
		string id = Regex.Match(Log, @"showReviewAlert\((\d+), レビューのお願い").Groups[1].Value;
		Assert.NotEqual(string.Empty, id);

		// A successful review reply with that id pushes the last pop time back by more than 9000
		// minutes.
		Find<OsAdapter>().didReview("{\"complationId\":" + id + ",\"isSuccess\":true}");
		Assert.True((System.DateTime.Now - Save.lastPopFoodTime.Time).TotalMinutes > 9000);
	}

	[Fact]
	public void ASavedAccessoryWithNoTableRowStillLaysOutThePetAndItsDialogs()
	{
		Boot();
		// Accessory 99 has no row in the table. The level label, both dialogs and the sell scene
		// must still lay out, with the mouth sprite disabled.
		Save.acceId = 99;
		Pet pet = Reboot();
		Assert.Equal("1(0/50)", pet.LevelLabel.text);

		Press("StatusButton/Button");
		Until(() => Find<PetDialog>() != null);
		PlayerLoop.Step();
		Assert.False(Find<PetDialog>().CharaMouth.enabled);

		Application.LoadLevelAdditive("EvolutionDialog");
		Until(() => Find<EvolutionDialog>() != null);
		PlayerLoop.Step();
		Assert.False(Find<EvolutionDialog>().CharaMouth.enabled);
		Assert.Equal(0.5f, Find<EvolutionDialog>().CharaBack.transform.localScale.x);

		Load("SellScene");
		Assert.Equal("1(0/50)", Find<SellChara>().LevelLabel.text);
	}

	[Fact]
	public void ADraggedOutFoodIsSoldOnce()
	{
		Pet pet = RoomWithFoods(3);
		Food food = Foods.Single();
		DragOut(food);
		// The second drag of the same food pays nothing, so the money stays at one sale of 10.
		DragOut(food);

		Assert.Equal(10, Save.money);
		Assert.Equal("10", pet.MoneyLabel.text);
		Assert.Empty(Save.foods);
		Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "+10銭");
		Until(() => food == null);

		Reboot();
		Assert.Equal(10, Save.money);
	}

	[Fact]
	public void TappingThePetPlaysItsVoice()
	{
		Boot();
		Press("Pet/PetButton");
		ShotSE voice = Find<ShotSE>();
		AudioSource source = voice.GetComponent<AudioSource>();
		Assert.Equal("yu", source.clip.name);
		Assert.Equal("SE", source.outputAudioMixerGroup.name);
		PlayerLoop.Step();
		Assert.True(source.isPlaying);
		// The voice object plays the clip through the mixer's SE group and is then destroyed.
		Until(() => voice == null, 60);
	}
}
