using UnityEngine;

public class LGBackButton : MonoBehaviour {

	PLManager plManager;

	// Use this for initialization
	void Start () {	
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0) )
		{
			
			// We need to actually hit an object
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos = new Vector2(worldPoint.x,worldPoint.y);
			
			// We need to hit THIS object
			if (this.collider2D == Physics2D.OverlapPoint(touchPos) )
			{
				// Returns to the main menu.
				plManager.StartMainMenu();
			}		
		}
	}
}
