/*
 * Column sort buttons for the tournament table: a tap asks the manager for tournament games
 * ordered by this button's orderBy column, keeping the current league and ranking. The sprite is
 * reapplied from isDownFilter on every frame, so setting that flag is enough to switch the arrow.
 * Taps are ignored while the ranking picker held by TRCurrentRanking is open.
 */
using UnityEngine;

public class TRFilterButton : MonoBehaviour 
{
	public bool isDownFilter = true;
	public Sprite downFilter;
	public Sprite upFilter;
	
	public string orderBy;
	
	// the manager for this scene
	PLManager plManager;
	
	public LayerMask filterMask;

	// Use this for initialization
	void Start () 
	{
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isDownFilter)
		{
			this.GetComponent<SpriteRenderer>().sprite = downFilter;
		}
		else
		{
			this.GetComponent<SpriteRenderer>().sprite = upFilter;
		}
		
		
		if (Input.GetMouseButtonDown(0))
		{
			// convert from mouse point to world position
			Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			// create a world rect for mouse point
			Vector2 mouse = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
				
			bool isRankingFilterActive = GameObject.FindGameObjectWithTag("TRCurrentRankingButton").GetComponent<TRCurrentRanking>().TRRankingFilterGO.activeSelf;
		
			// test if button clicked
			if ((this.collider2D == Physics2D.OverlapPoint(mouse)) && !isRankingFilterActive)
			{
				// Every TRFilter-tagged button, this one included, first returns to the down arrow
				// at full opacity. That way the half-transparent tint applied next marks only the
				// tapped column.
				ResetFilterSprites();	
				
				this.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
				
				bool ascOrder = plManager.trAsc;
				// Tapping the column already in use flips the direction: ascending becomes
				// descending with the down arrow, and descending becomes ascending with the up
				// arrow. A new column always starts descending.
				if (plManager.trOrder == orderBy)
				{
					if (ascOrder)
					{
						isDownFilter = true;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, orderBy, false);
					}
					else
					{
						isDownFilter = false;
						plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, orderBy, true);
					}
				}
				else
				{
					isDownFilter = true;
					plManager.RetrieveTournamentGames(plManager.trLeague, plManager.trRanking, orderBy, false);
				}
			}
		}
	}
	
	void ResetFilterSprites()
	{
		GameObject[] allTRFilterButtons = GameObject.FindGameObjectsWithTag("TRFilter");
		
		for (int idx = 0; idx < allTRFilterButtons.Length; idx++)
		{			
			SpriteRenderer trFilterButtonTexture = allTRFilterButtons[idx].GetComponent<SpriteRenderer>();
			TRFilterButton trFilterButtonValue = allTRFilterButtons[idx].GetComponent<TRFilterButton>();
			
			trFilterButtonValue.isDownFilter = true;
			trFilterButtonTexture.sprite = trFilterButtonValue.downFilter;
			trFilterButtonTexture.color = new Color(1, 1, 1, 1);
		}
	}
}
