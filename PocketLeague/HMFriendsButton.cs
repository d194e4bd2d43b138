/*
 * Shows the "Friends Screen" through the manager when a left click falls on this object's 2D
 * collider, converting the mouse position with the manager's camera.
 */
using UnityEngine;

public class HMFriendsButton : MonoBehaviour {
	
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 mousePosition = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 v2 = new Vector2(mousePosition.x, mousePosition.y);
			
			// Here the query is limited to layer mask 1, the Default layer, and to colliders with
			// z from -2 to 2.
			if (collider2D == Physics2D.OverlapPoint(v2, 1, -2, 2))
			{
				plManager.ShowScreen("Friends Screen");
			}
		}
		
	}
}
