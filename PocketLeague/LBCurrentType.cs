/*
 * Toggle button that swaps between the leaderboard period picker and the leaderboard table, and
 * shows the current period as its sprite. Start hides the picker, shows the table, and picks the
 * sprite from plManager.lbType. Each tap inverts the picker's current active state through
 * EnableTypeButtons and hides the league table.
 */
using UnityEngine;

public class LBCurrentType : MonoBehaviour {
	public bool isTypeFilter = false;
	
	private GameObject LBDailyButtonGO;
	private GameObject LBWeeklyButtonGO;
	private GameObject LBMonthlyButtonGO;
	private GameObject LBAllTimeGO;
	
	private GameObject LBTableGO;
	public GameObject LBTypeFilterGO;
	
	public Sprite dailySprite;
	public Sprite weeklySprite;
	public Sprite monthlySprite;
	public Sprite allTimeSprite;

	private PLManager plManager;

	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// FindGameObjectWithTag finds only active objects, so the picker is looked up before it is
		// hidden here, overwriting the public field.
		LBTypeFilterGO = GameObject.FindGameObjectWithTag("LBTypeFilter");
		
		LBTypeFilterGO.SetActive(false);
		
		LBTableGO = GameObject.FindGameObjectWithTag("LBTable");
		
		EnableTypeButtons(false);
		
		string lbType = plManager.lbType;
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		// An lbType other than these four leaves the sprite as it was.
		if(lbType == "DAILY")
		{
			sr.sprite = dailySprite;
		}
		else if(lbType == "WEEKLY")
		{
			sr.sprite = weeklySprite;
		}
		else if(lbType == "MONTHLY")
		{
			sr.sprite = monthlySprite;
		}
		else if(lbType == "LIFETIME")
		{
			sr.sprite = allTimeSprite;
		}
		
	}
	

	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		
			Vector2 touchPos = new Vector2(worldPoint.x, worldPoint.y);
			
			if(collider2D == Physics2D.OverlapPoint(touchPos))
			{
				// Swaps between the period picker and the table. The league table is always closed
				// on a tap. The league button also closes the picker, so the flag is read from it.
				isTypeFilter = LBTypeFilterGO.activeSelf;
				EnableTypeButtons(!isTypeFilter);
				
				GameObject leagueTableGO = GameObject.FindGameObjectWithTag("LBLeagueTable");
				if (leagueTableGO != null)
					leagueTableGO.SetActive(false);
				
				isTypeFilter = !isTypeFilter;
			}
		}
	}
	
	public void EnableTypeButtons(bool enable)
	{
		// The picker and the table are always set to opposite states.
		LBTypeFilterGO.SetActive(enable);
		
		LBTableGO.SetActive(!enable);
	}
}
