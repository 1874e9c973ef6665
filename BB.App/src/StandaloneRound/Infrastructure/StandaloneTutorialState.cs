/*
 * Lists the five standalone tutorial states. Unavailable is first, so it is the enum's default
 * value.
 */
namespace BB.App.StandaloneRound.Infrastructure
{
    internal enum StandaloneTutorialState
    {
        Unavailable,
        Available,
        Running,
        Interrupted,
        Terminated
    }
}
