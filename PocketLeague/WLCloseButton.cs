using UnityEngine;

/// <summary>
/// Returns to the home screen when this button's collider is tapped.
/// </summary>
public class WLCloseButton : MonoBehaviour {

	private PLManager plManager;
	// Use this for initialization
	void Start () {
		plManager = GameObject.FindGameObjectWithTag ("PLManager").GetComponent<PLManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		//screen touch
		if (Input.GetMouseButtonDown (0)) {
			
			//get tap
			Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			// Drops the camera's z so the tap can be tested against 2D colliders.
			Vector2 mousePos = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
			
			//go to home screen
			if(GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePos)){
				plManager.ShowScreen("Home Screen");
			}
			
		}
	}
}
