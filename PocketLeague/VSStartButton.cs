/*
 * Handles taps on this object's 2D collider and asks PLManager to start a PVP game using the bid
 * and game type read from the object tagged "VSScreen". Start must run before Update, because
 * Update reads plManager's camera. The game type decides which VSScreen field supplies the id and
 * which argument slot it goes in. A game type that matches no branch sends nothing.
 */
using UnityEngine;

public class VSStartButton : MonoBehaviour {
	private PLManager plManager;

	void Start(){
		// FindGameObjectWithTag returns null when no object has the tag, so GetComponent on that
		// result would throw here.
		plManager = GameObject.FindGameObjectWithTag ("PLManager").GetComponent<PLManager> ();
	}

	// Update is called once per frame
	void Update () {
		
		//screen touch
		if (Input.GetMouseButtonDown (0)) {
			
			//get tap
			Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			// The z value is dropped because Physics2D.OverlapPoint only tests x and y.
			Vector2 mousePos = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
			
			//start the challenge
			if(GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePos)){
				
				// VSScreen is looked up on each tap rather than cached, so it only has to exist
				// when the button is pressed.
				GameObject vsScreen = GameObject.FindGameObjectWithTag("VSScreen");
				
				//get bid
				int bid = vsScreen.GetComponent<VSScreen>().bid;
				string gameType = vsScreen.GetComponent<VSScreen>().gameType;
				
				//send challenge
				if(gameType == "Tournament"){
					Debug.Log ("Tournament");
					int id = vsScreen.GetComponent<VSScreen>().game.guest.id;
					// An opponent's id is sent as the second argument, with 0 in the third slot.
					plManager.StartPVPGame(bid, id, 0, gameType);
				}else if(gameType == "Incoming"){
					Debug.Log ("Incoming");
					int id = vsScreen.GetComponent<VSScreen>().game.game.id;
					Debug.Log("Game id: " + id);
					// Here the existing game's id goes in the third slot, and both bid and
					// opponent id are 0.
					plManager.StartPVPGame(0, 0, id, gameType);
				}else if(gameType == "History"){
					Debug.Log ("History");
					int id = vsScreen.GetComponent<VSScreen>().history.guest.id;
					plManager.StartPVPGame(bid, id, 0, gameType);
				}else if(gameType == "Leaderboard" || gameType == "Friends" || gameType == "SearchFriends"){
					Debug.Log (gameType);
					int id = vsScreen.GetComponent<VSScreen>().player.id;
					Debug.Log ("playerid: " + id);
					plManager.StartPVPGame(bid, id, 0, gameType);
				}else if(gameType == "GroupChallengePlayer"){
					Debug.Log ("GroupChallengePlayer");
					int id = vsScreen.GetComponent<VSScreen>().challengeGamePlayer.id;
					plManager.StartPVPGame(bid, id, 0, gameType);
				}
				
			}
			
		}
	}
}
