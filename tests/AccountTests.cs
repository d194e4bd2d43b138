/*
 * Each test builds a Game, which starts the menu scene afresh against one league server shared by
 * every test. The test drives the game with typed commands through Game.Do and LogIn, then checks
 * which named objects are active, which labels the last frame drew, which URLs were opened, and
 * what the server answers to direct Api calls. Small helpers bundle the repeated end-state checks
 * and the two sign-up steps. Game.NewName gives each player a unique name, so tests on the shared
 * server do not collide. Disposing the Game at the end of each using block asserts that the engine
 * threw no exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 2-7, 20 and 21: Game Home, sign up, log in, Home, menu, settings, the error and
// loading screens and the advert, through the menu scene's own buttons and fields.
public class AccountTests {
	/// <summary>
	/// Matches by name only among objects active in the hierarchy, so an object that exists but is
	/// hidden counts as not shown.
	/// </summary>
	static bool Shown(string name) {
		return Game.Active(name) != null;
	}

	/// <summary>The league closed: no league screen, the Game Home buttons take clicks again.</summary>
	static void AssertMainMenu() {
		// Checks the league state and the screens together, since the state alone would not catch
		// a screen left active.
		Assert.Equal(PLManager.PLState.INACTIVE, Game.PL.plState);
		Assert.False(Shown("HMScreen") || Shown("LGScreen") || Shown("ERScreen") || Shown("LDScreen"));
		Assert.True(Shown("GHUserLoginButton"));
	}

	/// <summary>The server's answer to a log in from another device (an error JSON when refused).</summary>
	static string ServerLogin(string name, string password) {
		// Puts the name and password into the query unescaped; names from Game.NewName with these
		// prefixes are letters and digits, so they pass as they are.
		return Game.Api("/api/auth/login?username=" + name + "&password=" + password
			+ "&isMember=False&world=POCKET&version=3.0&platform=LinuxPlayer", null);
	}

	/// <summary>Game Home, User login, Sign up, both steps as given; stops where the game stops.</summary>
	static void SignUp(Game game, string email, string password, string confirm, string nickname, bool agree) {
		game.Do("click GHUserLoginButton", "click LGSignUpButton",
			"click SUEmailConfirm", "type " + email, "click SUPassword", "type " + password,
			"click SUPasswordConfirm", "type " + confirm, "click SUNextButton");
		// The second step is only active when the first step's fields passed; otherwise the method
		// returns with the error screen up, for the caller to assert.
		if (Shown("SUScreen2")) {
			game.Do("click SUNickname", "type " + nickname);
			// Leaving the box unticked lets a caller reach the terms and conditions error on
			// SignUp.
			if (agree) {
				game.Do("click SUAgreeCheckbox");
			}
			game.Do("click SUSignUp");
		}
	}

	static void AssertError(string message) {
		Assert.True(Shown("ERScreen"), "the error screen shows");
		Assert.Contains(message, Game.Texts());
	}

	[Fact]
	public void Job2_GameHomeOpensSiteLoginVipLoginAndGuestRound() {
		using (Game game = new Game()) {
			game.Do("click GHLogoButton");
			// Assert.Equal on an array means the logo opened exactly one URL, the manager's
			// website field.
			Assert.Equal(new[] { Game.PL.pocketLeagueWebsite }, Engine.OpenedURLs);

			game.Do("click GHUserLoginButton");
			Assert.True(Shown("LGScreen") && Shown("LGSignUpButton"));
			Assert.Contains("Nickname:", Game.Texts());
			Sprite banner = Game.Active("LGBanner").GetComponent<SpriteRenderer>().sprite;
			// Assert.Same compares references, so the banner must be the exact user login sprite,
			// distinguishing it from the VIP sprite checked below.
			Assert.Same(Game.Active("LGScreen").GetComponent<LGScreen>().userLoginSprite, banner);
			game.Do("click LGBackButton");
			AssertMainMenu();

			game.Do("click GHVIPButton");
			Assert.True(Shown("LGScreen"));
			Assert.False(Shown("LGSignUpButton"), "VIP login offers no sign up");
			banner = Game.Active("LGBanner").GetComponent<SpriteRenderer>().sprite;
			Assert.Same(Game.Active("LGScreen").GetComponent<LGScreen>().vipLoginSprite, banner);
			game.Do("click LGBackButton");

			game.Do("click GHGuestButton");
			// The guest button loads the game scene with no login step.
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void Job3_SignUpBothStepsWithBackButtonsRegistersAndLogsIn() {
		using (Game game = new Game()) {
			string name = Game.NewName("su");
			game.Do("click GHUserLoginButton", "click LGSignUpButton");
			Assert.True(Shown("SUScreen1"));
			game.Do("click SUBackButton1");
			Assert.True(Shown("LGScreen") && !Shown("SUScreen1"));
			game.Do("click LGSignUpButton", "click SUEmailConfirm", "type " + name + "@mail.test",
				"click SUPassword", "type pw1", "click SUPasswordConfirm", "type pw1", "click SUNextButton");
			Assert.True(Shown("SUScreen2") && !Shown("SUScreen1"));
			Assert.Contains("Yes, I agree", Game.Texts());
			game.Do("click SUBackButton2");
			Assert.True(Shown("SUScreen1") && !Shown("SUScreen2"));
			// Next is clicked with no retyping, so the step 1 fields must still hold what was
			// typed before going back.
			game.Do("click SUNextButton", "click SUNickname", "type " + name, "click SUAgreeCheckbox", "click SUSignUp");

			Assert.True(Shown("HMScreen"), "signed up and logged in: Home");
			Assert.Equal(name, Game.PL.CurrentUser().name);
			// A log in from outside the game proves the account exists with pw1, and its record
			// carries the email typed in step 1.
			string answer = ServerLogin(name, "pw1");
			Assert.Contains("\"email\":\"" + name + "@mail.test\"", answer);
		}
	}

	[Fact]
	public void Job4_LogInWrongPasswordErrorClosesToMainMenuRememberMeLogsInAgain() {
		using (Game game = new Game()) {
			string name = Game.NewName("li");
			// Register uses its default password secret, so wrong fails here and secret succeeds
			// below.
			Game.Register(name);
			game.LogIn(name, "wrong");
			AssertError("Wrong password");
			game.Do("click ERCloseButton");
			AssertMainMenu();

			game.LogIn(name, "secret", remember: true);
			Assert.True(Shown("HMScreen"));
			Assert.Equal(name, Game.PL.CurrentUser().name);

			// Restart keeps the PlayerPrefs file, so what RememberMe stored survives and User
			// login goes straight to Home.
			game.Restart();
			Assert.True(Shown("GHUserLoginButton"));
			game.Do("click GHUserLoginButton");
			Assert.False(Shown("LGScreen"), "remembered: no login screen");
			Assert.True(Shown("HMScreen"));
			Assert.Equal(name, Game.PL.CurrentUser().name);
		}
	}

	[Fact]
	public void Job5_HomeShowsVersionAndOpensEachScreen() {
		using (Game game = new Game()) {
			game.NewPlayer("hm");
			Assert.Contains("v3.0", Game.Texts());
			string[,] buttons = {
				{ "HMFriendsButton", "FRScreen" }, { "HMGroupChallengeButton", "GCScreen1" }, { "HMHistoryButton", "HSScreen" },
				{ "HMIncomingButton", "INScreen" }, { "HMPracticeButton", "PRScreen" }, { "HMStockButton", "SKScreen" },
				{ "HMTournamentButton", "TRScreen" },
			};
			// Each pass clicks HomeButton first, so every button is tried from Home; the messages
			// name the failing button.
			for (int i = 0; i < buttons.GetLength(0); i++) {
				game.Do("click HomeButton", "click " + buttons[i, 0]);
				Assert.True(Shown(buttons[i, 1]), buttons[i, 0] + " opens " + buttons[i, 1]);
				Assert.False(Shown("HMScreen"), buttons[i, 0] + " leaves Home");
			}
		}
	}

	[Fact]
	public void Job6_MenuOpensClosesAndLeadsToSettingsHomeAndMainMenu() {
		using (Game game = new Game()) {
			game.NewPlayer("mn");
			// Both animators are fetched before clicking; lastTrigger holds the last trigger each
			// got, so the button and the menu must both receive the trigger.
			Animator button = Game.Active("OpenMenuButton").GetComponent<Animator>();
			Animator menu = Game.Active("MainMenu").GetComponent<Animator>();
			game.Do("click OpenMenuButton");
			Assert.Equal("openMenu", button.lastTrigger);
			Assert.Equal("openMenu", menu.lastTrigger);
			game.Do("click CloseMenuButton");
			Assert.Equal("closeMenu", button.lastTrigger);
			Assert.Equal("closeMenu", menu.lastTrigger);

			game.Do("click MNSettingsButton");
			Assert.True(Shown("STScreen") && !Shown("HMScreen"));
			game.Do("click HomeButton");
			Assert.True(Shown("HMScreen") && !Shown("STScreen"));
			// PocketLeagueButton leaves the league: besides the main menu checks, the menu and
			// advert must be hidden too.
			game.Do("click PocketLeagueButton");
			AssertMainMenu();
			Assert.False(Shown("MainMenu") || Shown("Advert"));
		}
	}

	[Fact]
	public void Job7_LogOutReturnsToMainMenuAndForgetsThePlayer() {
		using (Game game = new Game()) {
			string name = Game.NewName("lo");
			Game.Register(name);
			game.LogIn(name, "secret", remember: true);
			game.Do("click MNSettingsButton", "click STLogoutButton");
			AssertMainMenu();
			// All four keys must be gone, so the next User login asks again instead of using them.
			foreach (string key in new[] { "_username", "_password", "currentUser", "isRememberMe" }) {
				Assert.False(PlayerPrefs.HasKey(key), key + " cleared");
			}
			game.Do("click GHUserLoginButton");
			Assert.True(Shown("LGScreen"), "not logged in again: the login screen asks");
		}
	}

	[Fact]
	public void Job20_LoadingScreenShowsWhileARequestIsInFlightThenHides() {
		using (Game game = new Game()) {
			string name = Game.NewName("ld");
			Game.Register(name);
			game.Do("click GHUserLoginButton", "click UserIDTextField", "type " + name, "click PasswordTextField", "type secret");
			// Holds the mouse down on the login button and advances one frame, so the loading
			// screen is seen before the release and Settle let the log in finish.
			Engine.MouseDown(Engine.WorldToScreen(Game.Active("LoginButton")));
			Engine.Step();
			Assert.True(Shown("LDScreen"), "loading while the log in is in flight");
			Assert.False(Shown("LGScreen") || Shown("GHUserLoginButton"), "the screens behind are hidden");
			Engine.MouseUp();
			Commands.Settle();
			Assert.False(Shown("LDScreen"));
			Assert.True(Shown("HMScreen") && Shown("GHUserLoginButton"), "Home, and what was hidden is back");
		}
	}

	[Fact]
	public void Job21_AdvertOpensItsLinkAndIsRefreshedEverySixtySeconds() {
		using (Game game = new Game()) {
			game.Do("click GHUserLoginButton", "click Advert");
			// Single also asserts that the click opened exactly one URL.
			string first = Engine.OpenedURLs.Single();
			Assert.StartsWith(Game.Server.BaseUrl + "/ads/visit?ad=", first);
			// At 50 seconds after the first click the link is unchanged; 15 more, 65 in all,
			// passes sixty seconds and the link changes.
			game.Do("wait 50", "click Advert");
			Assert.Equal(first, Engine.OpenedURLs.Last());
			game.Do("wait 15", "click Advert");
			Assert.NotEqual(first, Engine.OpenedURLs.Last());
			Assert.StartsWith(Game.Server.BaseUrl + "/ads/visit?ad=", Engine.OpenedURLs.Last());
		}
	}

	[Fact]
	public void SignUpRefusesMismatchedPasswordsAndUntickedAgreeBox() {
		// The mismatched confirm pw2 expects this step 1 message; the unticked box expects the
		// terms message.
		const string step1 = "Please ensure that your email and password matches";
		// A fresh start each: the sign-up fields keep what was typed when the screen is left.
		foreach (var c in new[] { (email: "a@mail.test", confirm: "pw2", agree: true, error: step1),
				(email: "a@mail.test", confirm: "pw1", agree: false, error: "Please agree to the terms and conditions") }) {
			using (Game game = new Game()) {
				string name = Game.NewName("bad");
				SignUp(game, c.email, "pw1", c.confirm, name, c.agree);
				AssertError(c.error);
				// The server must not know the name, proving neither refusal registered anyone.
				Assert.Contains("Unknown user " + name, ServerLogin(name, "pw1"));
				game.Do("click ERCloseButton");
				AssertMainMenu();
			}
		}
	}

	[Fact]
	public void SignUpWithATakenNicknameShowsTheServersMessage() {
		using (Game game = new Game()) {
			string name = Game.NewName("taken");
			Game.Register(name);
			SignUp(game, "other" + name + "@mail.test", "pw1", "pw1", name, true);
			AssertError("The name " + name + " is already taken");
			Assert.False(Shown("HMScreen"));
		}
	}
}
