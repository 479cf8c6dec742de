/*
 * Debug-build-only buttons. One moves the last food pop time 100000 minutes back, and the other
 * unlocks every face/accessory pair in the save data.
 */
using UnityEngine;

public class DebugCommand : MonoBehaviour {
	
   public void OnPushYukkuriPopAllButton() {
      if(!Debug.isDebugBuild) {
         return;
      }
      GameData.Instance.saveData.lastPopFoodTime.Time = System.DateTime.Now.AddMinutes(-100000);
   }

   public void OnPushCollectAllCollectionButton() {
      if(!Debug.isDebugBuild) {
         return;
      }
      foreach(var charaData1 in LevelingData.Instance.charaDatas.datas) {
         foreach(var charaData2 in LevelingData.Instance.charaDatas.datas) {
            GameData.Instance.saveData.SetCollectionUnlock(charaData1.id, charaData2.id, true);
         }
      }
   }
}
