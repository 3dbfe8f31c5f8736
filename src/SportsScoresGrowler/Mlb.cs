/*
 * Turns the MLB score feed text into per-game records and sends Growl notifications for watched
 * teams when a game's score, outs or inning changes between polls. LoadSettings must run first. It
 * builds the team and default tables through Setup, merges the saved XML settings over them and
 * derives the watched-team list. Each poll then calls Process. ParseDataStream fills
 * thisGamesStatus keyed by each game's position in the feed, and CheckForDifferences compares it
 * with lastGamesStatus from the previous poll before making the current poll the new baseline. All
 * state lives in static fields, so every caller shares one set of games and settings.
 */
using Growl.CoreLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SportsScoresGrowler
{
    class Mlb
    {
        // Logging follows the EnableLogging setting, so a saved change applies at once.
        private static bool b_LoggingEnabled
        {
            // A missing key means logging is off, and the comparison is case-sensitive, so only
            // the exact text "True" turns logging on.
            get { return SettingsFile.settings.ContainsKey("EnableLogging") && SettingsFile.settings["EnableLogging"] == "True"; }
        }

        /// <summary>
        /// Games from the previous poll, keyed by their 1-based position in that feed;
        /// CheckForDifferences compares against it and then replaces its contents with the current
        /// poll.
        /// </summary>
        public static Dictionary<int, MlbGame> lastGamesStatus = new Dictionary<int, MlbGame>();
        /// <summary>
        /// Games parsed from the current poll under the same keys; ParseDataStream fills it and
        /// CheckForDifferences empties it again at its end.
        /// </summary>
        public static Dictionary<int, MlbGame> thisGamesStatus = new Dictionary<int, MlbGame>();
        /// <summary>
        /// Team table keyed by the name text that is searched for in a game's score;
        /// BuildDefaultValuesDictionary also turns each key into a per-team setting.
        /// </summary>
        public static Dictionary<string, Team> teamDict = new Dictionary<string, Team>();
        /// <summary>
        /// Active MLB settings: team names mapped to "True" or other text, plus InningFilter and
        /// ScoringFilter. CheckForDifferences indexes the two filters directly, so they must be
        /// present, which LoadSettings ensures by merging in defaultSettings.
        /// </summary>
        public static Dictionary<string, string> settings = new Dictionary<string, string>();
        /// <summary>
        /// Fallback values that LoadSettings uses for any setting the XML file lacks.
        /// </summary>
        public static Dictionary<string, string> defaultSettings = new Dictionary<string, string>();
        /// <summary>
        /// Every settings key whose value is "True"; CheckForDifferences treats a game as watched
        /// when its score text contains any of them.
        /// </summary>
        public static List<string> watchedTeamsList = new List<string>();

        /// <summary>
        /// Stamp value read from the latest feed; ParseDataStream overwrites it on each poll.
        /// </summary>
        public static int timeStamp = 0;
        /// <summary>
        /// Default settings path under the user's roaming application data folder; LoadSettings and
        /// SaveSettings receive their path as an argument.
        /// </summary>
        public static string mlbSettingsFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\SportsScoresGrowler\mlbSportsScoresGrowler.xml";
     
        #region Setup
        /// <summary>
        /// Parsing must come first, because CheckForDifferences reads the thisGamesStatus that
        /// ParseDataStream fills. With isInitialLoad true, the poll only becomes the baseline for
        /// the next comparison and nothing is sent.
        /// </summary>
        internal static void Process(string responseFromServer, bool isInitialLoad)
        {
            ParseDataStream(responseFromServer);
            CheckForDifferences(isInitialLoad);
        }

        /// <summary>
        /// Teams are built before defaults, because the defaults add one "True" entry per team key.
        /// Both use Dictionary.Add on static fields that are never cleared, so a second call throws
        /// ArgumentException on the first repeated key.
        /// </summary>
        public static void Setup()
        {
            BuildTeamDictionary();
            BuildDefaultValuesDictionary();
        }

        /// <summary>
        /// Registers 30 teams, 16 tagged NL and 14 AL, each under the same text it stores in name.
        /// A key must appear exactly as written in the feed's score text for that team to be
        /// matched as watched.
        /// </summary>
        private static void BuildTeamDictionary()
        {
            // NL
            // west
            teamDict.Add("Arizona",
                new Team
                {
                    name = "Arizona",
                    conference = "NL",
                    division = "West"
                }
            );

            // east
            teamDict.Add("Atlanta",
                new Team
                {
                    name = "Atlanta",
                    conference = "NL",
                    division = "East"
                }
            );

            // central
            teamDict.Add("Chicago Cubs",
                new Team
                {
                    name = "Chicago Cubs",
                    conference = "NL",
                    division = "Central"

                }
            );

            // central
            teamDict.Add("Cincinnati",
                new Team
                {
                    name = "Cincinnati",
                    conference = "NL",
                    division = "Central"

                }
            );

            // west
            teamDict.Add("Colorado",
                new Team
                {
                    name = "Colorado",
                    conference = "NL",
                    division = "West"

                }
            );

            // east
            teamDict.Add("Florida",
                new Team
                {
                    name = "Florida",
                    conference = "NL",
                    division = "East"

                }
            );

            // central
            teamDict.Add("Houston",
                new Team
                {
                    name = "Houston",
                    conference = "NL",
                    division = "Central"

                }
            );

            // west
            teamDict.Add("LA Dogers",
                new Team
                {
                    name = "LA Dogers",
                    conference = "NL",
                    division = "West"

                }
            );

            // central
            teamDict.Add("Milwaukee",
                new Team
                {
                    name = "Milwaukee",
                    conference = "NL",
                    division = "Central"

                }
            );

            // east
            teamDict.Add("NY Mets",
                new Team
                {
                    name = "NY Mets",
                    conference = "NL",
                    division = "East"

                }
            );

            // east
            teamDict.Add("Philadelphia",
                new Team
                {
                    name = "Philadelphia",
                    conference = "NL",
                    division = "East"

                }
            );

            // central
            teamDict.Add("Pittsburgh",
                new Team
                {
                    name = "Pittsburgh",
                    conference = "NL",
                    division = "Central"

                }
            );

            // west
            teamDict.Add("San Diego",
                new Team
                {
                    name = "San Diego",
                    conference = "NL",
                    division = "West"

                }
            );

            // west
            teamDict.Add("San Francisco",
                new Team
                {
                    name = "San Francisco",
                    conference = "NL",
                    division = "West"

                }
            );

            // central
            teamDict.Add("St. Louis",
                new Team
                {
                    name = "St. Louis",
                    conference = "NL",
                    division = "Central"

                }
            );

            // east
            teamDict.Add("Washington",
                new Team
                {
                    name = "Washington",
                    conference = "NL",
                    division = "East"

                }
            );




            // AL
            // east
            teamDict.Add("Baltimore",
                new Team
                {
                    name = "Baltimore",
                    conference = "AL",
                    division = "East"

                }
            );

            // east
            teamDict.Add("Boston",
                new Team
                {
                    name = "Boston",
                    conference = "AL",
                    division = "East"

                }
            );

            // central
            teamDict.Add("Cleveland",
                new Team
                {
                    name = "Cleveland",
                    conference = "AL",
                    division = "Central"

                }
            );

            // central
            teamDict.Add("Chicago Sox",
                new Team
                {
                    name = "Chicago Sox",
                    conference = "AL",
                    division = "Central"

                }
            );

            // central
            teamDict.Add("Detroit",
                new Team
                {
                    name = "Detroit",
                    conference = "AL",
                    division = "Central"

                }
            );

            // central
            teamDict.Add("Kansas City",
                new Team
                {
                    name = "Kansas City",
                    conference = "AL",
                    division = "Central"

                }
            );

            // west
            teamDict.Add("LA Angels",
                new Team
                {
                    name = "LA Angels",
                    conference = "AL",
                    division = "West"

                }
            );

            // central
            teamDict.Add("Minnesota",
                new Team
                {
                    name = "Minnesota",
                    conference = "AL",
                    division = "Central"

                }
            );

            // east
            teamDict.Add("NY Yankees",
                new Team
                {
                    name = "NY Yankees",
                    conference = "AL",
                    division = "East"

                }
            );

            // west
            teamDict.Add("Oakland",
                new Team
                {
                    name = "Oakland",
                    conference = "AL",
                    division = "West"

                }
            );

            // west
            teamDict.Add("Seattle",
                new Team
                {
                    name = "Seattle",
                    conference = "AL",
                    division = "West"

                }
            );

            // east
            teamDict.Add("Tampa Bay",
                new Team
                {
                    name = "Tampa Bay",
                    conference = "AL",
                    division = "East"

                }
            );

            // west
            teamDict.Add("Texas",
                new Team
                {
                    name = "Texas",
                    conference = "AL",
                    division = "West"

                }
            );

            // east
            teamDict.Add("Toronto",
                new Team
                {
                    name = "Toronto",
                    conference = "AL",
                    division = "East"

                }
            );


        }

        /// <summary>
        /// Every team defaults to watched, with the TopOfEachInning and ScoreChangesAndInningEvents
        /// filters, so a missing or unreadable settings file still yields notifications for all
        /// games.
        /// </summary>
        private static void BuildDefaultValuesDictionary()
        {
            // teams
            foreach (KeyValuePair<string, Team> entry in teamDict)
            {
                defaultSettings.Add(entry.Key, "True");
            }
            defaultSettings.Add("InningFilter", "TopOfEachInning" );
            defaultSettings.Add("ScoringFilter", "ScoreChangesAndInningEvents");
        }

        #endregion

        #region Data Retrieval

        /// <summary>
        /// Splits the feed into one MlbGame per game. Each field is located by key text such as
        /// "&amp;mlb_s_left2=" and read up to the next "&amp;mlb_s_" key. Every value read that way
        /// must therefore be followed by another key, or Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void ParseDataStream(string responseFromServer)
        {
            // spaces arrive as '%20's
            responseFromServer = responseFromServer.Replace("%20", " ");

            // our key string for # of games
            int numberOfGames = Convert.ToInt16(GetDataValue("&mlb_s_count=", responseFromServer));

            // reset our timestamp
            timeStamp = Convert.ToInt32(GetDataValue("&mlb_s_stamp=", responseFromServer));

            // Cleared here so a parse never carries over games from an earlier one; games are
            // added with Add, which would throw on a repeated position.
            thisGamesStatus.Clear();

            // loop through # of games to grab status and #ofdescriptions
            for (int i = 1; i <= numberOfGames; i++)
            {

                // A game's block runs from its own left key to the next game's left key. For the
                // last game it ends at the count key instead, so that key is expected after the
                // final block; with numberOfGames 3, game 3 spans "&mlb_s_left3=" to
                // "&mlb_s_count=".
                string gameKey = "&mlb_s_left" + i + "=";
                string gameEndKey = (i == numberOfGames) ? "&mlb_s_count=" : "&mlb_s_left" + (i + 1) + "=";

                MlbGame thisGame = new MlbGame();
                // Everything between those two keys. It is used for the started and complete
                // checks and for logging.
                thisGame.gameDataString = GetDataValue(gameKey, gameEndKey, responseFromServer);
                // A game counts as started once its block no longer contains lower-case " at ",
                // and as complete once the block contains "FINAL".
                thisGame.started = !thisGame.gameDataString.Contains(" at ");
                thisGame.complete = thisGame.gameDataString.Contains("FINAL");
                // status is only the left value itself, cut at the next "&mlb_s_" key, unlike the
                // wider gameDataString.
                thisGame.status = GetDataValue(gameKey, responseFromServer);
                // The inning is the text inside the first pair of parentheses. For a status such
                // as "Boston 3 Toronto 2 (TOP 5TH)" it is "TOP 5TH", and score becomes "Boston 3
                // Toronto 2".
                thisGame.inning = thisGame.status.Contains("(") ? GetDataValue("(", ")", thisGame.status) : "";
                if (thisGame.inning == "")
                {
                    // A status with no parentheses, or with empty ones, gets the inning text
                    // "DELAYED".
                    thisGame.inning = "DELAYED";
                }
                // IndexOf("(") - 1 also drops the character just before the parenthesis, so a
                // status that starts with "(" gives length -1 and throws.
                thisGame.score = thisGame.status.Contains("(") ? thisGame.status.Substring(0, (thisGame.status.IndexOf("(") - 1)) : thisGame.status;

                // check for descriptions
                int thisGameDescriptionCount = Convert.ToInt32(GetDataValue("&mlb_s_right" + i + "_count=", responseFromServer));

                // Descriptions are stored under their key without the "=", so game 2's first one
                // is "&mlb_s_right2_1". The count read just above sets how many are read, and a
                // count of zero reads none.
                for (int j = 1; j <= thisGameDescriptionCount; j++)
                {
                    string descriptionKey = "&mlb_s_right" + i + "_" + j + "";
                    thisGame.descriptions.Add(descriptionKey, GetDataValue(descriptionKey + "=", responseFromServer));
                }

                if (thisGameDescriptionCount > 0)
                {
                    
                    // if we are in the inning
                    if (thisGame.inning.Contains("TOP") || thisGame.inning.Contains("BOT"))
                    {
                        // check outs
                        string outsMessage = "&mlb_s_right" + i + "_1";

                        // During a half inning the outs come from the last seven characters of the
                        // first description, trimmed; a description ending in " 2 outs" yields "2
                        // outs". A first description shorter than seven characters makes Substring
                        // throw.
                        thisGame.outs = thisGame.descriptions[outsMessage].Substring(thisGame.descriptions[outsMessage].Length - 7).Trim();

                    }

                }

                // if not recorded, then it is most likely a 3rd out. new inning coming up
                if (thisGame.outs == null && !thisGame.inning.Contains("FINAL") && !thisGame.score.Contains(" AT "))
                {
                    // When no outs were read and the game shows neither "FINAL" in its inning nor
                    // " AT " in its score, outs is set to "3 outs", so CheckForDifferences sees an
                    // outs change at the end of a half inning.
                    thisGame.outs = "3 outs";
                }

                if (thisGameDescriptionCount > 0)
                {
                    // if this is a new game, then the starting pitchers should be available
                    // records will be in timezone order, so we must be starting a new game
                    if (thisGame.inning.Contains(" PM ") || thisGame.inning.Contains(" AM "))
                    {
                        // check description
                        string pitchersMessage = "&mlb_s_right" + i + "_1";
                        // An inning text holding " PM " or " AM " keeps the whole first
                        // description as startingPitchers. CheckForDifferences reads it from the
                        // previous poll to build the Game Start message.
                        thisGame.startingPitchers = thisGame.descriptions[pitchersMessage];
                    }
                }

                // Games are keyed by feed position, so comparisons with the next poll assume each
                // game keeps the same position.
                thisGamesStatus.Add(i, thisGame);
            }

        }
        #endregion

        #region growl
        /// <summary>
        /// Plain substring test of the score text against each watched name, returning on the first
        /// hit; an empty watched list means no game is watched.
        /// </summary>
        private static bool CheckForWatchedTeams(string score)
        {
            foreach (string teamName in watchedTeamsList)
            {
                if (score.Contains(teamName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares each game in this poll with the game at the same position in the last poll and
        /// sends at most one Growl per game. Games absent from the last poll, and games with
        /// unchanged score, outs and inning, send nothing. Afterwards the current games replace
        /// lastGamesStatus, on initial load too.
        /// </summary>
        private static void CheckForDifferences(bool isInitialLoad)
        {
            if (!isInitialLoad)
            {
                // The flags are reassigned for each game before they are read, so values from an
                // earlier game never carry into the next.
                bool watchedTeamPresent = false;
                bool final = false;
                bool topOf5th = false;
                bool topOfInning = false;
                bool halfInning = false;
                bool outsChanged = false;
                bool scoreChanged = false;

                foreach (KeyValuePair<int, MlbGame> thisGameStatus in thisGamesStatus)
                {

                    Log("Checking " + thisGameStatus.Value.score + ", Data string= " + thisGameStatus.Value.gameDataString);
                    watchedTeamPresent = CheckForWatchedTeams(thisGameStatus.Value.score);

                    if (watchedTeamPresent)
                    {
                        string notificationTitle = "";
                        string notificationMessage = "";

                        Log("There is a watched team in this game");

                        if (!lastGamesStatus.ContainsKey(thisGameStatus.Key))
                        {
                            // A game first seen in this poll has nothing to compare with, so it
                            // only becomes part of the next baseline.
                            Log("This game was not in the last poll");
                        }
                        else if (thisGameStatus.Value.score != lastGamesStatus[thisGameStatus.Key].score ||
                            thisGameStatus.Value.outs != lastGamesStatus[thisGameStatus.Key].outs ||
                            thisGameStatus.Value.inning != lastGamesStatus[thisGameStatus.Key].inning)
                        // if we are not updating due to a change in score, outs or
                        // the inning then don't notify
                        {

                            Log("There was a change. thisGameScore= " + thisGameStatus.Value.score +
                                ", lastGameScore= " + lastGamesStatus[thisGameStatus.Key].score +
                                ", thisGameOuts= " + thisGameStatus.Value.outs +
                                ", lastGameOuts= " + lastGamesStatus[thisGameStatus.Key].outs +
                                ", thisGameInning= " + thisGameStatus.Value.inning +
                                ", lastGameInning= " + lastGamesStatus[thisGameStatus.Key].inning);

                            // Each later check overwrites the title and message set by earlier
                            // ones, so the last matching event wins, in this order: final, top of
                            // the 5th, top of inning, bottom of inning, outs, scoring change, game
                            // start. With default filters, a run scored as BOT 4TH turns to TOP
                            // 5TH ends as "Scoring change".
                            bool notify = false;

                            // check for final
                            final = thisGameStatus.Value.status.Contains("FINAL");

                            // check for top of the 5th. our 5th game alert
                            topOf5th = (thisGameStatus.Value.inning == "TOP 5TH" && lastGamesStatus[thisGameStatus.Key].inning == "BOT 4TH") ? true : false;
                            // topOf5th needs the exact step from "BOT 4TH" to "TOP 5TH", so a poll
                            // that skips past that step sends no 5th-inning alert.
                            Log("isTopOf5th = " + Convert.ToString(topOf5th));

                            // check for top of the new inning
                            topOfInning = ((thisGameStatus.Value.inning.Contains("TOP") && lastGamesStatus[thisGameStatus.Key].inning.Contains("BOT"))) ? true : false;
                            // topOfInning only needs the previous inning text to contain BOT and
                            // the new one TOP, so BOT 4TH to TOP 5TH sets it together with
                            // topOf5th.
                            Log("isTopOfInning = " + Convert.ToString(topOfInning));

                            // check for half inning
                            halfInning = ((thisGameStatus.Value.inning.Contains("BOT") && lastGamesStatus[thisGameStatus.Key].inning.Contains("TOP")) ||
                                    (thisGameStatus.Value.inning.Contains("BOT") && lastGamesStatus[thisGameStatus.Key].inning.Contains("TOP")))
                                    ? true : false;
                            // halfInning is the mirror case: the previous text contains TOP and
                            // the current text contains BOT.
                            Log("isHalfInning= " + Convert.ToString(halfInning));


                            // check for outs
                            outsChanged = (thisGameStatus.Value.outs != lastGamesStatus[thisGameStatus.Key].outs &&
                                !(thisGameStatus.Value.outs == "0 outs")
                                ) ? true : false;
                            // An outs change whose new value is "0 outs" does not count.
                            Log("isOutsChanged = " + Convert.ToString(outsChanged));

                            // check for scoring
                            scoreChanged = (thisGameStatus.Value.score != lastGamesStatus[thisGameStatus.Key].score) ? true : false;
                            Log("isScoreChanged = " + Convert.ToString(scoreChanged));

                            // ---------
                            // notification determination
                            // ---------

                            // notify based on score
                            if (final == true)
                            {
                                // A final game notifies regardless of InningFilter and
                                // ScoringFilter, though a later matching check can still replace
                                // its title.
                                notify = true;
                                // get message
                                notificationTitle = "Final Score";
                                notificationMessage = thisGameStatus.Value.score;
                                Log("This is the final score.");
                            }
                            else
                            {
                                Log("is not final score");
                            }

                            // Inning events need ScoringFilter to be exactly
                            // "ScoreChangesAndInningEvents" and InningFilter to be anything but
                            // "FinalScore". The nested InningFilter tests then widen step by step:
                            // "5thAndFinalScore" allows only the 5th, "TopOfEachInning" adds tops
                            // of innings, "EachHalfInning" adds bottoms, and any other value also
                            // adds outs changes.
                            if (settings["InningFilter"] != "FinalScore" && settings["ScoringFilter"] == "ScoreChangesAndInningEvents")
                            {
                                Log("inningFilter is not FinalScore and scoring filter is ScoreChangesAndInningEvents (inningFilter=" +settings["InningFilter"] + ", scoringFilter=" + settings["ScoringFilter"] );

                                // special case, if the inning is the 5th, always notify. if this is the 5 notification, it will notify again later.
                                if (topOf5th)
                                {
                                    notify = true;
                                    notificationTitle = "Top of the 5th";
                                    notificationMessage = thisGameStatus.Value.score;
                                    Log("Top of 5th");
                                }
                                else
                                {
                                    Log("is not top of 5th");
                                }

                                if (settings["InningFilter"] != "5thAndFinalScore")
                                {

                                    Log("inningFilter is not 5thAndFinalScore");
                                    // most frequently we would notify here
                                    if (topOfInning)
                                    {
                                        // notify
                                        Log("Top of inning");
                                        notificationTitle = "Top of Inning";
                                        notificationMessage = thisGameStatus.Value.status;
                                        notify = true;
                                    }
                                    else
                                    {
                                        Log("is NOT top of inning");
                                    }

                                    if (settings["InningFilter"] != "TopOfEachInning")
                                    {

                                        Log("inningFilter is not TopOfEachInning");
                                        // less frequent than top of each inning
                                        if (halfInning)
                                        {
                                            Log("Half Inning");
                                            notificationTitle = "Bottom of Inning";
                                            notificationMessage = thisGameStatus.Value.status;
                                            notify = true;
                                        }
                                        else
                                        {
                                            Log("is Not half inning");
                                        }

                                        if (settings["InningFilter"] != "EachHalfInning")
                                        {

                                            Log("inningFilter is not EachHalfInning");

                                            if (outsChanged)
                                            {
                                                Log("Outs changed");
                                                notificationTitle = "Outs Changed";
                                                notificationMessage = thisGameStatus.Value.status + ": " + thisGameStatus.Value.outs;
                                                notify = true;
                                            }
                                            else
                                            {
                                                Log("Outs did not change");
                                            }
                                        }
                                        else
                                        {
                                            Log("inningFilter is EachHalfInning");
                                        }

                                    }
                                    else
                                    {
                                        Log("inningFilter is TopOfEachInning");
                                    }



                                }
                                else
                                {
                                    Log("inningFilter is 5thAndFinalScore");
                                }
                            }
                            else
                            {
                                Log(" NOT (inningFilter is notFinalScore and scoring filter is ScoreChangesAndInningEvents)");
                            }

                            Log("ScoringFilter is " + settings["ScoringFilter"]);
                            // these events should override setting for only score changes
                            // case the watcher wants all event notifications but no score notifications
                            if (settings["ScoringFilter"] != "DoNotNotifyScoreChanges" && scoreChanged == true && final == false)
                            {
                                // Score changes are reported for any ScoringFilter except
                                // "DoNotNotifyScoreChanges", even when the inning branch above was
                                // skipped, but never for a final game.
                                notify = true;
                                Log("Score changed and ScoringFilter notifies scoring changes");
                                notificationTitle = "Scoring change";
                                notificationMessage = thisGameStatus.Value.status + ": " + thisGameStatus.Value.outs;
                            }
                            else
                            {
                                Log("There was not a scoring change");
                            }

                            // special case. Notify for game start if we have starting pitcher info and the scoring filter is set.
                            if (settings["ScoringFilter"] != "DoNotNotifyScoreChanges" && settings["InningFilter"] != "FinalScore" && thisGameStatus.Value.inning.Contains("TOP 1ST") && lastGamesStatus[thisGameStatus.Key].startingPitchers != null)
                            {
                                // Fires when the inning contains "TOP 1ST" and the previous poll's
                                // record has startingPitchers, which is set only while its inning
                                // text held " AM " or " PM ". On the poll after that, the previous
                                // record is the TOP 1ST one, which has no pitchers, so it does not
                                // fire again. Score and pitchers both come from that previous
                                // record.
                                notify = true;
                                Log("Game Start");
                                notificationTitle = "Game Start";
                                notificationMessage = lastGamesStatus[thisGameStatus.Key].score + ". Probable starting pitchers: " + lastGamesStatus[thisGameStatus.Key].startingPitchers;
                            }

                            // ---------
                            // Notify
                            // ---------
                            if (notify)
                            {
                                // The title is prefixed with the local short time, such as "(7:42
                                // PM) Top of Inning"; "MLB" and a null second argument are passed
                                // to Growler.SendGrowl unchanged.
                                SportsScoresGrowler.Growler.SendGrowl("MLB", null, "(" + DateTime.Now.ToShortTimeString() + ") " + notificationTitle, notificationMessage);
                                Log("Notifying now: title= " + notificationTitle + ", message= " + notificationMessage);
                            }
                            else
                            {
                                Log("Notify was false");
                            }
                            //------------
                            // end Notify
                            //------------

                        }
                        else
                        {
                            Log("There was NOT a change. thisGameScore= " + thisGameStatus.Value.score +
                                ", lastGameScore= " + lastGamesStatus[thisGameStatus.Key].score +
                                ", thisGameOuts= " + thisGameStatus.Value.outs +
                                ", lastGameOuts= " + lastGamesStatus[thisGameStatus.Key].outs +
                                ", thisGameInning= " + thisGameStatus.Value.inning +
                                ", lastGameInning= " + lastGamesStatus[thisGameStatus.Key].inning);

                        }

                    }
                    else
                    {
                        Log("There is NOT a watched team in this game.");
                    }
                }
            }

            // Runs on every poll, initial load included, so the first poll becomes the baseline.
            // The loop copies references, and thisGamesStatus is then emptied; the MlbGame objects
            // stay reachable through lastGamesStatus.
            lastGamesStatus.Clear();
            foreach (KeyValuePair<int, MlbGame> thisGameStatus in thisGamesStatus)
            {
                lastGamesStatus[thisGameStatus.Key] = thisGamesStatus[thisGameStatus.Key];
            }

            thisGamesStatus.Clear();
        }
        #endregion

        #region Parsing
        /// <summary>
        /// Reads from just after the first occurrence of needle up to the next "&amp;mlb_s_" key.
        /// If needle is missing, IndexOf gives -1 and reading starts needle.Length - 1 characters
        /// in. If no key follows, the length is -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetDataValue(string needle, string haystack)
        {
            int start = haystack.IndexOf(needle) + needle.Length;
            int end = haystack.Substring(start).IndexOf("&mlb_s_");

            return haystack.Substring(start, end);
        }

        /// <summary>
        /// Like the two-argument form, but stops at endKey, which is searched for only after the
        /// start, so an earlier copy of endKey is not matched. ParseDataStream also uses it with
        /// "(" and ")" to lift the inning out of a status.
        /// </summary>
        private static string GetDataValue(string startKey, string endKey, string haystack)
        {
            int start = haystack.IndexOf(startKey) + startKey.Length;
            int end = haystack.Substring(start).IndexOf(endKey);

            return haystack.Substring(start, end);
        }
        #endregion

        #region SettingsManagement
        /// <summary>
        /// Setup runs first so teamDict and defaultSettings exist before the merge. Values from the
        /// file win, and defaults fill only keys the file lacks. If loading fails, a message box is
        /// shown and the empty document yields no nodes, so only defaults apply. A repeated setting
        /// name, a setting node without a name or value attribute, or a second call all throw.
        /// </summary>
        public static void LoadSettings(string settingsFile)
        {
            // setup dictionaries
            Mlb.Setup();
            
            XmlDocument xmlDoc = new XmlDocument();
            
            try
            {
                xmlDoc.Load(settingsFile);
            }
            catch (Exception e)
            {
                MessageBox.Show("Default values have been loaded due to a problem with the Xml Configuration file : " + settingsFile + "\n The error returned was :\n" + e.Message, "Default MLB Settings loaded");
            }
      
            // list of games
            XmlNodeList nodeList = xmlDoc.SelectNodes("/SportsScoresGrowler/MLB/setting");

            foreach (XmlNode node in nodeList)
            {
                settings.Add(node.Attributes["name"].InnerText, node.Attributes["value"].InnerText);
            }

            foreach (KeyValuePair<string,string> kvp in defaultSettings)
            {
                if (!settings.ContainsKey(kvp.Key))
                {
                    settings.Add(kvp.Key, kvp.Value);
                }
            }

            // Built last, after the defaults are merged, so teams missing from the file are still
            // watched.
            BuildWatchedTeamsList();
        }

        /// <summary>
        /// Cleared first so repeated calls after a settings change do not duplicate entries. Any
        /// setting whose value is exactly "True" is added, not only team keys.
        /// </summary>
        internal static void BuildWatchedTeamsList()
        {
            // load watched teams dictionary
            watchedTeamsList.Clear();
            foreach (KeyValuePair<string, string> entry in settings)
            {
                if (entry.Value == "True")
                {
                    watchedTeamsList.Add(entry.Key);
                }
            }
        }

        /// <summary>
        /// Writes each setting as a setting element with name and value attributes under
        /// SportsScoresGrowler/MLB, the same path LoadSettings selects, replacing the file's
        /// contents. Errors are shown in a message box and not rethrown, and the finally block
        /// closes the writer whether or not writing succeeded.
        /// </summary>
        public static void SaveSettings(string settingsFile)
        {
            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(settingsFile, null);
                
                writer.Formatting = Formatting.Indented;
                // Passing false writes standalone="no" in the XML declaration.
                writer.WriteStartDocument(false);
                writer.WriteStartElement("SportsScoresGrowler");
                writer.WriteStartElement("MLB");
                
                foreach (KeyValuePair<string, string> entry in settings)
                {
                    writer.WriteStartElement("setting");
                    writer.WriteAttributeString("name", entry.Key);
                    writer.WriteAttributeString("value", entry.Value);
                    writer.WriteEndElement();
                }
                
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show("There was an error saving the settings. The error message was " + e.Message);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
        #endregion

        #region log
        /// <summary>
        /// Each call opens the log file in append mode, writes one line prefixed by the local time
        /// and closes the file. Every exception is swallowed, so a logging failure never interrupts
        /// polling or notification.
        /// </summary>
        public static void Log(string logString)
        {
            //log
            try
            {
                if (b_LoggingEnabled)
                {
                    StreamWriter streamWriter = new StreamWriter(SettingsFile._logFile, true);
                    streamWriter.WriteLine(System.DateTime.Now.ToString() + ":" + logString);
                    streamWriter.Close();
                }
            }
            catch { }
        }
        #endregion
    }
}
