using UnityEngine;

/// <summary>
/// Opens the Leaderboard Screen when a click or tap hits this object's collider.
/// </summary>
public class TRLeaderboardButton : MonoBehaviour 
{
	// the manager for this scene
	PLManager plManager;
	
	// Use this for initialization
	void Start () 
	{
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			// convert from mouse point to world position
			Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			// create a world rect for mouse point
			Vector2 mouse = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		
			// test if button clicked
			if (this.collider2D == Physics2D.OverlapPoint(mouse))
			{				
				plManager.ShowScreen("Leaderboard Screen");
			}
		}
	}
}
