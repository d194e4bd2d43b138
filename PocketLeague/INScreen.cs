using UnityEngine;

public class INScreen : MonoBehaviour {
	
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
