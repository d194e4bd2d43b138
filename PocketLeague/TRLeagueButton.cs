using UnityEngine;

public class TRLeagueButton : MonoBehaviour 
{
    public GUISkin defaultGUISkin;
	
	bool isLeagueTable;
	
	GameObject trLeagueTable;
	GameObject trTable;
	
	// the manager for this scene
	PLManager plManager;

	// Use this for initialization
	void Start () 
	{
    	plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		trLeagueTable = GameObject.FindGameObjectWithTag("TRLeagueTable");
		// Hidden only after the lookup, because an inactive object cannot be found by tag.
		trLeagueTable.SetActive(false);
		
		trTable = GameObject.FindGameObjectWithTag("TRTable");
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnGUI()
	{
		GUI.skin = defaultGUISkin;
		// White text applies only to the league name. Colour and size are reset to black and 14
		// afterwards because they live in the shared skin.
		GUI.skin.label.normal.textColor = Color.white;
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(17);
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(1000, 115, 400, 70), plManager.trLeagueName);
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		GUI.skin.label.normal.textColor = Color.black;
		
		// Invisible button over the league name. Each press swaps between the league table and the
		// tournament table, and closes the ranking picker if it is open. A league row and the
		// ranking button also hide the league table, so the flag is read from it first.
		if (GUI.Button(PLScreenFunctions.PLScreenHelper.PLRect(1000, 115, 400, 70), string.Empty))
		{
			isLeagueTable = trLeagueTable.activeSelf;
			trLeagueTable.SetActive(!isLeagueTable);
			trTable.SetActive(isLeagueTable);
			
			GameObject rankingFilterGO = GameObject.FindGameObjectWithTag("TRRankingFilter");
			// The tag lookup returns null when the picker is already inactive.
			if (rankingFilterGO != null)
				rankingFilterGO.SetActive(false);
			isLeagueTable = !isLeagueTable;
		}
	}
}
