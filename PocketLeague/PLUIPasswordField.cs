/*
 * Draws an IMGUI password field over this object's sprite, masking typed characters with '*'. A
 * placeholder label shows defaultText while the field is unfocused and empty. Awake turns the
 * sprite's size and world position into a screen rect once, so later moves or screen-size changes
 * don't reposition the field. Each OnGUI pass styles the shared skin, draws the field and then the
 * label, and resets the label offset.
 */
using UnityEngine;

public class PLUIPasswordField : MonoBehaviour {
	
	public GUISkin defaultGUISkin;
	public string text = string.Empty;
	public string defaultText = "Enter E-mail";
	
	private string textLabelText;
	private Rect textFieldRect;
	
	private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Awake () {
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Needs a SpriteRenderer with a sprite at Awake; the rect is not recomputed afterwards.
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
		
		// The control name lets the focus check below recognise this field.
		GUI.SetNextControlName("textField");
		text = GUI.PasswordField(textFieldRect, text, '*'); 
		
		GUI.skin.label.contentOffset = new Vector2(10.0f / PLScreenFunctions.PLScreenHelper.XScale(),
															 0.0f * PLScreenFunctions.PLScreenHelper.YScale());
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
			
		GUI.Label(textFieldRect, textLabelText);
		
		// The placeholder updates only on Repaint events. After text is typed and focus leaves,
		// neither branch runs, so the label stays empty. Before the first repaint the label text
		// is null and shows nothing.
		if (Event.current.type == EventType.Repaint) {
			if (GUI.GetNameOfFocusedControl() == "textField") {
				textLabelText = string.Empty;
			} else if (text == string.Empty) {
				textLabelText = defaultText;
			}
		}
		
		// Changes to the skin's styles persist across draws, so the label offset is put back to
		// zero for later labels using this skin.
		GUI.skin.label.contentOffset = new Vector2(0.0f, 0.0f);
		
	}
	
	/// <summary>
	/// Treats one world unit as 100 canvas pixels, with the world origin at the canvas centre and y
	/// flipped, then centres the sprite's size on that point. For example, position (1, −2) with a
	/// 400×100 sprite gives canvas x 100 + 960 − 200 = 860 and y 540 + 200 − 50 = 690, which are
	/// then scaled to the screen.
	/// </summary>
	private Rect PLRectFromRect(Rect rect) {
		float x = (transform.position.x * 100.0f + 960.0f - rect.width / 2.0f) * PLScreenFunctions.PLScreenHelper.XScale();
		float y = (540.0f - transform.position.y * 100.0f - rect.height / 2.0f) * PLScreenFunctions.PLScreenHelper.YScale() + PLScreenFunctions.PLScreenHelper.YOffset();
		float w = rect.width * PLScreenFunctions.PLScreenHelper.XScale();
		float h = rect.height * PLScreenFunctions.PLScreenHelper.YScale();
		
		return new Rect(x, y, w, h);
	}
}
