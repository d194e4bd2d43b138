// The league's state, kept in memory, and the answer to each URL PLManager calls (see Server.cs:
// a plain stand-in for the league's web API and ad source, not the real servers). Every answer is
// computed from this state and the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PocketLeagueServer {
	class Player {
		public int Id;
		public string Name, Email, Password, Log = string.Empty;
		public int LeagueId, Gems, Coins, Wins, Losses, Draws, PlayedTime, RemainingPlayedTime;
		public DateTime Created;
		public HashSet<int> Follows = new HashSet<int>();
	}

	class Score {
		public int PlayerId, Value;
		public DateTime At;
	}

	/// <summary>A single round, a one-on-one game (host, guest) or a group challenge (its guests).</summary>
	class Game {
		public int Id, Size, Gems;
		public string Type, Name, GemType, Status = "PENDING";
		public DateTime Date;
		public bool Accepted;
		public List<Entry> Entries = new List<Entry>();
	}

	class Entry {
		public int PlayerId, Score, Win;
		public string Role, Status = "PENDING";
		public bool Played;
		public DateTime PlayedAt;
	}

	class League {
		public Func<DateTime> Clock = () => DateTime.Now;

		const int StartGems = 100;
		const int StartCoins = 500;
		const int StartPlayTime = 5 * 3600;

		readonly object gate = new object();
		readonly List<Player> players = new List<Player>();
		readonly List<Game> games = new List<Game>();
		readonly List<Score> scores = new List<Score>();
		readonly List<KeyValuePair<int, string>> leagues = new List<KeyValuePair<int, string>>();
		int nextPlayerId = 1;
		int nextGameId = 101;
		int adCount;

		public League() {
			string[] names = { "BRONZE LEAGUE", "SILVER LEAGUE", "GOLD LEAGUE", "PLATINUM LEAGUE" };
			for (int i = 0; i < names.Length; i++) {
				leagues.Add(new KeyValuePair<int, string>(i + 1, names[i]));
			}
			OpenChallenge("HEAD TO HEAD", 2, 10);
			OpenChallenge("THREE'S A CROWD", 3, 10);
			OpenChallenge("BOMB SQUAD", 4, 20);
			OpenChallenge("GRAND BRAWL", 8, 30);
		}

		public Reply Answer(Request r) {
			lock (gate) {
				switch (r.Path.TrimEnd('/').ToLowerInvariant()) {
				case "/api/auth/login": return Reply.Json(Login(r));
				case "/api/auth/logout": Auth(r); return Ok(0);
				case "/api/user/register": return Reply.Json(Register(r));
				case "/api/user/find": Player caller = Auth(r); return Reply.Json(PlayerJson(PlayerById(r.Int("id")), caller));
				case "/api/user/search": return Reply.Json(Search(r));
				case "/api/user/play": return Reply.Json(Play(r));
				case "/api/user/stock": return Reply.Json(Stock(r));
				case "/api/user/history": return Reply.Json(History(r));
				case "/api/game/single/play": return Reply.Json(SinglePlay(r));
				case "/api/game/single/score": return SingleScore(r);
				case "/api/game/pvp/play": return Reply.Json(PvpPlay(r));
				case "/api/game/pvp/accept": return Reply.Json(PvpAccept(r));
				case "/api/game/pvp/reject": return PvpReject(r);
				case "/api/game/pvp/score": return PvpScore(r);
				case "/api/game/pvp/incoming": return Reply.Json(Incoming(r));
				case "/api/game/pvp/findleague": return Reply.Json(FindLeague(r));
				case "/api/game/pvp/allleague": return Reply.Json(AllLeague(r));
				case "/api/game/leaderboard/find": return Reply.Json(Leaderboard(r));
				case "/api/game/tournament/findnew": return Reply.Json(FindNew(r));
				case "/api/game/tournament/play": return Reply.Json(TournamentPlay(r));
				case "/api/game/tournament/score": return TournamentScore(r);
				case "/api/friend/list": return Reply.Json(Friends(r));
				case "/api/friend/follow": return Follow(r, true);
				case "/api/friend/unfollow": return Follow(r, false);
				case "/adsmapi.aspx": return Reply.Json(Advert(r));
				case "/ads/image.png": return new Reply { ContentType = "image/png", Body = BlankPng.Bytes(100, 50) };
				default: throw new ApiError(404, "Unknown request " + r.Path);
				}
			}
		}

		#region Players and auth

		Dictionary<string, object> Login(Request r) {
			Player p = CheckUser(r, "username", "password", "isMember", "world", "version", "platform");
			p.Log = "Logged in " + Date(Clock());
			Dictionary<string, object> answer = PlayerJson(p, p);
			Game g = games.Find(x => x.Id == r.Int("game", 0));
			Entry mine = g == null ? null : g.Entries.Find(e => e.PlayerId == p.Id);
			if (mine != null && g.Type == "PVP") {
				answer["pvp"] = PvpJson(g, p);
			} else if (mine != null && g.Type == "TOURNAMENT") {
				answer["tournament"] = TournamentJson(g, p);
			}
			return answer;
		}

		/// <summary>The caller, from the _username, _password, _isMember, _world, _version and _platform sent.</summary>
		Player Auth(Request r) {
			return CheckUser(r, "_username", "_password", "_isMember", "_world", "_version", "_platform");
		}

		Player CheckUser(Request r, string name, string password, string isMember, string world, string version, string platform) {
			foreach (string key in new[] { name, password, isMember, world, version, platform }) {
				if (!r.Has(key)) {
					throw new ApiError(401, "Invalid authentication: " + key + " is missing");
				}
			}
			Player p = players.Find(x => string.Equals(x.Name, r.Get(name), StringComparison.OrdinalIgnoreCase));
			if (p == null) {
				throw new ApiError(401, "Unknown user " + r.Get(name));
			}
			if (p.Password != r.Get(password)) {
				throw new ApiError(401, "Wrong password");
			}
			return p;
		}

		Dictionary<string, object> Register(Request r) {
			string name = (r.Get("name") ?? string.Empty).Trim(), email = (r.Get("email") ?? string.Empty).Trim();
			if (name.Length == 0 || email.Length == 0 || !r.Has("password")) {
				throw new ApiError(400, "Name, email and password are required");
			}
			if (players.Exists(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) {
				throw new ApiError(409, "The name " + name + " is already taken");
			}
			if (players.Exists(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase))) {
				throw new ApiError(409, "The email " + email + " is already registered");
			}
			Player p = new Player {
				Id = nextPlayerId++, Name = name, Email = email, Password = r.Get("password"), LeagueId = leagues[0].Key,
				Gems = StartGems, Coins = StartCoins, RemainingPlayedTime = StartPlayTime, Created = Clock(), Log = "Registered " + Date(Clock())
			};
			players.Add(p);
			return PlayerJson(p, p);
		}

		Player PlayerById(int id) {
			Player p = players.Find(x => x.Id == id);
			if (p == null) {
				throw new ApiError(404, "Unknown user " + id);
			}
			return p;
		}

		List<object> Search(Request r) {
			Player caller = Auth(r);
			string keyword = r.Get("keyword") ?? string.Empty;
			List<Player> found = players.FindAll(x => x.Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0);
			return Order(r, found, x => x.Name, x => LeaguePos(x, false), x => x.Created).Select(x => (object)PlayerJson(x, caller)).ToList();
		}

		Dictionary<string, object> Play(Request r) {
			Player p = Auth(r);
			double time;
			if (!double.TryParse(r.Get("time"), NumberStyles.Float, CultureInfo.InvariantCulture, out time) || time < 0) {
				throw new ApiError(400, "Missing or invalid time");
			}
			int seconds = (int)Math.Round(time);
			p.PlayedTime += seconds;
			p.RemainingPlayedTime = Math.Max(0, p.RemainingPlayedTime - seconds);
			return new Dictionary<string, object> { ["status"] = "OK", ["playedTime"] = p.PlayedTime, ["remainingPlayedTime"] = p.RemainingPlayedTime };
		}

		/// <summary>Coins first, then the gems: grades 6 to 1 for a member (this league deals in grade 1), one row otherwise.</summary>
		Dictionary<string, object> Stock(Request r) {
			Player p = Auth(r);
			List<object> rows = new List<object> { GemRow("0", "COIN", p.Coins) };
			if (bool.Parse(r.Get("_isMember"))) {
				for (int grade = 6; grade >= 1; grade--) {
					rows.Add(GemRow(grade.ToString(), "GEM", grade == 1 ? p.Gems : 0));
				}
			} else {
				rows.Add(GemRow("1", "GOLD", p.Gems));
			}
			return new Dictionary<string, object> { ["gems"] = rows };
		}

		static Dictionary<string, object> GemRow(string grade, string type, int amount) {
			return new Dictionary<string, object> { ["grade"] = grade, ["type"] = type, ["amount"] = amount };
		}

		List<object> Friends(Request r) {
			Player caller = Auth(r);
			List<Player> friends = players.FindAll(x => caller.Follows.Contains(x.Id));
			return Order(r, friends, x => x.Name, x => LeaguePos(x, false), x => x.Created).Select(x => (object)PlayerJson(x, caller)).ToList();
		}

		Reply Follow(Request r, bool follow) {
			Player caller = Auth(r);
			Player other = PlayerById(r.Int("id"));
			if (other == caller) {
				throw new ApiError(400, "You can not follow yourself");
			}
			if (follow) {
				caller.Follows.Add(other.Id);
			} else {
				caller.Follows.Remove(other.Id);
			}
			return Ok(other.Id);
		}

		#endregion

		#region Games

		Dictionary<string, object> SinglePlay(Request r) {
			Player p = Auth(r);
			Game g = NewGame("SINGLE", "PRACTICE", 1, 0, "GOLD");
			g.Entries.Add(new Entry { PlayerId = p.Id, Role = "HOST" });
			return new Dictionary<string, object> { ["id"] = g.Id, ["game"] = GameJson(g) };
		}

		Reply SingleScore(Request r) {
			Player p = Auth(r);
			Game g = GameOf(r, "SINGLE", p);
			Entry e = Submit(g, p, r.Int("score"));
			e.Status = "COMPLETED";
			g.Status = "COMPLETED";
			return Ok(g.Id);
		}

		Dictionary<string, object> PvpPlay(Request r) {
			Player host = Auth(r);
			int gems = r.Int("gems");
			Player guest = PlayerById(r.Int("player"));
			if (guest == host) {
				throw new ApiError(400, "You can not challenge yourself");
			}
			if (gems <= 0) {
				throw new ApiError(400, "The gems at stake must be more than 0");
			}
			Pay(host, gems);
			Game g = NewGame("PVP", host.Name + " VS " + guest.Name, 2, gems, bool.Parse(r.Get("_isMember")) ? "GEM" : "GOLD");
			g.Entries.Add(new Entry { PlayerId = host.Id, Role = "HOST" });
			g.Entries.Add(new Entry { PlayerId = guest.Id, Role = "GUEST" });
			Dictionary<string, object> answer = PvpJson(g, host);
			answer["id"] = g.Id;
			return answer;
		}

		Dictionary<string, object> PvpAccept(Request r) {
			Player guest = Auth(r);
			Game g = IncomingGame(r, guest);
			if (!g.Accepted) {
				Pay(guest, g.Gems);
				g.Accepted = true;
			}
			Dictionary<string, object> answer = PvpJson(g, guest);
			answer["id"] = g.Id;
			return answer;
		}

		Reply PvpReject(Request r) {
			Player guest = Auth(r);
			Game g = IncomingGame(r, guest);
			if (g.Accepted) {
				throw new ApiError(409, "This challenge was already accepted");
			}
			PlayerById(g.Entries[0].PlayerId).Gems += g.Gems;
			g.Status = "REJECTED";
			g.Entries.ForEach(e => e.Status = "REJECTED");
			return Ok(g.Id);
		}

		/// <summary>A pending one-on-one game where the caller is the guest and has not played.</summary>
		Game IncomingGame(Request r, Player guest) {
			Game g = GameOf(r, "PVP", guest);
			if (g.Entries[1].PlayerId != guest.Id || g.Status != "PENDING" || g.Entries[1].Played) {
				throw new ApiError(409, "This challenge is not waiting for you");
			}
			return g;
		}

		Reply PvpScore(Request r) {
			Player p = Auth(r);
			Game g = GameOf(r, "PVP", p);
			if (g.Status != "PENDING") {
				throw new ApiError(409, "This challenge is " + g.Status.ToLowerInvariant());
			}
			if (g.Entries[1].PlayerId == p.Id && !g.Accepted) {
				throw new ApiError(409, "This challenge was not accepted");
			}
			Submit(g, p, r.Int("score"));
			Entry host = g.Entries[0], guest = g.Entries[1];
			if (host.Played && guest.Played) {
				g.Status = "COMPLETED";
				if (host.Score == guest.Score) {
					foreach (Entry e in g.Entries) {
						e.Status = "DRAW";
						e.Win = g.Gems;
						PlayerById(e.PlayerId).Gems += g.Gems;
						PlayerById(e.PlayerId).Draws++;
					}
				} else {
					Entry winner = host.Score > guest.Score ? host : guest, loser = winner == host ? guest : host;
					winner.Status = "WIN";
					winner.Win = 2 * g.Gems;
					loser.Status = "LOSE";
					PlayerById(winner.PlayerId).Gems += winner.Win;
					PlayerById(winner.PlayerId).Wins++;
					PlayerById(loser.PlayerId).Losses++;
				}
			}
			return Ok(g.Id);
		}

		Dictionary<string, object> Incoming(Request r) {
			Player p = Auth(r);
			List<Game> waiting = games.FindAll(g => g.Type == "PVP" && g.Status == "PENDING" && g.Entries[1].PlayerId == p.Id && !g.Entries[1].Played);
			List<Game> page = Order(r, waiting, g => PlayerById(g.Entries[0].PlayerId).Name, g => LeaguePos(PlayerById(g.Entries[0].PlayerId), false), g => g.Date);
			return new Dictionary<string, object> { ["games"] = page.Select(g => (object)PvpJson(g, p)).ToList() };
		}

		Dictionary<string, object> FindNew(Request r) {
			Player p = Auth(r);
			List<Game> open = games.FindAll(g => g.Type == "TOURNAMENT" && g.Status == "PENDING" && g.Entries.Count < g.Size);
			open.Reverse();
			return new Dictionary<string, object> { ["games"] = Order(r, open, g => g.Name, g => g.Id, g => g.Date).Select(g => (object)ChallengeJson(g, p)).ToList() };
		}

		Dictionary<string, object> TournamentPlay(Request r) {
			Player p = Auth(r);
			Game g = GameOf(r, "TOURNAMENT", null);
			if (g.Entries.Exists(e => e.PlayerId == p.Id)) {
				throw new ApiError(409, "You have already entered " + g.Name);
			}
			if (g.Status != "PENDING" || g.Entries.Count >= g.Size) {
				throw new ApiError(409, g.Name + " is full");
			}
			Pay(p, g.Gems);
			g.Entries.Add(new Entry { PlayerId = p.Id, Role = "GUEST" });
			if (g.Entries.Count == g.Size) {
				OpenChallenge(g.Name, g.Size, g.Gems);
			}
			Dictionary<string, object> answer = ChallengeJson(g, p);
			answer["id"] = g.Id;
			return answer;
		}

		Reply TournamentScore(Request r) {
			Player p = Auth(r);
			Game g = GameOf(r, "TOURNAMENT", p);
			Submit(g, p, r.Int("score"));
			if (g.Entries.Count == g.Size && g.Entries.TrueForAll(e => e.Played)) {
				g.Status = "COMPLETED";
				foreach (Entry e in g.Entries) {
					bool first = Pos(g, e) == 1;
					e.Status = first ? "WIN" : "LOSE";
					e.Win = first ? g.Gems * g.Size : 0;
					PlayerById(e.PlayerId).Gems += e.Win;
					if (first) {
						PlayerById(e.PlayerId).Wins++;
					} else {
						PlayerById(e.PlayerId).Losses++;
					}
				}
			}
			return Ok(g.Id);
		}

		Dictionary<string, object> History(Request r) {
			Player p = Auth(r);
			List<Game> mine = games.FindAll(g => g.Type != "SINGLE" && g.Entries.Exists(e => e.PlayerId == p.Id));
			Func<Game, string> name = g => g.Type == "TOURNAMENT" ? g.Name : PlayerById(g.Entries.Find(e => e.PlayerId != p.Id).PlayerId).Name;
			List<Game> page = Order(r, mine, name, g => Pos(g, g.Entries.Find(e => e.PlayerId == p.Id)), g => g.Date);
			List<object> rows = page.Select(g => (object)new Dictionary<string, object> { [g.Type == "PVP" ? "pvp" : "tournament"] = g.Type == "PVP" ? PvpJson(g, p) : TournamentJson(g, p) }).ToList();
			return new Dictionary<string, object> { ["histories"] = rows };
		}

		Game NewGame(string type, string name, int size, int gems, string gemType) {
			Game g = new Game { Id = nextGameId++, Type = type, Name = name, Size = size, Gems = gems, GemType = gemType, Date = Clock() };
			games.Add(g);
			return g;
		}

		void OpenChallenge(string name, int size, int gems) {
			NewGame("TOURNAMENT", name, size, gems, "GEM");
		}

		/// <summary>The game named by the "game" field, of this type, with the player in it (when given).</summary>
		Game GameOf(Request r, string type, Player player) {
			int id = r.Int("game");
			Game g = games.Find(x => x.Id == id && x.Type == type);
			if (g == null || (player != null && !g.Entries.Exists(e => e.PlayerId == player.Id))) {
				throw new ApiError(404, "Unknown game " + id);
			}
			return g;
		}

		void Pay(Player p, int gems) {
			if (p.Gems < gems) {
				throw new ApiError(400, "Not enough gems: " + gems + " needed, " + p.Gems + " held");
			}
			p.Gems -= gems;
		}

		Entry Submit(Game g, Player p, int score) {
			Entry e = g.Entries.Find(x => x.PlayerId == p.Id);
			if (e.Played) {
				throw new ApiError(409, "A score was already submitted for game " + g.Id);
			}
			e.Played = true;
			e.Score = score;
			e.PlayedAt = Clock();
			scores.Add(new Score { PlayerId = p.Id, Value = score, At = e.PlayedAt });
			return e;
		}

		/// <summary>Place by score among the entries that have played (earlier first on a tie), 0 before playing.</summary>
		static int Pos(Game g, Entry e) {
			if (!e.Played) {
				return 0;
			}
			return g.Entries.Count(x => x.Played && (x.Score > e.Score || (x.Score == e.Score && x.PlayedAt < e.PlayedAt))) + 1;
		}

		#endregion

		#region Leagues and leaderboards

		Dictionary<string, object> AllLeague(Request r) {
			Auth(r);
			return new Dictionary<string, object> { ["leagues"] = leagues.Select(l => (object)new Dictionary<string, object> { ["name"] = l.Value, ["id"] = l.Key }).ToList() };
		}

		int LeagueId(Request r) {
			int id = r.Int("league");
			if (!leagues.Exists(l => l.Key == id)) {
				throw new ApiError(404, "Unknown league " + id);
			}
			return id;
		}

		List<object> FindLeague(Request r) {
			Player caller = Auth(r);
			int league = LeagueId(r), from = r.Int("fromLevel", 1), to = r.Int("toLevel", 100);
			List<Player> found = players.FindAll(x => x.LeagueId == league && x != caller && Level(x) >= from && Level(x) <= to);
			return Order(r, found, x => x.Name, x => LeaguePos(x, false), x => x.Created).Select(x => (object)PlayerJson(x, caller)).ToList();
		}

		List<object> Leaderboard(Request r) {
			Player caller = Auth(r);
			int league = LeagueId(r);
			DateTime now = Clock(), start, previous;
			switch (r.Get("type")) {
			case "DAILY": start = now.Date; previous = start.AddDays(-1); break;
			case "WEEKLY": start = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)); previous = start.AddDays(-7); break;
			case "MONTHLY": start = new DateTime(now.Year, now.Month, 1); previous = start.AddMonths(-1); break;
			case "LIFETIME": start = DateTime.MinValue; previous = DateTime.MinValue; break;
			default: throw new ApiError(400, "Unknown leaderboard type " + r.Get("type"));
			}
			List<int> current = Ranking(league, start, DateTime.MaxValue);
			List<int> before = Ranking(league, previous, start == DateTime.MinValue ? now.Date : start);
			List<Player> members = players.FindAll(x => x.LeagueId == league);
			return Order(r, members, x => x.Name, x => current.IndexOf(x.Id) + 1, x => x.Created).Select(x => {
				Dictionary<string, object> row = PlayerJson(x, caller);
				row["pos"] = current.IndexOf(x.Id) + 1;
				row["previousPos"] = before.IndexOf(x.Id) + 1;
				return (object)row;
			}).ToList();
		}

		/// <summary>The league's player ids by best score in [from, to), best first; no score ranks last, then by id.</summary>
		List<int> Ranking(int league, DateTime from, DateTime to) {
			return players.FindAll(x => x.LeagueId == league)
				.OrderByDescending(x => scores.Where(s => s.PlayerId == x.Id && s.At >= from && s.At < to).Select(s => (long)s.Value).DefaultIfEmpty(long.MinValue).Max())
				.ThenBy(x => x.Id).Select(x => x.Id).ToList();
		}

		/// <summary>The player's place in the league's lifetime leaderboard, now or as of today's start.</summary>
		int LeaguePos(Player p, bool previous) {
			return Ranking(p.LeagueId, DateTime.MinValue, previous ? Clock().Date : DateTime.MaxValue).IndexOf(p.Id) + 1;
		}

		#endregion

		#region Lists and JSON

		/// <summary>Sorts by the "order" asked (ORDER_BY_NAME, ORDER_BY_POS, ORDER_BY_DATE; "asc" True or False),
		/// then takes the page ("page" from 1, or "from" an offset; "length", 50 by default).</summary>
		static List<T> Order<T>(Request r, List<T> items, Func<T, string> name, Func<T, int> pos, Func<T, DateTime> date) {
			bool asc = !string.Equals(r.Get("asc"), "false", StringComparison.OrdinalIgnoreCase);
			IEnumerable<T> sorted = items;
			switch (r.Get("order")) {
			case "ORDER_BY_NAME": sorted = asc ? items.OrderBy(name, StringComparer.OrdinalIgnoreCase) : items.OrderByDescending(name, StringComparer.OrdinalIgnoreCase); break;
			case "ORDER_BY_POS": sorted = asc ? items.OrderBy(pos) : items.OrderByDescending(pos); break;
			case "ORDER_BY_DATE": sorted = asc ? items.OrderBy(date) : items.OrderByDescending(date); break;
			}
			int length = Math.Max(0, r.Int("length", 50));
			int skip = r.Has("from") ? r.Int("from") : (Math.Max(1, r.Int("page", 1)) - 1) * length;
			return sorted.Skip(Math.Max(0, skip)).Take(length).ToList();
		}

		static Reply Ok(int id) {
			return Reply.Json(new Dictionary<string, object> { ["status"] = "OK", ["id"] = id });
		}

		static string Date(DateTime d) {
			return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
		}

		int Level(Player p) {
			return Math.Min(100, 1 + scores.Count(s => s.PlayerId == p.Id) / 5);
		}

		/// <summary>A flat player record; isFriend is true when the caller follows this player.</summary>
		Dictionary<string, object> PlayerJson(Player p, Player caller) {
			List<int> own = scores.Where(s => s.PlayerId == p.Id).Select(s => s.Value).ToList();
			string league = leagues.Find(l => l.Key == p.LeagueId).Value;
			return new Dictionary<string, object> {
				["id"] = p.Id, ["name"] = p.Name, ["email"] = p.Email, ["level"] = Level(p),
				["gemCount"] = p.Gems, ["coinCount"] = p.Coins,
				["bestScore"] = own.Count > 0 ? own.Max() : 0, ["averageScore"] = own.Count > 0 ? Math.Round(own.Average(), 2) : 0.0,
				["winCount"] = p.Wins, ["loseCount"] = p.Losses, ["gameCount"] = own.Count,
				["record"] = p.Wins + "-" + p.Losses + "-" + p.Draws, ["roles"] = "ROLE_USER", ["log"] = p.Log,
				["refId"] = "PL" + p.Id.ToString("D6"), ["league"] = league,
				["pos"] = LeaguePos(p, false), ["previousPos"] = LeaguePos(p, true),
				["isFriend"] = caller.Follows.Contains(p.Id),
				["remainingHours"] = p.RemainingPlayedTime / 3600, ["remainingMinutes"] = p.RemainingPlayedTime % 3600 / 60,
				["playedTime"] = p.PlayedTime, ["remainingPlayedTime"] = p.RemainingPlayedTime
			};
		}

		Dictionary<string, object> GameJson(Game g) {
			return new Dictionary<string, object> {
				["id"] = g.Id, ["name"] = g.Name, ["type"] = g.Type, ["status"] = g.Status, ["size"] = g.Size,
				["current"] = g.Type == "PVP" ? (g.Accepted ? 2 : 1) : g.Entries.Count,
				["gemType"] = g.GemType, ["gems"] = g.Gems, ["date"] = Date(g.Date)
			};
		}

		Dictionary<string, object> EntryJson(Game g, Entry e, Player caller) {
			return new Dictionary<string, object> {
				["player"] = PlayerJson(PlayerById(e.PlayerId), caller), ["role"] = e.Role, ["status"] = e.Status,
				["score"] = e.Score, ["win"] = e.Win, ["pos"] = Pos(g, e)
			};
		}

		Dictionary<string, object> PvpJson(Game g, Player caller) {
			return new Dictionary<string, object> { ["game"] = GameJson(g), ["host"] = EntryJson(g, g.Entries[0], caller), ["guest"] = EntryJson(g, g.Entries[1], caller) };
		}

		Dictionary<string, object> TournamentJson(Game g, Player caller) {
			Dictionary<string, object> d = new Dictionary<string, object> { ["game"] = GameJson(g), ["guest"] = g.Entries.Select(e => (object)EntryJson(g, e, caller)).ToList() };
			Entry mine = g.Entries.Find(e => e.PlayerId == caller.Id);
			if (mine != null) {
				d["me"] = EntryJson(g, mine, caller);
			}
			return d;
		}

		Dictionary<string, object> ChallengeJson(Game g, Player caller) {
			return new Dictionary<string, object> { ["game"] = GameJson(g), ["guests"] = g.Entries.Select(e => (object)EntryJson(g, e, caller)).ToList() };
		}

		Dictionary<string, object> Advert(Request r) {
			int ad = ++adCount;
			return new Dictionary<string, object> { ["imageURL"] = r.BaseUrl + "/ads/image.png?ad=" + ad, ["navigateURL"] = r.BaseUrl + "/ads/visit?ad=" + ad };
		}

		#endregion
	}
}
