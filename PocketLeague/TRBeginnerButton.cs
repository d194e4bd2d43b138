using UnityEngine;

public class TRBeginnerButton : MonoBehaviour 
{
	// the manager for this scene
	PLManager plManager;
	
	public LayerMask rankingMask;
	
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
				// Refetches with the current league, order and direction, changing only the
				// ranking. The choice is saved so TRCurrentRanking restores its sprite on the next
				// load.
				plManager.RetrieveTournamentGames(plManager.trLeague, "beginner", plManager.trOrder, plManager.trAsc);
				PlayerPrefs.SetString("tournamentRanking", "beginner");
				
				GameObject trCurrentRankingButtonGO = GameObject.FindGameObjectWithTag("TRCurrentRankingButton");
				// Closes the ranking picker and shows the table again. isRankingFilter is reset so
				// the next click on the current-ranking button opens the picker.
				trCurrentRankingButtonGO.GetComponent<TRCurrentRanking>().isRankingFilter = false;
				trCurrentRankingButtonGO.GetComponent<TRCurrentRanking>().EnableRankingButtons(false);
				trCurrentRankingButtonGO.GetComponent<SpriteRenderer>().sprite = trCurrentRankingButtonGO.GetComponent<TRCurrentRanking>().beginnerSprite;
			}
		}
	}
	
	
}
