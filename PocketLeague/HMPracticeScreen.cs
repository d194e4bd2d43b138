/*
 * Draws the current user's practice stats with immediate-mode GUI: best and average score, played
 * against remaining practice time with a qualified flag, coins, gems, name, level, ranking, record
 * and a countdown to a deadline. OnEnable reloads the user and the time values from PlayerPrefs
 * each time the screen is enabled. Update lowers the countdown every frame and flips a blink flag
 * once a second, which OnGUI reads to draw an extra colon. Start swaps the gem sprite according to
 * membership.
 */
using UnityEngine;

public class HMPracticeScreen : MonoBehaviour {

	private PLPlayerDataObject.PLPlayerData currentUser;
	
	private PLManager plManager;

	private GameObject bestTextGO;
	private GameObject averageTextGO;
	private GameObject coinTextGO;
	private GameObject gemTextGO;
	private GameObject totalTimeGO;
	private GameObject deadlineGO;

	private GameObject nameGO;
	private GameObject levelGO;
	private GameObject lastResultGO;

	/// <summary>
	/// Seconds left to the deadline, loaded in OnEnable and lowered by frame time in
	/// UpdateDeadline.
	/// </summary>
	private float deadline = 0;
	private string deadlineString = "00:00";
	/// <summary>
	/// Toggled once a second; while true, OnGUI draws an extra colon over the deadline text.
	/// </summary>
	private bool isBlinkDeadline= false;
	
	private float currentTime = 0;
	
	/// <summary>
	/// Both values are in seconds; remainingPlayedTime at or below zero marks the user qualified in
	/// OnGUI.
	/// </summary>
	private int playedTime = 0;
	private int remainingPlayedTime = 0;

	public GUISkin defaultGUISkin;
	
	// Use this for initialization
	void Start () {
		
		plManager = GameObject.FindGameObjectWithTag("PLManager").GetComponent<PLManager>();
		
		setGemSpriteForTag("PRGem");
	}

	void OnEnable(){

		currentUser = PLPlayerDataObject.PLPlayerDataHelper.CurrentUser();
			
		// Example: remainingHours 2 and remainingMinutes 30 give 2*3600 + 30*60 = 9000 seconds;
		// absent keys read as 0.
		deadline = PlayerPrefs.GetInt("remainingHours") * 60*60 + PlayerPrefs.GetInt("remainingMinutes") * 60;
		playedTime = PlayerPrefs.GetInt("playedTime");
		remainingPlayedTime = PlayerPrefs.GetInt("remainingPlayedTime");
		
		Debug.Log("deadline " + deadline);
		Debug.Log("Played Time " + playedTime);
		Debug.Log("remaining played time " + remainingPlayedTime);
		
		// The countdown and blink run on Time.deltaTime, which stays at zero while the time scale
		// is 0.
		Time.timeScale = 1;
		
	}

	/// <summary>
	/// Replaces the tagged object's sprite with one cut from the member or non-member gem texture,
	/// reusing the old sprite's rect.
	/// </summary>
	public void setGemSpriteForTag(string tag){
	
		GameObject go = GameObject.FindGameObjectWithTag(tag);
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		
		Rect rect = sr.sprite.rect;
		
		// The stored string must be text bool.Parse accepts, such as "True" or "False", or a
		// FormatException is thrown.
		bool isMember = bool.Parse(PlayerPrefs.GetString("_isMember"));
		if(isMember == false){
			// Sprite.Create takes a normalised pivot, so a 100x100 rect gives (0.5, 0.5), the
			// centre.
			sr.sprite = Sprite.Create (plManager.gemNonMemberTexture, rect, new Vector2(rect.width/200,rect.height/200));
		}
		else{
			sr.sprite = Sprite.Create (plManager.gemGrade1Texture, rect, new Vector2(rect.width/200,rect.height/200));
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Frame time adds up until it reaches one second; it then resets to zero rather than
		// subtracting one.
		currentTime += Time.deltaTime;
		
		if(currentTime >= 1){
			BlinkDeadline();
			currentTime = 00.0f;
		}
		
		UpdateDeadline();
	}
	
	public void BlinkDeadline(){
		isBlinkDeadline = !isBlinkDeadline;
	}
	
	void OnGUI(){
		
		GUI.skin = defaultGUISkin;
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(12);
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(737,298,446,118), currentUser.bestScore.ToString() + " PTS");
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(737,470,446,118), currentUser.averageScore.ToString() + " PTS");
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(18);
		
