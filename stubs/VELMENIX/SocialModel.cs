// Stand-in for the challenge server SDK's social model (VELMENIX.Social.Model): a player record and the unread notification count.
using System.Collections.Generic;

namespace VELMENIX.Social.Model
{
    /// <summary>A player on the challenge server.</summary>
    public class Player
    {
        /// <summary>The server's own id, given when the player first authenticates.</summary>
        public string PlayerId { get; set; }

        public string Nickname { get; set; }

        public PlayerIdCollection PlayerIdCollection { get; set; } = new PlayerIdCollection();

        /// <summary>Free text the game stores with the player (its PlayerCustomData).</summary>
        public string Data { get; set; }
    }

    /// <summary>The outside ids of a player: the Facebook id and named extra ids (such as a messaging token).</summary>
    public class PlayerIdCollection
    {
        public string FacebookId { get; set; }

        public Dictionary<string, string> Ids { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>How many challenge notifications the player has not seen.</summary>
    public class NotificationCount
    {
        public int Count { get; set; }
    }
}
