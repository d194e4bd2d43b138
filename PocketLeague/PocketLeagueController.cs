using UnityEngine;

/// <summary>
/// Joins the round to the league: one in the menu scene and one in the game scene, tagged
/// PLController. The league's start delegates load the game scene, and the end of a round submits
/// its score.
/// </summary>
public class PocketLeagueController : MonoBehaviour, Boo.Lang.ICallable {
	public string menuSceneName = "Pocket League";
	public string gameSceneName = "Game";
	// Set in the game scene only.
	public Ingame ingame;
	
	private PLManager plManager;
	
	void Start () {
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		plManager.startGuestGameDelegate = new PLManager.StartGuestGameDelegate(LoadGameScene);
		plManager.startSingleGameDelegate = new PLManager.StartSingleGameDelegate(LoadGameScene);
		plManager.startPVPGameDelegate = new PLManager.StartPVPGameDelegate(LoadGameScene);
		plManager.startGroupChallengeDelegate = new PLManager.StartGroupChallengeDelegate(LoadGameScene);
		
		// The league's close goes back to the menu scene from the game scene; in the menu scene
		// there is nothing to do.
		if (ingame != null) {
			ingame.endGameDelegate = this;
			plManager.showMainMenuDelegate = new PLManager.ShowMainMenuDelegate(SwitchScene);
		} else {
			plManager.showMainMenuDelegate = delegate {};
		}
	}
	
	// Ingame's endGameDelegate: the round is over.
	public object Call (object[] args) {
		plManager.SubmitScore(ingame.GetPlayerScore());
		return null;
	}
	
	public void LoadGameScene () {
		Application.LoadLevel(gameSceneName);
	}
	
	public void SwitchState () {
		plManager.ClosePL();
	}
	
	public void SwitchScene () {
		Application.LoadLevel(menuSceneName);
	}
}
