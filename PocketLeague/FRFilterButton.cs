/*
 * One of the FRFilter-tagged friend-list sort buttons: Update keeps its sprite in step with
 * isDownFilter, and a press resets all filter buttons, dims this one to half alpha as the active
 * filter and asks PLManager to reload friends ordered by orderBy.
 */
using UnityEngine;

public class FRFilterButton : MonoBehaviour {
	
	public Sprite downFilter;
	public Sprite upFilter;
	public string orderBy;
	public bool isDownFilter = true;
	
	private PLManager plManager;
	
	void Start () {
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		// Update Filter Sprite State
		if(isDownFilter) { GetComponent<SpriteRenderer>().sprite = downFilter; }
		else { GetComponent<SpriteRenderer>().sprite = upFilter; }	

		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			if (collider2D == Physics2D.OverlapPoint(touchPos2D)) {
				
				ResetFilterSprites();
				GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,.5f);
				
				bool orderIndicator = plManager.frAsc;
				
				// Pressing the active filter again flips direction from PLManager's frAsc: with
				// frAsc true it requests RetrieveFriends(orderBy, false) and shows the down
				// sprite, otherwise true and the up sprite.
				if(plManager.frOrder == orderBy) {
					// ORDER IS SAME PREVIOUS ORDER
					if(orderIndicator == true) {
						// CHANGE CURRENT FILTER SPRITE TO ASC/TRUE
						isDownFilter = true;
						plManager.RetrieveFriends(orderBy,false);
					} else {
						// CHANGE CURRENT FILTER SPRITE TO DESC/FALSE
						isDownFilter = false;
						plManager.RetrieveFriends(orderBy,true);
					}
				} else {
						// FIRST TIME ORDER BY NAME
						isDownFilter = true;
						plManager.RetrieveFriends(orderBy,false);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Each FRFilter-tagged object needs a SpriteRenderer and an FRFilterButton; this button is
	/// reset too, before the caller sets its own state.
	/// </summary>
	private void ResetFilterSprites() {
		// RESET ALL SPRITES TO DOWN/TRUE
		
		GameObject[] filterButtons = GameObject.FindGameObjectsWithTag("FRFilter");
		
		for (int i=0; i<filterButtons.Length; i++) {
			SpriteRenderer sr = filterButtons[i].GetComponent<SpriteRenderer>();
			FRFilterButton frFilterButton = filterButtons[i].GetComponent<FRFilterButton>();
			
			frFilterButton.isDownFilter = true;
			sr.sprite = frFilterButton.downFilter;
			sr.color = new Color(1f,1f,1f,1f);
		}
		
	}
}
