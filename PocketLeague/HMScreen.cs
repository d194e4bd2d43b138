/*
 * Sets up the home screen: on start it resets the time scale to 1, stops this component's
 * coroutines, and shows the menu, its open button and the advert that GHScreen hides. Each GUI
 * pass then draws the manager's version string near the top right.
 */
using UnityEngine;

public class HMScreen : MonoBehaviour {
	
	private PLManager plManager;
	
	public GUISkin defaultGUISkin;
	
	public int x;
	public int y;
	
	// Use this for initialization
	void Start () {
		
		Time.timeScale = 1;
		StopAllCoroutines();
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		plManager.openMenuButtonGO.SetActive(true);
		plManager.menuGO.SetActive(true);
		plManager.advertGO.SetActive(true);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		GUI.skin = defaultGUISkin;

		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.skin.label.normal.textColor = Color.black;
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(18);
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(1570, 10, 500, 150), "v"+plManager.plVersion);
		
		// Skin changes persist into later GUI code using this skin, so left alignment is restored
		// after the centred version label.
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		GUI.skin.label.normal.textColor = Color.black;
		
	}
}
