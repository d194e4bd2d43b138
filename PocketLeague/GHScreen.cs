using UnityEngine;

public class GHScreen : MonoBehaviour {

	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();

		// Hides the advert, the menu and the menu button on entry. HMScreen shows them again.
		plManager.advertGO.SetActive(false);

		plManager.menuGO.SetActive(false);
		plManager.openMenuButtonGO.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
