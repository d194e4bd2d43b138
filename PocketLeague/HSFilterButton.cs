/*
 * Column header for the game history list that re-sorts the list on a tap. A tap on the column
 * already in plManager.hsOrder requests the opposite of plManager.hsAsc. A tap on any other column
 * requests false and shows the down sprite. Before the tapped header is dimmed, every header
 * tagged HSFilter is reset to the down sprite at full alpha. The sprite is redrawn each frame from
 * isDownFilter, so a reset made by another header shows at once.
 */
using UnityEngine;

public class HSFilterButton : MonoBehaviour {
	private PLManager plManager;
	public Sprite downFilter;
	public Sprite upFilter;
	public string orderBy;
	public bool isDownFilter = true;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// The sprite follows isDownFilter on every frame, which is how ResetFilterSprites called
		// on another header takes effect here.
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
			
			if(collider2D == Physics2D.OverlapPoint(touchPos))
			{
				ResetFilterSprites();
				// Half alpha marks this header as the active sort column; the reset above has just
				// restored full alpha on all the others.
				renderer.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
				
				bool isAsc = plManager.hsAsc;
				if(plManager.hsOrder == orderBy)
				{
					if(isAsc)
					{
						isDownFilter = true;
						plManager.RetrieveHistoryGames(orderBy, false);
					}
					else
					{
						isDownFilter = false;
						
						plManager.RetrieveHistoryGames(orderBy, true);
					}
				}
				else
				{
					isDownFilter = true;
					plManager.RetrieveHistoryGames(orderBy, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Every object tagged HSFilter needs both a SpriteRenderer and an HSFilterButton, and this
	/// header is reset along with the rest.
	/// </summary>
	private void ResetFilterSprites()
	{
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("HSFilter");
	
		for(int i = 0; i < gameObjects.Length; i++)
		{
			SpriteRenderer currentSRComp = gameObjects[i].GetComponent<SpriteRenderer>();
			
			HSFilterButton hsFilterButton = gameObjects[i].GetComponent<HSFilterButton>();
			hsFilterButton.isDownFilter = true;
			currentSRComp.sprite = hsFilterButton.downFilter;
			currentSRComp.color = new Color(1f, 1f, 1f, 1f);
		}
	}
}
