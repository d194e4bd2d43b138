/*
 * Destroys any object tagged Item or Heal that enters this trigger.
 */
using UnityEngine;
public class Boundary : MonoBehaviour {
	public virtual void OnTriggerEnter (Collider col){
		if(col.tag == "Item" || col.tag == "Heal")
			Destroy(col.gameObject);
	}
}
