/*
 * Holds the text and flags that Mlb.ParseDataStream derives for one game in one poll, which
 * CheckForDifferences compares with the previous poll's copy; descriptions starts empty for each
 * new game.
 */
using System.Collections.Generic;

namespace SportsScoresGrowler
{
    class MlbGame
    {
        public string status { get; set; }
        public string outs { get; set; }
        public string gameDataString { get; set; }
        public string inning { get; set; }
        public string score { get; set; }
        public string startingPitchers { get; set; }
        public bool started { get; set; }
        public bool complete { get; set; }
        public Dictionary<string, string> descriptions = new Dictionary<string, string>();
    }
}
