using UnityEngine;

/// <summary>
/// Button that shows the chosen ranking; clicking it toggles between the ranking picker and the
/// tournament table.
/// </summary>
public class TRCurrentRanking : MonoBehaviour 
{
	public bool isRankingFilter;
	
	GameObject TRBeginnerButtonGO;
	GameObject TRIntermediateButtonGO;
	GameObject TRAdvancedButtonGO;
	GameObject TRProfessionalButtonGO;
	GameObject TRWorldClassButtonGO;
	GameObject TRSuperstarButtonGO;
	GameObject TRLegendButtonGO;
	
	public GameObject TRRankingFilterGO;
	GameObject TRTableGO;
	
	public Sprite beginnerSprite;
	public Sprite intermediateSprite;
	public Sprite advancedSprite;
	public Sprite professionalSprite;
	public Sprite worldClassSprite;
	public Sprite superstarSprite;
	public Sprite legendSprite;

	// the manager for this scene
	PLManager plManager;

	// Use this for initialization
	void Awake () 
	{
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// FindGameObjectWithTag skips inactive objects, so these must be active at Awake. Once
		// deactivated, the stored references are the only way to reach them.
		TRRankingFilterGO = GameObject.FindGameObjectWithTag("TRRankingFilter");	
		TRRankingFilterGO.SetActive(false);
		
		TRTableGO = GameObject.FindGameObjectWithTag("TRTable");
		
		// Starts with the table visible and the picker hidden.
		EnableRankingButtons(false);
		
		// load the user's most recent tournament ranking choice
		if (PlayerPrefs.HasKey("tournamentRanking"))
		{
			string curTournamentRanking = PlayerPrefs.GetString("tournamentRanking");
			
			TRCurrentRanking trCurrentRanking = this.GetComponent<TRCurrentRanking>();
			SpriteRenderer trCurrentRankingButtonTexture = transform.GetComponent<SpriteRenderer>();
			
			// The stored strings must match those the ranking buttons write; an unknown value
			// leaves the sprite unchanged.
			if (curTournamentRanking == "beginner")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.beginnerSprite;
			}
			else if (curTournamentRanking == "intermediate")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.intermediateSprite;
			}
			else if (curTournamentRanking == "advanced")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.advancedSprite;
			}
			else if (curTournamentRanking == "professional")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.professionalSprite;
			}
			else if (curTournamentRanking == "world class")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.worldClassSprite;
			}
			else if (curTournamentRanking == "superstar")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.superstarSprite;
			}	
			else if (curTournamentRanking == "legend")
			{
				trCurrentRankingButtonTexture.sprite = trCurrentRanking.legendSprite;
			}
		}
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
				// The league button also closes the picker, so the flag is read from it first.
				isRankingFilter = TRRankingFilterGO.activeSelf;
				Debug.Log("isRankingFilter: " + isRankingFilter.ToString());
				// Uses the flag before it is flipped below: false opens the picker and hides the
				// table.
				EnableRankingButtons(!isRankingFilter);
				
				// disable league table on filter button clicked
				GameObject leagueTableGO = GameObject.FindGameObjectWithTag("TRLeagueTable");
				// The tag lookup returns null once the league table is inactive.
				if (leagueTableGO != null)
					leagueTableGO.SetActive(false);
				
				isRankingFilter = !isRankingFilter;		
			}
		}
	}

	/// <summary>
	/// The picker and the table are always shown one at a time, never together.
	/// </summary>
	public void EnableRankingButtons(bool enable)
	{	
		TRRankingFilterGO.SetActive(enable);
		TRTableGO.SetActive(!enable);
	}
}
