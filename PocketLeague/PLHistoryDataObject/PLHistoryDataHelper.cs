/*
 * Turns nested IDictionary and IList trees of boxed values into PLHistoryData objects.
 * ParseHistoryDataArray walks a list and hands each element to ParseHistoryData. ParseHistoryData
 * reads one of two record shapes: a "pvp" block with a single host and guest, or a "tournament"
 * block with a list of guests plus a separate "me" entry. For each player entry it copies the
 * nested player map, derives a ranking label from the level, then copies the fields of the outer
 * entry. Numbers and dates go through ToString and then Parse, so they may arrive either as
 * strings or as boxed numbers.
 */
using UnityEngine;
using System.Collections;
using System;
using PLLeagueDataObject;
using System.Collections.Generic;

namespace PLHistoryDataObject {
	internal static class PLHistoryDataHelper {

		/// <summary>
		/// Only one branch runs. When a record has both "pvp" and "tournament", the tournament part
		/// is ignored, and when it has neither, the object comes back with nothing assigned. A
		/// required key that is absent yields null and the following ToString throws, so one
		/// malformed entry aborts the parse instead of leaving a partial record.
		/// </summary>
		public static PLHistoryData ParseHistoryData(IDictionary d) {
			// The game, host, guest, me and guestList members are written into directly, so they
			// must already exist once the constructor returns.
			PLHistoryData data = new PLHistoryData();

			if (d.Contains("pvp")) {
				IDictionary pvp = (IDictionary)d["pvp"];
				if (pvp.Contains("game")) {
					IDictionary game = (IDictionary)pvp["game"];
					data.game.type = game["type"].ToString();
					data.game.status = game["status"].ToString();
					// int.Parse works on the string form, so "8" and a boxed 8 both give 8, but
					// "8.0" throws FormatException; parsing also follows the current culture.
					data.game.size = int.Parse(game["size"].ToString());
					data.game.current = int.Parse(game["current"].ToString());
					data.game.gemType = game["gemType"].ToString();
					data.game.gems = int.Parse(game["gems"].ToString());
					// DateTime.Parse reads the text under the current thread culture, so an
					// ambiguous date string can be read differently on devices with different
					// locale settings.
					data.game.date = DateTime.Parse(game["date"].ToString());
					data.game.id = int.Parse(game["id"].ToString());
				}

				if (pvp.Contains("host")) {
					IDictionary host = (IDictionary)pvp["host"];
					IDictionary player = (IDictionary)host["player"];

					data.host.email = player["email"].ToString();
					// This is a direct cast, not a parse: the value must already be a boxed bool,
					// so a string "true" throws InvalidCastException.
					data.host.isFriend = (bool)player["isFriend"];
					data.host.bestScore = int.Parse(player["bestScore"].ToString());
					// The value is parsed as a float and then cast, which truncates toward zero:
					// "12.7" becomes 12 and "-3.5" becomes -3.
					data.host.averageScore = (int)float.Parse(player["averageScore"].ToString());
					// level is optional; when it is absent, the field keeps whatever value it had
					// before parsing, and the ranking below is computed from that value.
					if (player.Contains("level")) {
						data.host.level = int.Parse(player["level"].ToString());
					}

					// The thresholds are upper bounds checked in order, so each label covers a
					// half-open range: level 45 fails <40, passes <60 and becomes "professional".
					// A level above 100 matches no branch and leaves ranking unchanged, while
					// negative levels fall into "beginner".
					if (data.host.level < 10) {
						data.host.ranking = "beginner";
					} else if (data.host.level < 20) {
						data.host.ranking = "intermediate";
					} else if (data.host.level < 40) {
						data.host.ranking = "advanced";
					} else if (data.host.level < 60) {
						data.host.ranking = "professional";
					} else if (data.host.level < 80) {
						data.host.ranking = "world class";
					} else if (data.host.level < 100) {
						data.host.ranking = "superstar";
					} else if (data.host.level == 100) {
						data.host.ranking = "legend";
					}				

					data.host.winCount = int.Parse(player["winCount"].ToString());
					data.host.loseCount = int.Parse(player["loseCount"].ToString());
					data.host.gameCount = int.Parse(player["gameCount"].ToString());
					data.host.coinCount = int.Parse(player["coinCount"].ToString());
					data.host.gemCount = int.Parse(player["gemCount"].ToString());
					// record is optional and stays unset when missing.
					if (player.Contains("record")) {
						data.host.record = player["record"].ToString();
					}
					data.host.roles = player["roles"].ToString();
					data.host.log =player["log"].ToString();
					data.host.id = int.Parse(player["id"].ToString());
					data.host.refId = player["refId"].ToString();
					data.host.name = player["name"].ToString();

					// These four fields are read from the outer host entry rather than from the
					// nested player map.
					data.host.role = host["role"].ToString();
					data.host.status = host["status"].ToString();
					data.host.score = int.Parse(host["score"].ToString());
					data.host.win = int.Parse(host["win"].ToString());
				}

				if (pvp.Contains("guest")) {
					IDictionary guest = (IDictionary)pvp["guest"];
					IDictionary player = (IDictionary)guest["player"];

					// The guest block uses the same reading and ranking rules as the host block
					// above, so the two copies must be kept in step when a field is added.
					data.guest.email = player["email"].ToString();
					data.guest.isFriend = (bool)player["isFriend"];
					data.guest.bestScore = int.Parse(player["bestScore"].ToString());
					data.guest.averageScore = (int)float.Parse(player["averageScore"].ToString());
					if (player.Contains("level")) {
						data.guest.level = int.Parse(player["level"].ToString());
					}

					if (data.guest.level < 10) {
						data.guest.ranking = "beginner";
					} else if (data.guest.level < 20) {
						data.guest.ranking = "intermediate";
					} else if (data.guest.level < 40) {
						data.guest.ranking = "advanced";
					} else if (data.guest.level < 60) {
						data.guest.ranking = "professional";
					} else if (data.guest.level < 80) {
						data.guest.ranking = "world class";
					} else if (data.guest.level < 100) {
						data.guest.ranking = "superstar";
					} else if (data.guest.level == 100) {
						data.guest.ranking = "legend";
					}

					data.guest.winCount = int.Parse(player["winCount"].ToString());
					data.guest.loseCount = int.Parse(player["loseCount"].ToString());
					data.guest.gameCount = int.Parse(player["gameCount"].ToString());
					data.guest.coinCount = int.Parse(player["coinCount"].ToString());
					data.guest.gemCount = int.Parse(player["gemCount"].ToString());
					if (player.Contains("record")) {
						data.guest.record = player["record"].ToString();
					}
					data.guest.roles = player["roles"].ToString();
					data.guest.log =player["log"].ToString();
					data.guest.id = int.Parse(player["id"].ToString());
					data.guest.refId = player["refId"].ToString();
					data.guest.name = player["name"].ToString();
					
					data.guest.role = guest["role"].ToString();
					data.guest.status = guest["status"].ToString();
					data.guest.score = int.Parse(guest["score"].ToString());
					data.guest.win = int.Parse(guest["win"].ToString());
				}
			} else if (d.Contains("tournament")) {
				IDictionary tournament = (IDictionary)d["tournament"];
				if (tournament.Contains("game")) {
					IDictionary game = (IDictionary)tournament["game"];

					// Only the tournament game reads an optional name; the other fields match the
					// pvp game block.
					if (game.Contains("name")) {
						data.game.name = game["name"].ToString();
					}

					data.game.type = game["type"].ToString();
					data.game.status = game["status"].ToString();
					data.game.size = int.Parse(game["size"].ToString());
					data.game.current = int.Parse(game["current"].ToString());
					data.game.gemType = game["gemType"].ToString();
					data.game.gems = int.Parse(game["gems"].ToString());
					data.game.date = DateTime.Parse(game["date"].ToString());
					data.game.id = int.Parse(game["id"].ToString());
				}

				if (tournament.Contains("guest")) {
					// Here guest is a list rather than a single map. Each element becomes a fresh
					// Player appended to guestList in input order, and an empty list adds nothing.
					IList guests = (IList)tournament["guest"];
					for (int i = 0; i < guests.Count; i++) {
						PLHistoryData.Player p = new PLHistoryData.Player();
						IDictionary guest = (IDictionary)guests[i];
						IDictionary player = (IDictionary)guest["player"];
						
						p.email = player["email"].ToString();
						p.isFriend = (bool)player["isFriend"];
						p.bestScore = int.Parse(player["bestScore"].ToString());
						p.averageScore = (int)float.Parse(player["averageScore"].ToString());
						if (player.Contains("level")) {
							p.level = int.Parse(player["level"].ToString());
						}
						
						if (p.level < 10) {
							p.ranking = "beginner";
						} else if (p.level < 20) {
							p.ranking = "intermediate";
						} else if (p.level < 40) {
							p.ranking = "advanced";
						} else if (p.level < 60) {
							p.ranking = "professional";
						} else if (p.level < 80) {
							p.ranking = "world class";
						} else if (p.level < 100) {
							p.ranking = "superstar";
						} else if (p.level == 100) {
							p.ranking = "legend";
						}
						
						p.winCount = int.Parse(player["winCount"].ToString());
						p.loseCount = int.Parse(player["loseCount"].ToString());
						p.gameCount = int.Parse(player["gameCount"].ToString());
						p.coinCount = int.Parse(player["coinCount"].ToString());
						p.gemCount = int.Parse(player["gemCount"].ToString());
						if (player.Contains("record")) {
							p.record = player["record"].ToString();
						}
						p.roles = player["roles"].ToString();
						p.log = player["log"].ToString();
						p.id = int.Parse(player["id"].ToString());
						p.refId = player["refId"].ToString();
						p.name = player["name"].ToString();
						
						p.role = guest["role"].ToString();
						p.status = guest["status"].ToString();
						p.score = int.Parse(guest["score"].ToString());
						p.win = int.Parse(guest["win"].ToString());
						data.guestList.Add(p);
					}
				}


				// The "me" entry has the same shape as a guest entry and additionally requires
				// "pos".
				if (tournament.Contains("me")) {
					IDictionary guest = (IDictionary)tournament["me"];
					IDictionary player = (IDictionary)guest["player"];
					
					data.me.email = player["email"].ToString();
					data.me.isFriend = (bool)player["isFriend"];
					data.me.bestScore = int.Parse(player["bestScore"].ToString());
					data.me.averageScore = (int)float.Parse(player["averageScore"].ToString());
					if (player.Contains("level")) {
						data.me.level = int.Parse(player["level"].ToString());
					}
					
					if (data.me.level < 10) {
						data.me.ranking = "beginner";
					} else if (data.me.level < 20) {
						data.me.ranking = "intermediate";
					} else if (data.me.level < 40) {
						data.me.ranking = "advanced";
					} else if (data.me.level < 60) {
						data.me.ranking = "professional";
					} else if (data.me.level < 80) {
						data.me.ranking = "world class";
					} else if (data.me.level < 100) {
						data.me.ranking = "superstar";
					} else if (data.me.level == 100) {
						data.me.ranking = "legend";
					}
					
					data.me.winCount = int.Parse(player["winCount"].ToString());
					data.me.loseCount = int.Parse(player["loseCount"].ToString());
					data.me.gameCount = int.Parse(player["gameCount"].ToString());
					data.me.coinCount = int.Parse(player["coinCount"].ToString());
					data.me.gemCount = int.Parse(player["gemCount"].ToString());
					if (player.Contains("record")) {
						data.me.record = player["record"].ToString();
					}
					data.me.roles = player["roles"].ToString();
					data.me.log = player["log"].ToString();
					data.me.id = int.Parse(player["id"].ToString());
					data.me.refId = player["refId"].ToString();
					data.me.name = player["name"].ToString();
					
					data.me.role = guest["role"].ToString();
					data.me.status = guest["status"].ToString();
					data.me.score = int.Parse(guest["score"].ToString());
					data.me.win = int.Parse(guest["win"].ToString());
					// pos is read only for this entry; the guest entries in the list don't read
					// it.
					data.me.pos = int.Parse(guest["pos"].ToString());
				}
			}

			return data;
		}

		/// <summary>
		/// Each element must be a dictionary; a wrong element type or any parse failure throws, and
		/// no partial list is returned.
		/// </summary>
		public static List<PLHistoryData> ParseHistoryDataArray(IList inputGames) {
			List<PLHistoryData> outputGames = new List<PLHistoryData>();
			
			for(int i = 0; i < inputGames.Count; i++) {			
				outputGames.Add(ParseHistoryData((IDictionary)inputGames[i]));
			}
			
			return outputGames;
		}
	}
}
