/*
 * Holds two plain fields: a count of flying credits and a fly delay.
 */
namespace BB.App.StandaloneTutorial.Lobby.Infrastructure
{
    internal class StandaloneTutorialMapConfig
    {
        public int flyCreditsCount;
        public int flyDelayMs;
    }
}
