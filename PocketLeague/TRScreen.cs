using UnityEngine;

public class TRScreen : MonoBehaviour {

	// retrieve global variables
	private PLManager plManager;
	
	// the skin used for the labels
	public GUISkin defaultGUISkin;
	
	// Use this for initialization
	void Start () 
	{
		// retrieve the manager class
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{
		GUI.skin = defaultGUISkin;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(24);
		// CurrentUser() is read on every GUI pass, so both labels follow changes to the user's
		// league and position.
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(140, 103, 500, 100), "League: " + plManager.CurrentUser().leagueName);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(140, 143, 500, 100), "Position: " + plManager.CurrentUser().leaguePos);
	}
}
