/*
 * Draws a masked password field every GUI pass and keeps the typed value in password. Its own
 * PLRect scales a 1080×1920 portrait layout straight to the screen size, unlike PLScreenHelper.
 */
using UnityEngine;

public class PasswordTextField : MonoBehaviour {
	
	public GUISkin defaultGUISkin;
	
	public string password = string.Empty;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		
		GUI.skin = defaultGUISkin;
		
		password = GUI.PasswordField(PLRect(577.0f, 419.0f, 1030.0f, 150.0f),
							password, '*');
	}
	
	private Rect PLRect(float left, float top, float width, float height) {
		left = left / 1080.0f * Screen.width;
		top = top / 1920.0f * Screen.height;
		// Width and height get an extra 1.08 factor, so 1030 becomes 1112.4 reference units before
		// scaling.
		width = width / 1080.0f * Screen.width * 1.08f;
		height = height / 1920.0f * Screen.height * 1.08f;
		
		return new Rect(left, top, width, height);
	}
}
