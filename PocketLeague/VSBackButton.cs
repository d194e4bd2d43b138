using UnityEngine;

/// <summary>
/// Returns to the screen named by VSScreen.gameType. An unmatched type leaves the player on the
/// versus screen.
/// </summary>
public class VSBackButton : MonoBehaviour {

	// retrieve global variables
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetMouseButtonDown(0)) 
		{
			// see if the finger clicked on the box in the scene screen
			Vector3 worldCoords = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchCoords = new Vector2(worldCoords.x, worldCoords.y);
			if (collider2D == Physics2D.OverlapPoint(touchCoords)) 
			{
				// get a handle on the parent gameType
				string gameType = GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>().gameType;
				
				// if this came from the tournament
				if(gameType == "Tournament")
				{
					// These strings must match the gameType values passed when the versus screen
					// opens. For example, TRTable passes "Tournament".
					plManager.ShowScreen("Tournament Screen");
				}
				
				// if this came from incoming single challenges
				else if(gameType == "Incoming")
				{
					plManager.ShowScreen("Incoming Screen");
				}
				
				// if this came from history single challenges
				else if(gameType == "HistoryPVP" || gameType == "HistoryGroupChallenge")
				{
					// Both history game types return to the same history screen.
					plManager.ShowScreen("History Screen");
				}
				
				// if this came from the leaderboard
				else if(gameType == "Leaderboard")
				{
					plManager.ShowScreen("Leaderboard Screen");
				}
	
				// if this came from friends
				else if(gameType == "Friends")
				{
					plManager.ShowScreen("Friends Screen");
				}	
				
				// if this came from search friends
				else if(gameType == "SearchFriends")
				{
					plManager.ShowScreen("Search Friends Screen");	
				}		
				
				// if this came from group challenges
				else if(gameType == "GroupChallengePlayer")
				{
					// Group challenge players go back to the second group challenge screen.
					plManager.ShowScreen("Group Challenge Screen 2");
				}
			}
		}
	}
}
