/*
 * Dismisses the error view: a press on this collider re-enables each screen PLManager recorded in
 * disabledScreensGO, closes PL unless the mode is Gacha, and hides the error and loading screens.
 */
using UnityEngine;

public class ERCloseButton : MonoBehaviour {
	
	private PLManager plManager;
	
	
	void Start () {
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			if (collider2D == Physics2D.OverlapPoint(touchPos2D)) {
				
				for (int i=0; i< plManager.disabledScreensGO.Count; i++) {
					plManager.disabledScreensGO[i].SetActive(true);
				}
			
				if (plManager.plGameMode != PLManager.PLGameMode.Gacha) {
					plManager.ClosePL();
				}
				
				plManager.errorScreenGO.SetActive(false);
				plManager.loadingScreenGO.SetActive(false);
				// The list is swapped for an empty one only after the loop has reactivated its
				// entries, so a later close restores nothing unless new screens are recorded.
				plManager.disabledScreensGO = new System.Collections.Generic.List<GameObject>();
			}
		}
	}
}
