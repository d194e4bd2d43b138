using UnityEngine;

public class MNSettingsButton : MonoBehaviour {

	PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}

	void Update () {
	
		if (Input.GetMouseButtonDown(0) )
		{
			
			// We need to actually hit an object
			Vector3 dd3 = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 tt2 = new Vector2(dd3.x,dd3.y);
			
			// We need to hit THIS object
			if (this.collider2D == Physics2D.OverlapPoint(tt2) )
			{
				// Opens the settings screen.
				plManager.ShowScreen("Settings Screen");
			}		
		}
	}
}
