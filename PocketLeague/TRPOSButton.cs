using UnityEngine;

/// <summary>
/// Sorts the table by position. It flips the direction when position is already the order, and
/// keeps the ranking and league.
/// </summary>
public class TRPOSButton : MonoBehaviour {
	// retrieve global variables
	private PLManager plManager;
	
	// filter sprites
	public Sprite downPOSFilter;
	public Sprite upPOSFilter;
	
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
				// darken the button	
				GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);

				bool asc = plManager.trAsc;
				// Already sorted by position: flip the direction and show the matching arrow.
				if(plManager.trOrder == "ORDER_BY_POS")
				{
					if(asc)
					{
						GetComponent<SpriteRenderer>().sprite = downPOSFilter;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_POS", false);
					}
					else
					{
						GetComponent<SpriteRenderer>().sprite = upPOSFilter;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_POS", true);
					}
				}
				else
				{
					// Coming from another order, the arrow shows down and position sort is
					// requested as descending.
					GetComponent<SpriteRenderer>().sprite = downPOSFilter;
					plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_POS", false);
				}
			}
		}
	}
	
	void ResetFilterSprites(){}
}
