/*
 * Global switch plus a per-component check for gradual lobby UI.
 */
namespace BB.App.GradualLobbyUi
{
    public interface IGradualLobbyUiSettings
    {
        bool Enabled { get; }
        bool IsEnabledFor(LobbyComponentsOrder order);
    }

    /// <summary>
    /// Values are set explicitly as 0, 1 and 2, so FeaturedDock is also the default value.
    /// </summary>
    public enum LobbyComponentsOrder
    {
        FeaturedDock = 0,
        AlertSpot = 1,
        FriendsPanel = 2
    }
}
