/*
 * Caches the parent's FRScreen and the PLManager found by tag, then on each new left-button press
 * tests whether the pointer lands on this object's own 2D collider.
 */
using UnityEngine;

public class FRFacebookButton : MonoBehaviour {
	
	private PLManager plManager;
	private FRScreen frScreen;
	
	void Start () {
		frScreen = transform.parent.GetComponent<FRScreen>();
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			if (collider2D == Physics2D.OverlapPoint(touchPos2D)) {
			}
		}
	}
}
