/*
 * Empty MonoBehaviour; Start and Update are defined but do nothing.
 */
using UnityEngine;

public class LBScreen : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
