using UnityEngine;

/// <summary>
/// Only caches the tagged PLManager. Update does nothing.
/// </summary>
public class SKScreen : MonoBehaviour {
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
