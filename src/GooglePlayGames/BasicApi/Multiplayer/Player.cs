namespace GooglePlayGames.BasicApi.Multiplayer
{
  /// <summary>
  /// A Google Play Games player.
  /// </summary>
  public class Player : PlayGamesUserProfile
  {
    /// <summary>
    /// Internal, so only this assembly creates instances; all data sits in the base profile.
    /// </summary>
    internal Player(string displayName, string playerId, string avatarUrl)
        : base(displayName, playerId, avatarUrl)
    {
    }
  }
}
