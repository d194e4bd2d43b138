using UnityEngine;

using PLScreenFunctions;

public class LBLeagueButton : MonoBehaviour {
	
	private bool isLeagueTable;
	
	private GameObject lbLeagueTable;
	private GameObject lbTable;
	private PLManager plManager;
	public GUISkin defaultGUISkin;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// Found before being hidden, because tag lookups skip inactive objects.
		lbLeagueTable = GameObject.FindGameObjectWithTag("LBLeagueTable");
		lbLeagueTable.SetActive(false);
		
		lbTable = GameObject.FindGameObjectWithTag("LBTable");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.skin = defaultGUISkin;
		
		// The skin asset is changed for this white, larger league label, then set back to black at
		// size 14 for later GUI drawing.
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.fontSize = PLScreenHelper.FontSize(17);
		GUI.Label(PLScreenHelper.PLRect(1000f, 115f, 400f, 70f), plManager.lbLeagueName);
		GUI.skin.label.fontSize = PLScreenHelper.FontSize(14);
		GUI.skin.label.normal.textColor = Color.black;
		
		// An invisible button over the label swaps between the league table and the leaderboard.
		// The type picker is always closed. A league row and the type button also hide the league
		// table, so the flag is read from it first.
		if(GUI.Button(PLScreenHelper.PLRect(1000f, 115f, 400f, 70f), string.Empty))
		{
			isLeagueTable = lbLeagueTable.activeSelf;
			lbLeagueTable.SetActive(!isLeagueTable);
			
			lbTable.SetActive(isLeagueTable);
			
			GameObject typeFilterGO = GameObject.FindGameObjectWithTag("LBTypeFilter");
			// The tag lookup returns null once the type picker is inactive.
			if (typeFilterGO != null)
				typeFilterGO.SetActive(false);
			
			isLeagueTable = !isLeagueTable;
		}
	}
}
