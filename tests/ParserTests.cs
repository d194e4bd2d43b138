/*
 * Hand-built JSON strings go through MiniJSON's Json.Deserialize and the PL*Helper parsers, and
 * the tests check the typed records that come back. Player builds a flat player profile. Entry
 * wraps a profile with role, status, score and win. Each takes an extra suffix that is spliced in
 * just before the closing brace, for optional keys. GameJson is a shared game header. Each test
 * covers one parser or record shape, the level-to-ranking bands, or the exceptions raised on
 * wrongly typed values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Xunit;

// The league's JSON answers, through MiniJSON and the game's own parsers, as PLManager reads them.
public class ParserTests {
	/// <summary>
	/// Builds a profile with every key the parsers read. extra is appended straight after refId, so
	/// it must start with a comma. averageScore is fixed at 48.6, so each test can see how its
	/// parser turns it into an int.
	/// </summary>
	static string Player(int id, string name, int level, string extra = "") {
		return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"email\":\"" + name + "@mail.test\",\"isFriend\":true,"
			+ "\"bestScore\":120,\"averageScore\":48.6,\"level\":" + level + ",\"winCount\":3,\"loseCount\":2,\"gameCount\":5,"
			+ "\"coinCount\":100,\"gemCount\":40,\"roles\":\"USER\",\"log\":\"\",\"refId\":\"r" + id + "\"" + extra + "}";
	}

	/// <summary>
	/// Takes the player as a JSON object, not as a quoted string. extra follows win, so it also
	/// needs a leading comma.
	/// </summary>
	static string Entry(string player, string role, string status, int score, int win, string extra = "") {
		return "{\"player\":" + player + ",\"role\":\"" + role + "\",\"status\":\"" + status + "\",\"score\":" + score + ",\"win\":" + win + extra + "}";
	}

	/// <summary>
	/// Game header with id 7. Its date includes a time of day, so the history test can check that
	/// the time survives parsing.
	/// </summary>
	const string GameJson = "{\"type\":\"PVP\",\"status\":\"COMPLETED\",\"size\":2,\"current\":2,\"gemType\":\"Gem\",\"gems\":20,\"id\":7,\"date\":\"2026-12-01T10:00:00\"}";

	[Fact]
	public void PlayerRecordKeepsOptionalKeysAtDefaultsAndRoundsScores() {
		// ParsePlayerDataJSON takes raw text, not a deserialized dictionary. The optional league
		// keys are sent here, including remainingHours.
		PLPlayerDataObject.PLPlayerData p = PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataJSON(
			Player(3, "ann", 55, ",\"pos\":4,\"league\":\"Bronze\",\"remainingHours\":2,\"playedTime\":30,\"drawCount\":1"));
		Assert.Equal(3, p.id);
		Assert.True(p.isFriend);
		// 48.6 rounds to 49 in this parser. The game-array parser gives 48 for the same value.
		Assert.Equal(49, p.averageScore);
		// Level 55 falls in the professional band.
		Assert.Equal("professional", p.ranking);
		Assert.Equal(4, p.leaguePos);
		Assert.Equal("Bronze", p.leagueName);
		Assert.Equal(30, p.playedTime);
		Assert.Equal(1, p.drawCount);
		// remainingMinutes stays 0 even though remainingHours is sent.
		Assert.Equal(0, p.remainingMinutes);
		Assert.Null(p.record);
	}

	[Theory]
	[InlineData(9, "beginner")]
	[InlineData(10, "intermediate")]
	[InlineData(99, "superstar")]
	[InlineData(100, "legend")]
	[InlineData(101, null)]
	public void LevelsMapToRankingBandsInEveryParser(int level, string ranking) {
		// The cases sit on band edges: 9 and 10 straddle one edge, 99 and 100 another, and 101
		// gets no ranking at all. The same profile goes through the flat, game-array and history
		// parsers, so all three must agree.
		string flat = Player(1, "bo", level);
		Assert.Equal(ranking, PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataJSON(flat).ranking);
		// Element 0 is a full game record and element 1 a bare profile. The asserts below show
		// that a bare profile lands in guest, not host.
		IList games = (IList)Json.Deserialize("[{\"game\":" + GameJson + ",\"host\":" + Entry(flat, "HOST", "WIN", 9, 1)
			+ ",\"guest\":" + Entry(flat, "GUEST", "LOSE", 3, 0) + "}," + flat + "]");
		List<PLGameDataObject.PLGameData> parsed = PLGameDataObject.PLGameDataHelper.ParseGameDataArray(games);
		Assert.Equal(ranking, parsed[0].host.ranking);
		Assert.Equal(ranking, parsed[1].guest.ranking);
		// A history object keyed by pvp, whose game has only a host entry.
		IDictionary history = (IDictionary)Json.Deserialize("{\"pvp\":{\"game\":" + GameJson + ",\"host\":" + Entry(flat, "HOST", "WIN", 9, 1) + "}}");
		Assert.Equal(ranking, PLHistoryDataObject.PLHistoryDataHelper.ParseHistoryData(history).host.ranking);
	}

	[Fact]
	public void GameArrayReadsAllThreeRecordShapes() {
		// Three shapes: a game with host and guest, a game with only a host, and a bare profile
		// that lacks email, coinCount, gemCount and the other optional keys.
		IList games = (IList)Json.Deserialize("[{\"game\":" + GameJson + ",\"host\":" + Entry(Player(1, "host", 5), "HOST", "WIN", 90, 1)
			+ ",\"guest\":" + Entry(Player(2, "guest", 5), "GUEST", "LOSE", 30, 0) + "},"
			+ "{\"game\":" + GameJson + ",\"host\":" + Entry(Player(1, "host", 5), "HOST", "PENDING", 0, 0) + "},"
			+ "{\"id\":9,\"name\":\"flat\",\"refId\":\"r9\",\"bestScore\":5,\"averageScore\":2.5,\"winCount\":0,\"loseCount\":0,\"gameCount\":1,\"level\":12}]");
		List<PLGameDataObject.PLGameData> parsed = PLGameDataObject.PLGameDataHelper.ParseGameDataArray(games);
		Assert.Equal(3, parsed.Count);
		Assert.Equal(7, parsed[0].game.id);
		Assert.Equal("WIN", parsed[0].host.status);
		Assert.Equal(30, parsed[0].guest.score);
		// Same 48.6 average as in the flat parser, but this path yields 48.
		Assert.Equal(48, parsed[0].host.averageScore);
		Assert.Equal("host", parsed[1].host.name);
		// A record with no guest entry still gets a guest object; only its fields are empty.
		Assert.Null(parsed[1].guest.name);
		Assert.Equal("flat", parsed[2].guest.name);
		// A missing gemCount falls back to 0, and level 12 is intermediate.
		Assert.Equal(0, parsed[2].guest.gemCount);
		Assert.Equal("intermediate", parsed[2].guest.ranking);
	}

	[Fact]
	public void HistoryReadsOneOnOneAndGroupChallenges() {
		// A pvp wrapper and a tournament wrapper. A tournament's guest is an array of entries, and
		// me is the caller's own entry, carrying its pos.
		IList histories = (IList)Json.Deserialize("[{\"pvp\":{\"game\":" + GameJson + ",\"host\":" + Entry(Player(1, "a", 5), "HOST", "WIN", 9, 1)
			+ ",\"guest\":" + Entry(Player(2, "b", 5), "GUEST", "LOSE", 3, 0) + "}},"
			+ "{\"tournament\":{\"game\":{\"name\":\"Cup\",\"type\":\"TOURNAMENT\",\"status\":\"COMPLETED\",\"size\":3,\"current\":3,\"gemType\":\"Gem\",\"gems\":10,\"id\":4,\"date\":\"2026-12-02\"},"
			+ "\"guest\":[" + Entry(Player(1, "a", 5), "GUEST", "WIN", 80, 1) + "," + Entry(Player(2, "b", 5), "GUEST", "LOSE", 60, 0) + "],"
			+ "\"me\":" + Entry(Player(2, "b", 5), "GUEST", "LOSE", 60, 0, ",\"pos\":2") + "}}]");
		List<PLHistoryDataObject.PLHistoryData> parsed = PLHistoryDataObject.PLHistoryDataHelper.ParseHistoryDataArray(histories);
		// A pvp header has no name key, so name stays null. guestList comes back empty rather than
		// null.
		Assert.Null(parsed[0].game.name);
		Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), parsed[0].game.date);
		Assert.Equal("b", parsed[0].guest.name);
		Assert.Empty(parsed[0].guestList);
		Assert.Equal("Cup", parsed[1].game.name);
		Assert.Equal(2, parsed[1].guestList.Count);
		Assert.Equal(80, parsed[1].guestList[0].score);
		Assert.Equal(2, parsed[1].me.pos);
	}

	[Fact]
	public void ChallengeGemsAndLeaguesParseInOrder() {
		// The second challenge has no guests key at all.
		IList challenges = (IList)Json.Deserialize("[{\"game\":{\"name\":\"Cup\",\"type\":\"TOURNAMENT\",\"status\":\"NEW\",\"size\":4,\"current\":1,\"gemType\":\"Gem\",\"gems\":10,\"id\":4},"
			+ "\"guests\":[" + Entry(Player(5, "c", 100, ",\"pos\":1"), "GUEST", "PENDING", 0, 0) + "]},{\"game\":{\"name\":\"Open\",\"type\":\"TOURNAMENT\",\"status\":\"NEW\",\"size\":2,\"current\":0,\"gemType\":\"Gem\",\"gems\":5,\"id\":5}}]");
		List<PLChallengeGameDataObject.PLChallengeGameData> games = PLChallengeGameDataObject.PLChallengeGameDataHelper.ParseChallengeGameDataArray(challenges);
		Assert.Equal("Cup", games[0].game.name);
		// Level 100 gives legend, and pos is read from the player profile inside the entry.
		Assert.Equal("legend", games[0].players[0].ranking);
		Assert.Equal(1, games[0].players[0].pos);
		// A missing guests key yields an empty players list, not null.
		Assert.Empty(games[1].players);
		List<PLGemsDataObject.PLGemsData> gems = PLGemsDataObject.PLGemsDataHelper.ParseGemsDataArray((IList)Json.Deserialize("[{\"grade\":\"1\",\"type\":\"Gem\",\"amount\":40},{\"grade\":\"2\",\"type\":\"Gem\",\"amount\":3}]"));
		// Gems come back in array order.
		Assert.Equal(new[] { 40, 3 }, gems.ConvertAll(g => g.amount));
		List<PLLeagueDataObject.PLLeagueData> leagues = PLLeagueDataObject.PLLeagueDataHelper.ParseLeagueDataArray((IList)Json.Deserialize("[{\"name\":\"Bronze\",\"id\":1},{\"name\":\"Silver\",\"id\":2}]"));
		Assert.Equal("Silver", leagues[1].name);
	}

	[Fact]
	public void MalformedRecordsThrow() {
		// A host entry without its "player" profile, and an isFriend sent as a string.
		Assert.ThrowsAny<Exception>(() => PLGameDataObject.PLGameDataHelper.ParseGameDataArray((IList)Json.Deserialize("[{\"host\":{\"role\":\"HOST\"}}]")));
		// A string where a bool is expected raises InvalidCastException instead of being parsed.
		Assert.Throws<InvalidCastException>(() => PLPlayerDataObject.PLPlayerDataHelper.ParsePlayerDataJSON("{\"isFriend\":\"true\"}"));
		// A fractional amount is rejected with FormatException rather than truncated.
		Assert.Throws<FormatException>(() => PLGemsDataObject.PLGemsDataHelper.ParseGemsDataArray((IList)Json.Deserialize("[{\"grade\":\"1\",\"type\":\"Gem\",\"amount\":2.5}]")));
	}
}
