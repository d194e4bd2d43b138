/*
 * Keeps a list of the Item and Heal objects inside this trigger and uses the parent's Player for
 * scoring. A centre detector reacts at once, but only while the player has started: an Item costs
 * 40 points and a hit, a Heal gives 100 points and a heal, and either way every tracked object is
 * destroyed. Other detectors record objects as they enter and drop them on exit. kickItemsAway
 * then launches every tracked object back and empties the list.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Collections;
public class Detector : MonoBehaviour {
	public UnityScript.Lang.Array items;
	public GameObject pow;
	private Player myPlayer;
	public bool centerCollider = false;
	
	
	public virtual void Start (){
		items = new UnityScript.Lang.Array();
		// Needs a parent object that carries a Player, because the cast and all later score calls
		// rely on it.
		myPlayer = (Player)gameObject.transform.parent.gameObject.GetComponent(typeof(Player));
	}
	
	public virtual void OnTriggerEnter (Collider col){
		if(centerCollider){
			if(myPlayer.started){
				if(col.tag == "Item"){
					items.Push(col.gameObject);
					myPlayer.minusScore(40, transform.position);
					myPlayer.Hit();
					// The entering object was pushed just above, so it is destroyed along with any
					// others still tracked.
					destroyAllItems();
				}
				if(col.tag == "Heal"){
					items.Push(col.gameObject);
					myPlayer.addScore(100, transform.position);
					myPlayer.Heal();
					destroyAllItems();
				}
			}
		}
		else if(col.tag == "Item")
			items.Push(col.gameObject);
		else if(col.tag == "Heal")
			items.Push(col.gameObject);
	}
	
	public virtual void OnTriggerExit (Collider col){
		if(col.tag == "Item")
			removeItem(col.gameObject);
		else if(col.tag == "Heal")
			removeItem(col.gameObject);
		else if(col.tag == "Kicked")
			removeItem(col.gameObject);
	}
	
	public virtual void removeAllItems (){
		for(int i = items.length - 1; i >= 0; i --){
			items.RemoveAt(i);
		}
	}
	
	public virtual void removeItem (GameObject obj){
		// Runs backwards so RemoveAt never skips an entry. Entries that compare equal to null are
		// dropped as well as obj.
		for(int i = items.length - 1; i >= 0; i --){
			if(!RuntimeServices.EqualityOperator(items[i], null)){
				if(items[i] == obj)
					items.RemoveAt(i);
			}
			else{
				items.RemoveAt(i);
			}
		}
	}
	
	public virtual void destroyAllItems (){
		for(int i = items.length - 1; i >= 0; i --){
			Destroy(items[i] as UnityEngine.Object);
			items.RemoveAt(i);
		}
	}
	
	public virtual void kickItemsAway (){
		int i = 0;
		Vector3 position= new Vector3();
		for(i = 0; i < items.length; i ++){
			if(!RuntimeServices.EqualityOperator(items[i], null)){
				// Reverses and boosts horizontal speed by 1.2, so 800 becomes -960. Vertical speed
				// is set to a whole number from 300 to 499.
				Vector3 velocity = (items[i] as GameObject).rigidbody.velocity;
				velocity.x = (items[i] as GameObject).rigidbody.velocity.x*-1.2f;
				(items[i] as GameObject).rigidbody.velocity = velocity;
				velocity = (items[i] as GameObject).rigidbody.velocity;
				velocity.y = UnityEngine.Random.Range(300, 500);
				(items[i] as GameObject).rigidbody.velocity = velocity;
				
				if(pow != null){
					position = (items[i] as GameObject).transform.position;
					position.x -= 3500f;
				}
			    // Retagging as Kicked before the Heal check stops an Item from also scoring as a
			    // Heal. An Item scores 55, and a Heal costs 35.
			    if((items[i] as GameObject).tag == "Item" ){
					(items[i] as GameObject).tag = "Kicked";
					myPlayer.addScore(55, (items[i] as GameObject).transform.position);
					if(pow != null)
						Instantiate(pow, position, Quaternion.identity);
				}
				
				if((items[i] as GameObject).tag == "Heal" ){
					(items[i] as GameObject).tag = "Kicked";
					myPlayer.minusScore(35, (items[i] as GameObject).transform.position);
					if(pow != null)
						Instantiate(pow, position, Quaternion.identity);
				}
			}
		}
		// Every entry is cleared once the loop ends, null ones included.
		items.Clear();
	}
}
