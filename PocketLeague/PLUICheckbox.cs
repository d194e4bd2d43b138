/*
 * Toggles a sprite checkbox whenever a left click or tap lands on its 2D collider. Each toggle
 * flips isSelected and swaps between the off and on sprites. The click position is converted
 * through the camera of the object tagged "PLManager", which must exist when Start runs.
 */
using UnityEngine;

public class PLUICheckbox : MonoBehaviour {
	
	public Sprite offCheckboxSprite;
	public Sprite onCheckboxSprite;
	
	public bool isSelected = false;
	
	private SpriteRenderer spriteRenderer;
	private PLManager plManager;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetMouseButtonDown(0)) {
		    Vector3 mouseWorldPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
		    Vector2 point = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
		    // OverlapPoint returns a single collider, so the toggle only happens when that
		    // collider is this object's own.
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	if (isSelected) {
			    	isSelected = false;
			    	spriteRenderer.sprite = offCheckboxSprite;
		    	} else {
			    	isSelected = true;
			    	spriteRenderer.sprite = onCheckboxSprite;
		    	}
		    }
		}
	
	}
}
