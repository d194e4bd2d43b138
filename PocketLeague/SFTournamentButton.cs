/*
 * When a left click or tap hits this object's 2D collider, asks the PLManager found by tag to show
 * "Tournament Screen". The click is mapped with that manager's camera.
 */
using UnityEngine;

public class SFTournamentButton : MonoBehaviour {
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
		    Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		    Vector2 point = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	plManager.ShowScreen("Tournament Screen");
		    }
		}
	
	}
}
