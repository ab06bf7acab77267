/*
 * Stores the game object of the most recent collider that enters this object's trigger.
 */
using UnityEngine;

public class AttackHitController:MonoBehaviour
{
   GameObject Target;
   void Start()
   {
   }
   void Update()
   {
   }
   void OnTriggerEnter(Collider col)
   {
      Target = col.gameObject;    
   }
}
