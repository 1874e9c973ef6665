/*
 * Life-cycle states of the standalone tutorial.
 */
namespace BB.App.StandaloneTutorial.Infrastructure
{
    enum StandaloneTutorialState
    {
        Unavailable,
        Available,
        Running,
        Interrupted,
        Terminated,
        /// <summary>
        /// Aliases: NoData equals Unavailable (0) and Default equals Available (1), so each pair
        /// compares equal.
        /// </summary>
        NoData = Unavailable,
        Default = Available
    }
}
