/*
 * Fills the list for one face. It clears existing children, adds the face paired with itself
 * first, then one row for every other unlocked accessory, and shows the unlock count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionFaceTable : MonoBehaviour {
   public GameObject CollectionFaceRowPrefab;
   public Text CompLabel;

   int faceId;

   void Start() {
      foreach(Transform t in transform) {
         Destroy(t.gameObject);
      }
      faceId = (int)ExtraData.Instance.GetExtra("faceId");
      if(GameData.Instance.saveData.GetCollectionUnlock(faceId, faceId)) {
         var cc = Instantiate(CollectionFaceRowPrefab);
         cc.GetComponent<CollectionFaceRow>().AcceId = faceId;
         cc.transform.SetParent(transform);
      }

      int comp = 0;
      int max = 0;
      // max counts every entry, including id 0 and the face itself, and comp counts the unlocked
      // ones. For example, 4 of 20 shows as 4/20(20%).
      foreach(var charaData in LevelingData.Instance.charaDatas.datas) {
         max++;
         if(GameData.Instance.saveData.GetCollectionUnlock(faceId, charaData.id)) {
            comp++;
         }
         // The self pair was already added at the top and id 0 gets no row, but both were still
         // counted above.
         if(charaData.id == faceId || charaData.id == 0) {
            continue;
         }
         if(GameData.Instance.saveData.GetCollectionUnlock(faceId, charaData.id)) {
            var cc = Instantiate(CollectionFaceRowPrefab);
            cc.GetComponent<CollectionFaceRow>().AcceId = charaData.id;
            cc.transform.SetParent(transform);
         }
      }
      CompLabel.text = string.Format("{0}/{1}({2}%)", comp, max, comp * 100 / max);
   }
	
}
