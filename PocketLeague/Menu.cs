/*
 * Empty MonoBehaviour; Start and Update have no bodies and do nothing.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	void Start () {	
	}
	
	void Update () {	
	}
}
