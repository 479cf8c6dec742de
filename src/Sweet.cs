/*
 * Shows the placed sweet: setting SweetId loads the sprite whose name holds the two-digit id,
 * while id 0 hides it by making the renderer's color clear.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Sweet : MonoBehaviour
{
	private int sweetId = 0;
	public int SweetId {
		set {
			sweetId = value;
			if (sweetId != 0) {
				GetComponent<SpriteRenderer>().sprite = GetSpriteForSweetId(sweetId);
			} else {
				GetComponent<SpriteRenderer>().color = Color.clear;
			}
		}
		get {
			return sweetId;
		}
	}

	static Sprite GetSpriteForSweetId (int sweetId)
	{
		Sprite sprite = Resources.Load<Sprite>(string.Format("Images/Sweets/sweet{0:00}", sweetId));
		return sprite;
	}
}
