using UnityEngine;

public class INScreen : MonoBehaviour {
	
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// Incoming games are loaded once on start, using the sort column and direction the manager
		// already holds.
		plManager.RetrieveIncomingGames(plManager.inOrder, plManager.inAsc);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
