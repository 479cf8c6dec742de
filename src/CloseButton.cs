/*
 * Destroys the assigned CloseTarget object when the button is pressed.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {

   public GameObject CloseTarget;

   public void OnPushCloseButton() {
      Destroy(CloseTarget);
   }
}
