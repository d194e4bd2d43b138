/*
 * Handles a left click or tap on this object's 2D collider. If the tagged PLManager is already in
 * GAME_OVER state it returns to the main menu; otherwise it calls OpenPocketLeague with GAME_OVER.
 * Unlike the other buttons, it converts the click through Camera.main.
 */
using UnityEngine;

public class PocketLeagueButtonGameOver : MonoBehaviour {
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
		    Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		    Vector2 point = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	if (plManager.plGameState == PLManager.PLGameState.GAME_OVER) {
					plManager.StartMainMenu();
		    	} else {
			    	plManager.OpenPocketLeague(PLManager.PLGameState.GAME_OVER);
		    	}
		    }
		}
	
	}
}
