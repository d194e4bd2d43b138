using UnityEngine;
/// <summary>
/// The puncher in the middle: holds the score and the hearts, and kicks away whatever the left or
/// right Detector below it holds.
/// </summary>
public class Player : MonoBehaviour {
	[HideInInspector] public bool started;
	[HideInInspector] public int score;
	[HideInInspector] public int hp = 5;
	
	public Detector leftDetector;
	public Detector rightDetector;
	public GameObject flyingText;
	
	public virtual void PunchLeft (){
		leftDetector.kickItemsAway();
	}
	
	public virtual void PunchRight (){
		rightDetector.kickItemsAway();
	}
	
	public virtual void addScore (int points, Vector3 position){
		score += points;
		showPoints("+" + points, position);
	}
	
	public virtual void minusScore (int points, Vector3 position){
		score -= points;
		showPoints("-" + points, position);
	}
	
	// Hearts stay between 0 and 5; Ingame ends the round when they reach 0.
	public virtual void Hit (){
		if(hp > 0)
			hp--;
	}
	
	public virtual void Heal (){
		if(hp < 5)
			hp++;
	}
	
	public virtual void showPoints (string points, Vector3 position){
		GameObject obj = Instantiate(flyingText, position, Quaternion.identity) as GameObject;
		((exSpriteFont)obj.GetComponent(typeof(exSpriteFont))).text = points;
	}
}
