/*
 * Reads the "referer" scene name before popping the saved extras, then fades back to it.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

   public void OnPushBackButton() {
      var referer = ExtraData.Instance.GetExtra("referer") as string;
      ExtraData.Instance.PopExtraForBackScene();
      FadeManager.Instance.LoadLevel(referer, 0.2f);
   }
}
