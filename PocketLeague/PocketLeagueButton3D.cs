/*
 * Same click handling as PocketLeagueButton: a left click or tap on this object's 2D collider
 * calls StartMainMenu on the tagged PLManager, using its camera for the conversion.
 */
using UnityEngine;

public class PocketLeagueButton3D : MonoBehaviour {
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
		    Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		    Vector2 point = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	plManager.StartMainMenu();
		    }
		}
	
	}
}
