/*
 * Runs a league front end that stays alive across scene loads as a single shared instance. It
 * keeps login credentials and the cached user in PlayerPrefs and sends WWW requests to a staging
 * or production API. It parses the JSON replies with MiniJSON into public lists, and the screen
 * components read those lists once the matching is* flag turns true. Screens are tagged
 * GameObjects that are switched on and off. Loading and error overlays switch off almost every
 * other active object and record them, so that CloseLoadingScreen can bring them back. The host
 * game starts it with OpenPocketLeague, is told what happens through the delegate fields, and
 * reports results through SubmitScore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

/// <summary>
/// Awake keeps a single instance alive with DontDestroyOnLoad. All requests are coroutines on this
/// component, so their replies land on the surviving instance.
/// </summary>
public class PLManager : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake. Any later copy destroys itself in Awake before it reads
	/// anything.
	/// </summary>
	public static PLManager Instance;
	
	/// <summary>
	/// Each screen field below is found by its tag in Awake and is listed in activeScreensGO, so
	/// that HideActiveScreens can switch it off.
	/// </summary>
	private GameObject friendsScreenGO;
	private GameObject groupChallengeScreen1GO;
	private GameObject groupChallengeScreen2GO;
	private GameObject historyScreenGO;
	private GameObject homeScreenGO;
	private GameObject incomingScreenGO;
	private GameObject leaderboardScreenGO;
	private GameObject loginScreenGO;
	/// <summary>
	/// Not found by tag. It is instantiated from Resources only after a guest game ends, so it
	/// stays null until then.
	/// </summary>
	private GameObject gameHomeScreenGO;
	private GameObject practiceScreenGO;
	private GameObject searchFriendsScreenGO;
	private GameObject settingsScreenGO;
	private GameObject signUpScreen1GO;
	private GameObject signUpScreen2GO;
	private GameObject stockScreenGO;
	private GameObject tournamentScreenGO;
	private GameObject versusScreenGO;
	
	/// <summary>
	/// Sent as the world value on login and with every authenticated request. Members get "-M"
	/// appended, so the default becomes "POCKET-M".
	/// </summary>
	public string gameWorld = "POCKET";
	/// <summary>
	/// Read once in Start to choose which API base URL pocketLeagueAPI gets.
	/// </summary>
	public bool isProduction;
	public string gemNonMemberName = "Gold";
	public string gemMemberName = "Gem";
	public int gemMinimum = 10;
	public int gemMaximum = 30;
	public int gemIncrement = 10;
	
	public Texture2D coinTexture;
	public Texture2D gemNonMemberTexture;
	public Texture2D gemGrade1Texture;
	public Texture2D gemGrade2Texture;
	public Texture2D gemGrade3Texture;
	public Texture2D gemGrade4Texture;
	public Texture2D gemGrade5Texture;
	public Texture2D gemGrade6Texture;
	
	/// <summary>
	/// When false, RetrieveAdvert sends nothing, both from Awake and from the periodic refresh in
	/// Update.
	/// </summary>
	public bool isAdvert = true;
	/// <summary>
	/// Number of seconds between advert re-fetches. The time is counted only while the loaded scene
	/// is named "Pocket League".
	/// </summary>
	public float adRefreshTime = 60.0f;
	public string adSourceURL = "http://www.game-portal.example/adsMAPI.aspx";
	/// <summary>
	/// Accumulates frame time toward adRefreshTime and is set back to 0 at each refresh.
	/// </summary>
	private float adCurrentTime;
	/// <summary>
	/// Stays empty until an advert reply holds "imageURL". While it is empty, no image download is
	/// started.
	/// </summary>
	private string adImageURL = string.Empty;
	/// <summary>
	/// Filled from the advert reply's "navigateURL". LoadAdvertLink opens it only when it is not
	/// empty.
	/// </summary>
	private string adNavigateURL = string.Empty;
	/// <summary>
	/// Null until an advert image download succeeds. While it is null, SetAdImage does nothing.
	/// </summary>
	private Texture2D adImageTexture;
	
	public string pocketLeagueWebsite = "http://www.game-portal.example/";
	public string pocketLeagueStagingAPI = "http://203.0.113.74";
	/// <summary>
	/// Start copies this value or the staging one into pocketLeagueAPI, and every endpoint URL is
	/// built on that field.
	/// </summary>
	public string pocketLeagueProductionAPI = "http://connect.game-portal.example";
	[HideInInspector]
	public GameObject menuGO;
	[HideInInspector]
	public GameObject openMenuButtonGO;
	[HideInInspector]
	public GameObject errorScreenGO;
	[HideInInspector]
	public GameObject loadingScreenGO;
	[HideInInspector]
	public GameObject advertGO;
	[HideInInspector]
	public Camera plCamera;
	[HideInInspector]
	public Camera mainCamera;
	[HideInInspector]
	public List<GameObject> disabledScreensGO;
	[HideInInspector]
	public List<GameObject> plScreensGO;
	[HideInInspector]
	public List<GameObject> camerasGO;
	
	/// <summary>
	/// The base of every API URL. Start sets it, so a request built before Start uses whatever
	/// value the field held before.
	/// </summary>
	public string pocketLeagueAPI;
	/// <summary>
	/// Sent as the version field with login and with every authenticated request.
	/// </summary>
	public string plVersion = "3.0";
	public PLState plState = PLState.INACTIVE;
	public PLGameState plGameState = PLGameState.MAIN_MENU;
	/// <summary>
	/// Update reports play time only in SINGLE, PVP and GROUP_CHALLENGE modes, and SubmitScore
	/// chooses its endpoint by this value. Each score submission sets it back to NO_MODE.
	/// </summary>
	public PLGameMode plGameMode;
	[HideInInspector]
	public int updateTime;
	[HideInInspector]
	public float updateInterval = 10.0f;
	/// <summary>
	/// Frame time gathered since the last play-time report.
	/// </summary>
	private float currentTime = 0.0f;
	/// <summary>
	/// The screens HideActiveScreens switches off: every tagged screen plus the error and loading
	/// overlays, and later the guest Game Home screen.
	/// </summary>
	private List<GameObject> activeScreensGO;
	
	[HideInInspector]
	public float tableScrollOffset = 3.0f;
	//Games
	[HideInInspector]
	public int singleGameID;
	[HideInInspector]
	public bool isSingleScoreSuccessful;
	[HideInInspector]
	public int pvpGameID;
	[HideInInspector]
	public bool isPVPScoreSuccessful;
	[HideInInspector]
	public int groupChallengeGameID;
	[HideInInspector]
	public bool isGroupChallengeScoreSuccessful;
	
	//Incoming Screen
	[HideInInspector]
	public List<PLGameDataObject.PLGameData> incomingGames;
	[HideInInspector]
	public bool isIncomingGames;
	/// <summary>
	/// The last sort that RetrieveIncomingGames used. ShowScreen reuses it whenever the Incoming
	/// Screen opens.
	/// </summary>
	[HideInInspector]
	public string inOrder = "ORDER_BY_NAME";
	[HideInInspector]
	public bool inAsc;
	
	//Tournament Screen
	[HideInInspector]
	public List<PLGameDataObject.PLGameData> tournamentGames;
	[HideInInspector]
	public bool isTournamentGames;
	/// <summary>
	/// RetrieveLeaguesRequest replaces this with the first league's id every time leagues are
	/// fetched.
	/// </summary>
	[HideInInspector]
	public int trLeague = 1;
	/// <summary>
	/// Matched exactly against fixed names in RetrieveTournamentGames to choose a range of levels.
	/// </summary>
	[HideInInspector]
	public string trRanking = "beginner";
	[HideInInspector]
	public string trOrder = "ORDER_BY_POS";
	[HideInInspector]
	public bool trAsc;
	[HideInInspector]
	public string trLeagueName = "LEAGUE";
	
	//Leagues
	[HideInInspector]
	public List<PLLeagueDataObject.PLLeagueData> leagues;
	[HideInInspector]
	public bool isLeagues;
	
	//online vs result
	[HideInInspector]
	public PLGameDataObject.PLGameData pvpResult;
	
	//Stock
	[HideInInspector]
	public List<PLGemsDataObject.PLGemsData> gemsStock;
	[HideInInspector]
	public bool isGemsStock;
	
	
	//History Screen
	[HideInInspector]
	public List<PLHistoryDataObject.PLHistoryData> historyGames;
	[HideInInspector]
	public bool isHistoryGames;
	[HideInInspector]
	public string hsOrder = "ORDER_BY_DATE";
	[HideInInspector]
	public bool hsAsc;
	
	//Leaderboard
	[HideInInspector]
	public List<PLPlayerDataObject.PLPlayerData> leaderboardPlayers;
	[HideInInspector]
	public bool isLeaderboardPlayers;
	/// <summary>
	/// Like trLeague, RetrieveLeaguesRequest overwrites it with the first league's id.
	/// </summary>
	[HideInInspector]
	public int lbLeague = 1;
	[HideInInspector]
	public string lbType = "DAILY";
	[HideInInspector]
	public string lbOrder = "ORDER_BY_POS";
	[HideInInspector]
	public bool lbAsc;
	[HideInInspector]
	public string lbLeagueName = "LEAGUE";
	
	//Friends
	[HideInInspector]
	public bool isFriendsPlayers;
	[HideInInspector]
	public bool isAddDeleteFriend;
	[HideInInspector]
	public List<PLPlayerDataObject.PLPlayerData> friendsPlayers = new List<PLPlayerDataObject.PLPlayerData>();
	[HideInInspector]
	public string frOrder = "ORDER_BY_NAME";
	[HideInInspector]
	public bool frAsc;
	
	//SearchFriends
	[HideInInspector]
	public bool isSearchFriendsPlayers;
	/// <summary>
	/// ShowSearchFriendScreen clears it each time the search screen opens. SearchFriendsRequest
	/// fills it.
	/// </summary>
	[HideInInspector]
	public List<PLPlayerDataObject.PLPlayerData> searchFriendsPlayers = new List<PLPlayerDataObject.PLPlayerData>();
	
	//Group Challenge
	[HideInInspector]
	public List<PLChallengeGameDataObject.PLChallengeGameData> groupChallengeGames = new List<PLChallengeGameDataObject.PLChallengeGameData>();
	[HideInInspector]
	public PLChallengeGameDataObject.PLChallengeGameData selectedGroupChallengeGame = new PLChallengeGameDataObject.PLChallengeGameData();
	[HideInInspector]
	public bool isGroupChallengeGames;

	/// <summary>
	/// Passed to OpenPocketLeague. ShowGameHomeScreen branches on it to decide between a guest
	/// game, closing, logging in again or the login screen.
	/// </summary>
	public enum PLGameState {
		GUEST,
		USER_LOGIN,
		VIP_LOGIN,
		MAIN_MENU,
		GAME_OVER,
		QUIT
	};
	
	/// <summary>
	/// ACTIVE after OpenPocketLeague with a login or game-over state, or with a screen name.
	/// ClosePocketLeague and ClosePL set INACTIVE.
	/// </summary>
	public enum PLState {
		ACTIVE,
		INACTIVE
	};
	
	/// <summary>
	/// Only GUEST, SINGLE, PVP, GROUP_CHALLENGE and NO_MODE are set or tested here. The other
	/// values get no handling in this class.
	/// </summary>
	public enum PLGameMode {
		NO_MODE,
		GUEST_MODE,
		SINGLE_MODE,
		PVP_MODE,
		GROUP_CHALLENGE_MODE,
		MULTIPLAYERSERVER,
		MULTIPLAYERCLIENT,
		MULTIPLAYERHOST,
		Gacha
	};
	
	/// <summary>
	/// Hooks for the host game, each one invoked at a single point: on open, on login states, at a
	/// game start, after a single score, at game over, on return to the main menu, after login and
	/// on error.
	/// </summary>
	public delegate void OpenPocketLeagueDelegate();
	public delegate void UserLoginDelegate();
	public delegate void VIPLoginDelegate();
	public delegate void StartGuestGameDelegate();
	public delegate void StartSingleGameDelegate();
	public delegate void StartPVPGameDelegate();
	public delegate void StartGroupChallengeDelegate();
	public delegate void SubmitScoreDelegate();
	public delegate void GameOverDelegate();
	public delegate void ShowMainMenuDelegate();
	public delegate void LogoutDelegate();
	public delegate void AfterLoginDelegate();
	public delegate void ErrorDelegate();
	
	/// <summary>
	/// Awake assigns InitDelegate to each field, so invoking one before the host assigns its own
	/// handler does nothing.
	/// </summary>
	public OpenPocketLeagueDelegate openPocketLeagueDelegate;
	public UserLoginDelegate userLoginDelegate;
	public VIPLoginDelegate vipLoginDelegate;
	public StartGuestGameDelegate startGuestGameDelegate;
	public StartSingleGameDelegate startSingleGameDelegate;
	public StartPVPGameDelegate startPVPGameDelegate;
	public StartGroupChallengeDelegate startGroupChallengeDelegate;
	public SubmitScoreDelegate submitScoreDelegate;
	public GameOverDelegate gameOverDelegate;
	public ShowMainMenuDelegate showMainMenuDelegate;
	public LogoutDelegate logoutDelegate;
	public AfterLoginDelegate afterLoginDelegate;
	public ErrorDelegate errorDelegate;
	
	/// <summary>
	/// Does nothing. Every delegate field starts pointing here so that it can be invoked without a
	/// null check.
	/// </summary>
	void InitDelegate() {}

	/**
	 * Initialization of delegate functions
	 */
	void Awake() {
		// A later copy, such as one in a reloaded scene, destroys itself and returns before it
		// touches PlayerPrefs or looks up any scene objects.
		if (Instance != null) {
			DestroyImmediate (this.gameObject);
			Debug.Log ("DESTROY IMMEDIATE");
			return;
		} else {
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
			Debug.Log ("DONT DESTROY");
		}
		
		// "isRememberMe" is stored as the text "true" or "false" and read back with Boolean.Parse.
		// When the key is missing it counts as false, and the cached user, the play-time keys and
		// the credentials below are all wiped.
		bool rememberMe = false;
		if (PlayerPrefs.HasKey("isRememberMe")) {
			rememberMe = Boolean.Parse(PlayerPrefs.GetString("isRememberMe"));
		}
		
		if (rememberMe) {
			Debug.Log("Is Remember Me");
		} else {
			Debug.Log("No Remember Me, clearing AuthDetails");
			if (PlayerPrefs.HasKey("currentUser")) {
				PlayerPrefs.DeleteKey("currentUser");
			}
			if (PlayerPrefs.HasKey("username")) {
				PlayerPrefs.DeleteKey("username");
			}
			if (PlayerPrefs.HasKey("password")) {
				PlayerPrefs.DeleteKey("password");
			}
			if (PlayerPrefs.HasKey("isRememberMe")) {
				PlayerPrefs.DeleteKey("isRememberMe");
			}
			if (PlayerPrefs.HasKey("remainingHours")) {
				PlayerPrefs.DeleteKey("remainingHours");
			}
			if (PlayerPrefs.HasKey("remainingMinutes")) {
				PlayerPrefs.DeleteKey("remainingMinutes");
			}
			if (PlayerPrefs.HasKey("playedTime")) {
				PlayerPrefs.DeleteKey("playedTime");
			}
			if (PlayerPrefs.HasKey("remainingPlayedTime")) {
				PlayerPrefs.DeleteKey("remainingPlayedTime");
			}
			if (PlayerPrefs.HasKey("tournamentRanking")) {
				PlayerPrefs.DeleteKey("tournamentRanking");
			}
			if (PlayerPrefs.HasKey("PLGameState")) {
				PlayerPrefs.DeleteKey("PLGameState");
			}
			
			plGameMode = PLGameMode.NO_MODE;
			
			// This also deletes the underscore credential keys that GetAuthURLParam and
			// GetAuthPostParam read.
			RemoveAuthDetails();
		}
	
		// The host usually replaces these after Awake. Until it does, every hook invocation lands
		// on the empty InitDelegate.
		openPocketLeagueDelegate = new OpenPocketLeagueDelegate(InitDelegate);
		userLoginDelegate = new UserLoginDelegate(InitDelegate);
		vipLoginDelegate = new VIPLoginDelegate(InitDelegate);
		startGuestGameDelegate = new StartGuestGameDelegate(InitDelegate);
		startSingleGameDelegate = new StartSingleGameDelegate(InitDelegate);
		startPVPGameDelegate = new StartPVPGameDelegate(InitDelegate);
		startGroupChallengeDelegate = new StartGroupChallengeDelegate(InitDelegate);
		submitScoreDelegate = new SubmitScoreDelegate(InitDelegate);
		gameOverDelegate = new GameOverDelegate(InitDelegate);
		showMainMenuDelegate = new ShowMainMenuDelegate(InitDelegate);
		logoutDelegate  = new LogoutDelegate(InitDelegate);
		afterLoginDelegate = new AfterLoginDelegate(InitDelegate);
		errorDelegate = new ErrorDelegate(InitDelegate);
		
		activeScreensGO = new List<GameObject>();
		// FindGameObjectWithTag only finds active objects, so these tagged objects must be active
		// in the scene when Awake runs. The error and loading overlays are switched off straight
		// away.
		openMenuButtonGO = GameObject.FindGameObjectWithTag("OpenMenuButton");
		menuGO = GameObject.FindGameObjectWithTag("MainMenu");
		errorScreenGO = GameObject.FindGameObjectWithTag("ERScreen");
		errorScreenGO.SetActive(false);
		loadingScreenGO = GameObject.FindGameObjectWithTag("LDScreen");	
		loadingScreenGO.SetActive(false);
		disabledScreensGO = new List<GameObject>();
		
		//Advert
		advertGO = GameObject.FindGameObjectWithTag("Advert");
		// The advert download runs on its own. SetAdImage does nothing until a texture exists, and
		// the download coroutine calls it again once the image arrives.
		RetrieveAdvert();
		SetAdImage();
		
		//Screens
		friendsScreenGO = GameObject.FindGameObjectWithTag("FRScreen");
		groupChallengeScreen1GO = GameObject.FindGameObjectWithTag("GCScreen1");
		groupChallengeScreen2GO = GameObject.FindGameObjectWithTag("GCScreen2");
		historyScreenGO = GameObject.FindGameObjectWithTag("HSScreen");
		homeScreenGO = GameObject.FindGameObjectWithTag("HMScreen");
		incomingScreenGO = GameObject.FindGameObjectWithTag("INScreen");	
		leaderboardScreenGO = GameObject.FindGameObjectWithTag("LBScreen");	
		loginScreenGO = GameObject.FindGameObjectWithTag("LGScreen");
		practiceScreenGO = GameObject.FindGameObjectWithTag("PRScreen");
		searchFriendsScreenGO = GameObject.FindGameObjectWithTag("SFScreen");
		settingsScreenGO = GameObject.FindGameObjectWithTag("STScreen");
		signUpScreen1GO = GameObject.FindGameObjectWithTag("SUScreen1");
		signUpScreen2GO = GameObject.FindGameObjectWithTag("SUScreen2");
		stockScreenGO = GameObject.FindGameObjectWithTag("SKScreen");
		tournamentScreenGO = GameObject.FindGameObjectWithTag("TRScreen");
		versusScreenGO = GameObject.FindGameObjectWithTag("VSScreen");
		
		//Cameras
		plCamera = GameObject.FindGameObjectWithTag("PLCamera").camera;
		mainCamera = Camera.main;
		
		// The order does not matter. HideActiveScreens only switches each listed object off.
		activeScreensGO.Add(friendsScreenGO);
		activeScreensGO.Add(groupChallengeScreen1GO);
		activeScreensGO.Add(groupChallengeScreen2GO);
		activeScreensGO.Add(historyScreenGO);	
		activeScreensGO.Add(homeScreenGO);
		activeScreensGO.Add(incomingScreenGO);
		activeScreensGO.Add(leaderboardScreenGO);
		activeScreensGO.Add(loginScreenGO);
		activeScreensGO.Add(practiceScreenGO);
		activeScreensGO.Add(searchFriendsScreenGO);
		activeScreensGO.Add(settingsScreenGO);
		activeScreensGO.Add(signUpScreen1GO);
		activeScreensGO.Add(signUpScreen2GO);
		activeScreensGO.Add(stockScreenGO);
		activeScreensGO.Add(tournamentScreenGO);
		activeScreensGO.Add(versusScreenGO);
		activeScreensGO.Add(errorScreenGO);
		activeScreensGO.Add(loadingScreenGO);
		
		// Only the children present now are captured. Objects parented here later are not switched
		// on or off in bulk.
		plScreensGO = new List<GameObject>();
		for (int i=0;i<this.transform.childCount;i++) {
			plScreensGO.Add(this.transform.GetChild(i).gameObject);
		}
		
		// The league UI starts hidden and inactive until the host calls OpenPocketLeague.
		ClosePocketLeague();
	}
	
	public void InitPocketLeague() {}

	private void Start() {
		Debug.Log (isProduction);
		// The API base is chosen here and not in Awake. Any request sent before this runs uses the
		// earlier value of pocketLeagueAPI.
		if (isProduction) {
			pocketLeagueAPI = pocketLeagueProductionAPI;
		} else {
			pocketLeagueAPI = pocketLeagueStagingAPI;
		}
		Debug.Log(pocketLeagueAPI);
	}

	/**
	 * Updates player's playtime during single, PvP and group challenge games
	 */
	private void Update () {
		// Play time is reported only in the three modes the server tracks. With updateInterval 10
		// and frames of 0.3 s, currentTime goes past 10 on the 34th frame, at about 10.2. A report
		// is sent and currentTime goes back to 0, so the extra 0.2 s is not carried over.
		if (plGameMode == PLGameMode.SINGLE_MODE || plGameMode == PLGameMode.PVP_MODE || plGameMode == PLGameMode.GROUP_CHALLENGE_MODE) {
			currentTime += Time.deltaTime;
			if (currentTime >= updateInterval) {
				UpdatePlayedTime();
				currentTime = 0;
			}
		} 
		
		// The advert timer runs only in the scene named "Pocket League". In other scenes
		// adCurrentTime keeps its value.
		if (Application.loadedLevelName == "Pocket League") {
			adCurrentTime += Time.deltaTime;
			if (adCurrentTime >= adRefreshTime) {
				Debug.Log ("Times up! Time to retrieve ads");
				adCurrentTime = 0;
				RetrieveAdvert();
			}
		}
	}
	
	#region Screens
	
	/// <summary>
	/// Chooses where the league goes when it opens. The checks run in order. A named screen comes
	/// first and means logging in again with the stored credentials. Then come GUEST, MAIN_MENU,
	/// remember-me or game over, and the login states. Anything else shows the login screen. For
	/// example, GAME_OVER with pvpGameID 42 fires gameOverDelegate and then calls LoginUser with
	/// game 42, whose reply may hold the PvP result.
	/// </summary>
	public void ShowGameHomeScreen(string screen) {
		HideActiveScreens();
		
		bool rememberMe = false;
		if (PlayerPrefs.HasKey("isRememberMe")) {
			rememberMe = Boolean.Parse(PlayerPrefs.GetString("isRememberMe"));
		}
		
		// A named screen needs credentials from an earlier successful login. Without them, only a
		// log line is written.
		if (screen != string.Empty) {
			if (PlayerPrefs.HasKey("_username")) {
				LoginUser(PlayerPrefs.GetString("_username"), PlayerPrefs.GetString("_password"), Boolean.Parse(PlayerPrefs.GetString("_isMember")), pvpGameID, screen);
			} else {
				Debug.Log ("Unable to show screen, user has not logged in");
			}
		} else if (plGameState == PLGameState.GUEST) {
			StartGuestGame();
		} else if (plGameState == PLGameState.MAIN_MENU) {
			ClosePocketLeague();
		} else if (rememberMe || plGameState == PLGameState.GAME_OVER) {
			
			// gameOverDelegate fires only for a finished game. A remember-me reopen skips it and
			// logs in again.
			if (plGameState == PLGameState.GAME_OVER ) {
				gameOverDelegate();
			}
			
			
			// Replaces the list entry with the new instance, so HideActiveScreens hides the Game
			// Home screen that is current.
			if (plGameMode == PLGameMode.GUEST_MODE) { //guest mode
				plGameMode = PLGameMode.NO_MODE;
				activeScreensGO.Remove(gameHomeScreenGO);
				gameHomeScreenGO = (GameObject)Instantiate(Resources.Load("Game Home Screen"));
				activeScreensGO.Add(gameHomeScreenGO);
			} else if (pvpGameID != 0) {
				LoginUser(PlayerPrefs.GetString("_username"), PlayerPrefs.GetString("_password"),  Boolean.Parse(PlayerPrefs.GetString("_isMember")), pvpGameID, string.Empty);
			} else if (groupChallengeGameID != 0) {
				LoginUser(PlayerPrefs.GetString("_username"), PlayerPrefs.GetString("_password"),  Boolean.Parse(PlayerPrefs.GetString("_isMember")), groupChallengeGameID, string.Empty);
			} else {
				LoginUser(PlayerPrefs.GetString("_username"), PlayerPrefs.GetString("_password"), Boolean.Parse(PlayerPrefs.GetString("_isMember")), 0, string.Empty);
			}
		} else if (plGameState == PLGameState.USER_LOGIN || plGameState == PLGameState.VIP_LOGIN) {
			// The login states notify the host first and then show the login screen.
			if (plGameState == PLGameState.USER_LOGIN) {
				userLoginDelegate();
			} else if (plGameState == PLGameState.VIP_LOGIN) {
				vipLoginDelegate();
			}
			
			ShowScreen ("Login Screen");
			
		} else {
			ShowScreen ("Login Screen");
		}
	}
	
	/// <summary>
	/// Clears the earlier results and the loaded flag before showing the screen, so the search
	/// screen starts empty until SearchFriends fills it. The parent name is set after ShowScreen
	/// has switched the screen on.
	/// </summary>
	public void ShowSearchFriendScreen(string parentScreenName) {
		CloseLoadingScreen();
		
		// Each Show* entry point switches on every child and then hides the tracked screens, so
		// that only the chosen screen stays visible.
		for (int i=0;i<plScreensGO.Count;i++) {
			plScreensGO[i].SetActive(true);
		}
		
		HideActiveScreens();
		searchFriendsPlayers = new List<PLPlayerDataObject.PLPlayerData>();
		isSearchFriendsPlayers = false;
		ShowScreen ("Search Friends Screen");
		searchFriendsScreenGO.GetComponent<SFScreen>().parentScreenName = parentScreenName;
	}
	
	/// <summary>
	/// Any of the data arguments may be null, and gameType tells VSScreen which one carries data.
	/// LoginUserRequest passes a game with "WinLose" and a history with "WinLoseChallenge". The
	/// fields are assigned while the screen is still hidden, before ShowScreen switches it on.
	/// </summary>
	public void ShowVersusScreen(PLGameDataObject.PLGameData gameData, PLHistoryDataObject.PLHistoryData historyData, PLPlayerDataObject.PLPlayerData playerData, PLChallengeGameDataObject.PLChallengeGameData challengeGame, PLChallengeGameDataObject.PLChallengeGameData.Player challengeGamePlayer, string gameType) {
		CloseLoadingScreen();
		
		for (int i=0;i<plScreensGO.Count;i++) {
			plScreensGO[i].SetActive(true);
		}
		
		HideActiveScreens();
		versusScreenGO.GetComponent<VSScreen>().game = gameData;
		versusScreenGO.GetComponent<VSScreen>().history = historyData;
		versusScreenGO.GetComponent<VSScreen>().player = playerData;
		versusScreenGO.GetComponent<VSScreen>().challengeGame = challengeGame;
		versusScreenGO.GetComponent<VSScreen>().challengeGamePlayer = challengeGamePlayer;
		versusScreenGO.GetComponent<VSScreen>().gameType = gameType;
		Debug.Log ("Showing versus screen for gameType: " + gameType);
		ShowScreen("Versus Screen");
		
		
	}
	
	/// <summary>
	/// The chosen challenge is handed over while the screen is hidden, and then the screen is
	/// shown.
	/// </summary>
	public void ShowGroupChallengeScreen2(PLChallengeGameDataObject.PLChallengeGameData challengeGame) {
		CloseLoadingScreen();
		
		for (int i=0;i<plScreensGO.Count;i++) {
			plScreensGO[i].SetActive(true);
		}
		
		HideActiveScreens();
		groupChallengeScreen2GO.GetComponent<GCScreen2>().challengeGame = challengeGame;
		ShowScreen("Group Challenge Screen 2");
	}
	
	/// <summary>
	/// First closes any overlay, which switches its recorded objects back on. Then it switches on
	/// all children, hides the tracked screens and shows the banner ad. Finally it switches on the
	/// named screen. Some screens start a fetch here, and the data arrives later through the is*
	/// flags. The login and sign-up screens hide the menu and its button. A name that matches no
	/// branch leaves every screen hidden.
	/// </summary>
	public void ShowScreen(string screenName) {	
		CloseLoadingScreen();
		
		for (int i=0;i<plScreensGO.Count;i++) {
			plScreensGO[i].SetActive(true);
		}
		
		HideActiveScreens();
		AdmobAd.Instance().ShowBannerAd();
		
		if (screenName == "Friends Screen") {
			RetrieveFriends(frOrder, frAsc);
			friendsScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		}  else if (screenName == "Group Challenge Screen 1") {
			RetrieveNewGroupChallenge();
			groupChallengeScreen1GO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Group Challenge Screen 2") {
			groupChallengeScreen2GO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "History Screen") {
			// History always opens with this fixed order and asc false, and RetrieveHistoryGames
			// stores these values in hsOrder and hsAsc.
			RetrieveHistoryGames("ORDER_BY_POS", false);
			historyScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Home Screen") {
			homeScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Incoming Screen") {
			RetrieveIncomingGames(inOrder, inAsc);
			incomingScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Leaderboard Screen") {
			leaderboardScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Login Screen") {
			loginScreenGO.SetActive(true);
			menuGO.SetActive(false);
			openMenuButtonGO.SetActive(false);
		} else if (screenName == "Practice Screen") {
			practiceScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Search Friends Screen") {
			searchFriendsScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Settings Screen") {
			settingsScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		}  else if (screenName == "Sign Up Screen 1") {
			signUpScreen1GO.SetActive(true);
			menuGO.SetActive(false);
			openMenuButtonGO.SetActive(false);
		} else if (screenName == "Sign Up Screen 2") {
			signUpScreen2GO.SetActive(true);
			menuGO.SetActive(false);
			openMenuButtonGO.SetActive(false);
		} else if (screenName == "Stock Screen") {
			RetrieveStock();
			stockScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Tournament Screen") {
			// Fetching the leagues then chains to the tournament and leaderboard fetches for the
			// first league.
			RetrieveLeagues();
			tournamentScreenGO.SetActive(true);
			menuGO.SetActive(true);
			openMenuButtonGO.SetActive(true);
		} else if (screenName == "Versus Screen") {
			versusScreenGO.SetActive(true);
		} 
	}
	
	/// <summary>
	/// Switches off every tracked screen. The menu and its open button are left for the caller to
	/// set.
	/// </summary>
	private void HideActiveScreens() {
		for (int i=0;i<activeScreensGO.Count;i++) {
			// A guest's Game Home screen goes with the game scene.
			if (activeScreensGO[i] != null) {
				activeScreensGO[i].SetActive(false);
			}
		}
	}
	
	#endregion

	#region Pocket League Basic
	
	/**
	 * Stops PL from running
	 */
	private void ClosePocketLeague() {
		// Switches off only the children of this object. Objects outside it, such as those the
		// overlays recorded, are left as they are.
		for (int i=0;i<plScreensGO.Count;i++) {
			plScreensGO[i].SetActive(false);
		}
		
		plState = PLState.INACTIVE;
		AdmobAd.Instance().HideBannerAd();
	}
	
	/**
	 * Starts PL
	 */
	public void OpenPocketLeague(PLGameState gameState) {
		// The banner is shown for every state except GUEST. plState becomes ACTIVE only for login
		// and game-over states. The time scale is set back to 1 and the three score flags are
		// cleared before the host's open hook runs and the routing in ShowGameHomeScreen.
		if (gameState != PLGameState.GUEST) {
			AdmobAd.Instance().ShowBannerAd();
		}
		
		if (gameState == PLGameState.USER_LOGIN || gameState == PLGameState.VIP_LOGIN || gameState == PLGameState.GAME_OVER) {
			plState = PLState.ACTIVE;
		} else {
			plState = PLState.INACTIVE;
		}
		
		Time.timeScale = 1; 
		isSingleScoreSuccessful = false;
		isPVPScoreSuccessful = false;
		isGroupChallengeScoreSuccessful = false;
		plGameState = gameState;
		openPocketLeagueDelegate();
		ShowGameHomeScreen(string.Empty);
	}
	
	/// <summary>
	/// Always marks the league active and leaves plGameState unchanged. The screen name makes
	/// ShowGameHomeScreen log in again and then open that screen.
	/// </summary>
	public void OpenPocketLeague(string screen) {
		plState = PLManager.PLState.ACTIVE;
		Time.timeScale = 1;
		isSingleScoreSuccessful = false;
		isPVPScoreSuccessful = false;
		isGroupChallengeScoreSuccessful = false;
		openPocketLeagueDelegate();
		ShowGameHomeScreen(screen);
	}
	
	/**
	 * Starts main menu after closing PL
	 */
	public void StartMainMenu() {
		// The mode goes back to NO_MODE, so Update stops reporting play time, before the league is
		// closed and the host shows its menu.
		plGameMode = PLGameMode.NO_MODE;
		ClosePocketLeague();
		showMainMenuDelegate();
	}
	
	/**
	 * Starts guest mode
	 */
	public void StartGuestGame() {
		// No server call is made. Update ignores GUEST_MODE, so a guest game sends no play time.
		plGameMode = PLGameMode.GUEST_MODE;
		startGuestGameDelegate();
	}
	
	/**
	 * Starts single game
	 */
	public void StartSingleGame() {
		// A POST that carries only the credential fields. string.Format has no placeholders here
		// and just joins the base and the path.
		string url = string.Format(pocketLeagueAPI + "/api/game/single/play");
		WWWForm form = GetAuthPostParam();
		
		Debug.Log ("Sending request for url: " + url);
		WWW www = new WWW(url, form);
		StartCoroutine(StartSingleGameRequest(www));
	}
	
	/// <summary>
	/// The loading overlay goes up before the wait. On success the reply's "id" is taken through
	/// ToString and Int32.Parse. The mode is set before the league closes and the host hook runs,
	/// so Update counts from the first frame of the game. On failure the server's ERROR response
	/// header is shown when present, and otherwise a generic message.
	/// </summary>
	private IEnumerator StartSingleGameRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			IDictionary gameDetails = (IDictionary)Json.Deserialize (www.text);
			singleGameID = Int32.Parse(gameDetails["id"].ToString());
			Debug.Log ("Starting single game id: " + singleGameID);
			plGameMode = PLGameMode.SINGLE_MODE;
			updateTime = 0;
			ClosePocketLeague();
			startSingleGameDelegate();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/**
	 * Start PvP game
	 */
	public void StartPVPGame(int gems, int playerID, int gameID, string pvpType) {
		// A challenge against the user's own id is refused on the client without any request.
		// Otherwise pvpType chooses the request: "Incoming" accepts the given game, and the
		// challenge types post gems and the opponent.
		Debug.Log ("playerID: " + playerID.ToString() + " own id: "+CurrentUser().id);
		if (playerID == CurrentUser().id) {
			DisplayErrorScreen("You can not challenge yourself", true);
		} else {
			string url = string.Empty;
			WWWForm form = GetAuthPostParam();
			groupChallengeGameID = 0;
			pvpGameID = gameID;
			
			// These two branches send the same request, a play POST with the gems and player
			// fields.
			if (pvpType == "Tournament" || pvpType == "History" || pvpType == "GroupChallengePlayer") {
				url = string.Format(pocketLeagueAPI + "/api/game/pvp/play");
				form = GetAuthPostParam();
				form.AddField("gems", gems);
				form.AddField("player", playerID);
			} else if (pvpType == "Incoming") {
				url = string.Format(pocketLeagueAPI + "/api/game/pvp/accept");
				form = GetAuthPostParam();
				form.AddField("game", gameID);
			} else if (pvpType == "Leaderboard" || pvpType == "Friends" || pvpType == "SearchFriends") {
				url = string.Format (pocketLeagueAPI + "/api/game/pvp/play");
				form = GetAuthPostParam();
				form.AddField("gems", gems);
				form.AddField("player", playerID);
			}
			
			Debug.Log ("Sending request for url: " + url);
			WWW www = new WWW(url, form);
			StartCoroutine(StartPVPGameRequest(www));
		}
	}
	
	/// <summary>
	/// When the reply holds "id", it replaces pvpGameID, as for a new challenge. An accepted game
	/// keeps the id it was passed. updateTime is set to 0 after the host hook runs, so the hook
	/// still sees the value from before.
	/// </summary>
	private IEnumerator StartPVPGameRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			IDictionary gameDetails = (IDictionary)Json.Deserialize (www.text);
			plGameMode = PLGameMode.PVP_MODE;
			
			if (gameDetails.Contains("id")) {
				pvpGameID = Int32.Parse(gameDetails["id"].ToString());
			}
			
			ClosePocketLeague();
			startPVPGameDelegate();
			updateTime = 0;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// Posts the game id to the reject endpoint with the credential fields.
	/// </summary>
	public void RejectPVPGame(int gameID) {
		string url = string.Empty;
		WWWForm form = GetAuthPostParam();
		
		url = string.Format(pocketLeagueAPI + "/api/game/pvp/reject");
		form = GetAuthPostParam();
		form.AddField("game", gameID);
		
		Debug.Log ("Sending request for url: " + url);
		WWW www = new WWW(url, form);
		StartCoroutine(RejectPVPGameRequest(www));
	}
	
	/// <summary>
	/// On success the incoming list and its flag are cleared, and the Incoming Screen opens again,
	/// which fetches the list with the stored inOrder and inAsc.
	/// </summary>
	private IEnumerator RejectPVPGameRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			isIncomingGames = false;
			incomingGames = null;
			ShowScreen("Incoming Screen");
			CloseLoadingScreen();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// Setting pvpGameID to 0 makes the game-over login in ShowGameHomeScreen use the group
	/// challenge id.
	/// </summary>
	public void StartGroupChallengeGame(int gameID) {
		string url = string.Empty;
		WWWForm form = GetAuthPostParam();
		pvpGameID = 0;
		groupChallengeGameID = gameID;
		
		url = string.Format(pocketLeagueAPI + "/api/game/tournament/play");
		form.AddField("game", gameID);
		
		Debug.Log ("Sending request for url: " + url);
		WWW www = new WWW(url, form);
		StartCoroutine(StartGroupTournamentGameRequest(www));
	}
	
	/// <summary>
	/// The reply body is not read. groupChallengeGameID keeps the id that was passed in.
	/// </summary>
	private IEnumerator StartGroupTournamentGameRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			plGameMode = PLGameMode.GROUP_CHALLENGE_MODE;
			
			ClosePocketLeague();
			startGroupChallengeDelegate();
			updateTime = 0;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/**
	 * Updates player played time
	 */
	public void UpdatePlayedTime() {
		// The float interval is sent as text, while updateTime adds its integer part. With
		// updateInterval 7.5, the server gets "7.5" at each report but updateTime grows by 7. The
		// count goes up before the request, whatever its outcome.
		updateTime += (int) updateInterval;
		WWWForm form = GetAuthPostParam();
		form.AddField("time", updateInterval.ToString());
		
		string API = string.Format(pocketLeagueAPI + "/api/user/play");
		
		Debug.Log ("Sending request for url: " + API);
		WWW www = new WWW(API, form);
		StartCoroutine(UpdatePlayedTimeRequest(www));
	}
	
	/// <summary>
	/// A failed report is only logged. There is no retry and no error screen.
	/// </summary>
	private IEnumerator UpdatePlayedTimeRequest(WWW www) {
			yield return www;
			if (www.error == null) {
				Debug.Log ("Playtime updated to " + updateTime);
			} else {
				Debug.Log ("WWW Error: "+ www.error);
			}
	}
	
	/// <summary>
	/// A GET with every query value escaped except the integer game id. For a member, gameWorld
	/// "POCKET" becomes the world "POCKET-M". Only the part before '?' is logged, so the query with
	/// the credentials stays out of the log.
	/// </summary>
	public void LoginUser(string username, string password, bool isMember, int gameID, string screen) {
		string loginWorld = gameWorld;
		if (isMember) {
			loginWorld = gameWorld + "-M";
		}
		string API = string.Format(pocketLeagueAPI + "/api/auth/login?username={0}&password={1}&version={2}&platform={3}&isMember={4}&world={5}&game={6}", 
			WWW.EscapeURL(username), WWW.EscapeURL(password), WWW.EscapeURL(plVersion), WWW.EscapeURL(Application.platform.ToString()), WWW.EscapeURL(isMember.ToString()), WWW.EscapeURL(loginWorld), gameID);
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(LoginUserRequest(www, screen, username, password, isMember));
	}
	
	/// <summary>
	/// On success the raw reply is stored as "currentUser" before the player object is built. The
	/// play-time numbers are copied to their own keys and the credentials are saved. The mode and
	/// all three game ids go back to zero. The host hook runs, and after a 0.01 s wait the overlay
	/// closes and the routing happens. After a game, a "pvp" reply opens the versus result, a
	/// "tournament" reply opens the challenge history, and anything else goes home.
	/// </summary>
	private IEnumerator LoginUserRequest(WWW www, string screen, string username, string password, bool isMember) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.isDone && www.error == null) {
			IDictionary dataJSON = (IDictionary)Json.Deserialize (www.text);
			Debug.Log ("WWW Ok!: " + www.text);
			Debug.Log ("Logged in with player ID: " + dataJSON["id"]);
			PlayerPrefs.SetString("currentUser", www.text);
			
			//Store current user details
			PLPlayerDataObject.PLPlayerData player = PLPlayerDataObject.PLPlayerDataHelper.CurrentUser();
			PlayerPrefs.SetInt("remainingHours", player.remainingHours);
			PlayerPrefs.SetInt("remainingMinutes", player.remainingMinutes);
			PlayerPrefs.SetInt("playedTime", player.playedTime);
			PlayerPrefs.SetInt("remainingPlayedTime", player.remainingPlayedTime);
			
			StoreAuthDetails(username, password, isMember);
				
			plGameMode = PLGameMode.NO_MODE;
			singleGameID = 0;
			pvpGameID = 0;
			groupChallengeGameID = 0;
			
			Debug.Log ("Login successful");
			afterLoginDelegate();
			
			yield return new WaitForSeconds(0.01f);
			
			CloseLoadingScreen();
			if (screen != string.Empty) {
				Debug.Log ("showing screen " + screen);
				ShowScreen(screen);
			} else if (plGameState == PLGameState.GAME_OVER) {
				if (dataJSON.Contains("pvp")) {
					pvpResult = PLGameDataObject.PLGameDataHelper.ParseGameData((IDictionary)dataJSON["pvp"]);
					ShowVersusScreen(pvpResult, null, null, null, null, "WinLose");
				} else if (dataJSON.Contains("tournament")) {
					PLHistoryDataObject.PLHistoryData challengeHistory = PLHistoryDataObject.PLHistoryDataHelper.ParseHistoryData(dataJSON);
					ShowVersusScreen(null, challengeHistory, null, null, null, "WinLoseChallenge");
				} else {
					ShowScreen("Home Screen");
				}
			} else {
				ShowScreen("Home Screen");
			}
		} else {
			// A failed login turns remember-me off, so the next Awake wipes the stored session.
			// The error is shown without the current-user check, so it always appears.
			PlayerPrefs.SetString("isRememberMe", "false");
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), false);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", false);
			}
		}
	}
	
	/// <summary>
	/// Resets both states before StartMainMenu closes the league and invokes the host's menu hook.
	/// </summary>
	public void ClosePL() {
		plGameState = PLGameState.MAIN_MENU;
		plState = PLState.INACTIVE;
		StartMainMenu();
	}
	
	/// <summary>
	/// Sends the credentials as a query string. Nothing local is cleared until the server confirms.
	/// </summary>
	public void Logout() { 
		string API = string.Format(pocketLeagueAPI + "/api/auth/logout?");
		API += GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(LogoutRequest(www));
	}
	
	/// <summary>
	/// On success the same keys as the no-remember-me path in Awake are removed, along with the
	/// credentials, and control returns to the main menu. On failure the stored session stays and
	/// the error is always shown.
	/// </summary>
	private IEnumerator LogoutRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;

		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			if (PlayerPrefs.HasKey("currentUser")) {
				PlayerPrefs.DeleteKey("currentUser");
			}
			if (PlayerPrefs.HasKey("username")) {
				PlayerPrefs.DeleteKey("username");
			}
			if (PlayerPrefs.HasKey("password")) {
				PlayerPrefs.DeleteKey("password");
			}
			if (PlayerPrefs.HasKey("isRememberMe")) {
				PlayerPrefs.DeleteKey("isRememberMe");
			}
			if (PlayerPrefs.HasKey("remainingHours")) {
				PlayerPrefs.DeleteKey("remainingHours");
			}
			if (PlayerPrefs.HasKey("remainingMinutes")) {
				PlayerPrefs.DeleteKey("remainingMinutes");
			}
			if (PlayerPrefs.HasKey("playedTime")) {
				PlayerPrefs.DeleteKey("playedTime");
			}
			if (PlayerPrefs.HasKey("remainingPlayedTime")) {
				PlayerPrefs.DeleteKey("remainingPlayedTime");
			}
			if (PlayerPrefs.HasKey("tournamentRanking")) {
				PlayerPrefs.DeleteKey("tournamentRanking");
			}
			if (PlayerPrefs.HasKey("PLGameState")) {
				PlayerPrefs.DeleteKey("PLGameState");
			}
			
			plGameMode = PLGameMode.NO_MODE;
			
			RemoveAuthDetails();
			CloseLoadingScreen();
			StartMainMenu();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), false);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", false);
			}
		}
	}
	
	/**
	 * Update the current user's information
	 */
	public void UpdateCurrentUser() {
		// Looks up the current user by the id from the cached record and then replaces that
		// record. No loading overlay is shown.
		string API = string.Format(pocketLeagueAPI + "/api/user/find?id={0}", CurrentUser().id);
		API += "&" + GetAuthURLParam ();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(UpdateCurrentUserRequest(www));
	}
	
	/// <summary>
	/// On failure the raw WWW error text is shown, and only while a user is cached.
	/// </summary>
	private IEnumerator UpdateCurrentUserRequest(WWW www) {
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			PlayerPrefs.SetString ("currentUser", www.text);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			DisplayErrorScreen(www.error, true);
		}
	}
	
	/// <summary>
	/// Registration sends no credential fields, only the email, the password and the name.
	/// </summary>
	public void RegisterUser(string email, string password, string name) {
		string API = string.Format(pocketLeagueAPI + "/api/user/register");
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("password", password);
		form.AddField("name", name);
		
		Debug.Log (WWW.EscapeURL(email) + WWW.EscapeURL(name));
		Debug.Log ("Sending request for url: " + API);
		WWW www = new WWW(API, form);
		
		StartCoroutine(RegisterUserRequest(www, name, password));
	}
	
	/// <summary>
	/// A successful registration turns remember-me on and logs in with the name as the username,
	/// with no member flag and no game.
	/// </summary>
	private IEnumerator RegisterUserRequest(WWW www, string name, string password) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			CloseLoadingScreen();
			PlayerPrefs.SetString("isRememberMe", "true");
			LoginUser(name, password, false, 0, string.Empty);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), false);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", false);
			}
		}
	}
	
	public PLPlayerDataObject.PLPlayerData CurrentUser() {
		return PLPlayerDataObject.PLPlayerDataHelper.CurrentUser();
	}
	
	/// <summary>
	/// The URL already ends in "?", so the credential query is joined straight on.
	/// </summary>
	public void RetrieveStock() {
		string API = string.Format(pocketLeagueAPI + "/api/user/stock?");
		API += GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveStockRequest(www));
	}
	
	/// <summary>
	/// isGemsStock turns true even when the reply has no "gems". In that case gemsStock keeps its
	/// earlier value, which is null before the first successful fetch.
	/// </summary>
	private IEnumerator RetrieveStockRequest(WWW www) {
 		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			IDictionary dataJSON = (IDictionary)Json.Deserialize (www.text);
			if (dataJSON.Contains("gems")) {
				gemsStock = PLGemsDataObject.PLGemsDataHelper.ParseGemsDataArray((IList)dataJSON["gems"]);
			}
			isGemsStock = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/* 
	 * Gets all incoming games within the page and length 
	 */
	public void RetrieveIncomingGames(string order, bool asc) {
		// Only page 1 with 50 entries is requested. The sort is stored so that reopening the
		// screen repeats it.
		inOrder = order;
		inAsc = asc;
		int page = 1;
		int length = 50;
		
		string API = string.Format(pocketLeagueAPI + "/api/game/pvp/incoming?order={0}&asc={1}&page={2}&length={3}", inOrder, inAsc.ToString(), page.ToString(), length.ToString());
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveIncomingGamesRequest(www));
	}
	
	/// <summary>
	/// The incoming reply is an object whose "games" array holds the games.
	/// </summary>
	private IEnumerator RetrieveIncomingGamesRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);
			incomingGames = PLGameDataObject.PLGameDataHelper.ParseGameDataArray((IList)output["games"]);
			Debug.Log (incomingGames.Count);
			isIncomingGames = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}

	/* 
	 * Gets all tournament level of pvp games that can be played by the user
	 */
	public void RetrieveTournamentGames(int league, string ranking, string order, bool asc) {
		// The ranking name becomes a range of levels. For example, "advanced" gives fromLevel 20
		// and toLevel 39. The ranges 1–9, 10–19, 20–39, 40–59, 60–79, 80–99 and 100 follow on from
		// each other. A name that matches none is sent as 0 to 0.
		trLeague = league;
		trRanking = ranking;
		trOrder = order;
		trAsc = asc;

		
		//determine the level to filter
		int fromLevel = 0, toLevel = 0;
		
		if (trRanking == "beginner") {
			fromLevel = 1;
			toLevel = 9;
		} else if (trRanking == "intermediate") {
			fromLevel = 10;
			toLevel = 19;
		} else if (trRanking == "advanced") {
			fromLevel = 20;
			toLevel = 39;
		} else if (trRanking == "professional") {
			fromLevel = 40;
			toLevel = 59;
		} else if (trRanking == "world class") {
			fromLevel = 60;
			toLevel = 79;
		} else if (trRanking == "superstar") {
			fromLevel = 80;
			toLevel = 99;
		} else if (trRanking == "legend") {
			fromLevel = 100;
			toLevel = 100;
		}
		
		int page = 1;
		int length = 50;
		
		string API = string.Format(pocketLeagueAPI + "/api/game/pvp/findLeague?order={0}&asc={1}&page={2}&length={3}&league={4}&fromLevel={5}&toLevel={6}", 
								   trOrder, trAsc, page.ToString(), length.ToString(), trLeague.ToString(), fromLevel.ToString(), toLevel.ToString());
		API += "&" + GetAuthURLParam();
		
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveTournamentGamesRequest(www));
	}
	
	/// <summary>
	/// Unlike the incoming reply, this reply is a bare JSON array.
	/// </summary>
	private IEnumerator RetrieveTournamentGamesRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IList output = (IList)Json.Deserialize (www.text);
			tournamentGames = PLGameDataObject.PLGameDataHelper.ParseGameDataArray(output);
			isTournamentGames = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}	

	/* 
	 * Gets all player's played game histories within the page and length 
	 */
	public void RetrieveHistoryGames(string order, bool asc) {
		// Page 1, with up to 50 histories, in the given order.
		hsOrder = order;
		hsAsc = asc;
		int page = 1;
		int length = 50;
		
		string API = string.Format(pocketLeagueAPI + "/api/user/history?order={0}&asc={1}&page={2}&length={3}", hsOrder, hsAsc, page.ToString(), length.ToString());
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveHistoryGamesRequest(www));
	}
	
	/// <summary>
	/// The history reply wraps its list in "histories".
	/// </summary>
	private IEnumerator RetrieveHistoryGamesRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);
			historyGames = PLHistoryDataObject.PLHistoryDataHelper.ParseHistoryDataArray((IList)output["histories"]);
			isHistoryGames = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}	
	
	/**
	 * Get information about all leagues
	 */
	public void RetrieveLeagues() {
		// After the fetch, the tournament and leaderboard filters point at the first league.
		string API = string.Format(pocketLeagueAPI + "/api/game/pvp/allLeague?");
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveLeaguesRequest(www));
	}
	
	/// <summary>
	/// Expects at least one league. The first one replaces the league chosen for both the
	/// tournament and the leaderboard. Both lists are then fetched again with the ranking, type and
	/// sort that were kept.
	/// </summary>
	private IEnumerator RetrieveLeaguesRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			IDictionary output = (IDictionary)Json.Deserialize (www.text);
			leagues = PLLeagueDataObject.PLLeagueDataHelper.ParseLeagueDataArray((IList)output["leagues"]);
			trLeague = leagues[0].id;
			trLeagueName = leagues[0].name;
			lbLeague = leagues[0].id;
			lbLeagueName = leagues[0].name;
			isLeagues = true;

			RetrieveTournamentGames(trLeague, trRanking, trOrder, trAsc);
			RetrieveLeaderboard(lbLeague, lbType, lbOrder, lbAsc);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/*
	 * Get all leaderboard players within the page and length 
	 */
	public void RetrieveLeaderboard(int league, string type, string order, bool asc) {
		// Each argument is stored first, so RetrieveLeaguesRequest can repeat the query with a new
		// league.
		lbLeague = league;
		lbType = type;
		lbOrder = order;
		lbAsc = asc;
		int page = 1;
		int length = 50;
		
		string API = string.Format(pocketLeagueAPI + "/api/game/leaderboard/find?order={0}&asc={1}&page={2}&length={3}&league={4}&type={5}",
								   lbOrder, lbAsc, page.ToString(), length.ToString(), lbLeague.ToString(), lbType);
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveLeaderboardRequest(www));
	}
	
	/// <summary>
	/// The leaderboard reply is a bare array of players.
	/// </summary>
	private IEnumerator RetrieveLeaderboardRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IList output = (IList)Json.Deserialize (www.text);
			leaderboardPlayers = PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataArray(output);
			isLeaderboardPlayers = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}	

	#endregion
	
	#region Security
	
	/// <summary>
	/// The underscore keys are what GetAuthURLParam and GetAuthPostParam read. isMember is saved as
	/// "True" or "False", which Boolean.Parse reads back.
	/// </summary>
	public void StoreAuthDetails(string username, string password, bool isMember) {
		PlayerPrefs.SetString("_username", username);
		PlayerPrefs.SetString("_password", password);
		PlayerPrefs.SetString("_isMember", isMember.ToString());
	}
	
	/// <summary>
	/// Returns a query fragment with no leading '?' or '&amp;', so each caller adds its own
	/// separator. Only the username and password are escaped. For a member the fragment carries
	/// "_world=POCKET-M".
	/// </summary>
	public string GetAuthURLParam() {
		Debug.Log ("Current: " + gameObject.GetHashCode());
		Debug.Log ("is member: " + PlayerPrefs.GetString("_isMember"));
		bool isMember = Boolean.Parse(PlayerPrefs.GetString("_isMember"));
		Debug.Log ("member variable: " + isMember);
		
		string loginWorld = gameWorld;
		if (isMember) {
			loginWorld = gameWorld + "-M";
		}
		
		string appendURL = string.Format("_username={0}&_password={1}&_isMember={2}&_world={3}&_version={4}&_platform={5}", 
										 WWW.EscapeURL(PlayerPrefs.GetString("_username")), WWW.EscapeURL(PlayerPrefs.GetString("_password")), PlayerPrefs.GetString("_isMember"), loginWorld , plVersion, Application.platform.ToString());
		return appendURL;
	}
	
	/// <summary>
	/// The same credential fields as GetAuthURLParam, as a new form each call, so callers can add
	/// their own fields.
	/// </summary>
	public WWWForm GetAuthPostParam() {
		bool isMember = Boolean.Parse(PlayerPrefs.GetString ("_isMember"));
		
		string loginWorld = gameWorld;
		if (isMember) {
			loginWorld = gameWorld + "-M";
		}
		
		WWWForm form = new WWWForm();
		form.AddField("_username", PlayerPrefs.GetString ("_username"));
		form.AddField("_password", PlayerPrefs.GetString ("_password"));
		form.AddField("_isMember", PlayerPrefs.GetString ("_isMember"));
		form.AddField("_world", loginWorld);
		form.AddField("_version", plVersion);
		form.AddField ("_platform", Application.platform.ToString());
		
		return form;
	}
	
	/// <summary>
	/// Clears the credentials and the cached user, but leaves the remember-me and play-time keys in
	/// place.
	/// </summary>
	public void RemoveAuthDetails() {
		PlayerPrefs.DeleteKey("_username");
		PlayerPrefs.DeleteKey("_password");
		PlayerPrefs.DeleteKey("_isMember");
		PlayerPrefs.DeleteKey("currentUser");
	}

	#endregion
	
	#region Game Over
	
	/// <summary>
	/// Only the three server-backed modes send a score. Every other mode does nothing. Each submit
	/// path sets the mode to NO_MODE first, so a second call right after sends nothing and Update
	/// stops reporting play time.
	/// </summary>
	public void SubmitScore(double score) {
		switch (plGameMode) {
		case PLGameMode.SINGLE_MODE: 
			submitSingleModeScore(score); 
			break;
		case PLGameMode.PVP_MODE: 
			submitPVPModeScore(score); 
			break;
		case PLGameMode.GROUP_CHALLENGE_MODE:
			Debug.LogError("summit");
			submitGroupChallengeModeScore(score); 
			break;
		}
	}
	
	/// <summary>
	/// The double is cast to float and rounded with Mathf.RoundToInt, which rounds halves to the
	/// even number: 2.5 gives 2 and 3.5 gives 4. Whole scores above 16777216 may lose precision in
	/// the float.
	/// </summary>
	public void submitSingleModeScore (double score) {
		plGameMode = PLGameMode.NO_MODE;
		Debug.Log ("id " + singleGameID.ToString() + "score " + score.ToString());
		string url = string.Format(pocketLeagueAPI + "/api/game/single/score");
		WWWForm form = GetAuthPostParam();
		form.AddField("game", singleGameID);
		form.AddField("score", Mathf.RoundToInt((float)score).ToString());
		
		
		Debug.Log ("Sending request for url: " + url);
		Debug.Log ("Posting score: " + Mathf.RoundToInt((float)score).ToString() + " for single game id: " + singleGameID.ToString());
		WWW www = new WWW(url, form);
		StartCoroutine(submitSingleModeScoreRequest(www));
	}
	
	/// <summary>
	/// The success flag needs a "status" of "OK". submitScoreDelegate runs after any reply without
	/// a transport error, whatever the status. The PvP and group paths do not invoke it.
	/// </summary>
	private IEnumerator submitSingleModeScoreRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);			
			if (object.Equals(output["status"], "OK")){
				isSingleScoreSuccessful = true;
			}
			submitScoreDelegate();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	public void submitPVPModeScore(double score) {
		plGameMode = PLGameMode.NO_MODE;
		string url = string.Format(pocketLeagueAPI + "/api/game/pvp/score");
		WWWForm form = GetAuthPostParam();
		form.AddField("game", pvpGameID);
		form.AddField("score", Mathf.RoundToInt((float)score).ToString());
		Debug.Log ("gameID: " + pvpGameID+ "score"+ Mathf.RoundToInt((float)score).ToString());
		
		Debug.Log ("Sending request for url: " + url);
		WWW www = new WWW(url, form);
		StartCoroutine(submitPVPModeScoreRequest(www));
	}

	/// <summary>
	/// The game id is also saved under "pvpGameID" in PlayerPrefs once the server replies.
	/// </summary>
	private IEnumerator submitPVPModeScoreRequest(WWW www) {
		yield return www;

		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);			
			if (object.Equals(output["status"], "OK")){
				isPVPScoreSuccessful = true;
			}
			PlayerPrefs.SetInt("pvpGameID", pvpGameID);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// Rounding works the same way as in submitSingleModeScore. The game field carries
	/// groupChallengeGameID.
	/// </summary>
	public void submitGroupChallengeModeScore(double score) {
		plGameMode = PLGameMode.NO_MODE;
		string url = string.Format(pocketLeagueAPI + "/api/game/tournament/score");
		WWWForm form = GetAuthPostParam();
		form.AddField("game", groupChallengeGameID);
		form.AddField("score", Mathf.RoundToInt((float)score).ToString());
		Debug.Log ("gameID: " + groupChallengeGameID+ "score"+ Mathf.RoundToInt((float)score).ToString());
		Debug.Log ("Sending request for url: " + url);
		WWW www = new WWW(url, form);
		StartCoroutine(submitGroupChallengeModeScoreRequest(www));
	}
	
	/// <summary>
	/// The challenge id is saved under "groupChallengeGameID" after a reply, whatever its status.
	/// </summary>
	private IEnumerator submitGroupChallengeModeScoreRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);			
			if (object.Equals(output["status"], "OK")){
				isGroupChallengeScoreSuccessful = true;
			}
			PlayerPrefs.SetInt("groupChallengeGameID", groupChallengeGameID);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	#endregion
	
	#region Friends
	
	/* 
	 * Get all friends within the page and length 
	 */
	public void RetrieveFriends(string order, bool asc) {
		// Page 1 with 50 friends. The sort is stored for the refresh after a follow or unfollow.
		frOrder = order;
		frAsc = asc;
		int page = 1;
		int length = 50;
		
		string API = string.Format(pocketLeagueAPI + "/api/friend/list?page={0}&length={1}&order={2}&asc={3}",
								   page.ToString(), length.ToString(), frOrder, frAsc.ToString());
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveFriendsRequest(www));
	}
	
	/// <summary>
	/// The friends reply is a bare array. The overlay is closed here only when an add or delete
	/// opened it.
	/// </summary>
	private IEnumerator RetrieveFriendsRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IList output = (IList)Json.Deserialize (www.text);
			friendsPlayers = PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataArray(output);
			isFriendsPlayers = true;
			
			if (isAddDeleteFriend) {
				CloseLoadingScreen();
			}
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// Posts the target user's id to the follow endpoint. On success the friends list is fetched
	/// again.
	/// </summary>
	public void AddFriend(int id) {
		string API = string.Format(pocketLeagueAPI + "/api/friend/follow");
		WWWForm form = GetAuthPostParam();
		form.AddField("id", id);
		
		Debug.Log ("Sending request for url: " + API);
		WWW www = new WWW(API, form);
		StartCoroutine(AddFriendRequest(www));
	}
	
	private IEnumerator AddFriendRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			isAddDeleteFriend = true;
			RetrieveFriends(frOrder, frAsc);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// Mirrors AddFriend, but posts to the unfollow endpoint.
	/// </summary>
	public void DeleteFriend(int id) {
		string API = string.Format(pocketLeagueAPI + "/api/friend/unfollow");
		WWWForm form = GetAuthPostParam();
		form.AddField("id", id);
		
		Debug.Log ("Sending request for url: " + API);
		WWW www = new WWW(API, form);
		StartCoroutine(DeleteFriendRequest(www));
	}
	
	private IEnumerator DeleteFriendRequest(WWW www) {
		DisplayLoadingScreen();
		yield return www;
		
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			isAddDeleteFriend = true;
			RetrieveFriends(frOrder, frAsc);
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}
	
	/// <summary>
	/// A linear search of the last fetched friends list. An empty or not yet fetched list gives
	/// false.
	/// </summary>
	public bool IsFriendInFriendList(int id) {
		bool isFriend = false;
		for (int i=0;i<friendsPlayers.Count;i++) {
			if (id == friendsPlayers[i].id) {
				isFriend = true;
				break;
			}
		}
		
		return isFriend;
	}

	#endregion
	
	#region SearchFriends
	
	/* 
	 * Search for friends
	 */
	public void SearchFriends(string searchText) {
		// This request shows the overlay before it is sent, not inside its coroutine. The keyword
		// is escaped, and only the first 50 matches are asked for.
		DisplayLoadingScreen();
		string API = string.Format(pocketLeagueAPI + "/api/user/search?keyword={0}&page={1}&length={2}", WWW.EscapeURL(searchText), 1, 50);
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(SearchFriendsRequest(www));
	}
	
	/// <summary>
	/// On success the results are stored and the overlay closes. On failure the error screen
	/// replaces it.
	/// </summary>
	private IEnumerator SearchFriendsRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IList output = (IList)Json.Deserialize (www.text);
			searchFriendsPlayers = PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataArray(output);
			isSearchFriendsPlayers = true;
			CloseLoadingScreen();
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}	
	
	#endregion
	
	#region Group Challenge
	
	/* 
	 * Gets the newest 50 group challenges
	 */
	public void RetrieveNewGroupChallenge() {
		// This endpoint takes a starting offset, "from=0", instead of a page number.
		string API = string.Format(pocketLeagueAPI + "/api/game/tournament/findNew?from={0}&length={1}", 0, 50);
		API += "&" + GetAuthURLParam();
		
		Debug.Log ("Sending request for url: " + API.Split('?')[0]);
		WWW www = new WWW(API);
		StartCoroutine(RetrieveNewGroupChallengeRequest(www));
	}
	
	/// <summary>
	/// The challenge list comes in the reply's "games" array.
	/// </summary>
	private IEnumerator RetrieveNewGroupChallengeRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
 			IDictionary output = (IDictionary)Json.Deserialize (www.text);
			groupChallengeGames = PLChallengeGameDataObject.PLChallengeGameDataHelper.ParseChallengeGameDataArray((IList)output["games"]);
			isGroupChallengeGames = true;
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			if (www.responseHeaders.ContainsKey("ERROR")) {
				DisplayErrorScreen(www.responseHeaders["ERROR"].ToString(), true);
			} else {
				DisplayErrorScreen("Could not connect to server. Please try again later.", true);
			}
		}
	}

	#endregion

	#region Error Handling
	
	/// <summary>
	/// When checkCurrentUser is true, the error appears only while a user is cached in
	/// "currentUser", so requests that fail after logout stay silent. When it is false, the error
	/// is always shown. Showing it hides the loading overlay and switches off the other active
	/// objects. It then sets the message, switches on the error screen and fires errorDelegate.
	/// </summary>
	public void DisplayErrorScreen(string error, bool checkCurrentUser) {
		bool isOk = true;
		
		if (checkCurrentUser) {
			if (!PlayerPrefs.HasKey("currentUser")) {
				isOk = false; 
			}
		} else {
			isOk = true; 
		}
		
		if (isOk) {
			// FindObjectsOfType returns only active objects. Everything active is switched off and
			// recorded, except objects with the listed tags or the advert banner name. The
			// manager, the cameras, the backdrop, the audio and the overlay parts stay on.
			GameObject[] gameObjs = FindObjectsOfType<GameObject>();
			loadingScreenGO.SetActive (false);
			for (int i=0;i<gameObjs.Length;i++) {
				GameObject childGO = gameObjs[i];
				if (childGO.tag != "PLManager"
					&& childGO.tag != "Background"
						&& childGO.tag != "Advert"
							&& childGO.tag != "MainCamera" 
								&& childGO.tag != "GameInit" 
									&& childGO.tag != "PLPersist"
										&& childGO.tag != "ERCloseButton"
											&& childGO.tag != "ERBGImage" 
												&& childGO.tag != "BGCamera"
													&& childGO.tag != "ERBGImage"
		                                            && childGO.tag != "LDBGImage"
		                                            && childGO.tag != "LDPLIcon"
		                                            && childGO.tag != "LDText"	
		                                            && childGO.tag != "Backdrop" 
		                                            && childGO.tag != "PLManager"
		                                            && childGO.tag != "PLCamera"
		                                            && childGO.name != "AdvertBgBanner"
													&& childGO.tag != "Audio"

					) {
					disabledScreensGO.Add(childGO);
					childGO.SetActive(false);
				}
			}
			
			errorScreenGO.GetComponent<ERScreen>().error = error;
			errorScreenGO.SetActive(true);
			
			errorDelegate();
			Debug.Log ("error");
		}
	}
	#endregion
	
	#region Loading
	/// <summary>
	/// Runs the same sweep as DisplayErrorScreen, after hiding the error screen. A second call adds
	/// more objects to disabledScreensGO, because objects already off are no longer found.
	/// </summary>
	public void DisplayLoadingScreen() {
		GameObject[] gameObjs = FindObjectsOfType<GameObject>();
		errorScreenGO.SetActive(false);
		for (int i=0;i<gameObjs.Length;i++) {
			GameObject childGO = gameObjs[i];
			if (childGO.tag != "PLManager"
				&& childGO.tag != "Background"
					&& childGO.tag != "Advert"
						&& childGO.tag != "MainCamera" 
							&& childGO.tag != "GameInit" 
								&& childGO.tag != "PLPersist"
									&& childGO.tag != "ERCloseButton"
										&& childGO.tag != "ERBGImage" 
											&& childGO.tag != "BGCamera"
												&& childGO.tag != "ERBGImage"
		                                        && childGO.tag != "LDBGImage"
		                                        && childGO.tag != "LDPLIcon"
		                                        && childGO.tag != "LDText"	
		                                        && childGO.tag != "Backdrop"
		                                        && childGO.tag != "PLCamera"
		                                        && childGO.name != "AdvertBgBanner"
												&& childGO.tag != "Audio"
				) {
				disabledScreensGO.Add(childGO);
				childGO.SetActive(false);
			}
		}
		
		loadingScreenGO.SetActive(true);
	}
	
	/// <summary>
	/// Switches each recorded object back on, skipping any destroyed since, then hides both
	/// overlays. ShowScreen calls this first, so objects an overlay switched off come back before
	/// the tracked screens are hidden again.
	/// </summary>
	public void CloseLoadingScreen() {
		for (int i=0;i<disabledScreensGO.Count;i++) {
			if (disabledScreensGO[i] != null) {
				disabledScreensGO[i].SetActive(true);
			}
		}
		
		errorScreenGO.SetActive(false);
		loadingScreenGO.SetActive(false);
		disabledScreensGO = new List<GameObject>();
	}

	#endregion
	
	#region Internal Links
	/**
	 * Loads website
	 */
	public void LoadWebsite() {
		// Opens the fixed website URL through the platform.
		Application.OpenURL(pocketLeagueWebsite);
	}
	
	#endregion
	
	#region Advert
	
	/// <summary>
	/// The advert source does not depend on pocketLeagueAPI and needs no credentials.
	/// </summary>
	private void RetrieveAdvert() {
		if (isAdvert) {
			WWW www = new WWW(adSourceURL);
			Debug.Log("Sending request for url: " + adSourceURL);
			StartCoroutine(RetrieveAdvertRequest(www));
		}
	}
	
	/// <summary>
	/// A key missing from the reply leaves the earlier URL in place, so an old image URL can be
	/// fetched again. Failures are only logged.
	/// </summary>
	private IEnumerator RetrieveAdvertRequest(WWW www) {
		yield return www;
		  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
  			IDictionary output = (IDictionary)Json.Deserialize (www.text);
			
			if (output.Contains ("imageURL")) {
				adImageURL = (string)output["imageURL"];
			}
			
			if (output.Contains ("navigateURL")) {
				adNavigateURL = (string)output["navigateURL"];
			}
			
			if (adImageURL != string.Empty) {
				RetrieveAdImage();
			}
		} else {
			Debug.Log ("Retrieve Advert Error: "+ www.error);
		}
	}
	
	private void RetrieveAdImage() {	
		WWW www = new WWW(adImageURL);
		Debug.Log ("Sending request for url: " + adImageURL);
		StartCoroutine(RetrieveAdImageRequest(www));
	}
	
	/// <summary>
	/// The texture built on the next line is replaced at once by the downloaded one, and the new
	/// image is applied.
	/// </summary>
	private IEnumerator RetrieveAdImageRequest(WWW www) {
		yield return www;

		if (www.error == null) {
			Debug.Log ("Ad image successfully retrieved");
			adImageTexture = new Texture2D(960,150);
			adImageTexture = www.texture;
			SetAdImage();
		} else {
			Debug.Log ("Retrieve Advert Error: "+ www.error);
		}
	}
	
	/// <summary>
	/// The sprite is scaled to fill a 960×150 area at 100 pixels per unit. A 480×75 image gives
	/// scaleX 2 and scaleY 2, so the 4.8×0.75 unit sprite covers 9.6×1.5. The collider's local size
	/// of 4.8×0.75 likewise scales to 9.6×1.5. The AdmobAd banner is loaded and hidden here, and
	/// ShowScreen shows it.
	/// </summary>
	private void SetAdImage() {
		if (adImageTexture != null) {
			advertGO.GetComponent<SpriteRenderer>().sprite = Sprite.Create(adImageTexture, new Rect(0f, 0f, adImageTexture.width , adImageTexture.height), new Vector2(.5f, .5f), 100);
			float scaleX = 960.0f/adImageTexture.width;
			float scaleY = 150.0f/adImageTexture.height;

			advertGO.transform.localScale = new Vector3(scaleX, scaleY, 1);
			
			Debug.Log ("CALL" + Screen.width*scaleX);
			AdmobAd.Instance().LoadBannerAd(new Vector2(Screen.width * 0.5f, Screen.height * 0.15f), AdmobAd.AdLayout.Bottom_Left, Vector3.zero, true, null, AdmobAd.TagForChildrenDirectedTreatment.Unset);
			AdmobAd.Instance().HideBannerAd();
			advertGO.GetComponent<BoxCollider2D>().size = new Vector2(9.6f / scaleX, 1.5f / scaleY);
		}	
	}
	
	/// <summary>
	/// Does nothing until an advert reply has supplied a navigate URL.
	/// </summary>
	public void LoadAdvertLink() {
		if (adNavigateURL != string.Empty) {
			Debug.Log ("Opening ad link");
			Application.OpenURL (adNavigateURL);
		}
	}
	#endregion
}
