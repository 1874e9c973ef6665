/*
 * Holds the lobby's tunable animation numbers, such as the flying ticket count and spacing, the
 * balance count length and the tutorial fade, with one shared Default instance.
 */
namespace BB.Features.Pvp.Lobby.Views
{
    internal class PvpLobbyUiConfig
    {
        /// <summary>
        /// Default is readonly, but its fields are public and writable, so a change to them is seen
        /// by every user of Default.
        /// </summary>
        public static readonly PvpLobbyUiConfig Default = new PvpLobbyUiConfig
        {
            FlyingTicketsCount = 6,
            DelayBetweenFlyingTicketsMs = 100,
            BalanceIncrementDurationMs = 1300,
            FlyingTicketsType = 3,
            TutorialFade = 0.7f,
            TutorialFadeDurationMs = 1000
        };

        public int FlyingTicketsCount;
        public int DelayBetweenFlyingTicketsMs;
        public int BalanceIncrementDurationMs;
        public int FlyingTicketsType;
        public float TutorialFade;
        public int TutorialFadeDurationMs;
    }
}
