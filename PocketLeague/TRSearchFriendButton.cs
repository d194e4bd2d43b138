using UnityEngine;

/// <summary>
/// Opens the friend search screen when this object's 2D collider is tapped, passing "Tournament
/// Screen" as the caller's name.
/// </summary>
public class TRSearchFriendButton : MonoBehaviour {
	// retrieve global variables
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) 
		{
			// see if the finger clicked on the box in the scene screen
			Vector3 worldCoords = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchCoords = new Vector2(worldCoords.x, worldCoords.y);
			if (collider2D == Physics2D.OverlapPoint(touchCoords)) 
			{
				// display the search friend screen
				plManager.ShowSearchFriendScreen("Tournament Screen");
			}
		}
	}
}
