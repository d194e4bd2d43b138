/*
 * On a mouse press over this object's collider, requests the leaderboard again with this button's
 * type, keeping PLManager's league, order and direction. It then closes the type filter on the
 * LBCurrentType object and shows the sprite for the chosen type.
 */
using UnityEngine;

public class LBTypeButton : MonoBehaviour {

	PLManager plManager;
	public string type;
	public LayerMask typeMask;

	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
	
		if (Input.GetMouseButtonDown(0) )
		{
			
			// We need to actually hit an object
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			// The world point is cut down to x and y because the hit test is 2D. The action runs
			// only when the collider found at that point is this one.
			Vector2 touchPos = new Vector2(worldPoint.x,worldPoint.y);
			
			// We need to hit THIS object
			if (this.collider2D == Physics2D.OverlapPoint(touchPos) )
			{
				plManager.RetrieveLeaderboard(plManager.lbLeague, type, plManager.lbOrder, plManager.lbAsc);	

				// Update selected type image
				GameObject selectedType = GameObject.FindGameObjectWithTag("LBCurrentType");

				selectedType.GetComponent<LBCurrentType>().isTypeFilter = false;
				selectedType.GetComponent<LBCurrentType>().EnableTypeButtons(false);

				// Only the four exact uppercase types change the sprite; any other value leaves
				// the sprite as it was.
				if (type == "DAILY") { selectedType.GetComponent<SpriteRenderer>().sprite = selectedType.GetComponent<LBCurrentType>().dailySprite; } else
				if (type == "WEEKLY") { selectedType.GetComponent<SpriteRenderer>().sprite = selectedType.GetComponent<LBCurrentType>().weeklySprite; } else
				if (type == "MONTHLY") { selectedType.GetComponent<SpriteRenderer>().sprite = selectedType.GetComponent<LBCurrentType>().monthlySprite; } else
				if (type == "LIFETIME") { selectedType.GetComponent<SpriteRenderer>().sprite = selectedType.GetComponent<LBCurrentType>().allTimeSprite; }

			}		
		}
	}
}
