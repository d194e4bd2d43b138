/*
 * Draws a plain IMGUI text field over this object's sprite, with a placeholder label showing
 * defaultText while the field is unfocused and empty. The screen rect is computed once in Awake
 * from the sprite's size and world position. Each OnGUI pass sets text-field and label styles on
 * the shared skin, draws the field, overlays the label and resets the label offset. Other scripts
 * read the typed value from text.
 */
using UnityEngine;

public class PLUITextField : MonoBehaviour {
	
	public GUISkin defaultGUISkin;
	public string text = string.Empty;
	public string defaultText = "Enter E-mail";
	
	private string textLabelText;
	private Rect textFieldRect;
	
	private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Awake () {
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Requires a SpriteRenderer with a sprite; the rect is not updated if the object moves or
		// the screen resizes.
		textFieldRect = PLRectFromRect(spriteRenderer.sprite.rect);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		
		GUI.skin = defaultGUISkin;
		
		GUI.skin.textField.contentOffset = new Vector2(5.0f / PLScreenFunctions.PLScreenHelper.XScale(),
															 0.0f * PLScreenFunctions.PLScreenHelper.YScale());
		GUI.skin.textField.alignment = TextAnchor.MiddleLeft;
		GUI.skin.textField.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
		// Naming the control lets GetNameOfFocusedControl identify this field when choosing the
		// placeholder.
		GUI.SetNextControlName("textField");
		text = GUI.TextField(textFieldRect, text); 
		
		GUI.skin.label.contentOffset = new Vector2(10.0f / PLScreenFunctions.PLScreenHelper.XScale(),
															 0.0f * PLScreenFunctions.PLScreenHelper.YScale());
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			
		GUI.Label(textFieldRect, textLabelText);
		
		// Only Repaint events change the placeholder. Focus clears it, and an unfocused empty
		// field restores defaultText. An unfocused field that holds text keeps whatever was last
		// set.
		if (Event.current.type == EventType.Repaint) {
			if (GUI.GetNameOfFocusedControl() == "textField") {
				textLabelText = string.Empty;
			} else if (text == string.Empty) {
				textLabelText = defaultText;
			}
		}
		
		// Skin styles keep their settings between draws, so the label offset is reset to avoid
		// shifting other labels.
		GUI.skin.label.contentOffset = new Vector2(0.0f, 0.0f);
		
	}
	
	/// <summary>
	/// One world unit is taken as 100 canvas pixels, with the origin at the canvas centre and y
	/// flipped. The sprite's size is centred on that point. A 400×100 sprite at (0, 0) gives canvas
	/// (760, 490) before screen scaling.
	/// </summary>
	private Rect PLRectFromRect(Rect rect) {
		float x = (transform.position.x * 100.0f + 960.0f - rect.width / 2.0f) * PLScreenFunctions.PLScreenHelper.XScale();
		float y = (540.0f - transform.position.y * 100.0f - rect.height / 2.0f) * PLScreenFunctions.PLScreenHelper.YScale() + PLScreenFunctions.PLScreenHelper.YOffset();
		float w = rect.width * PLScreenFunctions.PLScreenHelper.XScale();
		float h = rect.height * PLScreenFunctions.PLScreenHelper.YScale();
		
		return new Rect(x, y, w, h);
	}
}
