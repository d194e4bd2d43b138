// The league's screens (jobs 8-17) and their rules, through the start's commands; other
// players act at the shared server through Game.Api.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LeagueTests {
	static int Id(string json) {
		return int.Parse(Game.Json(json)["id"].ToString());
	}

	static string Gems(int id, string user) {
		// Returned as a string so tests compare it straight to strings such as 80.
		return Game.Find(id, user)["gemCount"].ToString();
	}

	/// <summary>Single games played at the server, one per score.</summary>
	static void Scores(string user, params int[] scores) {
		foreach (int s in scores) {
			// Each score needs its own game: play opens a single game for user, its id is read
			// from the answer, and score posts s against it; Scores(me, 80, 40) plays two games.
			Game.Api("/api/game/single/score", "game=" + Id(Game.Api("/api/game/single/play", "", user)) + "&score=" + s, user);
		}
	}

	/// <summary>A one-on-one game, accepted and played by both.</summary>
	static void Pvp(string host, string guest, int guestId, int hostScore, int guestScore) {
		// The host opens a 10 gem game against guestId, the guest accepts, then each posts a
		// score; the higher score takes place 1.
		int game = Id(Game.Api("/api/game/pvp/play", "gems=10&player=" + guestId, host));
		Game.Api("/api/game/pvp/accept", "game=" + game, guest);
		Game.Api("/api/game/pvp/score", "game=" + game + "&score=" + hostScore, host);
		Game.Api("/api/game/pvp/score", "game=" + game + "&score=" + guestScore, guest);
	}

	/// <summary>The open group challenge of that name.</summary>
	static IDictionary Challenge(string name, string asker) {
		// Reads the first 50 open group challenges as seen by asker and picks the first one with
		// that name; First throws if none has it.
		return ((IList)Game.Json(Game.Api("/api/game/tournament/findNew?from=0&length=50", null, asker))["games"])
			.Cast<IDictionary>().Select(x => (IDictionary)x["game"]).First(x => (string)x["name"] == name);
	}

	/// <summary>The open group challenge of that name, empty (a part-filled one is filled first).</summary>
	internal static string FreshChallenge(string name, string asker) {
		// The loop's only exit is the return: each pass reads the listing again, and while the
		// named challenge shows current above 0, a newly registered filler joins it.
		for (IDictionary g = Challenge(name, asker); ; g = Challenge(name, asker)) {
			if (g["current"].ToString() == "0") {
				return g["id"].ToString();
			}
			string filler = Game.NewName("fill");
			Game.Register(filler);
			Game.Api("/api/game/tournament/play", "game=" + g["id"], filler);
		}
	}

	/// <summary>Both labels shown, the first above.</summary>
	static bool Above(string first, string second) {
		List<string> t = Game.Texts();
		// Compares first positions in the last frame's draw order, so earlier drawn counts as
		// above; the Contains checks keep a missing label from giving index -1.
		return t.Contains(first) && t.Contains(second) && t.IndexOf(first) < t.IndexOf(second);
	}

	/// <summary>Taps each label in turn, looked up on the screen as it is by then.</summary>
	static void Tap(Game game, params string[] labels) {
		foreach (string label in labels) {
			// At runs just before each tap, so a label that only appears after the previous tap is
			// found; At throws if no label with that text was drawn.
			game.Do("tap " + Game.At(label));
		}
	}

	/// <summary>The Versus screen is up, against that player.</summary>
	static void Versus(string opponent) {
		Assert.NotNull(Game.Active("VSScreen"));
		Assert.Contains(opponent, Game.Texts());
	}

	static void Search(Game game, string keyword) {
		// Starts from Friends on Home, so callers must be at Home.
		game.Do("click HMFriendsButton", "click FRSearchFriendButton", "click SFSearchTextField", "type " + keyword, "click SFSearchButton");
	}

	[Fact]
	public void Job8_PracticeShowsScoresCoinsGemsAndTimesCountsDownAndStartsASingleGame() {
		using (Game game = new Game()) {
			string me = Game.NewName("pr");
			Game.Register(me);
			// Two games scoring 80 and 40; the screen expects 80 PTS and 60 PTS, the best and the
			// mean (80+40)/2.
			Scores(me, 80, 40);
			// 125 seconds of play shows as 02:05, and with 297:55 beside it the two add to 300:00.
			Game.Api("/api/user/play", "time=125", me);
			game.LogIn(me);
			game.Do("click HMPracticeButton");
			// The filter keeps the score, time, countdown and the 500 and 100 labels, in drawn
			// order.
			Assert.Equal(new[] { "80 PTS", "60 PTS", "02:05 / 297:55\n (Not Qualified)", "04h    57m", "500", "100" },
				Game.Texts().Where(s => s.Contains("PTS") || s.Contains("/") || s.EndsWith("m") || s == "500" || s == "100"));
			// After 31 seconds the countdown has dropped from 57m to 56m.
			game.Do("wait 31");
			Assert.Contains("04h    56m", Game.Texts());
			game.Do("click PRStartButton");
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			// The server holds that single game for this player: it takes a score for it.
			Assert.Contains("\"OK\"", Game.Api("/api/game/single/score", "game=" + Game.PL.singleGameID + "&score=1", me));
		}
	}

	[Fact]
	public void Job9_TournamentListsLeaguePlayersByTierSortsOpensVersusAndItsButtons() {
		using (Game game = new Game()) {
			// Two players at level 10 (intermediate); the second ranks higher in the league.
			string low = Game.NewName("tra"), high = Game.NewName("trb");
			Game.Register(low);
			Game.Register(high);
			// Forty-five games at 999 and at 1000 give totals of 44955 and 45000, so high holds
			// the better position.
			Scores(low, Enumerable.Repeat(999, 45).ToArray());
			Scores(high, Enumerable.Repeat(1000, 45).ToArray());
			// A third, fresh player views the screen, so neither listed player is the viewer.
			game.NewPlayer();
			game.Do("click HMTournamentButton");
			Assert.DoesNotContain(low, Game.Texts());
			game.Do("click TRCurrentRanking");
			// While the tier choice is open, no table is active.
			Assert.Null(Game.Active("TRTable"));
			game.Do("click TRIntermediateButton");
			Assert.Contains("LVL 10", Game.Texts());
			// high at position 1 and low at 2: descending by position puts low first.
			Assert.True(Above(low, high), "position, descending");
			game.Do("click TRFilterButtonName");
			// Names start tra and trb, so descending by name puts high first.
			Assert.True(Above(high, low), "name, descending");
			game.Do("click TRFilterButtonPos");
			Assert.True(Above(low, high), "position, descending");
			// The name and position buttons sort from another order, whatever its direction.
			game.Do("click TRUserButton");
			Assert.True(Above(high, low), "name button, descending");
			game.Do("click TRPOSButton");
			Assert.True(Above(low, high), "position button, descending");
			Tap(game, low);
			Versus(low);
			game.Do("click VSBackButton", "click TRSearchFriendButton");
			Assert.NotNull(Game.Active("SFScreen"));
			game.Do("click SFTournamentButton");
			// The silver league list must not hold low.
			Tap(game, "BRONZE LEAGUE", "SILVER LEAGUE");
			Assert.Contains("SILVER LEAGUE", Game.Texts());
			Assert.DoesNotContain(low, Game.Texts());
			game.Do("click TRLeaderboardButton");
			Assert.NotNull(Game.Active("LBScreen"));
			// Another player logged in sees his own opponents.
			game.Do("click MNSettingsButton", "click STLogoutButton");
			game.LogIn(low);
			game.Do("click HMTournamentButton");
			// low's own tier list shows high but not low himself.
			Assert.Contains(high, Game.Texts());
			Assert.DoesNotContain(low, Game.Texts());
		}
	}

	[Fact]
	public void Job10_LeaderboardByPeriodAndLeagueSortsOpensVersusAndGoesToTournament() {
		using (Game game = new Game()) {
			// A best score two days ago (first in the lifetime board, not in today's), one today.
			string old = Game.NewName("lbo"), today = Game.NewName("lbt");
			Game.Register(old);
			Game.Register(today);
			// The server clock goes back two days for the old score only; finally restores it even
			// if the call throws, since every later test shares the server.
			Game.Server.Clock = () => DateTime.Now.AddDays(-2);
			try {
				Scores(old, 1000000000);
			} finally {
				Game.Server.Clock = () => DateTime.Now;
			}
			Scores(today, 5);
			game.NewPlayer();
			game.Do("click HMTournamentButton", "click TRLeaderboardButton", "click LBFilterButtonPos");
			game.Do("click LBCurrentType", "click LBTypeButtonLifetime");
			// Skip(1) passes the first label drawn; the next two must be position 1 and old.
			Assert.Equal(new[] { "1", old }, Game.Texts().Skip(1).Take(2));
			game.Do("click LBCurrentType", "click LBTypeButtonDaily");
			// Index 2 is the name slot of the first row read above; today's board must put someone
			// else there.
			Assert.NotEqual(old, Game.Texts()[2]);
			game.Do("click LBCurrentType", "click LBTypeButtonLifetime");
			Tap(game, old);
			Versus(old);
			game.Do("click VSBackButton");
			Tap(game, "BRONZE LEAGUE", "SILVER LEAGUE");
			// After switching leagues, the first label drawn is the league name.
			Assert.Equal("SILVER LEAGUE", Game.Texts()[0]);
			Assert.DoesNotContain(old, Game.Texts());
			game.Do("click LBTournamentButton");
			Assert.NotNull(Game.Active("TRScreen"));
		}
	}

	[Fact]
	public void Job11_FriendsListsOnOpenSortsOpensVersusAndSearch() {
		using (Game game = new Game()) {
			string me = Game.NewName("fr"), a = Game.NewName("fra"), b = Game.NewName("frb");
			Game.Register(me);
			// me follows a and b at the server before logging in, so the list is filled when
			// Friends opens.
			Game.Api("/api/friend/follow", "id=" + Game.Register(a), me);
			Game.Api("/api/friend/follow", "id=" + Game.Register(b), me);
			game.LogIn(me);
			game.Do("click HMFriendsButton");
			Assert.True(Above(b, a), "name, descending");
			game.Do("click FRFilterButton");
			Assert.True(Above(a, b), "name, ascending");
			Tap(game, a);
			Versus(a);
			game.Do("click VSBackButton", "click FRSearchFriendButton");
			Assert.NotNull(Game.Active("SFScreen"));
		}
	}

	[Fact]
	public void Job12_SearchFriendsFindsByKeywordOpensVersusAndGoesBackWhereItCameFrom() {
		using (Game game = new Game()) {
			string other = Game.NewName("sf");
			Game.Register(other);
			game.NewPlayer();
			// Drops the sf prefix from the name, so a partial keyword must still find the player.
			Search(game, other.Substring(2));
			// Reached from Friends, search shows no Tournament button; reached from Tournament
			// below, it shows no Friends button.
			Assert.Null(Game.Active("SFTournamentButton"));
			Tap(game, other);
			Versus(other);
			game.Do("click VSBackButton");
			Assert.NotNull(Game.Active("SFScreen"));
			game.Do("click SFFriendsButton");
			Assert.NotNull(Game.Active("FRScreen"));
			game.Do("click HomeButton", "click HMTournamentButton", "click TRSearchFriendButton", "click SFSearchButton");
			Tap(game, other);
			game.Do("click VSBackButton");
			Assert.Null(Game.Active("SFFriendsButton"));
			game.Do("click SFTournamentButton");
			Assert.NotNull(Game.Active("TRScreen"));
		}
	}

	[Fact]
	public void Job13_VersusShowsBothBidsAddsAndRemovesFriendGoesBackAndStartsAChallenge() {
		using (Game game = new Game()) {
			string other = Game.NewName("vs");
			Game.Register(other);
			string me = game.NewPlayer();
			Search(game, other);
			Tap(game, other);
			// Both names and the opening bid of 10 are drawn, in that order.
			Assert.Equal(new[] { me, other, "10" }, Game.Texts().Where(s => s == me || s == other || s == "10"));
			// The gem sprites are made once, not again on every frame.
			Sprite gem = Game.Active("VSGuestGem").GetComponent<SpriteRenderer>().sprite;
			game.Do("wait 1");
			// Assert.Same compares references, so a sprite rebuilt on a later frame fails even if
			// it looks the same.
			Assert.Same(gem, Game.Active("VSGuestGem").GetComponent<SpriteRenderer>().sprite);
			game.Do("click VSAddDeleteFriendButton");
			Assert.Contains(other, Game.Api("/api/friend/list", null, me));
			game.Do("click VSAddDeleteFriendButton");
			Assert.DoesNotContain(other, Game.Api("/api/friend/list", null, me));
			game.Do("click VSBackButton");
			Assert.NotNull(Game.Active("SFScreen"));
			Tap(game, other);
			// One VSAddGem raises the bid from 10 to 20; the server's pending game must hold 20
			// gems and me's gems must read 80.
			game.Do("click VSAddGem", "click VSStartButton");
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			IDictionary pvp = (IDictionary)((IList)Game.Json(Game.Api("/api/game/pvp/incoming", null, other))["games"])[0], g = (IDictionary)pvp["game"];
			// 20L because the parsed JSON numbers compare as long; a boxed int would not equal
			// them.
			Assert.Equal(new object[] { "PENDING", 20L, me }, new[] { g["status"], g["gems"], ((IDictionary)((IDictionary)pvp["host"])["player"])["name"] });
			Assert.Equal("80", Gems(Game.PL.CurrentUser().id, me));
		}
	}

	[Fact]
	public void Job14_IncomingListsChallengesSortsDeclinesAndAccepts() {
		using (Game game = new Game()) {
			string me = Game.NewName("in"), a = Game.NewName("ina"), b = Game.NewName("inb");
			int meId = Game.Register(me);
			Game.Register(a);
			Game.Register(b);
			// a and b each challenge me for 20 gems; only b's game id is kept, to check it is the
			// one accepted.
			Game.Api("/api/game/pvp/play", "gems=20&player=" + meId, a);
			int accepted = Id(Game.Api("/api/game/pvp/play", "gems=20&player=" + meId, b));
			game.LogIn(me);
			game.Do("click HMIncomingButton");
			Assert.True(Above(b, a), "name, descending");
			game.Do("click INFilterButton");
			Assert.True(Above(a, b), "name, ascending");
			Tap(game, a);
			Versus(a);
			Assert.Equal(new[] { a, "20" }, Game.Texts().Where(s => s == a || s == "20"));
			game.Do("click VSDeclineButton");
			// Declining must mark a's game REJECTED at the server and drop a from the list.
			Assert.Contains("\"status\":\"REJECTED\"", Game.Api("/api/user/history", null, a));
			Assert.DoesNotContain(a, Game.Texts());
			Tap(game, b);
			game.Do("click VSStartButton");
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			Assert.Equal(accepted, Game.PL.pvpGameID);
			Assert.Contains("\"current\":2", Game.Api("/api/user/history", null, b));
			// Starting b's game leaves me with 80 gems after the 20 gem bid.
			Assert.Equal("80", Gems(meId, me));
			// Played to the knock-out, back through the league: no longer listed.
			game.Do("wait 15", "click PocketLeagueButtonGameOver", "click WLCloseButton", "click HMIncomingButton");
			Assert.NotNull(Game.Active("INScreen"));
			Assert.DoesNotContain(b, Game.Texts());
		}
	}

	[Fact]
	public void Job15_HistoryListsPastGamesSortsAndShowsOneOnOneAndGroupResults() {
		using (Game game = new Game()) {
			string me = Game.NewName("hs"), other = Game.NewName("hso"), pending = Game.NewName("hsp");
			Game.Register(me);
			int otherId = Game.Register(other);
			// A finished one-on-one: me 300, other 100, so me takes place 1.
			Pvp(me, other, otherId, 300, 100);
			Game.Api("/api/game/pvp/play", "gems=10&player=" + Game.Register(pending), me);
			// FreshChallenge leaves the challenge empty, so the two entries below are its only
			// players and the result reads (2/2).
			string group = FreshChallenge("HEAD TO HEAD", me);
			Game.Api("/api/game/tournament/play", "game=" + group, me);
			Game.Api("/api/game/tournament/play", "game=" + group, other);
			Game.Api("/api/game/tournament/score", "game=" + group + "&score=150", me);
			Game.Api("/api/game/tournament/score", "game=" + group + "&score=250", other);
			game.LogIn(me);
			game.Do("click HMHistoryButton");
			// me's group place is 2 (150 under 250) and the one-on-one place is 1, so descending
			// by position puts the group first.
			Assert.True(Above("HEAD TO HEAD", other), "position, descending");
			game.Do("click HSFilterButtonPos");
			Assert.True(Above(other, "HEAD TO HEAD"), "position, ascending");
			Tap(game, other);
			// Host score and name, then guest score and name, in drawn order.
			Assert.Equal(new[] { "300 PTS", me, "100 PTS", other }, Game.Texts().Where(s => s.EndsWith("PTS") || s == me || s == other));
			game.Do("click VSBackButton");
			Tap(game, "HEAD TO HEAD");
			// Skip(3) passes the first three labels; then come me's 150, place 2, the challenge
			// name and two entrants out of two.
			Assert.Equal(new[] { "150 PTS", "2", "HEAD TO HEAD", "(2/2)" }, Game.Texts().Skip(3).Take(4));
			Assert.Null(Game.Active("VSAddDeleteFriendButton"));
			// Versus for another opponent shows again what the group result hid.
			game.Do("click VSBackButton");
			Tap(game, other);
			Assert.NotNull(Game.Active("VSAddDeleteFriendButton"));
			Assert.NotNull(Game.Active("VSVersus"));
			// A pending game after a finished one shows no win or lose mark.
			game.Do("click VSBackButton");
			Tap(game, pending);
			Assert.Contains("PENDING!", Game.Texts());
			Assert.Null(Game.Active("VSHostStatus").GetComponent<SpriteRenderer>().sprite);
			Assert.Null(Game.Active("VSGuestStatus").GetComponent<SpriteRenderer>().sprite);
		}
	}

	[Fact]
	public void Job16_GroupChallengeListsOpensPlayersGoesBackAndJoinsOnStart() {
		using (Game game = new Game()) {
			string first = Game.NewName("gc"), me = Game.NewName("gcm");
			Game.Register(first);
			int meId = Game.Register(me);
			string id = FreshChallenge("THREE'S A CROWD", first);
			Game.Api("/api/game/tournament/play", "game=" + id, first);
			game.LogIn(me);
			game.Do("click HMGroupChallengeButton");
			// The list row shows 1/3 without brackets; the detail view below shows (1/3).
			Assert.True(Above("THREE'S A CROWD", "1/3"));
			Tap(game, "THREE'S A CROWD");
			Assert.Contains(first, Game.Texts());
			Assert.Contains("(1/3)", Game.Texts());
			game.Do("click GCBackButton");
			Assert.NotNull(Game.Active("GCScreen1"));
			Tap(game, "THREE'S A CROWD");
			game.Do("click GCStartButton");
			Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
			// Starting entered me at the server: gems read 90 and a second entry is refused.
			Assert.Equal("90", Gems(meId, me));
			Assert.Contains("You have already entered", Game.Api("/api/game/tournament/play", "game=" + id, me));
		}
	}

	[Fact]
	public void Job17_StockShowsTheGemsAndCoinsTheServerHolds() {
		using (Game game = new Game()) {
			string me = Game.NewName("sk");
			Game.Register(me);
			// A 30 gem challenge sent by me leaves 70 gems, which Stock must show.
			Game.Api("/api/game/pvp/play", "gems=30&player=" + Game.Register(Game.NewName("sko")), me);
			game.LogIn(me);
			game.Do("click HMStockButton");
			// The full label list for a non-member: coins and gold rows only.
			Assert.Equal(new[] { "COINS", "500", "Gold", "70" }, Game.Texts());
			// A member's stock has seven rows: his gems, the last, show after a drag up.
			game.Do("click MNSettingsButton", "click STLogoutButton");
			game.LogIn(me, vip: true);
			game.Do("click HMStockButton");
			Assert.DoesNotContain("Gem 1", Game.Texts());
			// The drag brings the last row, Gem 1, into the drawn labels; the label after it holds
			// the count, 70 as before.
			game.Do("drag 960 800 0 -100");
			List<string> texts = Game.Texts();
			Assert.Equal("70", texts[texts.IndexOf("Gem 1") + 1]);
		}
	}

	[Fact]
	public void Rule_BidIsClampedBetweenMinimumAndMaximumAndSelfAsFriendIsRefused() {
		using (Game game = new Game()) {
			string me = game.NewPlayer();
			Search(game, me);
			Tap(game, me);
			// From 10, each add raises the bid by 10 up to 30, where a third add leaves it; the
			// minus clicks go back down to 10 and stop. The bid is the last label drawn.
			foreach (string bid in new[] { "20", "30", "30" }) {
				game.Do("click VSAddGem");
				Assert.Equal(bid, Game.Texts().Last());
			}
			foreach (string bid in new[] { "20", "10", "10" }) {
				game.Do("click VSMinusGem");
				Assert.Equal(bid, Game.Texts().Last());
			}
			game.Do("click VSAddDeleteFriendButton");
			Assert.NotNull(Game.Active("ERScreen"));
			Assert.Contains("You can not add yourself as a friend", Game.Texts());
			// The server's friend list stays empty.
			Assert.Equal("[]", Game.Api("/api/friend/list", null, me));
		}
	}

	[Fact]
	public void Rule_GroupChallengeAlreadyEnteredDoesNotOpen() {
		using (Game game = new Game()) {
			string me = game.NewPlayer();
			// me joins an empty BOMB SQUAD at the server first, so tapping it keeps the list and
			// opens no detail.
			Game.Api("/api/game/tournament/play", "game=" + FreshChallenge("BOMB SQUAD", me), me);
			game.Do("click HMGroupChallengeButton");
			Tap(game, "BOMB SQUAD");
			Assert.NotNull(Game.Active("GCScreen1"));
			Assert.Null(Game.Active("GCScreen2"));
		}
	}

	[Fact]
	public void Rule_SortFlipsOnTheSameColumnAndResetsOnAnother() {
		using (Game game = new Game()) {
			string me = Game.NewName("so"), older = Game.NewName("soo"), newer = Game.NewName("son");
			Game.Register(me);
			int olderId = Game.Register(older), newerId = Game.Register(newer);
			// One day back for the lost game only, restored in finally for the shared server.
			Game.Server.Clock = () => DateTime.Now.AddDays(-1);
			try {
				Pvp(me, older, olderId, 100, 200); // lost: place 2, yesterday
			} finally {
				Game.Server.Clock = () => DateTime.Now;
			}
			Pvp(me, newer, newerId, 200, 100); // won: place 1, today
			game.LogIn(me);
			game.Do("click HMHistoryButton");
			// older at place 2, newer at place 1: descending by position lists older first.
			Assert.True(Above(older, newer), "opens by position, descending");
			game.Do("click HSFilterButtonDate");
			Assert.True(Above(newer, older), "another column starts descending");
			game.Do("click HSFilterButtonDate");
			Assert.True(Above(older, newer), "the same column flips to ascending");
			game.Do("click HSFilterButtonPos");
			// Back on position, the order is descending again whatever direction the date column
			// was left in.
			Assert.True(Above(older, newer), "another column resets to descending");
		}
	}
}
