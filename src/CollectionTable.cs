/*
 * Builds the top collection grid. For each visible face it checks every visible accessory, adds a
 * cell if any pair is unlocked, and totals unlocked pairs over all visible pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionTable : MonoBehaviour {

   public GameObject CollectionCellPrefab;
   public Text CompLabel;

   void Start() {
      foreach(Transform t in transform) {
         Destroy(t.gameObject);
      }

      int comp = 0;
      int max = 0;
      for(var i = 0 ; i < LevelingData.Instance.charaDatas.datas.Count ; i++) {
         var charaData = LevelingData.Instance.GetCharaDataFromIndex(i);
         if(charaData.collectionVisible == 0) {
            continue;
         }
         bool unlocked = false;
         for(var j = 0 ; j < LevelingData.Instance.charaDatas.datas.Count ; j++) {
            var charaData2 = LevelingData.Instance.GetCharaDataFromIndex(j);
            if(charaData2.collectionVisible == 0) {
               continue;
            }
            // max grows once per visible pair, so with 10 visible entries it ends at 100.
            max++;
            if(GameData.Instance.saveData.GetCollectionUnlock(charaData.id, charaData2.id)) {
               unlocked = true;
               comp++;
            }
         }
         // A face gets a cell when at least one of its pairs is unlocked.
         if(unlocked) {
            var cc = Instantiate(CollectionCellPrefab);
            cc.GetComponent<CollectionCell>().faceId = charaData.id;
            cc.transform.SetParent(transform);
         }
      }
      CompLabel.text = string.Format("{0}/{1}({2}%)", comp, max, comp * 100 / max);
   }

   void Update() {
      
   }
}
