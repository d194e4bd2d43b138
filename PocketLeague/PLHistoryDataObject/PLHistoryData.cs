using System;
using System.Collections.Generic;

namespace PLHistoryDataObject
{
    /// <summary>
    /// Holds one past match. guestList and me are allocated here, so they are empty or default
    /// rather than null until filled. Game, host and the other players always start as empty
    /// objects, so a field stays at its default when the server omitted that part.
    /// </summary>
    public class PLHistoryData
    {
        /// <summary>
        /// Filled for both match kinds; only the tournament branch sets name.
        /// </summary>
        public Game         game;
        /// <summary>
        /// Host and guest are set only for one-on-one matches; tournaments use guestList and me
        /// instead.
        /// </summary>
        public Player       host;
        public Player       guest;
        /// <summary>
        /// Holds PLHistoryData.Player objects, in server order; empty unless a tournament had
        /// guests.
        /// </summary>
        public List<Player> guestList;
        public Player       me;

        public PLHistoryData()
        {
            game            = new Game();
            host            = new Player();
            guest           = new Player();
            guestList       = new List<Player>();   
            me              = new Player();
        }

        public class Game
        {
            public string   name;
            public string   type;
            public string   status;
            public int      size;
            public int      current;
            public string   gemType;
            public int      gems;
            /// <summary>
            /// Left at the default DateTime until something assigns it.
            /// </summary>
            public DateTime date;
            public int      id;
        }

        public class Player
        {
			public string   email;
			public bool     isFriend;
			public int      bestScore;
			public int      averageScore;
            public int      level;
            public string   ranking;
            public int      winCount;
            public int      loseCount;
            /// <summary>
            /// No parser shown here sets this, so it stays 0.
            /// </summary>
            public int      drawCount;
			public int      gameCount;
			public int      coinCount;
			public int      gemCount;
			public string   record;            
			public string   roles;
			public string   log;
			public int      id;
			public string   refId;
			public string   name;
            public string   role;
            public string   status;
            public int      score;
            public int      win;
            public int      pos;
        }      
    }
}
