/*
 * One row in a face's collection list. It combines the face id from ExtraData with this row's
 * AcceId, draws the layered sprites and the combined name, and its view button pushes both ids and
 * opens the combination scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionFaceRow : MonoBehaviour {

   /// <summary>
   /// CollectionFaceTable sets this right after Instantiate, before Start runs, so LayoutChara sees
   /// the assigned value.
   /// </summary>
   public int AcceId;

   int faceId;
   public Image CharaBack;
   public Image CharaFace;
   public Image CharaPupil;
   public Image CharaEye;
   public Image CharaMouth;
   public Image CharaFront;
   public Text NameLabel;
   public Button ViewButton;

   void Start() {
      faceId = (int)ExtraData.Instance.GetExtra("faceId");
      LayoutChara();

      var faceData = LevelingData.Instance.GetCharaData(faceId);
      var acceData = LevelingData.Instance.GetCharaData(AcceId);
      if(faceData == null || acceData == null) {
         return;
      }

      NameLabel.text = LevelingData.Instance.GetCharaName(faceData.id, acceData.id);
   }

   public void OnPushViewButton() {
      // The current extras are pushed before both ids are put, so BackButton's pop can return to
      // this list.
      ExtraData.Instance.PushExtra();
      ExtraData.Instance.PutExtra("faceId", faceId);
      ExtraData.Instance.PutExtra("acceId", AcceId);
      FadeManager.Instance.LoadLevel("CollectionFaceAcceScene", 0.2f);
      GoogleAnalytics.Client.SendEventHit("CollectionAcceTable", faceId.ToString("N3"), AcceId.ToString("N3"), 1);
   }

   public void LayoutChara() {
      CharaBack.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-0", AcceId));
      CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
      CharaFront.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-2", AcceId));
      CharaPupil.color = LevelingData.Instance.GetCharaData(AcceId).GetPupilColor();
      // Missing back or front images fall back to the Images/trans sprite.
      if(CharaBack.sprite == null) {
         CharaBack.sprite = Resources.Load<Sprite>("Images/trans");
      }
      if(CharaFront.sprite == null) {
         CharaFront.sprite = Resources.Load<Sprite>("Images/trans");
      }
      // Face id 0 hides the mouth and draws the back layer at half size.
      CharaMouth.enabled = faceId != 0;
      CharaBack.transform.localScale = (faceId == 0) ? new Vector3(0.5f, 0.5f) : new Vector3(1f, 1f);
   }
}
