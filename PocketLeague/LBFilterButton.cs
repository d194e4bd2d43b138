/*
 * Leaderboard column header that re-requests the leaderboard sorted by its column, keeping the
 * current league and period. A tap on the column already in lbOrder requests the opposite of
 * plManager.lbAsc. A tap on any other column requests false and shows the down sprite. Taps are
 * ignored while the period picker is open. Every LBFilter header is reset before the tapped one is
 * dimmed.
 */
using UnityEngine;

public class LBFilterButton : MonoBehaviour {
	private PLManager plManager;
	public Sprite downFilter;
	public Sprite upFilter;
	public string orderBy;
	public LayerMask filterMask;
	public bool isDownFilter = true;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}

	void Update () {
		// The sprite follows isDownFilter each frame, so resets made by other headers show at
		// once.
		if(isDownFilter)
		{
			renderer.GetComponent<SpriteRenderer>().sprite = downFilter;
		}
		else
		{
			renderer.GetComponent<SpriteRenderer>().sprite = upFilter;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
			
			// Read from the picker's own active state on every press. This needs an active object
			// tagged LBCurrentType, because the tag lookup returns null otherwise.
			bool isTypeFilter = GameObject.FindGameObjectWithTag("LBCurrentType").GetComponent<LBCurrentType>().LBTypeFilterGO.activeSelf;
			
			if(collider2D == Physics2D.OverlapPoint(touchPos) && !isTypeFilter)
			{
				ResetFilterSprites();
				renderer.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
				
				bool isAsc = plManager.lbAsc;
				
				if(plManager.lbOrder == orderBy)
				{
					if(isAsc)
					{
						isDownFilter = true;
						
						plManager.RetrieveLeaderboard(plManager.lbLeague, plManager.lbType, orderBy, false);
					}
					else
					{
						isDownFilter = false;
						
						plManager.RetrieveLeaderboard(plManager.lbLeague, plManager.lbType, orderBy, true);
					}
				}
				else
				{
					isDownFilter = true;
					
					plManager.RetrieveLeaderboard(plManager.lbLeague, plManager.lbType, orderBy, false);
				}
			}
		}
	}
	
	private void ResetFilterSprites()
	{
		// This header is reset too, and every tagged object needs both a SpriteRenderer and an
		// LBFilterButton.
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("LBFilter");
	
		for(int i = 0; i < gameObjects.Length; i++)
		{
			SpriteRenderer currentSRComp = gameObjects[i].GetComponent<SpriteRenderer>();
			LBFilterButton lbFilterButton = gameObjects[i].GetComponent<LBFilterButton>();
			lbFilterButton.isDownFilter = true;
			currentSRComp.sprite = lbFilterButton.downFilter;
			currentSRComp.color = new Color(1f, 1f, 1f, 1f);
		}
	}
}
