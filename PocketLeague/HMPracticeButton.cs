/*
 * Shows the "Practice Screen" through the manager when a left click falls on this object's 2D
 * collider, converting the mouse position with the manager's camera.
 */
using UnityEngine;

public class HMPracticeButton : MonoBehaviour {
	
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
			
			// This fires regardless of the manager state, unlike the guest and login buttons.
			if (collider2D == Physics2D.OverlapPoint(v2))
			{
				plManager.ShowScreen("Practice Screen");
			}
		}
		
	}
}
