using UnityEngine;
using System.Collections;
using System;

namespace PLHistoryDataObject {
	/// <summary>
	/// Holds one past match. Game, host and the other players always start as empty objects, so a
	/// field stays at its default when the server omitted that part.
	/// </summary>
	public class PLHistoryData {
		public class Game
		{
			public string name;
			public string type;
			public string status;
			public int size;
			public int current;
			public string gemType;
			public int gems;
			public DateTime date;
			public int id;
		}
		public class Player
		{
			public string email;
			public bool isFriend;
			public int bestScore;
			public int averageScore;
			public int level;
			public string ranking;
			public int winCount;
			public int loseCount;
			public int gameCount;
			public int coinCount;
			public int gemCount;
			public string record;
			public string role;
			public string status;
			public string roles;
			public int score;
			public int win;
			public string log;
			public int pos;
			public int id;
			public string refId;
			public string name;
		}
		/// <summary>
		/// Filled for both match kinds; only the tournament branch sets name.
		/// </summary>
		public Game game;
		/// <summary>
		/// Host and guest are set only for one-on-one matches; tournaments use guestList and me
		/// instead.
		/// </summary>
		public Player host;
		public Player guest;
		public Player me;
		/// <summary>
		/// Holds PLHistoryData.Player objects, in server order; empty unless a tournament had
		/// guests.
		/// </summary>
		public ArrayList guestList;
		public PLHistoryData() {
			game = new Game();
			host = new Player();
			guest = new Player();
			me = new Player();
			guestList = new ArrayList();
		}
	}
}
