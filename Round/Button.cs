/*
 * Turns presses on this object into flags that other scripts poll. OnMouseDown sets began, any
 * left-button or first-touch release sets ended, and a coroutine started each frame turns began
 * into stationary and clears ended one frame later.
 */
using UnityEngine;
using System.Collections;
public class Button : MonoBehaviour {
	public bool detectMouseDown  = true;
	public AudioClip clickSound;
	[HideInInspector] public bool began;
	[HideInInspector] public bool stationary;
	[HideInInspector] public bool ended;
	
	
	public virtual void Awake (){
	}
	
	public virtual void Update (){
		if(Input.GetMouseButtonUp(0) && detectMouseDown == true){ mouseUp();}
		
		if(Input.touchCount > 0){
			if (Input.GetTouch(0).phase == TouchPhase.Ended && detectMouseDown == true){ mouseUp(); }
		}
		// A new coroutine starts every frame, so began lasts at most one frame after OnMouseDown
		// before turning into stationary.
		StartCoroutine(checkState());
	}
	
	public virtual void OnMouseDown (){
		if(clickSound != null){
			audio.PlayOneShot (clickSound);
		}

		if(detectMouseDown == true)
			began = true;
	}
	
	/// <summary>
	/// Runs on a release anywhere on screen, not only over this object.
	/// </summary>
	public virtual void mouseUp (){
		began = false;
		stationary = false;
		ended = true;
	}
	
	public virtual IEnumerator checkState (){
		if(began){
			yield return null;
			began = false;
			stationary = true;
		}
		if(ended){
			yield return null;
			ended = false;
		}
	}
}
