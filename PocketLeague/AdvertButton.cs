/*
 * On each new left-button press, maps the pointer into world space through the PLManager camera
 * and calls LoadAdvertLink if the collider found at that point is this object's.
 */
using UnityEngine;

public class AdvertButton : MonoBehaviour {
	
	private PLManager plManager;
	
	
	void Start () {
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			if (collider2D == Physics2D.OverlapPoint(touchPos2D)) {
				plManager.LoadAdvertLink();
			}
		}
	}
	
}
