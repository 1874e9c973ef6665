/*
 * Resolves config, view and credit asset paths for the standalone map intro.
 */
namespace BB.App.StandaloneTutorial.Infrastructure
{
    public interface IStandaloneLobbyPathResolver
    {
        string ResolveMapIntroConfigPath();

        string ResolveMapIntroViewPath();

        string ResolveMapIntroCreditPath();
    }
}
