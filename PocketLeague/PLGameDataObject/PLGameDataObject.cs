/*
 * Defines PLGameData, a two-player match record holding one game, a host and a guest, and
 * PLGameDataHelper, which fills it from a decoded key/value tree such as parsed JSON.
 * ParseGameData reads one tree, and ParseGameDataArray repeats the same steps for each element of
 * a list. The "host" and "guest" keys each hold a wrapper: a "player" profile dictionary plus
 * per-match role, status, score and win. When both keys are missing, the tree itself is read as a
 * flat player profile into guest. Each player's ranking label is derived from the level after the
 * optional level is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PLGameDataObject
{
    /// <summary>
    /// All three members are created in the constructor, so code can write into them without null
    /// checks. Any part the input omits stays at its field defaults.
    /// </summary>
    public class PLGameData
    {
        public Game         game;
        public Player       host;
        public Player       guest;            

        /// <summary>
        /// Creates empty game, host and guest objects. The parsers rely on this, because they
        /// assign into these objects without creating them.
        /// </summary>
        public PLGameData()
        {
            game            = new Game();
            host            = new Player();
            guest           = new Player();           
        }

        /// <summary>
        /// Fields of the match itself, filled from the "game" dictionary. They stay at 0 or null
        /// when that key is absent.
        /// </summary>
        public class Game
        {
            public string   type;
            public string   status;
            public int      size;
            public int      current;
            public string   gemType;
            public int      gems;            
            public int      id;
        }

        /// <summary>
        /// One participant. Fields start at the language defaults of 0, false or null, and keep
        /// them when the matching optional key is absent.
        /// </summary>
        public class Player
        {
			public string   email;
			public bool     isFriend;
			public int      bestScore;
			/// <summary>
			/// A whole number truncated toward zero from the parsed float, so "12.7" is stored as
			/// 12.
			/// </summary>
			public int      averageScore;     
            /// <summary>
            /// pos and previousPos are optional in the input and stay 0 when absent.
            /// </summary>
            public int      pos;
            public int      previousPos;
            /// <summary>
            /// Optional in the input. It is 0 when absent, which the parsers rank as "beginner".
            /// </summary>
            public int      level;
            /// <summary>
            /// Derived by the parsers from level, not read from the input. It stays null when level
            /// is above 100.
            /// </summary>
            public string   ranking;
            public int      winCount;
            public int      loseCount;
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

            // update
            public string   role;
            /// <summary>
            /// status, along with role, score and win, is taken from the host or guest wrapper
            /// entry rather than its "player" dictionary. All four stay at their defaults in the
            /// flat-profile case.
            /// </summary>
            public string   status;
            public int      score;
            public int      win;
        }      
    }

    /// <summary>
    /// Has no fields. The two methods only read their input and return new objects, so calls share
    /// no state.
    /// </summary>
    static class PLGameDataHelper
    {
        /// <summary>
        /// Reads one match from d into a new PLGameData in four steps: game, host, guest, then the
        /// flat-profile fallback when neither host nor guest is present. Per IDictionary, a missing
        /// required key reads as null and its ToString throws NullReferenceException, while a
        /// non-integer string makes int.Parse throw FormatException. Either way the exception
        /// leaves the method and no object is returned.
        /// </summary>
        public static PLGameData ParseGameData(IDictionary d)
        {    
            PLGameData v_gameData = new PLGameData();            

            // Optional; without it the game fields keep their defaults, so for example id stays 0.
            if (d.Contains("game") == true)
            {
                IDictionary v_game = (IDictionary)d["game"];
                v_gameData.game.type    = v_game["type"].ToString();
                v_gameData.game.status  = v_game["status"].ToString();
                // Read through ToString and then int.Parse, so a boxed 4 and the string "4" both
                // give 4, while "4.0" throws.
                v_gameData.game.size    = int.Parse( v_game["size"].ToString() );
                v_gameData.game.current = int.Parse( v_game["current"].ToString() );
                v_gameData.game.gemType = v_game["gemType"].ToString();
                v_gameData.game.gems    = int.Parse( v_game["gems"].ToString() );
                v_gameData.game.id      = int.Parse( v_game["id"].ToString() );                    
            }

            // host
            if (d.Contains("host") == true)
            {
                // The host entry is a wrapper: profile fields come from its "player" dictionary,
                // and per-match fields from the wrapper itself.
                IDictionary v_challenger = (IDictionary)d["host"];
                IDictionary v_host = (IDictionary)v_challenger["player"];
                v_gameData.host.email      = v_host["email"].ToString();
                // This is an unboxing cast, so the value must be a boxed bool; the string "false"
                // throws InvalidCastException.
                v_gameData.host.isFriend   = (bool)v_host["isFriend"];
                v_gameData.host.bestScore  = int.Parse( v_host["bestScore"].ToString() );
                // Parsed as a float and then truncated toward zero, so "7.8" becomes 7 and "-0.5"
                // becomes 0.
                v_gameData.host.averageScore   = (int)( float.Parse( v_host["averageScore"].ToString() ) );
                if (v_host.Contains("pos") == true)
                {
                    v_gameData.host.pos = int.Parse( v_host["pos"].ToString() );
                }

                if (v_host.Contains("previousPos") == true)
                {
                    v_gameData.host.previousPos = int.Parse( v_host["previousPos"].ToString() );
                }

                // This must run before the ranking chain, which reads level. Without the key,
                // level stays 0 and ranks "beginner".
                if (v_host.Contains("level") == true)
                {
                    v_gameData.host.level  = int.Parse( v_host["level"].ToString() );
                }

                // The bands are half-open: below 10 is "beginner", 10 to 19 "intermediate", 20 to
                // 39 "advanced", 40 to 59 "professional", 60 to 79 "world class" and 80 to 99
                // "superstar". For example, level 40 fails the first three tests and stops at
                // "professional".
                if (v_gameData.host.level < 10)
                {
                    v_gameData.host.ranking = "beginner";
                }
                else if (v_gameData.host.level < 20)
                {
                    v_gameData.host.ranking = "intermediate";
                }
                else if (v_gameData.host.level < 40)
                {
                    v_gameData.host.ranking = "advanced";
                }
                else if (v_gameData.host.level < 60)
                {
                    v_gameData.host.ranking = "professional";
                }
                else if (v_gameData.host.level < 80)
                {
                    v_gameData.host.ranking = "world class";
                }
                else if (v_gameData.host.level < 100)
                {
                    v_gameData.host.ranking = "superstar";
                }
                else if (v_gameData.host.level == 100)
                {
                    // Only exactly 100 gives "legend"; any higher level matches no branch, and
                    // ranking stays null.
                    v_gameData.host.ranking = "legend";
                }

                // Unlike pos, previousPos, level and record, these counters are required in a host
                // entry.
                v_gameData.host.winCount       = int.Parse( v_host["winCount"].ToString() );
                v_gameData.host.loseCount      = int.Parse( v_host["loseCount"].ToString() );
                v_gameData.host.gameCount      = int.Parse( v_host["gameCount"].ToString() );
                v_gameData.host.coinCount      = int.Parse( v_host["coinCount"].ToString() );
                v_gameData.host.gemCount       = int.Parse( v_host["gemCount"].ToString() );                        
                if (v_host.Contains("record") == true)
                {
                    v_gameData.host.record     = v_host["record"].ToString();
                }
                v_gameData.host.roles          = v_host["roles"].ToString();
                v_gameData.host.log            = v_host["log"].ToString();
                v_gameData.host.id             = int.Parse( v_host["id"].ToString() );
                v_gameData.host.refId          = v_host["refId"].ToString();
                v_gameData.host.name           = v_host["name"].ToString();

                // Per-match fields, read from the wrapper rather than the "player" dictionary.
                v_gameData.host.role           = v_challenger["role"].ToString();
                v_gameData.host.status         = v_challenger["status"].ToString();
                v_gameData.host.score          = int.Parse( v_challenger["score"].ToString() );
                v_gameData.host.win            = int.Parse( v_challenger["win"].ToString() );                    
            }

            //guest
            if (d.Contains("guest") == true)
            {
                // The guest entry follows the same layout and rules as the host entry, written
                // into guest.
                IDictionary v_challenger = (IDictionary)d["guest"];
                IDictionary v_guest = (IDictionary)v_challenger["player"];
                v_gameData.guest.email     = v_guest["email"].ToString();
                v_gameData.guest.isFriend  = (bool)v_guest["isFriend"];
                v_gameData.guest.bestScore = int.Parse( v_guest["bestScore"].ToString() );
                // Truncated toward zero, as for the host.
                v_gameData.guest.averageScore  = (int)( float.Parse( v_guest["averageScore"].ToString() ) );
                if (v_guest.Contains("pos") == true)
                {
                    v_gameData.guest.pos = int.Parse( v_guest["pos"].ToString() );
                }

                if (v_guest.Contains("previousPos") == true)
                {
                    v_gameData.guest.previousPos = int.Parse( v_guest["previousPos"].ToString() );
                }

                if (v_guest.Contains("level") == true)
                {
                    v_gameData.guest.level  = int.Parse( v_guest["level"].ToString() );
                }

                if (v_gameData.guest.level < 10)
                {
                    v_gameData.guest.ranking = "beginner";
                }
                else if (v_gameData.guest.level < 20)
                {
                    v_gameData.guest.ranking = "intermediate";
                }
                else if (v_gameData.guest.level < 40)
                {
                    v_gameData.guest.ranking = "advanced";
                }
                else if (v_gameData.guest.level < 60)
                {
                    v_gameData.guest.ranking = "professional";
                }
                else if (v_gameData.guest.level < 80)
                {
                    v_gameData.guest.ranking = "world class";
                }
                else if (v_gameData.guest.level < 100)
                {
                    v_gameData.guest.ranking = "superstar";
                }
                else if (v_gameData.guest.level == 100)
                {
                    v_gameData.guest.ranking = "legend";
                }

                // The counters are required here, unlike the flat-profile case below, where
                // coinCount and gemCount are optional.
                v_gameData.guest.winCount      = int.Parse( v_guest["winCount"].ToString() );
                v_gameData.guest.loseCount     = int.Parse( v_guest["loseCount"].ToString() );
                v_gameData.guest.gameCount     = int.Parse( v_guest["gameCount"].ToString() );
                v_gameData.guest.coinCount     = int.Parse( v_guest["coinCount"].ToString() );
                v_gameData.guest.gemCount      = int.Parse( v_guest["gemCount"].ToString() );                        
                if (v_guest.Contains("record") == true)
                {
                    v_gameData.guest.record    = v_guest["record"].ToString();
                }
                v_gameData.guest.roles         = v_guest["roles"].ToString();
                v_gameData.guest.log           = v_guest["log"].ToString();
                v_gameData.guest.id            = int.Parse( v_guest["id"].ToString() );
                v_gameData.guest.refId         = v_guest["refId"].ToString();
                v_gameData.guest.name          = v_guest["name"].ToString();

                // Per-match fields from the guest wrapper.
                v_gameData.guest.role          = v_challenger["role"].ToString();
                v_gameData.guest.status        = v_challenger["status"].ToString();
                v_gameData.guest.score         = int.Parse( v_challenger["score"].ToString() );
                v_gameData.guest.win           = int.Parse( v_challenger["win"].ToString() );                    
            }

            //logoutUser
            if (d.Contains("host") == false && d.Contains("guest") == false)
            {
                // Reached only when d has neither "host" nor "guest". d itself is then a flat
                // profile written into guest with no wrapper, so role, status, score, win, email,
                // isFriend, roles and log are not read and stay at their defaults. A d holding
                // only "game" lands here too and throws on the missing bestScore.
                v_gameData.guest.bestScore = int.Parse( d["bestScore"].ToString() );
                // The same truncation as above applies, so "3.5" gives 3.
                v_gameData.guest.averageScore  = (int)( float.Parse( d["averageScore"].ToString() ) );
                if (d.Contains("pos") == true)
                {
                    v_gameData.guest.pos = int.Parse( d["pos"].ToString() );
                }

                if (d.Contains("previousPos") == true)
                {
                    v_gameData.guest.previousPos = int.Parse( d["previousPos"].ToString() );
                }

                if (d.Contains("level") == true)
                {
                    // Set before the ranking chain, so the band reflects this value.
                    v_gameData.guest.level  = int.Parse( d["level"].ToString() );
                }
                
                // The same bands as for host and guest.
                if (v_gameData.guest.level < 10)
                {
                    v_gameData.guest.ranking = "beginner";
                }
                else if (v_gameData.guest.level < 20)
                {
                    v_gameData.guest.ranking = "intermediate";
                }
                else if (v_gameData.guest.level < 40)
                {
                    v_gameData.guest.ranking = "advanced";
                }
                else if (v_gameData.guest.level < 60)
                {
                    v_gameData.guest.ranking = "professional";
                }
                else if (v_gameData.guest.level < 80)
                {
                    v_gameData.guest.ranking = "world class";
                }
                else if (v_gameData.guest.level < 100)
                {
                    v_gameData.guest.ranking = "superstar";
                }
                else if (v_gameData.guest.level == 100)
                {
                    // A level above 100 leaves ranking null.
                    v_gameData.guest.ranking = "legend";
                }

                v_gameData.guest.winCount      = int.Parse( d["winCount"].ToString() );
                v_gameData.guest.loseCount     = int.Parse( d["loseCount"].ToString() );
                v_gameData.guest.gameCount     = int.Parse( d["gameCount"].ToString() );
                // coinCount and gemCount are optional in this flat profile and stay 0 when absent.
                if (d.Contains("coinCount") == true)
                {
                    v_gameData.guest.coinCount     = int.Parse( d["coinCount"].ToString() );  
                }

                if (d.Contains("gemCount") == true)
                {
                    v_gameData.guest.gemCount      = int.Parse( d["gemCount"].ToString() );
                }
                
                if (d.Contains("record") == true)
                {
                    v_gameData.guest.record    = d["record"].ToString();
                }
                // id, refId and name are required here, and the call throws when one is missing.
                v_gameData.guest.id            = int.Parse( d["id"].ToString() );
                v_gameData.guest.refId         = d["refId"].ToString();
                v_gameData.guest.name          = d["name"].ToString();
            }

            // Host and guest are always non-null objects, so a caller cannot use null to tell
            // which parts were in the input; untouched parts hold their defaults.
            return v_gameData;
        }   

        /// <summary>
        /// Builds one PLGameData per element with the same key rules as ParseGameData, keeping
        /// input order. The steps are a separate copy of ParseGameData's body, so a key added to
        /// one is not read by the other.
        /// </summary>
        public static List<PLGameData> ParseGameDataArray(IList inputGames)
        {
            List<PLGameData> v_gameDataArray = new List<PLGameData>();          

            // An empty list returns an empty result. An exception on any element ends the call,
            // and the items built so far are lost.
            for (int i=0; i<inputGames.Count; i++)
            {
                // Each element must be a dictionary; any other value throws InvalidCastException
                // at this cast.
                IDictionary d = (IDictionary)inputGames[i];
                PLGameData v_gameData = new PLGameData();

                // Optional, as in ParseGameData.
                if (d.Contains("game") == true)
                {
                    IDictionary v_game = (IDictionary)d["game"];
                    v_gameData.game.type    = v_game["type"].ToString();
                    v_gameData.game.status  = v_game["status"].ToString();
                    v_gameData.game.size    = int.Parse( v_game["size"].ToString() );
                    v_gameData.game.current = int.Parse( v_game["current"].ToString() );
                    v_gameData.game.gemType = v_game["gemType"].ToString();
                    v_gameData.game.gems    = int.Parse( v_game["gems"].ToString() );
                    v_gameData.game.id      = int.Parse( v_game["id"].ToString() );                    
                }

                // host
                if (d.Contains("host") == true)
                {
                    // The host wrapper: profile from "player", per-match fields from the wrapper.
                    IDictionary v_challenger = (IDictionary)d["host"];
                    IDictionary v_host = (IDictionary)v_challenger["player"];
                    v_gameData.host.email      = v_host["email"].ToString();
                    v_gameData.host.isFriend   = (bool)v_host["isFriend"];
                    v_gameData.host.bestScore  = int.Parse( v_host["bestScore"].ToString() );
                    // Truncated toward zero, so "9.99" gives 9.
                    v_gameData.host.averageScore   = (int)( float.Parse( v_host["averageScore"].ToString() ) );
                    if (v_host.Contains("pos") == true)
                    {
                        v_gameData.host.pos = int.Parse( v_host["pos"].ToString() );
                    }

                    if (v_host.Contains("previousPos") == true)
                    {
                        v_gameData.host.previousPos = int.Parse( v_host["previousPos"].ToString() );
                    }

                    if (v_host.Contains("level") == true)
                    {
                        v_gameData.host.level  = int.Parse( v_host["level"].ToString() );
                    }

                    // The same bands as in ParseGameData, so level 80 gives "superstar" and 100
                    // gives "legend".
                    if (v_gameData.host.level < 10)
                    {
                        v_gameData.host.ranking = "beginner";
                    }
                    else if (v_gameData.host.level < 20)
                    {
                        v_gameData.host.ranking = "intermediate";
                    }
                    else if (v_gameData.host.level < 40)
                    {
                        v_gameData.host.ranking = "advanced";
                    }
                    else if (v_gameData.host.level < 60)
                    {
                        v_gameData.host.ranking = "professional";
                    }
                    else if (v_gameData.host.level < 80)
                    {
                        v_gameData.host.ranking = "world class";
                    }
                    else if (v_gameData.host.level < 100)
                    {
                        v_gameData.host.ranking = "superstar";
                    }
                    else if (v_gameData.host.level == 100)
                    {
                        v_gameData.host.ranking = "legend";
                    }

                    v_gameData.host.winCount       = int.Parse( v_host["winCount"].ToString() );
                    v_gameData.host.loseCount      = int.Parse( v_host["loseCount"].ToString() );
                    v_gameData.host.gameCount      = int.Parse( v_host["gameCount"].ToString() );
                    v_gameData.host.coinCount      = int.Parse( v_host["coinCount"].ToString() );
                    v_gameData.host.gemCount       = int.Parse( v_host["gemCount"].ToString() );                        
                    if (v_host.Contains("record") == true)
                    {
                        v_gameData.host.record     = v_host["record"].ToString();
                    }
                    v_gameData.host.roles          = v_host["roles"].ToString();
                    v_gameData.host.log            = v_host["log"].ToString();
                    v_gameData.host.id             = int.Parse( v_host["id"].ToString() );
                    v_gameData.host.refId          = v_host["refId"].ToString();
                    v_gameData.host.name           = v_host["name"].ToString();

                    // Per-match fields from the host wrapper.
                    v_gameData.host.role           = v_challenger["role"].ToString();
                    v_gameData.host.status         = v_challenger["status"].ToString();
                    v_gameData.host.score          = int.Parse( v_challenger["score"].ToString() );
                    v_gameData.host.win            = int.Parse( v_challenger["win"].ToString() );                    
                }

                //guest
                if (d.Contains("guest") == true)
                {
                    // The guest wrapper, read the same way as the host.
                    IDictionary v_challenger = (IDictionary)d["guest"];
                    IDictionary v_guest = (IDictionary)v_challenger["player"];
                    v_gameData.guest.email     = v_guest["email"].ToString();
                    v_gameData.guest.isFriend  = (bool)v_guest["isFriend"];
                    v_gameData.guest.bestScore = int.Parse( v_guest["bestScore"].ToString() );
                    v_gameData.guest.averageScore  = (int)( float.Parse( v_guest["averageScore"].ToString() ) );
                    if (v_guest.Contains("pos") == true)
                    {
                        v_gameData.guest.pos = int.Parse( v_guest["pos"].ToString() );
                    }

                    if (v_guest.Contains("previousPos") == true)
                    {
                        v_gameData.guest.previousPos = int.Parse( v_guest["previousPos"].ToString() );
                    }

                    if (v_guest.Contains("level") == true)
                    {
                        v_gameData.guest.level  = int.Parse( v_guest["level"].ToString() );
                    }

                    // Ranking bands as for the host.
                    if (v_gameData.guest.level < 10)
                    {
                        v_gameData.guest.ranking = "beginner";
                    }
                    else if (v_gameData.guest.level < 20)
                    {
                        v_gameData.guest.ranking = "intermediate";
                    }
                    else if (v_gameData.guest.level < 40)
                    {
                        v_gameData.guest.ranking = "advanced";
                    }
                    else if (v_gameData.guest.level < 60)
                    {
                        v_gameData.guest.ranking = "professional";
                    }
                    else if (v_gameData.guest.level < 80)
                    {
                        v_gameData.guest.ranking = "world class";
                    }
                    else if (v_gameData.guest.level < 100)
                    {
                        v_gameData.guest.ranking = "superstar";
                    }
                    else if (v_gameData.guest.level == 100)
                    {
                        v_gameData.guest.ranking = "legend";
                    }

                    v_gameData.guest.winCount      = int.Parse( v_guest["winCount"].ToString() );
                    v_gameData.guest.loseCount     = int.Parse( v_guest["loseCount"].ToString() );
                    v_gameData.guest.gameCount     = int.Parse( v_guest["gameCount"].ToString() );
                    v_gameData.guest.coinCount     = int.Parse( v_guest["coinCount"].ToString() );
                    v_gameData.guest.gemCount      = int.Parse( v_guest["gemCount"].ToString() );                        
                    if (v_guest.Contains("record") == true)
                    {
                        v_gameData.guest.record    = v_guest["record"].ToString();
                    }
                    v_gameData.guest.roles         = v_guest["roles"].ToString();
                    v_gameData.guest.log           = v_guest["log"].ToString();
                    v_gameData.guest.id            = int.Parse( v_guest["id"].ToString() );
                    v_gameData.guest.refId         = v_guest["refId"].ToString();
                    v_gameData.guest.name          = v_guest["name"].ToString();

                    // Per-match guest fields from the wrapper.
                    v_gameData.guest.role          = v_challenger["role"].ToString();
                    v_gameData.guest.status        = v_challenger["status"].ToString();
                    v_gameData.guest.score         = int.Parse( v_challenger["score"].ToString() );
                    v_gameData.guest.win           = int.Parse( v_challenger["win"].ToString() );                    
                }

                //logoutUser
                if (d.Contains("host") == false && d.Contains("guest") == false)
                {
                    // The flat-profile case, reached only when both "host" and "guest" are
                    // missing; d is read directly into guest.
                    v_gameData.guest.bestScore = int.Parse( d["bestScore"].ToString() );
                    v_gameData.guest.averageScore  = (int)( float.Parse( d["averageScore"].ToString() ) );
                    if (d.Contains("pos") == true)
                    {
                        v_gameData.guest.pos = int.Parse( d["pos"].ToString() );
                    }

                    if (d.Contains("previousPos") == true)
                    {
                        v_gameData.guest.previousPos = int.Parse( d["previousPos"].ToString() );
                    }

                    if (d.Contains("level") == true)
                    {
                        v_gameData.guest.level  = int.Parse( d["level"].ToString() );
                    }
                    
                    // Ranking bands as above, so a level of 100 gives "legend".
                    if (v_gameData.guest.level < 10)
                    {
                        v_gameData.guest.ranking = "beginner";
                    }
                    else if (v_gameData.guest.level < 20)
                    {
                        v_gameData.guest.ranking = "intermediate";
                    }
                    else if (v_gameData.guest.level < 40)
                    {
                        v_gameData.guest.ranking = "advanced";
                    }
                    else if (v_gameData.guest.level < 60)
                    {
                        v_gameData.guest.ranking = "professional";
                    }
                    else if (v_gameData.guest.level < 80)
                    {
                        v_gameData.guest.ranking = "world class";
                    }
                    else if (v_gameData.guest.level < 100)
                    {
                        v_gameData.guest.ranking = "superstar";
                    }
                    else if (v_gameData.guest.level == 100)
                    {
                        v_gameData.guest.ranking = "legend";
                    }

                    v_gameData.guest.winCount      = int.Parse( d["winCount"].ToString() );
                    v_gameData.guest.loseCount     = int.Parse( d["loseCount"].ToString() );
                    v_gameData.guest.gameCount     = int.Parse( d["gameCount"].ToString() );
                    // gemCount and coinCount are optional here. They are read in the reverse order
                    // of ParseGameData, which gives the same result because each writes its own
                    // field.
                    if (d.Contains("gemCount") == true)
                    {
                        v_gameData.guest.gemCount      = int.Parse( d["gemCount"].ToString() );
                    }
                    if (d.Contains("coinCount") == true)
                    {
                        v_gameData.guest.coinCount     = int.Parse( d["coinCount"].ToString() );  
                    }

                    if (d.Contains("record") == true)
                    {
                        v_gameData.guest.record    = d["record"].ToString();
                    }
                    // Required keys; a missing one throws.
                    v_gameData.guest.id            = int.Parse( d["id"].ToString() );
                    v_gameData.guest.refId         = d["refId"].ToString();
                    v_gameData.guest.name          = d["name"].ToString();
                }

                // Appended after all its parts are read, so each result index matches its input
                // index.
                v_gameDataArray.Add(v_gameData);
            }

            return v_gameDataArray;
        }
    }
}
