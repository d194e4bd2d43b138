// The scenes and prefabs the scripts expect, built in code as the Unity editor would have stored
// them, with the inspector values and the settings.
//
// Layout, in world units (1 unit = 100 pixels at 1920x1080; both cameras at (0,0,-10),
// orthographic size 5.4, so Camera.main and PLCamera map points alike, centre = (0,0)). A click
// handled in Update may show the next screen at once, and that screen's sprite buttons and GUI
// rows may see the same click in the same frame; so a button that opens a screen never lies on
// one of that screen's controls, and a button that opens a table screen lies outside the tables'
// GUI windows (x -7.75..7.75, y -3.58..2.42; league tables x 0.1..4.1 up to y 3.6; league toggle
// x 0.4..4.4, y 3.55..4.25). Rows of buttons outside them:
//   x -8.9    the menu column (open-menu button, close, settings, home, league), on every screen
//   y  4.75   row A: the Home buttons (x -7..3.8), then 5.6 and 7.4 for other screens
//   y  3.95   row B: x -7, -5.2, -3.4, -1.6, 5.6, 7.4
//   y  2.75   row C: sort buttons above the tables
//   y -4.6    row D: beside the advert (x -4.8..4.8): x +-5.8, +-7.6, +-9.2
//   x  8.9    the round's buttons (game scene, z 1), clear of every league screen
// Screens without tables (log in, sign up, versus, settings, error) use the middle. The Game Home
// screen sits at z 1, behind the league (OverlapPoint takes the lowest z); the menu at z -1.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	public const string MenuScene = "Pocket League";
	public const string GameScene = "Game";

	/// <summary>The league server: env PL_SERVER_URL, default the stand-in's loopback address.</summary>
	public static string ServerUrl {
		get {
			string url = Environment.GetEnvironmentVariable("PL_SERVER_URL");
			return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url).TrimEnd('/');
		}
	}

	const float A = 4.75f, B = 3.95f, C = 2.75f, D = -4.6f;
	static readonly Vector2 Tab = new Vector2(1.6f, 0.5f), Sort = new Vector2(1.6f, 0.4f), Low = new Vector2(1.6f, 0.8f),
		Btn = new Vector2(2f, 0.8f), Big = new Vector2(2.4f, 1.6f), Box = new Vector2(0.8f, 0.8f), Side = new Vector2(1.2f, 0.8f);

	/// <summary>Registers both scenes and both prefabs with the engine stand-in.</summary>
	public static void Register() {
		Engine.RegisterScene(MenuScene, BuildMenuScene);
		Engine.RegisterScene(GameScene, BuildGameScene);
		Engine.RegisterPrefab("PL Manager", BuildPLManager);
		Engine.RegisterPrefab("Game Home Screen", BuildGameHome);
	}

	#region Helpers

	/// <summary>
	/// An object with a name, tag (null: untagged), parent, local position, an optional
	/// BoxCollider2D of that size (with a blank sprite of the same size) and components. Public
	/// Sprite, Texture2D and GUIStyle fields the game's components leave null get blank art.
	/// </summary>
	public static GameObject Make(string name, string tag, GameObject parent, float x, float y, Vector2? collider, params Type[] components) {
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		Vector2 size = collider ?? Vector2.one;
		if (collider != null) {
			go.AddComponent<SpriteRenderer>().sprite = Blank(size.x * 100, size.y * 100);
			go.AddComponent<BoxCollider2D>().size = size;
		}
		foreach (Type t in components) Fill(go.AddComponent(t), size);
		return go;
	}

	/// <summary>A sprite without a collider (art the scripts look up by tag).</summary>
	static GameObject Pic(string name, string tag, GameObject parent, float x, float y, float w, float h) {
		GameObject go = Make(name, tag, parent, x, y, null);
		go.AddComponent<SpriteRenderer>().sprite = Blank(w * 100, h * 100);
		return go;
	}

	/// <summary>A PLUITextField or PLUIPasswordField: its GUI rect comes from its sprite (set first,
	/// Awake reads it) and its position.</summary>
	static GameObject Field(string name, GameObject parent, float x, float y, float w, Type type, string hint) {
		GameObject go = Pic(name, name, parent, x, y, w, 1f);
		Component field = go.AddComponent(type);
		type.GetField("defaultText").SetValue(field, hint);
		return go;
	}

	static Sprite Blank(float w, float h) {
		return Sprite.Create(new Texture2D((int)w, (int)h), new Rect(0, 0, w, h), new Vector2(.5f, .5f), 100);
	}

	static void Fill(Component c, Vector2 size) {
		if (c.GetType().Assembly != typeof(PLManager).Assembly) return;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(Sprite)) f.SetValue(c, Blank(size.x * 100, size.y * 100));
			else if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D(128, 128));
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
		}
	}

	/// <summary>Sets a table component's tableWidth and inertiaDuration; margins stay zero.</summary>
	static GameObject Table(Component table, float width) {
		table.GetType().GetField("tableWidth").SetValue(table, width);
		table.GetType().GetField("inertiaDuration").SetValue(table, 0.75f);
		return table.gameObject;
	}

	static GameObject Z(GameObject go, float z) {
		Vector3 p = go.transform.localPosition;
		go.transform.localPosition = new Vector3(p.x, p.y, z);
		return go;
	}

	static GameObject Cam(string name, string tag, GameObject parent) {
		GameObject go = Z(Make(name, tag, parent, 0, 0, null, typeof(Camera), typeof(FixAspectRatio)), -10);
		Camera cam = go.GetComponent<Camera>();
		cam.orthographicSize = 5.4f;
		return go;
	}

	static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }

	#endregion

	#region Menu scene and the two prefabs

	static void BuildMenuScene() {
		Cam("Main Camera", "MainCamera", null);
		Make("Audio", "Audio", null, 0, 0, null, typeof(FirstLoadScript));
		Make("PLController", "PLController", null, 0, 0, null, typeof(PocketLeagueController));
		BuildGameHome();
		// Last: its Awake loads the PL Manager prefab when no PLManager-tagged object exists.
		Make("GameInit", "GameInit", null, 0, 0, null, typeof(GameInit));
	}

	static GameObject BuildGameHome() {
		GameObject gh = Z(Make("Game Home Screen", null, null, 0, 0, null, typeof(GHScreen)), 1);
		Make("GHLogoButton", null, gh, 8.3f, 3.3f, new Vector2(1.6f, 0.6f), typeof(GHLogoButton));
		Make("GHGuestButton", null, gh, 0, 1.2f, Big, typeof(GHGuestButton));
		Make("GHUserLoginButton", null, gh, 0, -0.6f, Big, typeof(GHUserLoginButton));
		Make("GHVIPButton", null, gh, 0, -2.4f, Big, typeof(GHVIPButton));
		return gh;
	}

	/// <summary>The PL Manager: the manager, its camera, menu, advert, error and loading screens
	/// and the sixteen screens, all direct children (PLManager.Awake collects them).</summary>
	static GameObject BuildPLManager() {
		GameObject pl = Make("PL Manager", "PLManager", null, 0, 0, null, typeof(PLManager));
		PLManager m = Get<PLManager>(pl);
		m.isProduction = false;
		m.isAdvert = true;
		m.pocketLeagueStagingAPI = ServerUrl;
		m.adSourceURL = ServerUrl + "/adsMAPI.aspx";
		m.gemMinimum = 10; m.gemMaximum = 30; m.gemIncrement = 10;

		Cam("PLCamera", "PLCamera", pl);
		Z(Make("OpenMenuButton", "OpenMenuButton", pl, -8.9f, 4.6f, Side, typeof(OpenMenuButton), typeof(Animator)), -1);
		GameObject menu = Z(Make("MainMenu", "MainMenu", pl, 0, 0, null, typeof(Menu), typeof(Animator)), -1);
		Make("CloseMenuButton", null, menu, -8.9f, 3.6f, Side, typeof(CloseMenuButton));
		Make("MNSettingsButton", null, menu, -8.9f, 2.6f, Side, typeof(MNSettingsButton));
		Make("HomeButton", null, menu, -8.9f, 1.6f, Side, typeof(HomeButton));
		Make("PocketLeagueButton", null, menu, -8.9f, 0.6f, Side, typeof(PocketLeagueButton));
		Make("Advert", "Advert", pl, 0, -4.65f, new Vector2(9.6f, 1.5f), typeof(AdvertButton));

		GameObject er = Make("ERScreen", "ERScreen", pl, 0, 0, null, typeof(ERScreen));
		Pic("ERBGImage", "ERBGImage", er, 0, 0.5f, 16f, 6f);
		Make("ERCloseButton", "ERCloseButton", er, -4.5f, -2.6f, Btn, typeof(ERCloseButton));
		GameObject ld = Make("LDScreen", "LDScreen", pl, 0, 0, null);
		Pic("LDBGImage", "LDBGImage", ld, 0, 0.5f, 16f, 6f);
		Pic("LDPLIcon", "LDPLIcon", ld, 0, 1f, 2f, 2f);
		Pic("LDText", "LDText", ld, 0, -1.5f, 4f, 0.8f);

		GameObject hm = Make("HMScreen", "HMScreen", pl, 0, 0, null, typeof(HMScreen));
		Make("HMFriendsButton", null, hm, -7f, A, Tab, typeof(HMFriendsButton));
		Make("HMGroupChallengeButton", null, hm, -5.2f, A, Tab, typeof(HMGroupChallengeButton));
		Make("HMHistoryButton", null, hm, -3.4f, A, Tab, typeof(HMHistoryButton));
		Make("HMIncomingButton", null, hm, -1.6f, A, Tab, typeof(HMIncomingButton));
		Make("HMPracticeButton", null, hm, 0.2f, A, Tab, typeof(HMPracticeButton));
		Make("HMStockButton", null, hm, 2f, A, Tab, typeof(HMStockButton));
		Make("HMTournamentButton", null, hm, 3.8f, A, Tab, typeof(HMTournamentButton));

		GameObject fr = Table(Get<FRTable>(Make("FRScreen", "FRScreen", pl, 0, 0, null, typeof(FRScreen), typeof(FRTable))), 1550);
		Get<FRFilterButton>(Make("FRFilterButton", "FRFilter", fr, -7f, C, Sort, typeof(FRFilterButton))).orderBy = "ORDER_BY_NAME";
		Make("FRSearchFriendButton", null, fr, 5.6f, A, Tab, typeof(FRSearchFriendButton));
		Make("FRFacebookButton", null, fr, 7.4f, A, Tab, typeof(FRFacebookButton));

		Table(Get<GCTable>(Make("GCScreen1", "GCScreen1", pl, 0, 0, null, typeof(GCScreen), typeof(GCTable))), 1550);
		GameObject gc2 = Table(Get<GCTable2>(Make("GCScreen2", "GCScreen2", pl, 0, 0, null, typeof(GCScreen2), typeof(GCTable2))), 1550);
		Make("GCBackButton", null, gc2, -7.6f, D, Low, typeof(GCBackButton));
		Make("GCStartButton", null, gc2, 7.6f, D, Low, typeof(GCStartButton));

		GameObject hs = Table(Get<HSTable>(Make("HSScreen", "HSScreen", pl, 0, 0, null, typeof(HSScreen), typeof(HSTable))), 1550);
		Get<HSFilterButton>(Make("HSFilterButtonDate", "HSFilter", hs, -7f, C, Sort, typeof(HSFilterButton))).orderBy = "ORDER_BY_DATE";
		Get<HSFilterButton>(Make("HSFilterButtonPos", "HSFilter", hs, -5.2f, C, Sort, typeof(HSFilterButton))).orderBy = "ORDER_BY_POS";

		GameObject inc = Table(Get<INTable>(Make("INScreen", "INScreen", pl, 0, 0, null, typeof(INScreen), typeof(INTable))), 1550);
		Get<INFilterButton>(Make("INFilterButton", "INFilter", inc, -7f, C, Sort, typeof(INFilterButton))).orderBy = "ORDER_BY_NAME";

		// Leaderboard: the league toggle (LBLeagueButton's GUI button) stays on the screen object.
		GameObject lb = Make("LBScreen", "LBScreen", pl, 0, 0, null, typeof(LBScreen), typeof(LBLeagueButton));
		Table(Get<LBTable>(Make("LBTable", "LBTable", lb, 0, 0, null, typeof(LBTable))), 1550);
		Table(Get<LBLeagueTable>(Make("LBLeagueTable", "LBLeagueTable", lb, 0, 0, null, typeof(LBLeagueTable))), 400);
		Make("LBCurrentType", "LBCurrentType", lb, -3.4f, B, Tab, typeof(LBCurrentType));
		GameObject lbTypes = Make("LBTypeFilter", "LBTypeFilter", lb, 0, 0, null);
		string[] types = { "Daily", "Weekly", "Monthly", "Lifetime" };
		float[] typeX = { -7.6f, -5.8f, 5.8f, 7.6f };
		for (int i = 0; i < types.Length; i++) {
			Get<LBTypeButton>(Make("LBTypeButton" + types[i], null, lbTypes, typeX[i], D, Low, typeof(LBTypeButton))).type = types[i].ToUpperInvariant();
		}
		Get<LBFilterButton>(Make("LBFilterButtonPos", "LBFilter", lb, -7f, C, Sort, typeof(LBFilterButton))).orderBy = "ORDER_BY_POS";
		Get<LBFilterButton>(Make("LBFilterButtonName", "LBFilter", lb, -5.2f, C, Sort, typeof(LBFilterButton))).orderBy = "ORDER_BY_NAME";
		Make("LBTournamentButton", null, lb, 5.6f, B, Tab, typeof(LBTournamentButton));

		// Log in: fields beside the script's "Nickname:" / "Password:" / "Remember Me" labels.
		GameObject lg = Make("LGScreen", "LGScreen", pl, 0, 0, null, typeof(LGScreen));
		Pic("LGBanner", "LGBanner", lg, 0, 4.2f, 6f, 1f);
		Field("UserIDTextField", lg, 2f, 2.34f, 7f, typeof(PLUITextField), "Enter Nickname");
		Field("PasswordTextField", lg, 2f, 0.27f, 7f, typeof(PLUIPasswordField), "Enter Password");
		Make("RememberMe", "LGRememberMe", lg, -3f, -1.36f, Box, typeof(RememberMeCheckbox));
		Make("LGBackButton", null, lg, -6f, -3.2f, Btn, typeof(LGBackButton));
		Make("LGSignUpButton", "LGSignUpButton", lg, -2f, -3.2f, Btn, typeof(LGSignUpButton));
		Make("LoginButton", null, lg, 6f, -3.2f, Btn, typeof(LoginButton));

		GameObject pr = Make("PRScreen", "PRScreen", pl, 0, 0, null, typeof(HMPracticeScreen));
		Pic("PRGem", "PRGem", pr, 4.8f, -0.1f, 1f, 1f);
		Make("PRStartButton", null, pr, 7.6f, D, Low, typeof(PRStartButton));

		GameObject sf = Table(Get<SFSearchFriendsTable>(Make("SFScreen", "SFScreen", pl, 0, 0, null, typeof(SFScreen), typeof(SFSearchFriendsTable))), 1550);
		Field("SFSearchTextField", sf, 0f, 3.3f, 7f, typeof(PLUITextField), "Enter Nickname");
		Make("SFFriendsButton", "SFFriendsButton", sf, -7f, B, Tab, typeof(SFFriendsButton));
		Make("SFTournamentButton", "SFTournamentButton", sf, -5.2f, B, Tab, typeof(SFTournamentButton));
		Make("SFSearchButton", null, sf, 5.6f, B, Tab, typeof(SFSearchButton));

		GameObject st = Make("STScreen", "STScreen", pl, 0, 0, null);
		Make("STLogoutButton", null, st, 0, 0, Btn, typeof(STLogoutButton));

		GameObject su1 = Make("SUScreen1", "SUScreen1", pl, 0, 0, null);
		Field("SUEmailConfirm", su1, 0f, 2.5f, 7f, typeof(PLUITextField), "Enter E-mail");
		Field("SUPassword", su1, 0f, 1f, 7f, typeof(PLUIPasswordField), "Enter Password");
		Field("SUPasswordConfirm", su1, 0f, -0.5f, 7f, typeof(PLUIPasswordField), "Confirm Password");
		Make("SUBackButton1", null, su1, -6f, -2.2f, Btn, typeof(SUBackButton1));
		Make("SUNextButton", null, su1, 2f, -3.2f, Btn, typeof(SUNextButton));

		GameObject su2 = Make("SUScreen2", "SUScreen2", pl, 0, 0, null, typeof(SUScreen2));
		Field("SUNickname", su2, 0f, 2f, 7f, typeof(PLUITextField), "Enter Nickname");
		Make("SUAgreeCheckbox", "SUAgreeCheckbox", su2, -3.7f, -2.2f, Box, typeof(PLUICheckbox));
		Make("SUBackButton2", null, su2, -2f, -2.2f, Btn, typeof(SUBackButton2));
		Make("SUSignUp", null, su2, 6f, -2.2f, Btn, typeof(SUSignUp));

		Table(Get<SKTable>(Make("SKScreen", "SKScreen", pl, 0, 0, null, typeof(SKScreen), typeof(SKTable))), 1550);

		// Tournament: the league toggle (TRLeagueButton's GUI button) stays on the screen object.
		GameObject tr = Make("TRScreen", "TRScreen", pl, 0, 0, null, typeof(TRScreen), typeof(TRLeagueButton));
		Table(Get<TRTable>(Make("TRTable", "TRTable", tr, 0, 0, null, typeof(TRTable))), 1550);
		Table(Get<TRLeagueTable>(Make("TRLeagueTable", "TRLeagueTable", tr, 0, 0, null, typeof(TRLeagueTable))), 400);
		Make("TRCurrentRanking", "TRCurrentRankingButton", tr, -3.4f, B, Tab, typeof(TRCurrentRanking));
		GameObject ranks = Make("TRRankingFilter", "TRRankingFilter", tr, 0, 0, null);
		Type[] rankButtons = { typeof(TRBeginnerButton), typeof(TRIntermediateButton), typeof(TRAdvancedButton),
			typeof(TRProfessionalButton), typeof(TRWorldClassButton), typeof(TRSuperstarButton), typeof(TRLegendButton) };
		float[] rankX = { -9.2f, -7.6f, -5.8f, 5.8f, 7.6f, 9.2f, -1.6f };
		for (int i = 0; i < rankButtons.Length; i++) {
			Make(rankButtons[i].Name, null, ranks, rankX[i], i < 6 ? D : B, i < 6 ? Low : Tab, rankButtons[i]);
		}
		Get<TRFilterButton>(Make("TRFilterButtonPos", "TRFilter", tr, -7f, C, Sort, typeof(TRFilterButton))).orderBy = "ORDER_BY_POS";
		Get<TRFilterButton>(Make("TRFilterButtonName", "TRFilter", tr, -5.2f, C, Sort, typeof(TRFilterButton))).orderBy = "ORDER_BY_NAME";
		Make("TRPOSButton", null, tr, -3.4f, C, Sort, typeof(TRPOSButton));
		Make("TRUserButton", null, tr, -1.6f, C, Sort, typeof(TRUserButton));
		Make("TRSearchFriendButton", null, tr, 5.6f, A, Tab, typeof(TRSearchFriendButton));
		Make("TRLeaderboardButton", null, tr, 7.4f, A, Tab, typeof(TRLeaderboardButton));

		// Versus: VSScreen moves the start button to (6,-2.9) or, for an incoming challenge, (0,-2.9).
		GameObject vs = Make("VSScreen", "VSScreen", pl, 0, 0, null, typeof(VSScreen));
		Make("VSBackButton", "VSBackButton", vs, -7f, A, Tab, typeof(VSBackButton));
		Make("VSStartButton", "VSStartButton", vs, 6f, -2.9f, Btn, typeof(VSStartButton));
		Make("WLCloseButton", "VSCloseButton", vs, 3f, -2.9f, Btn, typeof(WLCloseButton));
		Make("VSDeclineButton", "VSDeclineButton", vs, -3f, -2.9f, Btn, typeof(VSDeclineButton));
		Make("VSMinusGem", "VSMinusGemButton", vs, -1.6f, -1.4f, Box, typeof(VSMinusGem));
		Make("VSAddGem", "VSAddGemButton", vs, 1.6f, -1.4f, Box, typeof(VSAddGem));
		Make("VSAddDeleteFriendButton", "VSAddDeleteFriend", vs, 7f, 1.8f, Tab, typeof(VSAddDeleteFriendButton));
		Pic("VSBanner", "VSBanner", vs, 0, 4.3f, 6f, 1f);
		Pic("VSHostStatus", "VSHostStatus", vs, -6.35f, 3f, 1f, 1f);
		Pic("VSGuestStatus", "VSGuestStatus", vs, 5.55f, 3f, 1f, 1f);
		Pic("VSGuestAvatar", "VSGuestAvatar", vs, 5.55f, 1.5f, 1f, 1f);
		Pic("VSGuestAvatarPlaceholder", "VSGuestAvatarPlaceholder", vs, 5.55f, 1.5f, 0.8f, 0.8f);
		Pic("VSVersus", "VSVersus", vs, 0, 1.5f, 1f, 1f);
		Pic("VSScore", "VSScore", vs, 0, 1f, 2f, 0.6f);
		Pic("VSPosition", "VSPosition", vs, 3f, 0.8f, 1f, 1f);
		Pic("VSChallengeStatus", "VSChallengeStatus", vs, 3f, 2f, 1f, 1f);
		Pic("VSGem", "VSGem", vs, -7.2f, -1.9f, 1f, 1f);
		Pic("VSBidGem", "VSGem", vs, -0.6f, -1f, 1f, 1f);
		Pic("VSGuestGem", "VSGuestGem", vs, 4.9f, -1.9f, 1f, 1f);
		return pl;
	}

	#endregion

	#region Game scene

	/// <summary>
	/// The round. Items fly along the lane (y = Lane) from the spawn points at x = +-2000 at 800
	/// units/s and more (about 1.6 s to the side detectors), through the left/right detector (x
	/// -700..-100 / 100..700: about 0.8 s to punch) into the centre detector (x -50..50); the
	/// boundaries at x = +-2600 take what passes the centre before the player has started. The lane
	/// lies far below the screen: OnMouseDown goes to 3D boxes too, and a detector box under the
	/// pointer would take the clicks meant for the buttons.
	/// </summary>
	const float Lane = -1000f;

	static void BuildGameScene() {
		Cam("Main Camera", "MainCamera", null);
		PocketLeagueController controller = Get<PocketLeagueController>(Make("PLController", "PLController", null, 0, 0, null, typeof(PocketLeagueController)));
		Ingame game = Get<Ingame>(Make("Ingame", null, null, 0, 0, null, typeof(Ingame)));
		controller.ingame = game;

		GameObject pow = Engine.Prefab(() => Make("Pow", null, null, 0, 0, null, typeof(Kabooom)));
		Player player = Get<Player>(Make("Player", null, null, 0, Lane, null, typeof(Player)));
		player.flyingText = Engine.Prefab(() => Make("FlyingText", null, null, 0, 0, null, typeof(exSpriteFont), typeof(FlyingText)));
		player.leftDetector = MakeDetector("LeftDetector", player, -400f, 600f, pow, false);
		player.rightDetector = MakeDetector("RightDetector", player, 400f, 600f, pow, false);
		MakeDetector("CenterDetector", player, 0f, 100f, pow, true);
		game.myPlayer = player;
		game.spawnLeft = Make("SpawnLeft", null, null, -2000f, Lane, null).transform;
		game.spawnRight = Make("SpawnRight", null, null, 2000f, Lane, null).transform;
		Trigger(Make("BoundaryLeft", null, null, -2600f, Lane, null, typeof(Boundary)), new Vector3(100, 1000, 100));
		Trigger(Make("BoundaryRight", null, null, 2600f, Lane, null, typeof(Boundary)), new Vector3(100, 1000, 100));
		game.bomb = Item("Bomb", "Item");
		game.firstAid = Item("FirstAid", "Heal");
		game.grenade = Item("Grenade", "Item");
		game.missile = Item("Missile", "Item");
		game.pipeBomb = Item("PipeBomb", "Item");
		game.timeBomb = Item("TimeBomb", "Item");

		game.scoreDisplay = Font("Score", null, -7f, 4.8f, string.Empty, true);
		game.timeDisplay = Font("Time", null, 0, 4.8f, string.Empty, true);
		exSprite[] hearts = new exSprite[5];
		for (int i = 0; i < 5; i++) hearts[i] = Get<exSprite>(Make("Heart" + (i + 1), null, null, 3.5f + 0.8f * i, 4.8f, null, typeof(exSprite)));
		game.heart1 = hearts[0]; game.heart2 = hearts[1]; game.heart3 = hearts[2]; game.heart4 = hearts[3]; game.heart5 = hearts[4];
		game.ready = Font("Ready", null, 0, 1f, "READY", false);
		game.go = Font("Go", null, 0, 1f, "GO!", false);
		game.ko = Font("KO", null, 0, 1f, "K.O.", false);
		game.timesup = Font("TimesUp", null, 0, 1f, "TIME'S UP", false);
		game.missionFailed = Font("MissionFailed", null, 0, 2f, "MISSION FAILED", false);
		game.missionSucceed = Font("MissionSucceed", null, 0, 2f, "MISSION SUCCEED", false);
		game.pauseButton = Get<Button>(Z(Make("PauseButton", null, null, 8.9f, 4.6f, Side, typeof(Button)), 1));

		GameObject pause = Make("PauseMenu", null, null, 0, 0, null);
		game.pauseMenu = pause;
		game.continueButtonObject = Z(Make("ContinueButton", null, pause, 8.9f, 2f, Side, typeof(Button)), 1);
		game.continueButton = Get<Button>(game.continueButtonObject);
		game.quitButtonObject = Z(Make("QuitButton", null, pause, 8.9f, 1f, Side, typeof(Button)), 1);
		game.quitButton = Get<Button>(game.quitButtonObject);

		GameObject result = Make("ResultMenu", null, null, 0, 0, null);
		game.resultMenu = result;
		game.resultScoreDisplay = Font("ResultScore", result, 0, 0.5f, string.Empty, true);
		game.scoreObject = game.resultScoreDisplay.gameObject;
		game.resultHiScoreDisplay = Font("ResultHiScore", result, 0, -0.5f, string.Empty, true);
		game.highScoreObject = game.resultHiScoreDisplay.gameObject;
		game.replayButtonObject = Z(Make("ReplayButton", null, result, 8.9f, 0f, Side, typeof(Button)), 1);
		game.replayButton = Get<Button>(game.replayButtonObject);
		game.mainMenuButtonObject = Z(Make("MainMenuButton", null, result, 8.9f, -1f, Side, typeof(Button)), 1);
		game.mainMenuButton = Get<Button>(game.mainMenuButtonObject);
		game.plGameOverButton = Z(Make("PocketLeagueButtonGameOver", null, result, 8.9f, -2f, Side, typeof(PocketLeagueButtonGameOver)), 1);
		pause.SetActive(false);
		result.SetActive(false);
	}

	static Detector MakeDetector(string name, Player player, float x, float width, GameObject pow, bool center) {
		GameObject go = Trigger(Make(name, null, player.gameObject, x, 0, null, typeof(Detector)), new Vector3(width, 100, 100));
		Detector d = Get<Detector>(go);
		d.pow = pow;
		d.centerCollider = center;
		return d;
	}

	static GameObject Trigger(GameObject go, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return go;
	}

	/// <summary>An item prefab: Rigidbody and trigger box, tag Item (bombs) or Heal (first aid).</summary>
	static GameObject Item(string name, string tag) {
		return Engine.Prefab(() => Trigger(Make(name, tag, null, 0, 0, null, typeof(Rigidbody)), new Vector3(50, 50, 50)));
	}

	static exSpriteFont Font(string name, GameObject parent, float x, float y, string text, bool enabled) {
		exSpriteFont font = Get<exSpriteFont>(Make(name, null, parent, x, y, null, typeof(exSpriteFont)));
		font.text = text;
		font.enabled = enabled;
		return font;
	}

	#endregion
}
