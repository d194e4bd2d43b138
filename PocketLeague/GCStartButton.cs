/*
 * Starts the group challenge that GCTable stored in selectedGroupChallengeGame, passing its game
 * id, when a press hits this object's own 2D collider.
 */
using UnityEngine;

public class GCStartButton : MonoBehaviour {
	
	private PLManager plManager;
	
	void Start () {
				plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			// Only layer 0 colliders with z depth from -2 to 2 are tested.
			if (collider2D == Physics2D.OverlapPoint(touchPos2D,1,-2,2)) {
				plManager.StartGroupChallengeGame(plManager.selectedGroupChallengeGame.game.id);
			}
		}
	}
}
