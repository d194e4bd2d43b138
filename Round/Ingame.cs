/*
 * Runs one timed round. A countdown shows Ready and Go. While the round runs, each frame reads
 * pause and punch input, counts the 120-second clock down, spawns a random item from a random side
 * at shrinking intervals, and redraws the hearts and score. The round ends when time runs out or
 * hp reaches zero, both through endGame. The same actionStat sequence that ran the countdown then
 * shows the end banners and the result screen. This class reads each Button's began flag and
 * resets it after acting.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public class Ingame : MonoBehaviour {
	/// <summary>
	/// False during the opening countdown and after the round ends. The Update branch that runs the
	/// round and reads input depends on it.
	/// </summary>
	bool started;
	bool paused;

	public Player myPlayer;
	
	public Transform spawnLeft;
	public Transform spawnRight;
	public GameObject bomb;
	public GameObject firstAid;
	public GameObject grenade;
	public GameObject missile;
	public GameObject pipeBomb;
	public GameObject timeBomb;
	/// <summary>
	/// Prefab pool filled in Start. Spawning picks an index from 0 to 5, so it must hold six
	/// entries.
	/// </summary>
	public UnityScript.Lang.Array items;
	/// <summary>
	/// Step of the countdown and ending sequence: 0 to 3 lead into the round, 4 and 6 follow a KO,
	/// 5 and 7 follow time up, and 8 is final.
	/// </summary>
	int actionStat;
	/// <summary>
	/// Time.time at which the next spawn or the next sequence step is due. The countdown and
	/// spawning share this field.
	/// </summary>
	float nextActionTime;
	float nextActionInterval = 1;
	public GameObject pauseMenu;
	public GameObject resultMenu;
	public Button pauseButton;
	public Button continueButton;
	public Button quitButton;
	public Button mainMenuButton;
	public Button replayButton;

	public exSpriteFont ready;
	public exSpriteFont go;
	public exSpriteFont timeDisplay;
	public exSpriteFont scoreDisplay;
	public exSpriteFont resultScoreDisplay;
	public exSpriteFont resultHiScoreDisplay;
	
	int hiscore;
	/// <summary>
	/// Seconds left in the round, shown as mm:ss and clamped at zero.
	/// </summary>
	float gameTime = 120;
	int minute;
	int second;
	
	public exSprite heart1;
	public exSprite heart2;
	public exSprite heart3;
	public exSprite heart4;
	public exSprite heart5;
	
	public exSpriteFont ko;
	public exSpriteFont timesup;
	public exSpriteFont missionFailed;
	public exSpriteFont missionSucceed;
	
	public Boo.Lang.ICallable endGameDelegate;
	
	public PLManager plManager;
	public PocketLeagueController plController;
	public GameObject continueButtonObject;
	public GameObject quitButtonObject;
	public GameObject replayButtonObject;
	public GameObject mainMenuButtonObject;
	public GameObject highScoreObject;
	public GameObject scoreObject;
	public GameObject plGameOverButton;

	public float playTime;
	public float speedVariable;
	public float itemSpeed;
	public float spawnItemMinInterval;
	public float spawnItemMaxInterval;
	/// <summary>
	/// Play time in seconds at which spawning next speeds up. It doubles each time it is passed.
	/// </summary>
	public float spawnTimeVariable;
	public float spawnItemVariable;
	
	
	public virtual void OnEnable (){
	}
	
	public virtual void OnDisable (){
	}
	
	public virtual void Start (){

		// Objects with both tags must exist in the scene, because the results are used without a
		// null check.
		plManager = (PLManager)GameObject.FindWithTag("PLManager").GetComponent(typeof(PLManager));
		plController = (PocketLeagueController)GameObject.FindWithTag("PLController").GetComponent(typeof(PocketLeagueController));
		
		// Difficulty tuning: base item speed, speed gain per second of play, the spawn interval
		// range, the first ramp time and the 20 percent ramp factor.
		itemSpeed = 800;
			speedVariable = 7;
		spawnItemMinInterval = 0.5f;
		spawnItemMaxInterval = 1.5f;
		spawnTimeVariable = 15;
		spawnItemVariable = 0.2f;
		items = new UnityScript.Lang.Array();
		items.Push(bomb);
		items.Push(firstAid);
		items.Push(grenade);
		items.Push(missile);
		items.Push(pipeBomb);
		items.Push(timeBomb);
		
		// The best score is kept in PlayerPrefs under HighScore and defaults to 0.
		hiscore = PlayerPrefs.GetInt("HighScore",0);
		
		scoreDisplay.text = string.Empty;
		

		scoreDisplay.text = "Score: " + myPlayer.score.ToString();
		timeDisplay.text = string.Empty;
		
		// The first countdown step is due one second after the scene starts.
		nextActionTime = Time.time + nextActionInterval;
		
		setHeartIcons();
	}
	
	public virtual void Update (){

		if(Input.GetKeyDown(KeyCode.F5)){ 
			String savePicName;
			// A random number plus the real time since startup keeps screenshot names from
			// clashing.
			savePicName = (UnityEngine.Random.Range(0, 10000).ToString() + (Time.realtimeSinceStartup.ToString() + ".png")); //Multiple pictures
				Application.CaptureScreenshot(savePicName);
		}
		if (started)
		{
			// Each press toggles pause. began is cleared below so one press is handled only once.
			if(pauseButton.began){
				if(!paused){
					// A time scale of 0 freezes physics, so items stop moving while the menu is
					// up.
					Time.timeScale = 0;
					if(!pauseMenu.activeSelf)
						pauseMenu.SetActiveRecursively(true);
					// Called on every pause after the menu is activated, so client and host games
					// lose the quit button each time.
					ChangePauseMenu();
					paused = true;
				}else{
					Time.timeScale = 1;
					if(pauseMenu.activeSelf)
						pauseMenu.SetActiveRecursively(false);
					paused = false;
				}
				pauseButton.began = false;
			}else 
				if(!paused && myPlayer.started){
					touchInput();
					keyboardInput();
				}
			
			if(!paused){
				playTime = Time.timeSinceLevelLoad;
				// The round's clock counts down in scaled time; at zero the round stops as at KO,
				// and time is up.
				gameTime = Mathf.Max(gameTime - Time.deltaTime, 0);
				// For example, 75.4 seconds left floors to 75, which gives minute 1 and second 15,
				// shown as 01:15.
				minute = Mathf.FloorToInt(gameTime) / 60;
				second = Mathf.FloorToInt(gameTime) % 60;
				timeDisplay.text = minute.ToString("00") + ":" + second.ToString("00");
				if(gameTime == 0){
					started = false;
					endGame(1);
				}


				// Ramp thresholds fall at 15, 30, 60 and 120 seconds. Each cuts the longest spawn
				// interval by 20 percent, from 1.5 to 1.2 to 0.96 to 0.768. Once the interval is
				// no longer above the 0.5 minimum, it is reset to 0.6.
				if(playTime > spawnTimeVariable){
					spawnTimeVariable += spawnTimeVariable;
					if(spawnItemMaxInterval > spawnItemMinInterval){
						spawnItemMaxInterval -= (spawnItemMaxInterval * spawnItemVariable);
					}
					else
						spawnItemMaxInterval = 0.6f;

					Debug.Log("Spawn Time Max: " + spawnItemMaxInterval);
					Debug.Log("Spawn Time Variable: " + spawnTimeVariable);
				}

				
				if(nextActionTime < Time.time){
				
					// Side is a coin flip: 0 to 499 spawns on the left and 500 to 999 on the
					// right.
					int side = UnityEngine.Random.Range(0, 1000);
					// Random.Range with ints excludes the maximum, so spID runs from 0 to 5, one
					// index per prefab in items.
					int spID = UnityEngine.Random.Range(0, 6);
					GameObject obj = null;
					
					if(side < 500){
						obj = UnityEngine.Object.Instantiate(items[spID] as UnityEngine.Object, spawnLeft.position, Quaternion.identity) as GameObject;
						Vector3 velocity = obj.rigidbody.velocity;
						// Speed grows with play time. At 20 seconds it is 800 plus 20 times 7, or
						// 940, heading right from the left spawn.
						velocity.x = itemSpeed + (playTime * speedVariable);
						obj.rigidbody.velocity = velocity;
						Vector3 angularVelocity = obj.rigidbody.angularVelocity;
						angularVelocity.z = UnityEngine.Random.Range(-2, -3);
						obj.rigidbody.angularVelocity = angularVelocity;
					}
			
					else{
						obj = UnityEngine.Object.Instantiate(items[spID] as UnityEngine.Object, spawnRight.position, Quaternion.identity) as GameObject;
						Vector3 velocity = obj.rigidbody.velocity;
						// The same speed, negated so items from the right spawn move left.
						velocity.x = -(itemSpeed + (playTime * speedVariable));
						obj.rigidbody.velocity = velocity;
						Vector3 angularVelocity = obj.rigidbody.angularVelocity;
						angularVelocity.z = UnityEngine.Random.Range(2, 3);
						obj.rigidbody.angularVelocity = angularVelocity;
						
					}
				
					// The next spawn is due a random float between the current minimum and maximum
					// interval from now.
					nextActionInterval = UnityEngine.Random.Range(spawnItemMinInterval, spawnItemMaxInterval);
					nextActionTime = Time.time + nextActionInterval;
				}
				
				// Runs on every running frame, and at zero hp it also ends the round.
				setHeartIcons();
			}else{
				// Continue resumes the same way as a second press of the pause button.
				if(continueButton.began){
					Time.timeScale = 1;
					pauseMenu.SetActiveRecursively(false);
					paused = false;
					continueButton.began = false;
				}
				
				if(quitButton.began){
					Time.timeScale = 1;
					
					// A multiplayer server hands back through the controller's state and scene
					// switch, and every other mode quits through the manager.
					if(plManager.plGameMode == PLManager.PLGameMode.MULTIPLAYERSERVER){
						plController.SwitchState();
						plController.SwitchScene();
					}else{
						plManager.OpenPocketLeague(PLManager.PLGameState.QUIT);
					}

					quitButton.began = false;
				}
			}
			
				scoreDisplay.text = "Score: " + myPlayer.score.ToString();
		}else{
 			// Result screen buttons: main menu forces single mode before the controller switches
 			// scene, and replay reloads the current scene from scratch.
 			if(mainMenuButton.began){
				Time.timeScale = 1;
					plManager.plGameMode = PLManager.PLGameMode.SINGLE_MODE;
					plController.SwitchState();
					plController.SwitchScene();

				mainMenuButton.began = false;
			}
			
			if(replayButton.began){
				Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevelName);
				replayButton.began = false;
			}
			// Timed sequence: Ready at 1 s, Go at 2 s, the player starts at 3 s and the round at
			// 3.5 s. After an end, the banner swaps after 1.5 s and results follow 2 s later.
			if(nextActionTime < Time.time){
				if(actionStat == 0){
					nextActionInterval = 1;
					nextActionTime = Time.time + nextActionInterval;
					actionStat = 1;
					ready.enabled = true;
					
				}else
					if(actionStat == 1){
						nextActionInterval = 1;
						nextActionTime = Time.time + nextActionInterval;
						actionStat = 2;
						ready.enabled = false;
						go.enabled = true;
					}else
						if(actionStat == 2){
							nextActionInterval = 0.5f;
							nextActionTime = Time.time + nextActionInterval;
							actionStat = 3;
							// The player starts half a second before this class starts the round
							// and reads input.
							myPlayer.started = true;
							go.enabled = false;
						}else
							if(actionStat == 3){
								started = true;
							}else
								if(actionStat == 4){
									ko.enabled = false;
									missionFailed.enabled = true;
					
									nextActionInterval = 2;
									nextActionTime = Time.time + nextActionInterval;
									actionStat = 6;
									
								}else
									if(actionStat == 5){
										timesup.enabled = false;
										missionSucceed.enabled = true;
										nextActionInterval = 2;
										nextActionTime = Time.time + nextActionInterval;
										actionStat = 7;
									}else
										if(actionStat == 6){
											missionFailed.enabled = true;
											
											displayResults();
											// Step 8 matches no branch, so results are shown once
											// and the sequence stops.
											actionStat = 8;
										}else
											if(actionStat == 7){
												missionSucceed.enabled = true;
										
												displayResults();
												actionStat = 8;
										}
			}	
		}
		
	}
	
	public virtual void ChangePauseMenu (){
		// Client and host games hide quit in the pause menu, and nothing in this class turns it
		// back on.
		if(plManager.plGameMode == PLManager.PLGameMode.MULTIPLAYERCLIENT || plManager.plGameMode == PLManager.PLGameMode.MULTIPLAYERHOST){
			if(quitButtonObject.activeSelf)
				quitButtonObject.SetActive(false);
		}
	}	
	
	public virtual void ChangeResultPage (){
		Debug.Log(plManager.plGameMode);
		// Versus, group challenge and multiplayer results hide replay, menu and high score and move
		// the score up to y 183.
		if(plManager.plGameMode == PLManager.PLGameMode.PVP_MODE || plManager.plGameMode == PLManager.PLGameMode.GROUP_CHALLENGE_MODE || plManager.plGameMode == PLManager.PLGameMode.MULTIPLAYERCLIENT || plManager.plGameMode == PLManager.PLGameMode.MULTIPLAYERHOST){
			
			replayButtonObject.SetActive(false);
			mainMenuButtonObject.SetActive(false);
			highScoreObject.SetActive(false);
			
			Vector3 position = scoreObject.transform.position;
			position.y = 183;
			scoreObject.transform.position = position;
			
			plGameOverButton.SetActive(true);
		}else{
			// Other modes only hide the game-over button.
			plGameOverButton.SetActive(false);
		}

	}
	
	/// <summary>
	/// type 0 is a KO from zero hp, and any other value means time is up. Both show a banner and
	/// queue the next step 1.5 seconds later. The not-started branch of Update carries the sequence
	/// on, so started must already be false.
	/// </summary>
	public virtual void endGame (int type){
		if(type == 0){
			ko.enabled = true;
			nextActionInterval = 1.5f;
			nextActionTime = Time.time + nextActionInterval;
			actionStat = 4;
		}else{
			timesup.enabled = true;
			nextActionInterval = 1.5f;
			nextActionTime = Time.time + nextActionInterval;
			actionStat = 5;
		}
	}
	
	/// <summary>
	/// hp is the count of lit hearts from the left, and the rest are dimmed to half grey. Values
	/// outside 0 to 5 leave the hearts as they are.
	/// </summary>
	public virtual void setHeartIcons (){
		if(myPlayer.hp == 5){
			
			heart1.color = new Color(1, 1, 1);
			heart2.color = new Color(1, 1, 1);
			heart3.color = new Color(1, 1, 1);
			heart4.color = new Color(1, 1, 1);
			heart5.color = new Color(1, 1, 1);
			
		}else 
		if(myPlayer.hp == 4){
			
			heart1.color = new Color(1, 1, 1);
			heart2.color = new Color(1, 1, 1);
			heart3.color = new Color(1, 1, 1);
			heart4.color = new Color(1, 1, 1);
			heart5.color = new Color(0.5f, 0.5f, 0.5f);
			
		}else 
		if(myPlayer.hp == 3){
			
			heart1.color = new Color(1, 1, 1);
			heart2.color = new Color(1, 1, 1);
			heart3.color = new Color(1, 1, 1);
			heart4.color = new Color(0.5f, 0.5f, 0.5f);
			heart5.color = new Color(0.5f, 0.5f, 0.5f);
			
		}else 
		if(myPlayer.hp == 2){
			
			heart1.color = new Color(1, 1, 1);
			heart2.color = new Color(1, 1, 1);
			heart3.color = new Color(0.5f, 0.5f, 0.5f);
			heart4.color = new Color(0.5f, 0.5f, 0.5f);
			heart5.color = new Color(0.5f, 0.5f, 0.5f);
			
		}else 
		if(myPlayer.hp == 1){
			
			heart1.color = new Color(1, 1, 1);
			heart2.color = new Color(0.5f, 0.5f, 0.5f);
			heart3.color = new Color(0.5f, 0.5f, 0.5f);
			heart4.color = new Color(0.5f, 0.5f, 0.5f);
			heart5.color = new Color(0.5f, 0.5f, 0.5f);
			
		}else
		if(myPlayer.hp == 0){
			
			heart1.color = new Color(0.5f, 0.5f, 0.5f);
			heart2.color = new Color(0.5f, 0.5f, 0.5f);
			heart3.color = new Color(0.5f, 0.5f, 0.5f);
			heart4.color = new Color(0.5f, 0.5f, 0.5f);
			heart5.color = new Color(0.5f, 0.5f, 0.5f);
			// Clearing started before endGame keeps this branch from firing again, since the
			// running branch that calls this method is skipped from the next frame.
			started = false;
			endGame(0);
		}
	}
	
	/// <summary>
	/// Called once, from sequence step 6 or 7.
	/// </summary>
	public virtual void displayResults (){

		if(myPlayer.score > hiscore){
			hiscore = myPlayer.score;
			// A new best is saved right away, so it survives a replay or scene change.
			PlayerPrefs.SetInt("HighScore",hiscore);
		}
	
		
		
		if(!resultMenu.activeSelf){
			
				resultMenu.SetActiveRecursively(true);
				Debug.Log("Result menu: "+ resultMenu.activeSelf);
		}
		
		ChangeResultPage();
		
		// endGameDelegate must be assigned by now in every mode except the multiplayer server,
		// where the call is skipped.
		if(plManager.plGameMode != PLManager.PLGameMode.MULTIPLAYERSERVER)
			endGameDelegate.Call(new object[0]);
		
		
		resultScoreDisplay.text = string.Empty;
		resultHiScoreDisplay.text = String.Empty;
		
		resultScoreDisplay.text = "score: " + myPlayer.score;
		resultHiScoreDisplay.text = "high score: " + hiscore;
	}

	
	/// <summary>
	/// Only the Began phase of the first touch counts: the left half punches left and the right
	/// half punches right. A touch exactly on the integer midline does nothing; for example, x 512
	/// on a 1025-wide screen.
	/// </summary>
	public virtual void touchInput (){
		if(Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began){
				if(touch.position.x < Screen.width/2){
					myPlayer.PunchLeft();
				}else if(touch.position.x > Screen.width/2){
					myPlayer.PunchRight();
				}
			}
		}
	}
	
	/// <summary>
	/// Pressing both arrows on one frame gives both punches.
	/// </summary>
	public virtual void keyboardInput (){
	if(Input.GetKeyDown(KeyCode.LeftArrow)){
			myPlayer.PunchLeft();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			myPlayer.PunchRight();
		}
	}

	// PLController Callback
	public virtual void completionHandler (){
	}
	
	// PLController Callback
	public virtual void alertButtonEvent (String buttonName){
		if(buttonName == "Yes")
		{
		}
	}

	public virtual int GetPlayerScore (){
		return myPlayer.score;
	}
}
