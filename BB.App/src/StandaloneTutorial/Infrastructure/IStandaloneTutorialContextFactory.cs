/*
 * Creates the StandaloneTutorialContext.
 */
namespace BB.App.StandaloneTutorial.Infrastructure
{
    interface IStandaloneTutorialContextFactory
    {
        StandaloneTutorialContext Create();
    }
}
