/*
 * Opens the stock screen through PLManager when a press lands on this object's 2D collider.
 */
using UnityEngine;

public class HMStockButton : MonoBehaviour {
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
			
			// OverlapPoint returns a single collider, so another collider at the same point can
			// stop the match.
			if(collider2D == Physics2D.OverlapPoint(touchPos))
			{
				plManager.ShowScreen("Stock Screen");
			}
		}
	}
}
