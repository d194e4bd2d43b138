/*
 * Keeps this object alive across later scene loads, starting from Awake.
 */
using UnityEngine;
public class FirstLoadScript : MonoBehaviour {
	public virtual void Awake (){
		DontDestroyOnLoad(gameObject);
	}
}
