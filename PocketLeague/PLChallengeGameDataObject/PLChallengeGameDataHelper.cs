/*
 * Converts a decoded key/value tree, such as parsed JSON, into PLChallengeGameData objects. An
 * optional "game" section becomes the game fields, and an optional "guests" list becomes one
 * Player per entry. Each guest entry is a wrapper: its "player" dictionary holds the profile, and
 * its own keys hold the per-challenge role, status, score and win. ParseGameData reads one such
 * tree, and ParseChallengeGameDataArray runs the same steps over each element of a list. A ranking
 * label is derived from each player's level after the optional level has been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PLGameDataObject;

namespace PLChallengeGameDataObject
{
    /// <summary>
    /// Has no fields. Both methods only read their input and return newly built objects, so calls
    /// share no state and may come in any order.
    /// </summary>
    static class PLChallengeGameDataHelper
    {
        /// <summary>
        /// Reads one challenge from d into a new PLChallengeGameData. It writes into that object's
        /// game and players list without creating them, so it relies on the constructor to supply
        /// both. Per IDictionary, a missing required key reads as null, and the ToString call on it
        /// throws NullReferenceException; the exception leaves the method and nothing is returned.
        /// </summary>
        public static PLChallengeGameData ParseGameData(IDictionary d)
        {
            PLChallengeGameData v_gameData = new PLChallengeGameData();

            // Without a "game" key, the game fields keep the values the new object started with,
            // and the guests are still read.
            if (d.Contains("game") == true)
            {
                IDictionary v_game = (IDictionary)d["game"];
                v_gameData.game.name    = v_game["name"].ToString();
                v_gameData.game.type    = v_game["type"].ToString();
                v_gameData.game.status  = v_game["status"].ToString();
                // Numbers are read through ToString and int.Parse, so a boxed 5 and the string "5"
                // both give 5, while "5.0" or a value beyond int range throws.
                v_gameData.game.size    = int.Parse( v_game["size"].ToString() );
                v_gameData.game.current = int.Parse( v_game["current"].ToString() );
                v_gameData.game.gemType = v_game["gemType"].ToString();
                v_gameData.game.gems    = int.Parse( v_game["gems"].ToString() );
                v_gameData.game.id      = int.Parse( v_game["id"].ToString() );                    
            }            

            // Without "guests", the players list stays as constructed; an empty list adds no
            // players.
            if (d.Contains("guests") == true)
            {
                IList v_guests = (IList)d["guests"];                
                for (int i=0; i<v_guests.Count; i++)
                {
                    IDictionary v_challengeGuest = (IDictionary)v_guests[i];
                    // Each element must be a dictionary holding a "player" dictionary. Profile
                    // fields come from that inner dictionary and per-challenge fields from the
                    // outer one.
                    IDictionary v_guest = (IDictionary)v_challengeGuest["player"];
                    PLChallengeGameData.Player v_player = new PLChallengeGameData.Player();
                    v_player.email             = v_guest["email"].ToString();
                    // This is an unboxing cast, so the value must be a boxed bool; a string such
                    // as "true" throws InvalidCastException.
                    v_player.isFriend          = (bool)v_guest["isFriend"];
                    v_player.bestScore         = int.Parse( v_guest["bestScore"].ToString() );
                    // The parsed float is truncated toward zero, so "12.7" gives 12 and "-3.9"
                    // gives -3.
                    v_player.averageScore      = (int)( float.Parse( v_guest["averageScore"].ToString() ) );
                    // pos, previousPos and level are optional; when absent they keep the new
                    // Player's starting values.
                    if (v_guest.Contains("pos") == true)
                    {
                        v_player.pos = int.Parse( v_guest["pos"].ToString() );
                    }

                    if (v_guest.Contains("previousPos") == true)
                    {
                        v_player.previousPos = int.Parse( v_guest["previousPos"].ToString() );
                    }

                    // level must be set before the ranking chain below, which reads it. Without a
                    // "level" key, the chain ranks from the Player's starting value.
                    if (v_guest.Contains("level") == true)
                    {
                        v_player.level  = int.Parse( v_guest["level"].ToString() );
                    }

                    //ranking
                    if (v_player.level < 10)
                    {
                        // The bands are half-open: below 10 is "beginner", 10 to 19
                        // "intermediate", 20 to 39 "advanced", 40 to 59 "professional", 60 to 79
                        // "world class" and 80 to 99 "superstar". Negative levels also land in
                        // this first band.
                        v_player.ranking = "beginner";
                    }
                    else if (v_player.level < 20)
                    {
                        v_player.ranking = "intermediate";
                    }
                    else if (v_player.level < 40)
                    {
                        v_player.ranking = "advanced";
                    }
                    else if (v_player.level < 60)
                    {
                        v_player.ranking = "professional";
                    }
                    else if (v_player.level < 80)
                    {
                        v_player.ranking = "world class";
                    }
                    else if (v_player.level < 100)
                    {
                        v_player.ranking = "superstar";
                    }
                    else if (v_player.level == 100)
                    {
                        // Only exactly 100 reaches "legend"; a level above 100 matches no branch,
                        // and ranking keeps its previous value.
                        v_player.ranking = "legend";
                    }

                    // Unlike pos, previousPos, level and record, these counters are required, and
                    // the call throws when one is missing.
                    v_player.winCount          = int.Parse( v_guest["winCount"].ToString() );
                    v_player.loseCount         = int.Parse( v_guest["loseCount"].ToString() );
                    v_player.gameCount         = int.Parse( v_guest["gameCount"].ToString() );
                    v_player.coinCount         = int.Parse( v_guest["coinCount"].ToString() );
                    v_player.gemCount          = int.Parse( v_guest["gemCount"].ToString() );                        
                    if (v_guest.Contains("record") == true)
                    {
                        v_player.record = v_guest["record"].ToString();
                    }
                    v_player.roles             = v_guest["roles"].ToString();
                    v_player.log               = v_guest["log"].ToString();
                    v_player.id                = int.Parse( v_guest["id"].ToString() );
                    v_player.refId             = v_guest["refId"].ToString();
                    v_player.name              = v_guest["name"].ToString();

                    //update
                    v_player.role              = v_challengeGuest["role"].ToString();
                    // role, status, score and win are read from the wrapper entry, not from its
                    // "player" dictionary, so they describe this player's part in this challenge.
                    v_player.status            = v_challengeGuest["status"].ToString();
                    v_player.score             = int.Parse( v_challengeGuest["score"].ToString() );
                    v_player.win               = int.Parse( v_challengeGuest["win"].ToString() );

                    // Players are appended in the order of the guests list, duplicates included.
                    v_gameData.players.Add(v_player);
                }
            }  

            // Returned even when d has neither key; it then holds only what the constructor set.
            return v_gameData;
        }

        /// <summary>
        /// Builds one PLChallengeGameData per element of inputGames with the same key rules as
        /// ParseGameData, keeping input order. The two bodies are separate copies, so a key handled
        /// in one is not read by the other.
        /// </summary>
        public static List<PLChallengeGameData> ParseChallengeGameDataArray(IList inputGames)
        {
            List<PLChallengeGameData> v_gameDataArray = new List<PLChallengeGameData>();          

            // An empty list gives an empty result. An exception on any element aborts the whole
            // call, and the entries built so far are dropped.
            for (int i=0; i<inputGames.Count; i++)
            {
                IDictionary v_challengeGameData = (IDictionary)inputGames[i];
                PLChallengeGameData v_gameData = new PLChallengeGameData();

                // As in ParseGameData, a missing "game" key leaves this element's game fields at
                // their starting values.
                if (v_challengeGameData.Contains("game") == true)
                {
                    IDictionary v_game = (IDictionary)v_challengeGameData["game"];
                    v_gameData.game.name    = v_game["name"].ToString();
                    v_gameData.game.type    = v_game["type"].ToString();
                    v_gameData.game.status  = v_game["status"].ToString();
                    v_gameData.game.size    = int.Parse( v_game["size"].ToString() );
                    v_gameData.game.current = int.Parse( v_game["current"].ToString() );
                    v_gameData.game.gemType = v_game["gemType"].ToString();
                    v_gameData.game.gems    = int.Parse( v_game["gems"].ToString() );
                    v_gameData.game.id      = int.Parse( v_game["id"].ToString() );                    
                }

                if (v_challengeGameData.Contains("guests") == true)
                {
                    IList v_guests = (IList)v_challengeGameData["guests"];                
                    for (int j=0; j<v_guests.Count; j++)
                    {
                        // Each guest entry wraps a "player" dictionary, exactly as in
                        // ParseGameData.
                        IDictionary v_challengeGuest = (IDictionary)v_guests[j];
                        IDictionary v_guest = (IDictionary)v_challengeGuest["player"];
                        PLChallengeGameData.Player v_player = new PLChallengeGameData.Player();
                        v_player.email             = v_guest["email"].ToString();
                        v_player.isFriend          = (bool)v_guest["isFriend"];
                        v_player.bestScore         = int.Parse( v_guest["bestScore"].ToString() );
                        // Truncated toward zero as in ParseGameData, so "8.9" becomes 8.
                        v_player.averageScore      = (int)( float.Parse( v_guest["averageScore"].ToString() ) );
                        if (v_guest.Contains("pos") == true)
                        {
                            v_player.pos = int.Parse( v_guest["pos"].ToString() );
                        }

                        if (v_guest.Contains("previousPos") == true)
                        {
                            v_player.previousPos = int.Parse( v_guest["previousPos"].ToString() );
                        }

                        if (v_guest.Contains("level") == true)
                        {
                            v_player.level  = int.Parse( v_guest["level"].ToString() );
                        }

                        //ranking
                        if (v_player.level < 10)
                        {
                            v_player.ranking = "beginner";
                        }
                        else if (v_player.level < 20)
                        {
                            v_player.ranking = "intermediate";
                        }
                        else if (v_player.level < 40)
                        {
                            v_player.ranking = "advanced";
                        }
                        else if (v_player.level < 60)
                        {
                            v_player.ranking = "professional";
                        }
                        else if (v_player.level < 80)
                        {
                            v_player.ranking = "world class";
                        }
                        else if (v_player.level < 100)
                        {
                            v_player.ranking = "superstar";
                        }
                        else if (v_player.level == 100)
                        {
                            // Here too, a level above 100 leaves ranking at its previous value.
                            v_player.ranking = "legend";
                        }

                        v_player.winCount          = int.Parse( v_guest["winCount"].ToString() );
                        v_player.loseCount         = int.Parse( v_guest["loseCount"].ToString() );
                        v_player.gameCount         = int.Parse( v_guest["gameCount"].ToString() );
                        v_player.coinCount         = int.Parse( v_guest["coinCount"].ToString() );
                        v_player.gemCount          = int.Parse( v_guest["gemCount"].ToString() );                        
                        if (v_guest.Contains("record") == true)
                        {
                            v_player.record = v_guest["record"].ToString();
                        }
                        v_player.roles             = v_guest["roles"].ToString();
                        v_player.log               = v_guest["log"].ToString();
                        v_player.id                = int.Parse( v_guest["id"].ToString() );
                        v_player.refId             = v_guest["refId"].ToString();
                        v_player.name              = v_guest["name"].ToString();

                        //update
                        v_player.role              = v_challengeGuest["role"].ToString();
                        v_player.status            = v_challengeGuest["status"].ToString();
                        v_player.score             = int.Parse( v_challengeGuest["score"].ToString() );
                        // These wrapper fields come from the guest entry rather than its player
                        // dictionary.
                        v_player.win               = int.Parse( v_challengeGuest["win"].ToString() );

                        v_gameData.players.Add(v_player);
                    }
                }                      

                // Added only after all its guests are read, so the result keeps input order.
                v_gameDataArray.Add(v_gameData);
            }

            return v_gameDataArray;
        }      
    }
}
