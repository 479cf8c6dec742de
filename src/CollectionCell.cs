/*
 * One grid cell for a face. It shows the face's name and sprite, counts how many visible
 * accessories are unlocked with it, and when tapped stores the face id and opens the face's
 * collection scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionCell : MonoBehaviour {
   public int faceId;
   public Image CharaFace;
   public Image CharaPupil;
   public Image CharaEye;
   public Image CharaMouth;
   public Text NameLabel;
   public Text CompLabel;
   public Button ViewButton;

   void Start () {
      LayoutChara();
   }

   void Update () {
      
   }

   public void LayoutChara() {
      var charaData = LevelingData.Instance.GetCharaData(faceId);
      if(charaData == null) {
         return;
      }
      NameLabel.text = charaData.name + "種";
      CharaFace.sprite = Resources.Load<Sprite>(string.Format("Images/Charas/pet{0:00}-1", faceId));
      CharaPupil.color = charaData.GetPupilColor();

      // max counts only entries with collectionVisible set, and coll counts those unlocked with
      // this face. For example, 3 of 10 shows as 3/10.
      int max = 0;
      int coll=0;
      for(var i = 0 ; i < LevelingData.Instance.charaDatas.datas.Count ; i++) {
         var charaData2 = LevelingData.Instance.GetCharaDataFromIndex(i);
         if(charaData2.collectionVisible == 0) {
            continue;
         }
         max++;
         if(GameData.Instance.saveData.GetCollectionUnlock(faceId, charaData2.id)) {
            coll++;
         }
      }
      CompLabel.text = string.Format("{0}/{1}", coll, max);
   }

   public void OnPushCollectionCell() {
      // Extras are pushed before faceId is put, matching the pop that BackButton does.
      ExtraData.Instance.PushExtra();
      ExtraData.Instance.PutExtra("faceId", faceId);
      FadeManager.Instance.LoadLevel("CollectionFaceScene", 0.2f);
      GoogleAnalytics.Client.SendEventHit("CollectionFaceTable", faceId.ToString("N3"), string.Empty, 1);
   }
}
