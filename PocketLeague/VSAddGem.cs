using UnityEngine;

/// <summary>
/// Raises the bid on VSScreen by gemIncrement each time its 2D collider is tapped.
/// </summary>
public class VSAddGem : MonoBehaviour {

	// retrieve global variables
	private PLManager plManager;
	
	// Use this for initialization
	void Start () 
	{
		// retrieve the manager class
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
				// add to the bid if we haven't reached the maximum
				int currentBid = GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid;
				// The bid is capped at gemMaximum. For example, bid 90 with increment 20 and
				// maximum 100 gives 100 rather than 110.
				if(currentBid+plManager.gemIncrement >= plManager.gemMaximum)
				{
					GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid = plManager.gemMaximum;
				}
				else
				{
					GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().bid += plManager.gemIncrement;
				}
			}
		}
	}
}
