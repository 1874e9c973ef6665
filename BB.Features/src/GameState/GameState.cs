/*
 * Game states with explicit values from zero to eight; None is zero and so is the enum's default
 * value.
 */
namespace BB.Features.GameState
{
    using Core;

    public enum GameState
    {
        None = 0,
        Initial = 1,
        Tutorial = 2,
        UserBanned = 3,
        Game = 4,
        Lobby = 5,
        BackToLobby = 6,
        IgnoreExternalInput = 7,
        BlockFeaturedSystem = 8,
    }
}
