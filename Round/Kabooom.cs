/*
 * Tilts the effect to a random whole-degree z angle from -10 to 9 on start. destroyEffect removes
 * the object when called.
 */
using UnityEngine;
using System;
public class Kabooom : MonoBehaviour {
	
	public virtual void Start (){
		int damageRot = UnityEngine.Random.Range(-10, 10);
		Quaternion rotation = transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.z = damageRot;
		rotation.eulerAngles = eulerAngles;
		transform.rotation = rotation;
	}
	
	public virtual void destroyEffect (){
		Destroy(gameObject);
	}
}
