using UnityEngine;

public class HSScreen : MonoBehaviour {
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		// Keeps the manager reference only; this screen has no per-frame work.
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
