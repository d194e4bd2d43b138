using UnityEngine;

/// <summary>
/// Selects the world class ranking tier. Taps are hit-tested against this object's 2D collider in
/// camera world space.
/// </summary>
public class TRWorldClassButton : MonoBehaviour {
	// retrieve global variables
	private PLManager plManager;
	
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
				// retrieve the world class ranking
				plManager.RetrieveTournamentGames(plManager.trLeague, "world class", plManager.trOrder, plManager.trAsc);
				
				// set tournamentRanking playerpref
				PlayerPrefs.SetString("tournamentRanking", "world class");
				
				// The ranking picker is closed and shows this tier's sprite. The choice is also
				// kept in PlayerPrefs under tournamentRanking.
				GameObject filterButton = GameObject.FindGameObjectWithTag("TRCurrentRankingButton");
				filterButton.GetComponent<TRCurrentRanking>().isRankingFilter = false;
				filterButton.GetComponent<TRCurrentRanking>().EnableRankingButtons(false);
				filterButton.GetComponent<SpriteRenderer>().sprite = filterButton.GetComponent<TRCurrentRanking>().worldClassSprite;
			}
		}
	}
}
