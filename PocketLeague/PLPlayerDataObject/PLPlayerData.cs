/*
 * Turns JSON player records into PLPlayerData objects. ParsePlayerDataJSON deserializes one JSON
 * object string with MiniJSON. ParsePlayerDataArray takes a list that has already been
 * deserialized. CurrentUser parses the string stored under the "currentUser" PlayerPrefs key. All
 * three paths end in CreatePlayerDataFromDict. That method copies only the keys that are present,
 * so absent fields keep their defaults, and then derives the ranking text from level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

using System;

namespace PLPlayerDataObject
{
	/// <summary>
	/// Plain data holder filled by PLPlayerDataHelper. A field whose key is missing from the input
	/// keeps 0, false or null.
	/// </summary>
	public class PLPlayerData
	{
		public int remainingHours;
		public int remainingMinutes;
		public int remainingPlayedTime;
		public int playedTime;
		
		public string email;
		
		public bool isFriend;
		
		public int bestScore;
		public int averageScore;
		
		public int pos;
		public int previousPos;
		
		public int level;
		public string ranking;
		public int winCount;
		public int loseCount;
		public int drawCount;
		public int gameCount;
		
		public int coinCount;
		public int gemCount;
		
		public string record;
		
		public string roles;
		
		public string log;
		
		public int id;
		public string refId;
		public string name;
		public string leagueName;
		public int leaguePos;
		
	}

	static internal class PLPlayerDataHelper
	{
		/// <summary>
		/// Each element must be an IDictionary, or the cast throws InvalidCastException. An empty
		/// input list gives an empty result list.
		/// </summary>
		static public List<PLPlayerData> ParsePlayerDataArray(IList inputPlayers){
			List<PLPlayerData> playerDataList = new List<PLPlayerData>();
			
			for (int i = 0; i < inputPlayers.Count; i++)
			{
				IDictionary dict = (IDictionary) inputPlayers[i];
				
				playerDataList.Add(CreatePlayerDataFromDict(dict));
			}
			
			return playerDataList;
		}
		
		/// <summary>
		/// Returns null when nothing has been stored under "currentUser". Otherwise the stored
		/// string goes through the same parsing as ParsePlayerDataJSON.
		/// </summary>
		static public PLPlayerData CurrentUser(){
			if (PlayerPrefs.HasKey("currentUser")) {
				string playerDataJSON = PlayerPrefs.GetString("currentUser");
				return ParsePlayerDataJSON(playerDataJSON);
			}
			return null;
		}
		
		/// <summary>
		/// The cast throws if the top-level JSON value is an array or a scalar rather than an
		/// object.
		/// </summary>
		static public PLPlayerData ParsePlayerDataJSON(string json){
			IDictionary dict = (IDictionary) Json.Deserialize(json);
			
			return CreatePlayerDataFromDict(dict);
		}
		
		/// <summary>
		/// Integer fields go through ToString and then Int32.Parse, so a number the deserializer
		/// returns as a long 42 or a string "42" both end up as int 42. A fractional value such as
		/// 3.5 makes Int32.Parse throw FormatException.
		/// </summary>
		static private PLPlayerData CreatePlayerDataFromDict(IDictionary d){
			PLPlayerData playerData = new PLPlayerData();
			
			if (d.Contains("remainingHours")) {
				playerData.remainingHours = Int32.Parse(d["remainingHours"].ToString());
			}
			if (d.Contains("remainingMinutes")) {
				playerData.remainingMinutes = Int32.Parse(d["remainingMinutes"].ToString());
			}
			
			if (d.Contains("playedTime")) {
				playerData.playedTime = Int32.Parse(d["playedTime"].ToString());
			}
			if (d.Contains("remainingPlayedTime")) {
				playerData.remainingPlayedTime = Int32.Parse(d["remainingPlayedTime"].ToString());
			}
			
			if (d.Contains("email")) {
				playerData.email = d["email"].ToString();
			}
			
			if (d.Contains("isFriend")) {
				// This is a direct unbox, so the value must be a JSON boolean. A string such as
				// "true" throws InvalidCastException.
				playerData.isFriend = (bool) d["isFriend"];
			}
			
			if (d.Contains("bestScore")) {
				// Scores may be fractional, so they are parsed as float and then rounded.
				// Mathf.RoundToInt sends halves to the even neighbour, so 72.5 becomes 72 and 73.5
				// becomes 74.
				playerData.bestScore = Mathf.RoundToInt(float.Parse(d["bestScore"].ToString()));
			}
			if (d.Contains("averageScore")) {
				playerData.averageScore = Mathf.RoundToInt(float.Parse(d["averageScore"].ToString()));
			}
			
			// The same "pos" key is read again further down into leaguePos, so both fields always
			// hold the same value.
			if (d.Contains("pos")) {
				playerData.pos = Int32.Parse(d["pos"].ToString());
			}
			if (d.Contains("previousPos")) {
				playerData.previousPos = Int32.Parse(d["previousPos"].ToString());
			}
			
			if (d.Contains("level")) {
				playerData.level = Int32.Parse(d["level"].ToString());
			}
			if (d.Contains("winCount")) {
				playerData.winCount = Int32.Parse(d["winCount"].ToString());
			}
			if (d.Contains("loseCount")) {
				playerData.loseCount = Int32.Parse(d["loseCount"].ToString());
			}
			if (d.Contains("drawCount")) {
				playerData.drawCount = Int32.Parse(d["drawCount"].ToString());
			}
			if (d.Contains("gameCount")) {
				playerData.gameCount = Int32.Parse(d["gameCount"].ToString());
			}
			
			if (d.Contains("coinCount")) {
				playerData.coinCount = Int32.Parse(d["coinCount"].ToString());
			}
			if (d.Contains("gemCount")) {
				playerData.gemCount = Int32.Parse(d["gemCount"].ToString());
			}
			
			if (d.Contains("record")) {
				playerData.record = d["record"].ToString();
			}
			
			if (d.Contains("roles")) {
				playerData.roles = d["roles"].ToString();
			}
			
			if (d.Contains("log")) {
				playerData.log = d["log"].ToString();
			}
			
			if (d.Contains("id")) {
				playerData.id = Int32.Parse(d["id"].ToString());
			}
			if (d.Contains("refId")) {
				playerData.refId = d["refId"].ToString();
			}
			if (d.Contains("name")) {
				playerData.name = d["name"].ToString();
			}
			// The JSON key here is "league", not "leagueName".
			if (d.Contains("league")) {
				playerData.leagueName = d["league"].ToString();
			}
			if (d.Contains("pos")) {
				playerData.leaguePos = Int32.Parse(d["pos"].ToString());
			}
			
			// Maps level to a band: 0–9 beginner, 10–19 intermediate, 20–39 advanced, 40–59
			// professional, 60–79 world class, 80–99 superstar, exactly 100 legend. For example,
			// level 45 gives "professional". A negative level gives "beginner", and a level above
			// 100 leaves ranking null.
			if (playerData.level < 10) {
				playerData.ranking = "beginner";
			} else if (playerData.level < 20) {
				playerData.ranking = "intermediate";
			} else if (playerData.level < 40) {
				playerData.ranking = "advanced";
			} else if (playerData.level < 60) {
				playerData.ranking = "professional";
			} else if (playerData.level < 80) {
				playerData.ranking = "world class";
			} else if (playerData.level < 100) {
				playerData.ranking = "superstar";
			} else if (playerData.level == 100) {
				playerData.ranking = "legend";
			}
			
			return playerData;
		}
	}
}
