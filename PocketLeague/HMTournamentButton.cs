/*
 * Opens the tournament screen through PLManager when a press lands on this object's 2D collider.
 */
using UnityEngine;

public class HMTournamentButton : MonoBehaviour {
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			// The press is mapped into world space through the PLManager camera, and z is dropped,
			// so it can be tested against 2D colliders.
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
			
			if(collider2D == Physics2D.OverlapPoint(touchPos))
			{
				plManager.ShowScreen("Tournament Screen");
			}
		}
	}
}
