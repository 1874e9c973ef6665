/*
 * Factory contract whose Create takes no arguments and returns a StandaloneTutorialContext.
 */
namespace BB.App.StandaloneRound.Infrastructure
{
    internal interface IStandaloneTutorialContextFactory
    {
        StandaloneTutorialContext Create();
    }
}