		// Qualified once remaining practice time reaches zero or less.
		bool isPassPractice = remainingPlayedTime <= 0;
		string practiceStatus = isPassPractice ? "Qualified!)" : "Not Qualified)";
		
		// The opening bracket is added here and closed by practiceStatus, e.g. 125 and 0 seconds
		// give "02:05 / 00:00" then "(Qualified!)".
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(715,629,500,200), FormatTimeToMinSec(playedTime) + " / " + FormatTimeToMinSec(remainingPlayedTime) + "\n (" + practiceStatus);
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		
		// Skin settings carry over into later labels and frames, so the deadline is drawn white
		// and centred and black, left-aligned text is restored afterwards.
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(13);
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(1338,765,400,200), deadlineString );
		
		if(isBlinkDeadline){
			// Placed 10 units above the deadline string and shown only on alternate seconds.
			GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(1338,755,400,200), ":" );
		}
		
		GUI.skin.label.normal.textColor = Color.black;
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(1486,362,500,100), (currentUser.coinCount).ToString());
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(1486,514,500,100), (currentUser.gemCount).ToString());
		
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(115,560,500,100), currentUser.name);
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(18);
		
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(115,640,500,100), "Lvl " + currentUser.level + ", " + currentUser.ranking);
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(115,720,500,100), "Last result");
		GUI.Label( PLScreenFunctions.PLScreenHelper.PLRect(115,799,500,100), currentUser.record);
		
		GUI.skin.label.fontSize = PLScreenFunctions.PLScreenHelper.FontSize(22);
	}
	
	private void UpdateDeadline(){
		
		deadline = deadline - Time.deltaTime;
		
		// Rounds to whole seconds before formatting, e.g. 5460.4 becomes 5460.
		deadlineString = FormatTimeToHourMinBlink(Mathf.RoundToInt(deadline));
	}
	
	/// <summary>
	/// Example: 125 gives min 2 and sec 5, so "02:05"; minutes are not capped, so 3700 gives
	/// "61:40".
	/// </summary>
	private string FormatTimeToMinSec(int seconds){
		
		int min = Mathf.FloorToInt(seconds/60f);
		string minString;
		
		if(min < 10){
			minString = "0" + min.ToString();	
		}
		else{
			minString = min.ToString();
		}
		
		int sec = Mathf.RoundToInt(seconds%60f);
		string secString;
		
		if(sec < 10){
			secString = "0" + sec.ToString();	
		}
		else{
			secString = sec.ToString();
		}
		
		return minString + ":" + secString;

	}	

	private string FormatTimeToHourMin(int seconds){

		int min = Mathf.RoundToInt(seconds/60f);
		
		int minPart = Mathf.FloorToInt(min%60f);
		string minString;
		if(minPart < 10){
			minString = "0" + minPart.ToString();	
		}
		else{
			minString = minPart.ToString();
		}
		
		int hourPart = Mathf.FloorToInt(min/60f);
		string hourString;
		if(hourPart < 10){
			hourString = "0" + hourPart.ToString();	
		}
		else{
			hourString = hourPart.ToString();
		}
		
		return hourString + ":" + minString;
	}
	
	/// <summary>
	/// Rounds seconds to whole minutes, then splits hours and minutes: 5460 gives 91 minutes, shown
	/// as "01h    31m".
	/// </summary>
	private string FormatTimeToHourMinBlink(int seconds){
		
		int min = Mathf.RoundToInt(seconds/60f);
		
		int minPart = Mathf.FloorToInt(min%60f);
		string minString;
		if(minPart < 10){
			minString = "0" + minPart.ToString();	
		}
		else{
			minString = minPart.ToString();
		}
		
		int hourPart = Mathf.FloorToInt(min/60f);
		string hourString;
		if(hourPart < 10){
			hourString = "0" + hourPart.ToString();	
		}
		else{
			hourString = hourPart.ToString();
		}
		
		return hourString + "h    " + minString + "m";
	}
}
