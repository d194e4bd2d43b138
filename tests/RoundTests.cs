// The arcade round (Round/) as the league starts it, and its way back to the league: jobs 18,
// 19, 22-26 and the round's rules. Time passes with `wait`; rounds repeat (Engine.Reset re-seeds
// Random), so the same items come at the same moments on every run.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests {
	/// <summary>
	/// Looked up on every access, so after a Replay reload it reads the new round's player.
	/// </summary>
	static Player Me { get { return Game.Active("Player").GetComponent<Player>(); } }

	/// <summary>What an ex2D text of the round shows (null when hidden).</summary>
	static string Text(string name) {
		GameObject go = Game.Active(name);
		exSpriteFont font = go == null ? null : go.GetComponent<exSpriteFont>();
		// A disabled font counts as hidden, so asserts can tell hidden text (null) from shown
		// empty text.
		return font != null && font.enabled ? font.text : null;
	}

	static string[] Flying() {
		// Only active clones count, so finished popups that were deactivated are left out. The
		// result is the popup texts, such as "+55".
		return Engine.SceneObjects.Where(g => g.name == "FlyingText(Clone)" && g.activeInHierarchy).Select(g => g.GetComponent<exSpriteFont>().text).ToArray();
	}

	static bool Grey(int heart) {
		// A heart counts as grey only when its red channel is exactly 0.5.
		return Game.Active("Heart" + heart).GetComponent<exSprite>().color.r == 0.5f;
	}

	static GameObject[] Items() {
		// Bombs carry the Item tag and first-aid kits the Heal tag; both count as flying items
		// here.
		return Engine.SceneObjects.Where(g => g.activeInHierarchy && (g.tag == "Item" || g.tag == "Heal")).ToArray();
	}

	static bool Holds(string detector) {
		// Only Item-tagged objects count, so a first-aid kit in reach is never punched by Until or
		// Defend. Null entries are skipped.
		return ((IEnumerable)Game.Active(detector).GetComponent<Detector>().items).OfType<GameObject>().Any(g => g != null && g.tag == "Item");
	}

	/// <summary>Lets time pass a tenth of a second at a time until the condition holds.</summary>
	static void Until(Game game, float seconds, Func<bool> done, bool punch = false) {
		// The deadline uses real time, so a slow run fails with "timed out" instead of hanging.
		float end = Time.realtimeSinceStartup + seconds;
		while (!done()) {
			Assert.True(Time.realtimeSinceStartup < end, "timed out");
			// Each step either waits 0.1 s or, when punching, presses the arrow toward whichever
			// detector holds a bomb. The left detector is checked first.
			game.Do(punch && Holds("LeftDetector") ? "key LeftArrow" : punch && Holds("RightDetector") ? "key RightArrow" : "wait 0.1");
		}
	}

	/// <summary>The player punches every bomb in reach (first aid passes) for that long.</summary>
	static void Defend(Game game, float seconds) {
		float end = Time.realtimeSinceStartup + seconds;
		// The extra second keeps Until's own timeout from firing before end is reached.
		Until(game, seconds + 1, () => Time.realtimeSinceStartup >= end, true);
	}

	static bool Results() {
		return Game.Active("ResultScore") != null;
	}

	/// <summary>The score the results show, checked against the high score line.</summary>
	static int ResultScore() {
		// Strips the "score: " prefix. This fails if the results text is hidden, because Text then
		// returns null.
		return int.Parse(Text("ResultScore").Substring("score: ".Length));
	}

	static string PracticeRound(Game game, out int id) {
		// Registers a fresh account, logs in and starts a practice round. The id is handed back so
		// the server record can be read later.
		string name = Game.NewName("pr");
		id = Game.Register(name);
		game.LogIn(name);
		game.Do("click HMPracticeButton", "click PRStartButton");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(PLManager.PLGameMode.SINGLE_MODE, Game.PL.plGameMode);
		return name;
	}

	[Fact]
	public void Job22_RoundReadyGoItemsPunchesHeartsKoAndHighScore() {
		using (Game game = new Game()) {
			game.Do("click GHGuestButton", "wait 1");
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal("READY", Text("Ready"));
			game.Do("wait 1");
			Assert.Equal("GO!", Text("Go"));
			bool left = false, right = false;
			// Passes once items have been seen coming from both sides, each moving toward the
			// centre at x = 0.
			Until(game, 6, () => {
				foreach (GameObject item in Items()) {
					left |= item.transform.position.x < 0 && item.rigidbody.velocity.x > 0;
					right |= item.transform.position.x > 0 && item.rigidbody.velocity.x < 0;
				}
				return left && right;
			});
			Until(game, 3, () => Holds("LeftDetector") || Holds("RightDetector"));
			int before = Me.score;
			// One punch on a held bomb scores exactly 55.
			game.Do(Holds("LeftDetector") ? "key LeftArrow" : "key RightArrow");
			Assert.Equal(before + 55, Me.score);
			Assert.Equal("Score: " + Me.score, Text("Score"));
			Assert.Contains("+55", Flying());
			Defend(game, 10);
			// Ten seconds of defending must score more than 200.
			Assert.True(Me.score > 200, "punches scored " + Me.score);
			// Unguarded now: each bomb at the centre greys a heart; none left is a K.O.
			Until(game, 5, () => Me.hp < 5);
			// Heart 5 greys first while heart 1 is still coloured.
			Assert.True(Grey(5) && !Grey(1));
			Until(game, 20, () => Text("KO") == "K.O.");
			Assert.True(Enumerable.Range(1, 5).All(Grey));
			string clock = Text("Time");
			GameObject[] flying = Items();
			// Clock text and item set are captured before the click, so the asserts can show that
			// the pause did nothing after the K.O.
			game.Do("click PauseButton", "wait 1");
			// The round has stopped: no clock, no pause menu, no new items.
			Assert.Null(Game.Active("ContinueButton"));
			Assert.Equal(clock, Text("Time"));
			Assert.Empty(Items().Except(flying));
			Until(game, 3, () => Text("MissionFailed") == "MISSION FAILED");
			Until(game, 3, Results);
			int score = ResultScore();
			Assert.True(score > 0);
			Assert.Equal("high score: " + score, Text("ResultHiScore"));
			// The high score is also stored in PlayerPrefs under HighScore.
			Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		}
	}

	[Fact]
	public void Job23_ClockCountsDownAndTimeUpAfter120sIsMissionSucceed() {
		using (Game game = new Game()) {
			game.Do("click GHGuestButton", "wait 4");
			// The clock counts down from 120 s, so a few seconds in it reads 01:59.
			Assert.Equal("01:59", Text("Time"));
			// Punching keeps the player alive, so the round can only end by time.
			Until(game, 62, () => Text("Time") == "01:00", true);
			Until(game, 62, () => Text("TimesUp") != null, true);
			Assert.Equal("TIME'S UP", Text("TimesUp"));
			Assert.Equal("00:00", Text("Time"));
			Assert.True(Me.hp > 0);
			Assert.Null(Text("KO"));
			// MISSION SUCCEED appears a short while after TIME'S UP; 1.6 s covers that gap.
			game.Do("wait 1.6");
			Assert.Equal("MISSION SUCCEED", Text("MissionSucceed"));
			Until(game, 3, Results);
			Assert.Equal("score: " + Me.score, Text("ResultScore"));
			Assert.Null(Text("MissionFailed"));
		}
	}

	[Fact]
	public void Job24_PauseFreezesContinueResumesQuitOpensTheLeague() {
		using (Game game = new Game()) {
			// By 6 s items are in flight, so the freeze can be checked on them.
			game.Do("click GHGuestButton", "wait 6", "click PauseButton");
			Assert.NotNull(Game.Active("ContinueButton"));
			Assert.NotNull(Game.Active("QuitButton"));
			string clock = Text("Time");
			int score = Me.score;
			GameObject[] items = Items();
			Assert.NotEmpty(items);
			float[] xs = items.Select(i => i.transform.position.x).ToArray();
			game.Do("wait 3");
			Assert.Equal(clock, Text("Time"));
			Assert.Equal(score, Me.score);
			// Item positions must match exactly, so the pause has to stop movement, not just the
			// clock.
			Assert.Equal(xs, items.Select(i => i.transform.position.x).ToArray());
			game.Do("click ContinueButton");
			Assert.Null(Game.Active("ContinueButton"));
			game.Do("wait 2");
			// After Continue the clock runs again.
			Assert.NotEqual(clock, Text("Time"));
			game.Do("click PauseButton", "click QuitButton");
			Assert.Equal(PLManager.PLGameState.QUIT, Game.PL.plGameState);
			// Quitting from the pause leaves Time.timeScale back at 1.
			Assert.Equal(1f, Time.timeScale);
			// A guest has no remembered login: the league opens at its Login screen.
			Assert.NotNull(Game.Active("LoginButton"));
			Assert.Contains("Nickname:", Game.Texts());
			// Closing the league leaves the round for the menu scene.
			game.Do("click LGBackButton");
			Assert.Equal(Scenes.MenuScene, Application.loadedLevelName);
			Assert.NotNull(Game.Active("GHGuestButton"));
			Assert.Null(Game.Active("Player"));
		}
	}

	[Fact]
	public void Job25_ResultsReplayReloadsTheRoundAndMainMenuClosesTheLeague() {
		using (Game game = new Game()) {
			game.Do("click GHGuestButton");
			// Without punches, a guest round reaches its results within 30 s.
			Until(game, 30, Results);
			// A guest round's results have no league game-over button.
			Assert.Null(Game.Active("PocketLeagueButtonGameOver"));
			game.Do("click ReplayButton", "wait 1");
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal("READY", Text("Ready"));
			Assert.Equal("Score: 0", Text("Score"));
			Assert.False(Results());
			// Replay restores all five hearts.
			Assert.DoesNotContain(Enumerable.Range(1, 5), Grey);
			Until(game, 30, Results);
			game.Do("click MainMenuButton");
			Assert.Equal("Pocket League", Application.loadedLevelName);
			Assert.Equal(PLManager.PLGameState.MAIN_MENU, Game.PL.plGameState);
			Assert.Equal(PLManager.PLState.INACTIVE, Game.PL.plState);
			Assert.NotNull(Game.Active("GHGuestButton"));
			Assert.Null(Game.Active("LGScreen"));
			// Main menu leaves the league inactive, with neither its login nor its home screen
			// open.
			Assert.Null(Game.Active("HMScreen"));
		}
	}

	[Fact]
	public void Job18_PracticeRoundScoreReachesTheServer() {
		using (Game game = new Game()) {
			int id;
			string me = PracticeRound(game, out id);
			Defend(game, 8);
			Until(game, 30, Results);
			Assert.Null(Game.Active("PocketLeagueButtonGameOver"));
			IDictionary player = Game.Find(id, me);
			// The server returns numbers as long. After one practice round, bestScore equals the
			// score on screen, and gameCount is 1 because the account is new.
			Assert.Equal((long)ResultScore(), player["bestScore"]);
			Assert.Equal(1L, player["gameCount"]);
		}
	}

	[Fact]
	public void Job18_ChallengeRoundGameOverButtonShowsWinLoseAndCloseGoesHome() {
		using (Game game = new Game()) {
			string host = Game.NewName("host"), me = Game.NewName("me");
			Game.Register(host);
			int myId = Game.Register(me);
			// The host challenges the new player through the API before the login, so the
			// challenge waits under Incoming.
			IDictionary challenge = Game.Json(Game.Api("/api/game/pvp/play", "gems=10&player=" + myId, host));
			game.LogIn(me);
			game.Do("click HMIncomingButton");
			game.Do("tap " + Game.At(host), "click VSStartButton");
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal(PLManager.PLGameMode.PVP_MODE, Game.PL.plGameMode);
			Until(game, 30, Results);
			// A challenge's results offer only the league's game-over button.
			Assert.Null(Game.Active("ReplayButton"));
			Assert.Null(Game.Active("MainMenuButton"));
			Assert.NotNull(Game.Active("PocketLeagueButtonGameOver"));
			// The host's score is posted only after the player's round, with 5000 points.
			Game.Api("/api/game/pvp/score", "game=" + challenge["id"] + "&score=5000", host);
			game.Do("click PocketLeagueButtonGameOver");
			VSScreen vs = Game.Active("VSScreen").GetComponent<VSScreen>();
			Assert.Equal("WinLose", vs.gameType);
			// The player's own score appears as "N PTS".
			Assert.Contains(Text("ResultScore").Substring("score: ".Length) + " PTS", Game.Texts());
			Assert.Contains("5000 PTS", Game.Texts());
			Assert.Same(vs.loseSprite, Game.Active("VSHostStatus").GetComponent<SpriteRenderer>().sprite);
			Assert.Same(vs.winSprite, Game.Active("VSGuestStatus").GetComponent<SpriteRenderer>().sprite);
			game.Do("click WLCloseButton");
			Assert.NotNull(Game.Active("HMScreen"));
			Assert.NotNull(Game.Active("HMPracticeButton"));
		}
	}

	[Fact]
	public void Job18_GroupRoundGameOverButtonShowsTheGroupResultAndCloseGoesHome() {
		using (Game game = new Game()) {
			string me = Game.NewName("gr");
			Game.Register(me);
			LeagueTests.FreshChallenge("HEAD TO HEAD", me);
			game.LogIn(me);
			// The HEAD TO HEAD challenge was created for this player by FreshChallenge before the
			// login.
			game.Do("click HMGroupChallengeButton");
			game.Do("tap " + Game.At("HEAD TO HEAD"), "click GCStartButton");
			Assert.Equal(PLManager.PLGameMode.GROUP_CHALLENGE_MODE, Game.PL.plGameMode);
			Until(game, 30, Results);
			Assert.Null(Game.Active("ReplayButton"));
			game.Do("click PocketLeagueButtonGameOver");
			Assert.Equal("WinLoseChallenge", Game.Active("VSScreen").GetComponent<VSScreen>().gameType);
			Assert.Contains(Text("ResultScore").Substring("score: ".Length) + " PTS", Game.Texts());
			Assert.Contains("(1/2)", Game.Texts());
			game.Do("click WLCloseButton");
			Assert.NotNull(Game.Active("HMScreen"));
		}
	}

	[Fact]
	public void Job19_PlayedTimeIsSentEvery10sDuringALeagueRound() {
		using (Game game = new Game()) {
			int id;
			string me = PracticeRound(game, out id);
			// 10.5 s gives one 10 s report; the extra half second covers its trip to the server.
			// Another 10 s brings the total to 20.
			Defend(game, 10.5f);
			Assert.Equal(10L, Game.Find(id, me)["playedTime"]);
			Defend(game, 10);
			Assert.Equal(20L, Game.Find(id, me)["playedTime"]);
		}
	}

	[Fact]
	public void Job26_F5WritesAScreenshotPng() {
		using (Game game = new Game()) {
			game.Do("click GHGuestButton");
			// The PNG list is taken before and after F5 in the working directory, and the
			// difference is the screenshot. It is deleted afterwards so that later runs see only
			// their own file.
			string[] before = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.png");
			game.Do("key F5");
			string[] made = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.png").Except(before).ToArray();
			try {
				Assert.Single(made);
				byte[] png = File.ReadAllBytes(made[0]);
				// The first four bytes of the PNG file signature.
				Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
			} finally {
				foreach (string file in made) {
					File.Delete(file);
				}
			}
		}
	}

	[Fact]
	public void Rule_FirstAidAtTheCentreHealsAndPunchedFirstAidCosts35() {
		using (Game game = new Game()) {
			// Between the player's start and the first spawned item's arrival the lane is clear.
			game.Do("click GHGuestButton");
			// Me.started marks the player being in play. The kit is spawned then, before any
			// regular item arrives.
			Until(game, 4, () => Me.started);
			Ingame round = Game.Active("Ingame").GetComponent<Ingame>();
			// hp is set to 3 so a heal has room to show. Starting at x = -300 and moving at 800
			// per second, the kit reaches the centre after about 0.375 s, inside the 0.5 s wait.
			Me.hp = 3;
			GameObject kit = (GameObject)UnityEngine.Object.Instantiate(round.firstAid, new Vector3(-300, -1000, 0), Quaternion.identity);
			kit.rigidbody.velocity = new Vector3(800, 0, 0);
			game.Do("wait 0.5");
			// The heal adds one heart and 100 points, so heart 4 turns coloured again while heart
			// 5 stays grey.
			Assert.Equal(4, Me.hp);
			Assert.Equal(100, Me.score);
			Assert.Contains("+100", Flying());
			Assert.True(!Grey(4) && Grey(5));
			Until(game, 1, () => Text("Time") != string.Empty);
			kit = (GameObject)UnityEngine.Object.Instantiate(round.firstAid, new Vector3(300, -1000, 0), Quaternion.identity);
			kit.rigidbody.velocity = new Vector3(-800, 0, 0);
			// After 0.05 s the kit has moved 40 units, to about x = 260, and RightArrow punches it
			// before it reaches the centre. That gives 100 - 35 = 65, and hp stays at 4.
			game.Do("wait 0.05", "key RightArrow", "wait 0.5");
			Assert.Equal(65, Me.score);
			Assert.Contains("-35", Flying());
			Assert.Equal(4, Me.hp);
		}
	}

	[Fact]
	public void Rule_PlayedTimeIsSentOnlyWhileALeagueRoundRuns() {
		using (Game game = new Game()) {
			int id;
			string me = PracticeRound(game, out id);
			Until(game, 30, Results);
			// After the results the count stops: 15 more seconds leave playedTime unchanged.
			long played = (long)Game.Find(id, me)["playedTime"];
			Assert.True(played > 0);
			game.Do("wait 15");
			Assert.Equal(played, Game.Find(id, me)["playedTime"]);
			// A guest round on the same device (the login still stored) sends nothing.
			game.Restart();
			game.Do("click GHGuestButton", "wait 15");
			Assert.Equal("Game", Application.loadedLevelName);
			Assert.Equal(played, Game.Find(id, me)["playedTime"]);
		}
	}
}
