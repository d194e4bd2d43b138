/*
 * On a new left-button press over this object's own 2D collider, asks PLManager for the
 * search-friend screen, passing "Friends Screen" as the argument.
 */
using UnityEngine;

public class FRSearchFriendButton : MonoBehaviour {
	
	private PLManager plManager;
	
	void Start () {
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			if (collider2D == Physics2D.OverlapPoint(touchPos2D)) {
				plManager.ShowSearchFriendScreen("Friends Screen");
			}
		}
	}
}
