/*
 * Floats the object upward at 100 units per second and destroys it two seconds after its first
 * Update.
 */
using System.Collections;
using UnityEngine;

public class FlyingText : MonoBehaviour {
	private exSpriteFont myText;
	
	public virtual void Update (){
		StartCoroutine(DestroyText());
		Vector3 position = transform.position;
		position.y = transform.position.y + (100 * Time.deltaTime);
		transform.position = position;
	}
	
	public virtual IEnumerator DestroyText (){
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
}
