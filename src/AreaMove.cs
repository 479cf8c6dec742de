/*
 * Makes the object wander inside an area. Each time MoveTo reports a finished move, or Move is
 * called, a coroutine holds the object still for a random delay and then hands MoveTo a random
 * target from the area.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MoveTo))]
public class AreaMove : MonoBehaviour {

   public RandomPositionArea area;
   public float minDelay = 1.0f;
   public float maxDelay = 3.0f;
   MoveTo moveTo;
   /// <summary>
   /// True while a delay runs. A second call exits at once, and Update clears it once the object
   /// leaves its target, which cancels the pending delay.
   /// </summary>
   bool waiting;
   public bool noWaitMove;

   void Awake() {
      moveTo = GetComponent<MoveTo>();
   }

   void Start() {
      moveTo.OnMoveEnd += OnMoveEnd;
   }


   public void Update() {
      if(!transform.position.Equals(moveTo.TargetPosition)) {
         waiting = false;
      }
   }

   public void OnMoveEnd(MoveTo moveTo) {
      StartCoroutine("move", moveTo);
   }

   public void Move() {
      StartCoroutine("move", moveTo);
   }
   
   IEnumerator move(MoveTo moveTo) {
      if(waiting) {
         yield break;
      }
      waiting = true;
      // Pins the target to the current spot so the object stays put during the delay.
      moveTo.TargetPosition = transform.position;

      float waitTime = Random.Range(minDelay, maxDelay);
      if(noWaitMove) {
         waitTime = 0.0f;
      }
      float t = 0.0f;
      while (t < waitTime) {
         if(!waiting) {
            yield break;
         }
         yield return new WaitForEndOfFrame();
         t += Time.deltaTime;
      }

      if(!waiting) {
         yield break;
      }
      waiting = false;
      // If the target was changed elsewhere during the delay, it is left alone.
      if(!transform.position.Equals(moveTo.TargetPosition)) {
         yield break;
      }
      moveTo.TargetPosition = area.GetRandomPosition();
   }
}
