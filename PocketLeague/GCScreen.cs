/*
 * Only caches the PLManager found by tag; Update does nothing.
 */
using UnityEngine;

public class GCScreen : MonoBehaviour {
	
	private PLManager plManager;
	
	void Start () {
				plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
	
	}
}
