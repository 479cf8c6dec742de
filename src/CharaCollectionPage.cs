/*
 * Shows one face/accessory combination chosen on an earlier screen. It reads faceId and acceId
 * from ExtraData, layers the sprites, and fills in star rarity, name and base price from
 * LevelingData.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaCollectionPage : MonoBehaviour {

   public SpriteRenderer CharaBack;
   public SpriteRenderer CharaFace;
   public SpriteRenderer CharaPupil;
   public SpriteRenderer CharaEye;
   public SpriteRenderer CharaMouth;
   public SpriteRenderer CharaFront;
   public SpriteRenderer Star;
   public Text NameLabel;
   public Text PriceLabel;

   int faceId;
   int acceId;

   void Start() {
      faceId = (int)ExtraData.Instance.GetExtra("faceId");
      acceId = (int)ExtraData.Instance.GetExtra("acceId");
      LayoutChara();

      var faceData = LevelingData.Instance.GetCharaData(faceId);
      var acceData = LevelingData.Instance.GetCharaData(acceId);
      // Stops without filling in the labels when either id has no entry.
      if(faceData == null || acceData == null) {
         return;
      }

      var faceRare = LevelingData.Instance.GetRareData(faceData.rare);
      var acceRare = LevelingData.Instance.GetRareData(acceData.rare);
      // rare 2 and 3 give (2+3+0.5)/2 = 2.75, truncated to 2; rare 3 and 3 give 3.25, so 3.
      var rare = (int)((faceData.rare + acceData.rare + 0.5f) / 2.0f);

      Star.sprite = GetStarSprite(rare);
      NameLabel.text = LevelingData.Instance.GetCharaName(faceData.id, acceData.id);
      // A matching pair costs four times one part's price; a mixed pair costs the sum of both
      // prices.
      if(faceData.id == acceData.id) {
         PriceLabel.text = string.Format("基本売価：{0:###,#0}銭", faceRare.price * 4);
      } else {
         PriceLabel.text = string.Format("基本売価：{0:###,#0}銭", faceRare.price + acceRare.price);
      }
   }

   public void LayoutChara() {
      // The back and front layers and the pupil colour come from the accessory id; only the face
      // layer uses the face id.
      CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", acceId));
      CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
      CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", acceId));
      CharaPupil.color = LevelingData.Instance.GetCharaData(acceId).GetPupilColor();
      // Face id 0 hides the mouth and draws the back layer at half size.
      CharaMouth.enabled = faceId != 0;
      CharaBack.transform.localScale = (faceId == 0) ? new Vector3(0.5f, 0.5f) : new Vector3(1f, 1f);
   }

   Sprite GetStarSprite(int rare) {
      var sprite = Resources.Load<Sprite>(string.Format("Images/star{0:00}", rare));
      return sprite;
   }
}
