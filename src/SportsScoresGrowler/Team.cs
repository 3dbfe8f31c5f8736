/*
 * Holds one team's name, conference and division as plain public fields.
 */
namespace SportsScoresGrowler
{
    class Team
    {
        public string name;
        public string conference;
        public string division;
    }
}
