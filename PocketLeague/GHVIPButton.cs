/*
 * Opens the league in VIP_LOGIN mode when a left click lands on this object's 2D collider while
 * the manager state is INACTIVE, so clicks during any other state are ignored.
 */
using UnityEngine;

public class GHVIPButton : MonoBehaviour {
	
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if( (Input.GetMouseButtonDown(0)) &&
			(plManager.plState == PLManager.PLState.INACTIVE) )
		{
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 v2 = new Vector2(mousePosition.x, mousePosition.y);
			
			// OverlapPoint returns one collider, so another collider on the point can hide this
			// one.
			if (collider2D == Physics2D.OverlapPoint(v2))
			{
				plManager.OpenPocketLeague(PLManager.PLGameState.VIP_LOGIN);
			}
		}
		
	}
}
