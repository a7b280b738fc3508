// Stand-in for the challenge server SDK's matchmaking model (VELMENIX.ChallangeMatchmaking.Model): a challenge between two players and their head-to-head stats.
using VELMENIX.MultiPlayerCommunication.Model;
using VELMENIX.Social.Model;

namespace VELMENIX.ChallangeMatchmaking.Model
{
    /// <summary>A challenge: Player1 sent a recorded run, Player2 races against it.</summary>
    public class Challenge
    {
        /// <summary>Status of a challenge whose receiver has played it.</summary>
        internal const int StatusFinished = 4;

        /// <summary>Status of a challenge waiting for its receiver.</summary>
        internal const int StatusSent = 1;

        /// <summary>The server's id of this challenge.</summary>
        internal string ChallengeId { get; set; }

        public Player Player1 { get; set; }

        public Player Player2 { get; set; }

        /// <summary>The challenger's run. RawData is empty in lists; the receiver gets it by playing the match.</summary>
        public Match Player1Match { get; set; } = new Match();

        public string CustomData { get; set; }

        public int Status { get; set; }

        public bool Player1AcknowledgedResult { get; set; }

        public bool Player2AcknowledgedResult { get; set; }
    }

    /// <summary>Wins and losses between two players over their finished challenges.</summary>
    public class ChallengeStats
    {
        public Player Player1 { get; set; }

        public Player Player2 { get; set; }

        public int Player1VictoryCount { get; set; }

        public int Player1DefeatCount { get; set; }

        public int Player2VictoryCount { get; set; }

        public int Player2DefeatCount { get; set; }
    }
}
