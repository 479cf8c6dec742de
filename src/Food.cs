/*
 * A food item the player can either drag out to sell or tap to feed. Both paths are blocked while
 * a PetDialog or EvolutionDialog exists, or once the item is marked eaten. Selling fades the item
 * out and shows a price label. It then removes the id from saved foods, adds the sell price to
 * money, saves and refreshes the Pet status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour {

	public int foodId;
	public bool isAte;
	public GameObject SellNumberLabelPrefab;
	public Transform SellNumberLabelBase;

	// Use this for initialization
	void Start () {

		// The Walking animation flag follows the MoveTo start and end events.
		GetComponent<MoveTo>().OnMoveStart += (MoveTo moveTo) => {
			GetComponent<Animator>().SetBool("Walking", true);
		};
		GetComponent<MoveTo>().OnMoveEnd += (MoveTo moveTo) => {
			GetComponent<Animator>().SetBool("Walking", false);
		};
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnDragOut(){

		//PetDialogが出ているときは無視
		if (FindObjectOfType<PetDialog>() != null){
			return;
		}
		if (FindObjectOfType<EvolutionDialog>() != null){
			return;
		}
		if (isAte){
			return;
		}

		// Set before the 0.3 s fade starts, so further drags during the fade do nothing.
		isAte = true;
		Fadeout fadeout = gameObject.AddComponent<Fadeout>();
		fadeout.fadeTime = .3f;
		fadeout.destroyWhenEnd = true;

		ShotSE.InstantiateSe("Sounds/sell");

		//売れたゆっくりの売却価格を支払う
		CharaData foodCharaData = LevelingData.Instance.GetCharaData(foodId);

		GameObject numberObj = Instantiate(SellNumberLabelPrefab);
		// A price of 1234 shows as +1,234.
		numberObj.GetComponentInChildren<Text>().text = string.Format("+{0:###,#0}銭", foodCharaData.sellPrice);
		numberObj.transform.position = transform.position;
		numberObj.transform.SetParent(SellNumberLabelBase);
		GoogleAnalytics.Client.SendEventHit("Game", "FoodSell", foodId.ToString("N3"), 1);

		GameData.Instance.saveData.foods.Remove(foodId);
		GameData.Instance.saveData.money += foodCharaData.sellPrice;

		// Saves only after both the removal and the payment, so the file holds them together.
		GameData.Instance.Save();

		//staatusLayout
		FindObjectOfType<Pet>().LayoutStatus();
	}

	public void OnTouchUpInside(){

		if (isAte){
			return;			
		}
		//PetDialogが出ているときは無視
		if (FindObjectOfType<PetDialog>() != null){
			return;
		}
		if (FindObjectOfType<EvolutionDialog>() != null){
			return;
		}

		FindObjectOfType<Pet>().EatFood(this);
	}
}
