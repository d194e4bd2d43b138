/*
 * On scene start, reuses the object tagged PLManager or instantiates the "PL Manager" resource,
 * keeps it alive across scene loads, initialises it, and turns on landscape auto-rotation.
 */
using UnityEngine;

public class GameInit : MonoBehaviour {

	private GameObject plManagerGO;
	
	// Use this for initialization
	void Awake () {
		
		plManagerGO = GameObject.FindGameObjectWithTag("PLManager");
		// Creating a manager only when none is found keeps a single instance when this scene loads
		// again.
		if(!plManagerGO)
			plManagerGO = (GameObject)Instantiate(Resources.Load("PL Manager"));
		DontDestroyOnLoad(plManagerGO);
		
		plManagerGO.GetComponent<PLManager>().InitPocketLeague();
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		
		Screen.orientation = ScreenOrientation.AutoRotation;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
