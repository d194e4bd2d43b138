/*
 * On a mouse press over its collider, fires the openMenu trigger on both this button's animator
 * and the animator of PLManager's menu object.
 */
using UnityEngine;

public class OpenMenuButton : MonoBehaviour {

	private Animator animator;
	private Animator menuAnimator;

	PLManager plManager;
	
	void Start () {

		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		animator = GetComponent<Animator>();
		menuAnimator = plManager.menuGO.GetComponent<Animator>();
	}
	
	void Update () {
	
		if (Input.GetMouseButtonDown(0) )
		{			
			// We need to actually hit an object
			Vector3 worldPoint = plManager.plCamera.ScreenToWorldPoint(Input.mousePosition);
			// The hit test below only considers colliders on layer mask 1 (the Default layer) with
			// z between -2 and 2.
			Vector2 touchPos = new Vector2(worldPoint.x,worldPoint.y);
			
			// We need to hit THIS object
			if (this.collider2D == Physics2D.OverlapPoint(touchPos, 1, (-2f),2f) )
			{
				Debug.Log("Open menu button touched");
				animator.SetTrigger("openMenu");
				menuAnimator.SetTrigger("openMenu");
			}		
		}
	}

}
