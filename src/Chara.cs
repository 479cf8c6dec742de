/*
 * Draws a character sprite for the parent's Food id, scales it by height and flips it on x to face
 * where the parent's MoveTo target lies.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Chara : MonoBehaviour {

   public int foodId = 1;

   void Start () {
      foodId = transform.parent.GetComponent<Food>().foodId;
      GetComponent<SpriteRenderer>().sprite = GetSpriteForFoodId(foodId);
      // Scale falls as y rises: y=250 gives 1.0, y=750 gives 0.5, y=-250 gives 1.5.
      var scale = 1.0f + (transform.position.y - 250) / -1000f;
      transform.localScale = new Vector3(Random.value > 0.5f ? -scale : scale, scale, 1);
   }

   void Update () {
      var scale = 1.0f + (transform.position.y - 250) / -1000f;
      var targetPositionX = transform.parent.GetComponent<MoveTo>().TargetPosition.x;
      if(transform.parent.position.x != targetPositionX) {
         transform.localScale = new Vector3(transform.parent.position.x < targetPositionX ? -scale : scale, scale, 1);
      }
   }

   static Sprite GetSpriteForFoodId(int foodId) {
      // The id is padded to two digits, so id 3 loads Images/Charas/food03.
      var sprite = Resources.Load<Sprite>(string.Format("Images/Charas/food{0:00}", foodId));
      return sprite;
   }
}
