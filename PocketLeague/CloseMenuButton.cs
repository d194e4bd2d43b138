/*
 * A press on this object's 2D collider fires the closeMenu trigger on the parent's Animator and on
 * the Animator of the object tagged OpenMenuButton, so the menu and its open button animate
 * together.
 */
using UnityEngine;

public class CloseMenuButton : MonoBehaviour {
	
	private Animator animator;
	private GameObject openMenuButton;
	private Animator openMenuButtonAnimator;
	
	private PLManager plManager;
	
	

	void Start () {
		animator    = transform.parent.GetComponent<Animator>();
		
		openMenuButton = GameObject.FindGameObjectWithTag("OpenMenuButton");
		openMenuButtonAnimator = openMenuButton.GetComponent<Animator>();

		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Vector3 touchPos = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector2 touchPos2D = new Vector2( touchPos.x, touchPos.y );

			// Layer mask 1 limits the test to layer 0, and only colliders whose z depth lies
			// between -2 and 2 count.
			if (collider2D == Physics2D.OverlapPoint(touchPos2D, 1,-2,2)) {
				animator.SetTrigger("closeMenu");
				openMenuButtonAnimator.SetTrigger("closeMenu");
			}
		}
	}
	
}
