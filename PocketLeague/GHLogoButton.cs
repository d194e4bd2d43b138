/*
 * Calls the manager's LoadWebsite when a left click hits this object's 2D collider, converting the
 * mouse through the manager's camera; it runs whatever the manager state is.
 */
using UnityEngine;

public class GHLogoButton : MonoBehaviour {
	
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if( Input.GetMouseButtonDown(0) )
		{
			Vector3 mousePosition = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			// The world z is dropped because the 2D physics query tests only x and y.
			Vector2 v2 = new Vector2(mousePosition.x, mousePosition.y);
			
			if (collider2D == Physics2D.OverlapPoint(v2))
			{
				plManager.LoadWebsite();
				
			}
		}
		
	}
}
