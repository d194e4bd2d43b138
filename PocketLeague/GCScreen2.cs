/*
 * Shows the group challenge picked in GCTable: Start chooses the gem icon once from the stored
 * membership flag, and each OnGUI re-reads PLManager.selectedGroupChallengeGame and draws its
 * name, "(current/size)" count and gem cost at fixed design positions.
 */
using UnityEngine;

public class GCScreen2 : MonoBehaviour {
	
	public GUISkin optionsSkin;
	private PLManager plManager;
	
	private Texture2D gemTexture;
	
	public PLChallengeGameDataObject.PLChallengeGameData challengeGame;
	
	void Start () {
		plManager  = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		// GET MEMBER STATUS
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		
		// bool.Parse throws unless the stored _isMember value is True or False in any letter case,
		// so the flag must be saved before this screen starts.
		if(!isMember) {
			gemTexture = plManager.gemNonMemberTexture;
		} else {
			gemTexture = plManager.gemGrade1Texture;
		}
	}
	
	void Update () {

	}
	
	void OnGUI() {
		// Needs selectedGroupChallengeGame set, which GCTable does before showing this screen.
		challengeGame = plManager.selectedGroupChallengeGame;
		
		
		GUI.skin = optionsSkin;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		GUI.skin.button.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(14);
		
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(1285,721, 750, 100), challengeGame.game.name);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(1285,814, 500, 100), "("+challengeGame.game.current.ToString()+"/"+challengeGame.game.size.ToString()+")");
		
		GUI.DrawTexture(PLScreenFunctions.PLScreenHelper.PLRect(1564, 794, 100, 100), gemTexture);
		GUI.Label(PLScreenFunctions.PLScreenHelper.PLRect(1680, 814, 500, 100), challengeGame.game.gems.ToString());
		
	}
}
