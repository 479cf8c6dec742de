// The scenes, prefabs and art placeholders of the game, as the Unity editor would have saved them.
// Scenes are engine assets, so they are built here in code, with only the objects and fields that
// the scripts read. Missing art is a blank placeholder.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab in code. Register fills PlayerLoop.Scenes with one builder per
/// scene name, and each builder makes the scene's objects and wires their fields and buttons when
/// that scene is loaded.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Program loads this scene first, passing it to Application.LoadLevel.
	/// </summary>
	public const string FirstScene = "LoadingScene";

	public static void Register()
	{
		// Twenty ids, each with three pet layers, one food image and one sweet. For example, id 7
		// and layer 2 give "Images/Charas/pet07-2", and id 7 alone gives "Images/Sweets/sweet07".
		for (int id = 0; id < 20; id++) {
			for (int layer = 0; layer < 3; layer++) Art(string.Format("Images/Charas/pet{0:00}-{1}", id, layer));
			Art(string.Format("Images/Charas/food{0:00}", id));
			Art(string.Format("Images/Sweets/sweet{0:00}", id));
		}
		// Rarities 1 to 8 give "Images/star01" to "Images/star08", one for each star button that
		// ShopScene makes.
		for (int rare = 1; rare <= 8; rare++) Art(string.Format("Images/star{0:00}", rare));
		Art("Images/trans");
		foreach (string se in new[] { "yu", "eat", "levelup", "sell" }) Resources.Register("Sounds/" + se, new AudioClip());
		// The mixer gets two groups. FindMatchingGroups matches on the start of a group's name, so
		// a lookup for "SE" or "BGM" finds one group.
		var mixer = new AudioMixer("SE", "BGM");
		// GetFloat returns false for a name that was never set, so each volume the game reads is
		// given a value here first.
		foreach (string volume in new[] { "SEVolume", "BGMVolume", "BGMSellVolume" }) mixer.SetFloat(volume, 0);
		Resources.Register("Sounds/Sound", mixer);
		// Built inside PlayerLoop.Asset, so the object is a prefab that stays out of the world,
		// and OnAdded does not awaken its components.
		Resources.Register("Prefabs/EvolutionEffect", PlayerLoop.Asset(() => {
			Fadeout fade = Go("EvolutionEffect").AddComponent<Fadeout>();
			fade.destroyWhenEnd = true;
			fade.fadeTime = 1.5f;
			return fade.gameObject;
		}));

		// LoadNow collects the components added during a builder and awakens them only after the
		// builder returns. Fields assigned after AddComponent, such as d.SellButton below, are
		// therefore already set when Awake runs.
		PlayerLoop.Scenes["LoadingScene"] = () => Full();
		PlayerLoop.Scenes["SplashScene"] = () => Full<SplashSceneManager>();
		PlayerLoop.Scenes["TitleScene"] = () => Full();
		PlayerLoop.Scenes["Static"] = Static;
		PlayerLoop.Scenes["RoomScene"] = RoomScene;
		PlayerLoop.Scenes["PetDialog"] = () => {
			PetDialog d = Dialog<PetDialog>("PetDialog");
			d.SellButton = Btn("SellButton", d.gameObject, d.OnPushSellButton);
			Btn("CloseButton", d.gameObject, d.OnPushCloseButton);
		};
		PlayerLoop.Scenes["EvolutionDialog"] = () => {
			EvolutionDialog d = Dialog<EvolutionDialog>("EvolutionDialog");
			Btn("CloseButton", d.gameObject, d.OnPushCloseButton);
		};
		PlayerLoop.Scenes["SellDialog"] = () => {
			SellDialog d = Dialog<SellDialog>("SellDialog");
			Btn("CloseButton", d.gameObject, d.OnPushCloseButton);
		};
		PlayerLoop.Scenes["HowtoDialog"] = () => {
			HowtoDialog d = Dialog<HowtoDialog>("HowtoDialog");
			Btn("CloseButton", d.gameObject, d.OnPushCloseButton);
		};
		PlayerLoop.Scenes["SellScene"] = SellScene;
		PlayerLoop.Scenes["ShopScene"] = ShopScene;
		PlayerLoop.Scenes["UnlockScene"] = UnlockScene;
		PlayerLoop.Scenes["CollectionScene"] = CollectionScene;
		PlayerLoop.Scenes["CollectionFaceScene"] = CollectionFaceScene;
		PlayerLoop.Scenes["CollectionFaceAcceScene"] = () => {
			// Fill puts the page's sprite, image and label children under the canvas returned by
			// Full.
			Fill(Full().AddComponent<CharaCollectionPage>());
			Back();
		};
		PlayerLoop.Scenes["SettingScene"] = SettingScene;
	}

	static void Art(string path) { Resources.Register(path, new Sprite()); }

	/// <summary>
	/// SetParent is called with false, so the child keeps its local values and does not keep its
	/// world position.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

	/// <summary>
	/// The button is a child object named for its role. Its listener is added here, and it is
	/// returned so that callers can store it in a field.
	/// </summary>
	static Button Btn(string name, GameObject parent, UnityAction onClick)
	{
		Button button = Add<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>Gives every unset sprite, image and label field a child object of that name.</summary>
	static T Fill<T>(T c, GameObject parent = null) where T : Component
	{
		// Only public instance fields are checked. A field's declared type must be exactly
		// SpriteRenderer, Image or Text, because Contains compares the types exactly, so a field
		// typed as a subclass or base class is skipped. A field that is already set is kept, which
		// is why callers assign some fields before calling Fill.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(c) == null && new[] { typeof(SpriteRenderer), typeof(Image), typeof(Text) }.Contains(f.FieldType)) {
				// The new child takes the field's name; for example, Pet.EvolutionBlack becomes a
				// child called "EvolutionBlack". It goes under the given parent, or under the
				// component's own object when no parent is given.
				f.SetValue(c, Go(f.Name, parent ?? c.gameObject).AddComponent(f.FieldType));
			}
		}
		return c;
	}

	/// <summary>A full scene's camera and scene manager; returns the scene's root for its UI.</summary>
	static GameObject Full<T>() where T : SceneManager
	{
		// The name must be "Main Camera", because Camera.main looks the object up by that name.
		Add<Camera>("Main Camera");
		Add<T>("SceneManager");
		return Go("Canvas");
	}

	static GameObject Full() { return Full<SceneManager>(); }

	/// <summary>
	/// Dialog, SelfDestroy and Animator go on one root object, and the dialog's own component T is
	/// added last and filled.
	/// </summary>
	static T Dialog<T>(string name) where T : Component
	{
		GameObject go = Go(name);
		Dialog dialog = go.AddComponent<Dialog>();
		SelfDestroy self = go.AddComponent<SelfDestroy>();
		// When the "Close" trigger is set, the Animator waits 0.3 seconds and then calls WillClose
		// and DestroySelf, in the order they are added here.
		go.AddComponent<Animator>().AddEvent("Close", 0.3f, dialog.WillClose, self.DestroySelf);
		return Fill(go.AddComponent<T>());
	}

	/// <summary>
	/// Builds the objects kept across scenes. SoundManager, LevelingData and OsAdapter share one
	/// root object, and FelloPush sits on a child named "FelloPush".
	/// </summary>
	static void Static()
	{
		GameObject go = Go("Static");
		go.AddComponent<SingleInstance>();
		go.AddComponent<LevelingData>();
		go.AddComponent<SoundManager>();
		OsAdapter os = go.AddComponent<OsAdapter>();
		os.aplinkId = "APLINK_ID";
		os.gaiTrackId = "GA_TRACKING_ID";
		Add<FelloPush>("FelloPush", go);
	}

	/// <summary>
	/// Makes the five tab buttons under a shared Tab, and stores each button in the Tab field of
	/// the same name.
	/// </summary>
	static Tab Tabs(GameObject canvas)
	{
		Tab tab = Add<Tab>("Tab", canvas);
		tab.RoomButton = Btn("RoomButton", tab.gameObject, tab.OnPushRoomButton);
		tab.ShopButton = Btn("ShopButton", tab.gameObject, tab.OnPushShopButton);
		tab.CollectionButton = Btn("CollectionButton", tab.gameObject, tab.OnPushCollectionButton);
		tab.UnlockButton = Btn("UnlockButton", tab.gameObject, tab.OnPushUnlockButton);
		tab.SettingButton = Btn("SettingButton", tab.gameObject, tab.OnPushSettingButton);
		return tab;
	}

	static void Back()
	{
		// Made at the scene root, outside the canvas.
		BackButton back = Add<BackButton>("BackButton");
		Btn("Button", back.gameObject, back.OnPushBackButton);
	}

	/// <summary>
	/// The two offsets give the lower-left and upper-right corners. PetWalkArea, for example, spans
	/// x 80 to 560 and y 150 to 400.
	/// </summary>
	static RandomPositionArea Area(string name, float xMin, float yMin, float xMax, float yMax)
	{
		RandomPositionArea area = Add<RandomPositionArea>(name);
		RectTransform rect = area.GetComponent<RectTransform>();
		rect.offsetMin = new Vector2(xMin, yMin);
		rect.offsetMax = new Vector2(xMax, yMax);
		return area;
	}

	static void RoomScene()
	{
		GameObject canvas = Full();
		canvas.AddComponent<FpsChanger>();
		RandomPositionArea petArea = Area("PetWalkArea", 80, 150, 560, 400);
		// The food area spans x 40 to 600 and y 100 to 450, which is wider and taller than the
		// pet's area.
		RandomPositionArea foodArea = Area("FoodWalkArea", 40, 100, 600, 450);
		GameObject charaBase = Go("CharaBase");
		Transform sellLabelBase = Go("SellNumberLabelBase", canvas).transform;

		Pet pet = Go("Pet", charaBase).AddComponent<Pet>();
		pet.transform.position = new Vector3(320, 250);
		pet.gameObject.AddComponent<MoveTo>().Speed = 150;
		pet.gameObject.AddComponent<AreaMove>().area = petArea;
		pet.gameObject.AddComponent<Animator>();
		Btn("PetButton", pet.gameObject, pet.OnPushPet);
		// The three labels are set before Fill, so Fill leaves them alone. They sit under the
		// canvas, not under the pet.
		pet.NameLabel = Add<Text>("NameLabel", canvas);
		pet.LevelLabel = Add<Text>("LevelLabel", canvas);
		pet.MoneyLabel = Add<Text>("MoneyLabel", canvas);
		Fill(pet);
		// This relies on Fill having just created EvolutionBlack. It starts hidden and fully
		// transparent.
		pet.EvolutionBlack.gameObject.SetActive(false);
		pet.EvolutionBlack.color = Color.clear;

		// A prefab for the sell number label. It is kept out of the world and removes itself when
		// its fade ends.
		GameObject sellLabel = PlayerLoop.Asset(() => {
			GameObject label = Go("SellNumberLabel");
			Add<Text>("Text", label);
			label.AddComponent<IgnoreTouch>();
			Fadeout fade = label.AddComponent<Fadeout>();
			fade.destroyWhenEnd = true;
			return label;
		});

		GameObject food = Go("Food");
		// The food template is in the world but inactive, so none of its components are awakened.
		// Clones copy the template's active flag, so a copy made from it also starts inactive.
		food.SetActive(false);
		Food f = food.AddComponent<Food>();
		f.SellNumberLabelPrefab = sellLabel;
		f.SellNumberLabelBase = sellLabelBase;
		food.AddComponent<MoveTo>().Speed = 120;
		food.AddComponent<AreaMove>().area = foodArea;
		food.AddComponent<Animator>();
		TouchUpDrag touch = food.AddComponent<TouchUpDrag>();
		// The drag component passes drag-out and touch-up events on to Food.
		touch.OnDragOut.AddListener(f.OnDragOut);
		touch.OnTouchUpInside.AddListener(f.OnTouchUpInside);
		// DepthOrder on the Chara child is pointed at the food's own transform.
		Add<Chara>("Chara", food).gameObject.AddComponent<DepthOrder>().TargetTransform = food.transform;

		SweetManager sweets = Add<SweetManager>("SweetManager", canvas);
		sweets.TimeLabel = Add<Text>("TimeLabel", canvas);
		sweets.sweet = Add<Sweet>("Sweet");
		GameObject arrow = Go("Arrow", canvas);
		sweets.Arrow = arrow.AddComponent<SpriteRenderer>();
		Btn("ArrowButton", arrow, sweets.OnPushArrowButton);
		sweets.FoodPrefab = food;
		// The two pop areas lie just outside the walk area: x -60 to -20 on the left and 660 to
		// 700 on the right, against the walk area's 40 to 600.
		sweets.FoodPopAreas = new[] { Area("FoodPopAreaLeft", -60, 100, -20, 450), Area("FoodPopAreaRight", 660, 100, 700, 450) };
		sweets.CharaBase = charaBase;

		StatusButton status = Add<StatusButton>("StatusButton", canvas);
		Btn("Button", status.gameObject, status.OnPushStatusButton);
		TwitterButton twitter = Add<TwitterButton>("TwitterButton", canvas);
		Btn("Button", twitter.gameObject, twitter.OnPushTwitterButton);
		Tabs(canvas);

		AdfuriAd ad = Add<AdfuriAd>("AdfuriAd", canvas);
		ad.gameObject.AddComponent<MeshRenderer>();
		ad.adType = AdfuriAd.AdType.Banner;
		ad.appIdAndroid = "ADFURIKUN_APP_ID";
		// The banner's position is (320, 910).
		ad.transform.position = new Vector3(320, 910);

		GameObject debug = Go("DebugObject", canvas);
		debug.AddComponent<DebugObject>();
		DebugCommand command = debug.AddComponent<DebugCommand>();
		Btn("PopAllButton", debug, command.OnPushYukkuriPopAllButton);
		Btn("CollectAllButton", debug, command.OnPushCollectAllCollectionButton);
		TabButton sweetButton = Add<TabButton>("SweetButton", debug);
		Btn("Button", sweetButton.gameObject, sweetButton.OnPushRoomTabButton);
	}

	static void SellScene()
	{
		SellChara sell = Fill(Full().AddComponent<SellChara>());
		// Fill made VoiceLabel a child of the SellChara object. It is moved under VoiceImage so
		// that hiding VoiceImage also hides the label.
		sell.VoiceLabel.transform.SetParent(sell.VoiceImage.transform, false);
		sell.VoiceImage.gameObject.SetActive(false);
		sell.ShockVoiceImage.gameObject.SetActive(false);
	}

	static void ShopScene()
	{
		GameObject canvas = Full();
		Tabs(canvas);
		ShopTable table = Add<ShopTable>("ShopTable", canvas);
		table.RowPrefab = PlayerLoop.Asset(() => {
			ShopRow row = Fill(Go("ShopRow").AddComponent<ShopRow>());
			row.MakeButton = Btn("MakeButton", row.gameObject, row.OnPushMakeButton);
			row.PutButton = Btn("PutButton", row.gameObject, row.OnPushPutButton);
			return row.gameObject;
		});
		GameObject stars = Go("StarButtons", canvas);
		// Each lambda captures its own rarity value. Star3, for example, calls
		// OnPushStarButton(3), and StarButtons[0] holds Star1.
		table.StarButtons = Enumerable.Range(1, 8).Select(rare => Btn("Star" + rare, stars, () => table.OnPushStarButton(rare))).ToArray();
	}

	static void UnlockScene()
	{
		GameObject canvas = Full();
		Tabs(canvas);
		Add<UnlockTable>("UnlockTable", canvas).RowPrefab = PlayerLoop.Asset(() => {
			UnlockRow row = Fill(Go("UnlockRow").AddComponent<UnlockRow>());
			row.UnlockButton = Btn("UnlockButton", row.gameObject, row.OnPushUnlockButton);
			row.PutButton = Btn("PutButton", row.gameObject, row.OnPushPutButton);
			return row.gameObject;
		});
	}

	static void CollectionScene()
	{
		GameObject canvas = Full();
		Tabs(canvas);
		// The table's sprite, image and label fields become children of the canvas, not of the
		// table.
		CollectionTable table = Fill(Add<CollectionTable>("CollectionTable", canvas), canvas);
		table.CollectionCellPrefab = PlayerLoop.Asset(() => {
			CollectionCell cell = Fill(Go("CollectionCell").AddComponent<CollectionCell>());
			cell.ViewButton = Btn("ViewButton", cell.gameObject, cell.OnPushCollectionCell);
			return cell.gameObject;
		});
	}

	/// <summary>
	/// This scene has no tabs, only a back button.
	/// </summary>
	static void CollectionFaceScene()
	{
		GameObject canvas = Full();
		CollectionFaceTable table = Fill(Add<CollectionFaceTable>("CollectionFaceTable", canvas), canvas);
		table.CollectionFaceRowPrefab = PlayerLoop.Asset(() => {
			CollectionFaceRow row = Fill(Go("CollectionFaceRow").AddComponent<CollectionFaceRow>());
			row.ViewButton = Btn("ViewButton", row.gameObject, row.OnPushViewButton);
			return row.gameObject;
		});
		Back();
	}

	static void SettingScene()
	{
		GameObject canvas = Full();
		Tabs(canvas);
		SettingTable table = Fill(Add<SettingTable>("SettingTable", canvas));
		Btn("SEButton", table.gameObject, table.OnPushSEButton);
		Btn("BGMButton", table.gameObject, table.OnPushBGMButton);
		Btn("RecommendButton", table.gameObject, table.OnPushRecommendButton);
		Btn("HowtoButton", table.gameObject, table.OnPushHowtoButton);

		MessageController messages = Add<MessageController>("MessageController", canvas);
		GameObject root = messages.gameObject;
		messages.MessageListNodePrefab = PlayerLoop.Asset(() => {
			// The list node prefab holds a button with Title and Date labels and a Read child.
			RectTransform node = Go("MessageListNode").AddComponent<RectTransform>();
			GameObject button = Add<Button>("Button", node.gameObject).gameObject;
			Add<Text>("Title", button);
			Add<Text>("Date", button);
			Go("Read", button);
			return node;
		});
		messages.MessageLauncherTransform = Go("MessageLauncher", root).AddComponent<RectTransform>();
		// The launcher's button, inside a Container object, opens view 1.
		Add<Text>("Text", Btn("Button", Go("Container", messages.MessageLauncherTransform.gameObject), () => messages.OpenView(1)).gameObject);
		messages.MessageListTransform = Go("MessageList", root).AddComponent<RectTransform>();
		messages.MessageListContentTransform = Go("Content", messages.MessageListTransform.gameObject).AddComponent<RectTransform>();
		Btn("BackButton", messages.MessageListTransform.gameObject, messages.CloseView);
		// The list view and the detail view both start inactive, and each has a BackButton that
		// calls CloseView.
		messages.MessageListTransform.gameObject.SetActive(false);
		messages.MessageDetailTransform = Go("MessageDetail", root).AddComponent<RectTransform>();
		Add<WebViewObject>("WebView", messages.MessageDetailTransform.gameObject);
		Btn("BackButton", messages.MessageDetailTransform.gameObject, messages.CloseView);
		messages.MessageDetailTransform.gameObject.SetActive(false);
	}
}
