/*
 * When a left click or tap hits this object's 2D collider, reads the text of the PLUITextField
 * tagged "SFSearchTextField". That text is passed as the criteria to PLManager.SearchFriends.
 */
using UnityEngine;

public class SFSearchButton : MonoBehaviour {
	private PLManager plManager;
	
	void Start() {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update() {
		if (Input.GetMouseButtonDown(0)) {
		    Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		    Vector2 point = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	// The lookup runs on every hit. The text is passed as typed, including an empty
		    	// string.
		    	GameObject searchTextField = GameObject.FindGameObjectWithTag("SFSearchTextField");
		    	string searchCriteria = searchTextField.GetComponent<PLUITextField>().text;
		    	plManager.SearchFriends(searchCriteria);
		    }
		}
	}
}
