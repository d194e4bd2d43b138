/*
 * Holds a challenge game and its players as public fields, with nested ChallengeGame and Player
 * types for the game's settings and for each player's stats and standing.
 */
using System.Collections.Generic;

namespace PLChallengeGameDataObject
{
	public class PLChallengeGameData
	{		
		public ChallengeGame game;
		public List<Player> players;

		/// <summary>
		/// Both members start non-null, so callers can fill them straight away. The new game's
		/// fields keep their default values: null strings and zero numbers.
		/// </summary>
		public PLChallengeGameData()
		{
			this.game = new ChallengeGame();
			this.players = new List<Player>();
		}
		
		public class ChallengeGame
		{
			public string name;
			public string type;
			public string status;
			public int size;
			public int current;
			public string gemType;
			public int gems;
			public int id;
		}
		
		public class Player
		{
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
			public string role;
			public string status;
			public int score;
			public int win;
		}
	}
}
