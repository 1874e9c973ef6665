/*
 * Declares a resolver that returns the announcer view path.
 */
namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common
{
    internal interface IMatchTwoDaubsPathResolver
    {
        string ResolveAnnouncerViewPath();
    }
}
