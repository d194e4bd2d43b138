/*
 * Toggles a remember-me checkbox whenever a left click or tap lands on its 2D collider. Each
 * toggle flips isRememberMe and swaps the off and on sprites. The position is converted with the
 * camera of the object tagged "PLManager".
 */
using UnityEngine;

public class RememberMeCheckbox : MonoBehaviour {
	
	public Sprite offCheckboxSprite;
	public Sprite onCheckboxSprite;
	
	public bool isRememberMe = false;
	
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
		    // The toggle fires only when the one collider OverlapPoint returns is this object's.
		    if (collider2D == Physics2D.OverlapPoint(point)) {
		    	if (isRememberMe) {
			    	isRememberMe = false;
			    	spriteRenderer.sprite = offCheckboxSprite;
		    	} else {
			    	isRememberMe = true;
			    	spriteRenderer.sprite = onCheckboxSprite;
		    	}
		    }
		}
	
	}
}
