/*
 * Every frame, shows exactly one of two buttons found by tag at Start. The tournament button is
 * shown when parentScreenName is "Tournament Screen", and the friends button otherwise.
 */
using UnityEngine;

public class SFScreen : MonoBehaviour {
	public string parentScreenName;
	private GameObject friendsButtonGO;
	private GameObject tournamentButtonGO;
	
	// Use this for initialization
	void Start () {
		// FindGameObjectWithTag only returns active objects, so both buttons must be active when
		// Start runs or later SetActive calls fail.
		friendsButtonGO = GameObject.FindGameObjectWithTag("SFFriendsButton");
		tournamentButtonGO = GameObject.FindGameObjectWithTag("SFTournamentButton");
	}
	
	// Update is called once per frame
	void Update () {
		if (parentScreenName == "Tournament Screen") {
			friendsButtonGO.SetActive(false);
			tournamentButtonGO.SetActive(true);
		} else {
			tournamentButtonGO.SetActive(false);
			friendsButtonGO.SetActive(true);
		}
	}
}
