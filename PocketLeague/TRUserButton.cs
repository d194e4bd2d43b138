using UnityEngine;

/// <summary>
/// Sorts the table by name. It flips the direction when name is already the order, and keeps the
/// ranking and league.
/// </summary>
public class TRUserButton : MonoBehaviour {
	// retrieve global variables
	private PLManager plManager;
	
	// filter sprites
	public Sprite downFilter;
	public Sprite upFilter;
	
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
				// Already sorted by name: flip the direction and show the matching arrow.
				if(plManager.trOrder == "ORDER_BY_NAME")
				{
					if(asc)
					{
						GetComponent<SpriteRenderer>().sprite = downFilter;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_NAME", false);
					}
					else
					{
						GetComponent<SpriteRenderer>().sprite = upFilter;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_NAME", true);
					}
				}
				else
				{
					// Coming from another order, the arrow shows down and name sort is requested
					// as descending.
					GetComponent<SpriteRenderer>().sprite = downFilter;
					plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, "ORDER_BY_NAME", false);
				}
			}
		}
	}
}
