namespace GooglePlayGames.BasicApi.Multiplayer {
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// Represents a player that can either be the current user or remote users trying to interact with
/// the current user via games. This object returned by the API provides access to useful attributes
/// for display whether like a profile picture or name. This class provides access to the unique ID
/// of the player that is guaranteed to not change over time.
/// </summary>
public class Player : PlayGamesUserProfile
{
    /// <summary>
    /// Internal, so Player is built only within this assembly; all three values go straight to
    /// PlayGamesUserProfile.
    /// </summary>
    internal Player(string displayName, string playerId, string avatarUrl)
        : base (displayName, playerId, avatarUrl)
    { }
}
}
