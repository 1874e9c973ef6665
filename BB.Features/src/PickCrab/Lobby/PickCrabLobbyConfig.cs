/*
 * Holds lobby timing settings; the shared Default sets the progress duration to 1000 milliseconds.
 */
namespace BB.Features.PickCrab.Lobby
{
    internal class PickCrabLobbyConfig
    {
        public static readonly PickCrabLobbyConfig Default = new PickCrabLobbyConfig
        {
            IncreaseProgressDurationMs = 1000,
        };

        public int IncreaseProgressDurationMs;
    }
}
