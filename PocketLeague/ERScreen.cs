/*
 * Draws the error string centred and white across a fixed design-space band, then restores label
 * alignment and colour, because GUI.skin styles are shared with other OnGUI drawing.
 */
using UnityEngine;

public class ERScreen : MonoBehaviour {
	
	public GUISkin defaultGUISkin; 
	public string error = string.Empty;
	
	void Start () {
	}
	
	void Update () {
	}
	
	
	void OnGUI() {
		GUI.skin = defaultGUISkin;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		GUI.skin.label.normal.textColor = Color.white;
		
		GUI.Label (PLScreenFunctions.PLScreenHelper.PLRect(100, 450, 1720, 150), error);
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		GUI.skin.label.normal.textColor = Color.black;
	}
	
}
