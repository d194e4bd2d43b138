using UnityEngine;

/// <summary>
/// Adds the opponent shown on VSScreen as a friend, or removes them when VSScreen flags them as
/// already one.
/// </summary>
public class VSAddDeleteFriendButton : MonoBehaviour {

	// retrieve global variables
	private PLManager plManager;
	private VSScreen vsScreen;
	
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		vsScreen = GameObject.FindGameObjectWithTag("VSScreen").GetComponent<VSScreen>();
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
				// if this person is trying to add himself, show an error
				if(vsScreen.currentOpponentID == plManager.CurrentUser().id)
				{
					// Checked first, so the player's own id never reaches AddFriend or
					// DeleteFriend.
					plManager.DisplayErrorScreen("You can not add yourself as a friend", true);
				}
				else if(!vsScreen.currentOpponentIsFriend)
				{
					plManager.AddFriend(vsScreen.currentOpponentID);
				}
				else
				{
					plManager.DeleteFriend(vsScreen.currentOpponentID);
				}
			}
		}
	}

}
